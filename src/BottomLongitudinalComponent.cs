/*
 * Exposes a Grasshopper component for top-hat bottom longitudinal stiffeners. It reads a bottom
 * plate, web and crown laminates, placement values and section sizes, and passes them to
 * btmLongStiffener. It then publishes that object's port breps, its mirrored starboard breps and
 * its weight-parameter object. SolveInstance reads each input back by the zero-based index it was
 * registered under, so the two methods must change together. Results are produced only while the
 * license check passes.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DradeRio
{
    public class BottomLongitudinalComponent : GH_Component
    {
        public BottomLongitudinalComponent()
          : base("Bottom longitudinals (Top-hat)", "Btm longitudinals",
              "Bottom longitudinal stiffeners definition","Norberix Workbench","     Structure (GRP)")
        {
        }

        /// <summary>
        /// Each parameter's position here is the index SolveInstance passes to GetData, so
        /// inserting or reordering an input shifts every later index.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Bottom plate", "btm_plate", "Bottom plate definition", GH_ParamAccess.item);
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
            pManager.AddBooleanParameter("Perperndicular to plate", "Perperndicular to plate", "Stiffener is perperndicular to plate", GH_ParamAccess.item);
            // Index 11, the perpendicular flag, is the only optional input. When it is left
            // unconnected, isPerp keeps its false default.
            pManager[11].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Bottom longitudinals Port", "bottom longitudinals port", "Bottom longitudinal stiffeners (port side)", GH_ParamAccess.item);
            pManager.AddBrepParameter("Bottom longitudinals starboard", "bottom longitudinals starboard",
                "Bottom longitudinal stiffeners (starboard side)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Each local starts at a default (null, 0 or false), and that default is kept whenever
        /// GetData finds no value at its index.
        /// </summary>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Plate plate = null;
            DA.GetData(0 ,ref plate);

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

            bool isPerp = false;
            DA.GetData(11, ref isPerp);
            
            // With an invalid license none of the three outputs is set, so downstream components
            // get no data. The inputs above are still read either way.
            if (License.LicenseManager.isValid)
            {
                // The argument order differs from the input order: nstiff comes before offset
                // here, although offset is input 3 and nstiff is input 4.
                btmLongStiffener component = new btmLongStiffener(plate,
                webLam, crownLam, nstiff, offset, spacing, start, end, height, width, flange, isPerp);
                // Port breps come from getBrep and starboard breps from getMirrorBrep on the same
                // instance. Both are written as lists to outputs 0 and 1, and output 2 takes the
                // weight parameters.
                Brep[] brep = component.getBrep();
                Brep[] brepMirror = component.getMirrorBrep();
                DA.SetDataList(0, brep);
                DA.SetDataList(1, brepMirror);
                DA.SetData(2, component.getWeightParameters());
            }

        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bottom_longitudinals;

        /// <summary>
        /// Saved definitions find this component by its GUID, so changing it breaks files that
        /// already contain it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("D9B7DED1-6C2F-42EC-9192-8DE412B1E437");
    }
}
