using Grasshopper.Kernel;
using DradeRio.Properties;
using Rhino.Geometry;

using System;
using System.Drawing;
using MathNet.Numerics.LinearAlgebra.Double.Factorization;

namespace DradeRio
{
    /// <summary>
    /// Grasshopper component that builds top-hat transverse stiffeners on a deck plate and outputs
    /// port geometry, mirrored starboard geometry and their weight data.
    /// </summary>
    public class DeckTransverseComponent : GH_Component
    {
        /// <summary>
        /// Each implementation of GH_Component must provide a public 
        /// constructor without any arguments.
        /// Category represents the Tab in which the component will appear, 
        /// Subcategory the panel. If you use non-existing tab or panel names, 
        /// new tabs/panels will automatically be created.
        /// </summary>
        public DeckTransverseComponent()
          : base("Deck transverses (Top-hat)", "Deck transverses",
            "Deck transverse stiffeners definition.",
              "Paracraft Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// Registers all the input parameters for this component.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Input order fixes the indices SolveInstance reads with DA.GetData. Inserting or
            // reordering a parameter shifts every later index and breaks saved definitions wired
            // to this component.
            pManager.AddGenericParameter("Deck plate", "deck_plate", "Deck or coach-roof plate definition", GH_ParamAccess.item); //0
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item); //1
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item); //2
            // Spacing, start and end are passed straight to deckTransverseStiffener, which decides
            // how many stiffeners fit between start and end.
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item); //3
            pManager.AddNumberParameter("Start pos", "start", "Stiffener start position", GH_ParamAccess.item); //4
            pManager.AddNumberParameter("End pos", "end", "Stiffener end position", GH_ParamAccess.item); //5
            // The three section sizes are passed on unchecked, in the order height, width, flange
            // width, matching the constructor argument order below.
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item); //6
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item); //7
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item); //8
        }

        /// <summary>
        /// Registers all the output parameters for this component.
        /// </summary>
        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Deck transverses port", "Deck transverses port", "Deck transverse stiffeners port side", GH_ParamAccess.item); //0
            pManager.AddBrepParameter("Deck transverses starboard", "Deck transverses starboard", "Deck transverse stiffeners starboard side", GH_ParamAccess.item); //1
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters", GH_ParamAccess.item); //2
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // GetData's return value is ignored, so an unconnected or failed input leaves the null
            // or 0.0 default set here, and that default reaches the stiffener constructor.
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

            // Geometry and weight are built and outputs set only when the license is valid.
            // Otherwise every output stays empty for this solve.
            if (License.LicenseManager.isValid)
            {
                // The argument order must match the deckTransverseStiffener constructor: plate,
                // web laminate, crown laminate, spacing, start, end, height, width, flange width.
                deckTransverseStiffener deckTransverseStiffeners = new deckTransverseStiffener(pl_input, web_lam_input, crown_lam_input,
                                                                                                  spacing, start, end, height, width, flange_width);
                Brep[] mesh_output = deckTransverseStiffeners.getBrep();
                // The starboard set is taken from the same stiffener object, so both sides always
                // share one set of inputs.
                Brep[] mirror_mesh_output = deckTransverseStiffeners.getMirrorBrep();

                // Output index 2 must stay the weight data, because weight collectors downstream
                // read it as a Weight.
                DA.SetDataList(0, mesh_output);
                DA.SetDataList(1, mirror_mesh_output);
                DA.SetData(2, deckTransverseStiffeners.getWeightParameters());
            }
        }
        /// <summary>
        /// Provides an Icon for every component that will be visible in the User Interface.
        /// Icons need to be 24x24 pixels.
        /// You can add image files to your project resources and access them like this:
        /// return Resources.IconForThisComponent;
        /// </summary>
        protected override System.Drawing.Bitmap Icon => Resources.deck_transverses;

        /// <summary>
        /// Each component must have a unique Guid to identify it. 
        /// It is vital this Guid doesn't change otherwise old ghx files 
        /// that use the old ID will partially fail during loading.
        /// </summary>
        public override Guid ComponentGuid => new Guid("639899CD-9F5E-4B0F-B857-E8A6EBCAD64F");
    }
}
