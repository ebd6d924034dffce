using Grasshopper.Kernel;
using DradeRio.Properties;
using Rhino.Geometry;

using System;
using System.Drawing;
using MathNet.Numerics;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Security.Cryptography;



namespace DradeRio
{
    /// <summary>
    /// Grasshopper component that wraps a one-side brep and a laminate into a Plate. Stiffener
    /// components and the weight collector consume that Plate.
    /// </summary>
    public class HullPlatesComponent : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public HullPlatesComponent()
          : base("Plates", "Plates",
            "GRP plates definition.",
              "Paracraft Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The brep is one side only. Mirroring to the other side is left to later components.
            pManager.AddBrepParameter("Brep", "brep", "One side brep.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Plate laminate", "laminate", "Plate laminate.", GH_ParamAccess.item);
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // Output 0 carries the Plate object itself, so stiffener components can read both its
            // geometry and its laminate.
            pManager.AddGenericParameter("Plate", "plate", "Hull or superstructure plate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Brep brep = null;
            Laminate laminate = null;

            // GetData's results are ignored. A missing brep or laminate reaches the Plate
            // constructor as null.
            DA.GetData(0, ref brep);
            DA.GetData(1, ref laminate);

            // Outputs are set only under a valid license. Otherwise downstream components receive
            // no plate.
            if (License.LicenseManager.isValid) { 
                Plate plate = new Plate(brep, laminate);

                DA.SetData(0, plate);
                DA.SetData(1, plate.getWeightParameters());
            }
        }

        /// <summary>
        /// Primary exposure places this component in the first group of the panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.plates;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("ffa372f5-ef80-4584-849c-f5f29cc9e406");
    }
}
