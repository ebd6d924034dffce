/*
 * Exposes a Grasshopper component for top-hat longitudinal stiffeners on a deck or coach-roof
 * plate. It reads the plate, web and crown laminates, centre-line offset, stiffener count,
 * spacing, start and end positions and section sizes, and passes them to deckLongStiffener. It
 * publishes that object's port breps, mirrored starboard breps and weight parameters. It follows
 * the bottom longitudinal component, but without the perpendicular flag.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DradeRio
{
    public class DeckLongitudinalComponent : GH_Component
    {
        public DeckLongitudinalComponent()
          : base("Deck longitudinals (Top-hat)", "Deck longitudinals",
              "Deck longitudinal stiffeners definition", "Norberix Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// All eleven inputs are required, and their order fixes the indices 0 to 10 that
        /// SolveInstance reads with GetData.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Deck plate", "deck_plate", "Deck or coach-roof plate definition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Dist.from CL", "cl_offset", "Distance from center line", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Num of stiffeners", "stiff-num", "Number of stiffeners", GH_ParamAccess.item);
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item);
            pManager.AddNumberParameter("Start pos", "start", "Stiffener start position", GH_ParamAccess.item);
            pManager.AddNumberParameter("End pos", "end", "Stiffener end position", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Deck longitudinals Port", "bottom longitudinals port",
                "Deck longitudinal stiffeners (port side)", GH_ParamAccess.item);
            pManager.AddBrepParameter("Deck longitudinals starboard", "Deck longitudinals starboard",
                "Deck longitudinal stiffeners (starboard side)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Each local keeps its null or 0 default when GetData has no value at that index.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plate plate = null;
            DA.GetData(0, ref plate);

            Laminate webLam = null;
            DA.GetData(1, ref webLam);

            Laminate crownLam = null;
            DA.GetData(2, ref crownLam);

            double offset = 0;
            DA.GetData(3, ref offset);

            int nstiff = 0;
            DA.GetData(4, ref nstiff);

            double spacing = 0;
            DA.GetData(5, ref spacing);

            double start = 0;
            DA.GetData(6, ref start);

            double end = 0;
            DA.GetData(7, ref end);

            double height = 0;
            DA.GetData(8, ref height);

            double width = 0;
            DA.GetData(9, ref width);

            double flange = 0;
            DA.GetData(10, ref flange);
            
            // Outputs are written only with a valid license; otherwise this solve leaves all three
            // empty.
            if (License.LicenseManager.isValid)
            {
                // nstiff is passed before offset, which reverses their input order (offset is
                // input 3, nstiff is input 4).
                deckLongStiffener component = new deckLongStiffener(plate,
                webLam, crownLam, nstiff, offset, spacing, start, end, height, width, flange);
                // Port geometry comes from getBrep and starboard geometry from getMirrorBrep, sent
                // as lists to outputs 0 and 1.
                Brep[] brep = component.getBrep();
                Brep[] brepMirror = component.getMirrorBrep();
                DA.SetDataList(0, brep);
                DA.SetDataList(1, brepMirror);
                DA.SetData(2, component.getWeightParameters());
            }

        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.deck_longitudinals;

        /// <summary>
        /// Saved definitions locate this component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("DFF6B0C4-B3F8-4217-A391-716241374C7C");
    }
}
