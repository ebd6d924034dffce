using Grasshopper.Kernel;
using DradeRio.Properties;
using Rhino.Geometry;

using System;
using System.Drawing;

namespace DradeRio
{
    /// <summary>
    /// Grasshopper component that builds top-hat longitudinal stiffeners on a side plate and
    /// outputs port geometry, mirrored starboard geometry and weight data.
    /// </summary>
    public class SideLongitudinalComponent : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public SideLongitudinalComponent()
          : base("Side longitudinals (Top-hat)", "Side longitudinals",
            "Side longitudinal stiffeners definition",
              "Paracraft Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input order fixes the indices 0 to 10 used in SolveInstance. Reordering or inserting
            // a parameter shifts every later index and breaks saved definitions.
            pManager.AddGenericParameter("Side plate", "side plate", "Hull or superstructure side plate definition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item);

            // The base offset and the stiffener count are extra inputs that the transverse
            // components do not have. The count is the only integer input.
            pManager.AddNumberParameter("Dist.from base", "base_offset", "Distance from base", GH_ParamAccess.item);
            // The count is registered fourth but read into stiff_num and passed before
            // base_offset. Index order and constructor order differ here.
            pManager.AddIntegerParameter("Num of stiffeners", "stiff-num", "Number of stiffeners", GH_ParamAccess.item);
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start pos", "start", "Stiffener start position", GH_ParamAccess.item);
            pManager.AddNumberParameter("End pos", "end", "Stiffener end position", GH_ParamAccess.item); 
            
            // The section sizes are passed on unchecked, in the order height, width, flange width.
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item);
            
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Side longitudinals Port", "side longitudinals port", "Side longitudinal stiffeners (port side)", GH_ParamAccess.item);
            pManager.AddBrepParameter("Side longitudinals starboard", "side longitudinals starboard", "Side longitudinal stiffeners (starboard side)", GH_ParamAccess.item);
            // Output index 2 must stay the weight data, because weight collectors read it as a
            // Weight.
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters", GH_ParamAccess.item); //2
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetData's return values are ignored. Unconnected inputs keep these null, 0 or 0.0
            // defaults, and the defaults reach the constructor.
            Plate pl_input = null;
            DA.GetData(0, ref pl_input);

            Laminate web_lam_input = null;
            DA.GetData(1, ref web_lam_input);

            Laminate crown_lam_input = null;
            DA.GetData(2, ref crown_lam_input);

            double base_offset = 0.0;
            DA.GetData(3, ref base_offset);

            // With no count connected, stiff_num stays 0.
            int stiff_num = 0;
            DA.GetData(4, ref stiff_num);

            double spacing = 0.0;
            DA.GetData(5, ref spacing);

            double start = 0.0;
            DA.GetData(6, ref start);

            double end = 0.0;
            DA.GetData(7, ref end);

            double height = 0.0;
            DA.GetData(8, ref height);

            double width = 0.0;
            DA.GetData(9, ref width);

            double flange_width = 0.0;
            DA.GetData(10, ref flange_width);

            // Geometry and weight are produced only under a valid license. Otherwise all outputs
            // stay empty.
            if (License.LicenseManager.isValid)
            {
                // The argument order must match the sideLongStiffeners constructor: plate, web
                // laminate, crown laminate, count, base offset, spacing, start, end, height,
                // width, flange width.
                sideLongStiffeners sideLongStiffeners = new sideLongStiffeners(pl_input, web_lam_input, crown_lam_input,
                                                                                stiff_num, base_offset, spacing, 
                                                                                start, end, height, width, flange_width);
                Brep[] mesh_output = sideLongStiffeners.getBrep();
                // The starboard set comes from the same object, so both sides always share one set
                // of inputs.
                Brep[] mirror_mesh_output = sideLongStiffeners.getMirrorBrep();

                DA.SetDataList(0, mesh_output);
                DA.SetDataList(1, mirror_mesh_output);
                DA.SetData(2, sideLongStiffeners.getWeightParameters());
            }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.side_longitudinals;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("E889F172-BFDD-4C9E-81E6-49F6F6B785CE");
    }
}
