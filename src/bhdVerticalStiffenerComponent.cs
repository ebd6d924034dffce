/*
 * Exposes a Grasshopper component for top-hat vertical stiffeners on a bulkhead plate. It reads
 * the plate, web and crown laminates, centre-line offset, stiffener count, spacing and section
 * sizes, and builds a bhdVerticalStiffener from them. It outputs that object's port breps,
 * mirrored starboard breps and weight parameters. Unlike the horizontal variant, it takes an
 * offset and a count and produces a starboard mirror.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DradeRio
{
    public class bhdVerticalStiffenerComponent : GH_Component
    {
        public bhdVerticalStiffenerComponent()
          : base("Bulkhead vertical stiffeners (Top-hat)", "Bulkhead vertical stiffeners",
              "Bulkhead vertical stiffeners", "Norberix Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// All nine inputs are required, and their registration order fixes the indices 0 to 8 read
        /// by SolveInstance.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
             pManager.AddGenericParameter("Bulkhead plate", "bhd_plate", "Bulkhead plate definition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddNumberParameter("Dist.from CL", "cl_offset", "Distance from center line", GH_ParamAccess.item);
            pManager.AddIntegerParameter("Num of stiffeners", "stiff-num", "Number of stiffeners", GH_ParamAccess.item);
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Bulkhead verticals Port", "Bulkhead verticals port",
                "Bulkhead verticals stiffeners (port side)", GH_ParamAccess.item);
            pManager.AddBrepParameter("Bulkhead verticals starboard", "Bulkhead verticals starboard",
                "Bulkhead verticals stiffeners (starboard side)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters",
                GH_ParamAccess.item);

        }

        /// <summary>
        /// Each local keeps its null or 0 default when GetData has nothing at its index.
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

            double height = 0;
            DA.GetData(6, ref height);

            double width = 0;
            DA.GetData(7, ref width);

            double flange = 0;
            DA.GetData(8, ref flange);
            

            
            // Outputs are set only with a valid license, and all inputs are read beforehand
            // regardless.
            if (License.LicenseManager.isValid)
            {
                // nstiff is passed before offset, the reverse of their input indices 4 and 3.
                bhdVerticalStiffener component = new bhdVerticalStiffener(plate,
                webLam, crownLam, nstiff, offset, spacing, height, width, flange);
                // getBrep supplies the port side and getMirrorBrep the starboard side of the same
                // instance, written as lists to outputs 0 and 1.
                Brep[] brep = component.getBrep();
                Brep[] brepMirror = component.getMirrorBrep();
                DA.SetDataList(0, brep);
                DA.SetDataList(1, brepMirror);
                DA.SetData(2, component.getWeightParameters());
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bulkhead_verticals;

        /// <summary>
        /// Saved definitions locate this component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("2B61B55B-0F7B-406C-B873-8247D048BB35");
    }
}
