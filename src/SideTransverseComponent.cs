using Grasshopper.Kernel;
using DradeRio.Properties;
using Rhino.Geometry;

using System;
using System.Drawing;

namespace DradeRio
{
    /// <summary>
    /// Grasshopper component that builds top-hat transverse stiffeners on a side plate. Its inputs
    /// and outputs mirror the deck transverse component.
    /// </summary>
    public class SideTransverseComponent : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public SideTransverseComponent()
          : base("Side transverses (Top-hat)", "Side transverses",
            "Side transverse stiffeners definition",
              "Paracraft Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input order fixes the indices 0 to 8 read in SolveInstance. Reordering any parameter
            // breaks saved definitions and the reads below.
            pManager.AddGenericParameter("Side plate", "side_plate", "Hull or superstructure plate definition", GH_ParamAccess.item); //0
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item); //1
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item); //2
            // Spacing, start and end are passed unchanged to sideTransverseStiffeners, which
            // decides the stiffener positions.
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item); //3
            pManager.AddNumberParameter("Start pos", "start", "Stiffener start position", GH_ParamAccess.item); //4
            pManager.AddNumberParameter("End pos", "end", "Stiffener end position", GH_ParamAccess.item); //5
            
            // The section sizes are passed in the order height, width, flange width, matching the
            // constructor.
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item); //6
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item); //7
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item); //8
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Side transverses port", "side transverses port", "Side transverse stiffeners port side", GH_ParamAccess.item); //0
            pManager.AddBrepParameter("Side transverses starboard", "side transverses starboard", "Side transverse stiffeners starboard side", GH_ParamAccess.item); //1
            // Output index 2 must stay the weight data for weight collectors.
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters", GH_ParamAccess.item); //2
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetData's results are ignored. Missing inputs reach the constructor as null or 0.0.
            Plate pl_input = null;
            DA.GetData(0, ref pl_input);

            Laminate web_lam_input = null;
            DA.GetData(1, ref web_lam_input);

            Laminate crown_lam_input = null;
            DA.GetData(2, ref crown_lam_input);

            double spacing = 0.0;
            DA.GetData(3, ref spacing);

            double start = 0.0;
            DA.GetData(4, ref start);

            double end = 0.0;
            DA.GetData(5, ref end);

            double height = 0.0;
            DA.GetData(6, ref height);

            double width = 0.0;
            DA.GetData(7, ref width);

            double flange_width = 0.0;
            DA.GetData(8, ref flange_width);

            // Outputs are set only under a valid license.
            if (License.LicenseManager.isValid)
            {
                // The argument order is plate, web laminate, crown laminate, spacing, start, end,
                // height, width, flange width.
                sideTransverseStiffeners sideTransverseStiffeners = new sideTransverseStiffeners(pl_input, web_lam_input, crown_lam_input,
                                                                                                  spacing, start, end, height, width, flange_width);
                Brep[] mesh_output = sideTransverseStiffeners.getBrep();
                // The starboard set comes from the same object as the port set.
                Brep[] mirror_mesh_output = sideTransverseStiffeners.getMirrorBrep();

                DA.SetDataList(0, mesh_output);
                DA.SetDataList(1, mirror_mesh_output);
                DA.SetData(2, sideTransverseStiffeners.getWeightParameters());
            }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.side_frames;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D72E1D90-ED58-4632-B9B0-966099B60D7A");
    }
}
