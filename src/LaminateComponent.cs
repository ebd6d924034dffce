using Grasshopper.Kernel;
using DradeRio.Properties;
using System;
using System.Drawing;

namespace DradeRio
{
    /// <summary>
    /// Grasshopper component that turns a layup schedule string and a glass ratio into a Laminate
    /// for plates and stiffeners.
    /// </summary>
    public class LaminateComponent : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public LaminateComponent()
          : base("Laminate", "Laminate",
                "Laminate definition",
                "Paracraft Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // The layup text is passed to Laminate unparsed, so its format is whatever the
            // Laminate constructor accepts.
            pManager.AddTextParameter("Layup", "layup", "Laminate layup schedule", GH_ParamAccess.item); //0
            pManager.AddNumberParameter("Glass ratio", "gratio", "Fiber glass ratio", GH_ParamAccess.item); //1

            // Glass ratio is optional. When it is left unconnected, the default of 0.35 set in
            // SolveInstance is used.
            pManager[1].Optional = true;
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Laminate", "lam", "Laminate", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string layup_input = null;
            // The 0.35 default has to be set before GetData, because GetData leaves the variable
            // untouched when the optional input is empty.
            double glass_ratio = 0.35;

            // A missing layup leaves layup_input null, and that null reaches the Laminate
            // constructor.
            DA.GetData(0, ref layup_input);
            DA.GetData<double>(1, ref glass_ratio);

            // The laminate is created and output only under a valid license.
            if (License.LicenseManager.isValid)
            {
                Laminate laminate = new Laminate(layup_input, glass_ratio);

                DA.SetData(0, laminate);
            }
        }

        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.laminate;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("8F055E0D-C376-4B65-831D-DB897E7F4107");
    }
}
