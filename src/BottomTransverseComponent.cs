/*
 * Exposes a Grasshopper component for top-hat bottom transverse stiffeners. It reads a bottom
 * plate, web and crown laminates, spacing, start and end positions and section sizes, and builds a
 * btmTransverseStiffener from them. It outputs that object's port breps, mirrored starboard breps
 * and weight parameters. Unlike the longitudinal component, it takes no centre-line offset,
 * stiffener count or perpendicular flag.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DradeRio
{
    public class BottomTransverseComponent : GH_Component
    {
        public BottomTransverseComponent()
          : base("Bottom transverses (Top-hat)", "Bottom transverses",
              "Bottom transverse stiffeners definition.", "Norberix Workbench","     Structure (GRP)")
        {
        }

        /// <summary>
        /// All nine inputs are required, and their registration order fixes the indices 0 to 8 used
        /// by GetData below.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Bottom plate", "btm_plate", "Bottom plate definition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start pos", "start", "Stiffener start position", GH_ParamAccess.item);
            pManager.AddNumberParameter("End pos", "end", "Stiffener end position", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Bottom transverses port", "bottom transverses port",
                "Bottom transverse stiffeners port side", GH_ParamAccess.item);
            pManager.AddBrepParameter("Bottom transverses starboard", "bottom transverses starboard",
                "Bottom transverse stiffeners starboard side", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// A local keeps its initial null or 0 when GetData finds nothing at its index.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plate plate = null;
            DA.GetData(0, ref plate);

            Laminate webLam = null;
            DA.GetData(1, ref webLam);

            Laminate crownLam = null;
            DA.GetData(2, ref crownLam);

            double spacing = 0;
            DA.GetData(3, ref spacing);

            double start = 0;
            DA.GetData(4, ref start);

            double end = 0;
            DA.GetData(5, ref end);

            double height = 0;
            DA.GetData(6, ref height);

            double width = 0;
            DA.GetData(7, ref width);

            double flange = 0;
            DA.GetData(8, ref flange);
            
            // With an invalid license no output is set, and the three outputs stay empty for this
            // solve.
            if (License.LicenseManager.isValid)
            {
                // The constructor takes the inputs in the same order they were registered.
                btmTransverseStiffener component = new btmTransverseStiffener(plate,
                webLam, crownLam, spacing, start, end, height, width, flange);
                // getBrep supplies the port side and getMirrorBrep the starboard side, written to
                // outputs 0 and 1 as lists.
                Brep[] brep = component.getBrep();
                Brep[] brepMirror = component.getMirrorBrep();
                DA.SetDataList(0, brep);
                DA.SetDataList(1, brepMirror);
                DA.SetData(2, component.getWeightParameters());
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bottom_transverses;

        /// <summary>
        /// Saved definitions locate this component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("BFFF5DCD-D1B6-4CBC-B2A5-FDE76EECB34A");
    }
}
