/*
 * Exposes a Grasshopper component for top-hat horizontal stiffeners on a bulkhead plate. It reads
 * the plate, web and crown laminates, spacing and section sizes, and passes them to
 * bhdHorizontalStiffener. It outputs only that object's brep list and weight parameters, with no
 * mirrored starboard set.
 */
using System;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DradeRio
{
    public class bhdHorizontalStiffenerComponent : GH_Component
    {
        public bhdHorizontalStiffenerComponent()
          : base("Bulkhead horizontal stiffeners (Top-hat)", "Bulkhead horizontal stiffeners",
              "Bulkhead horizontal stiffeners", "Norberix Workbench", "     Structure (GRP)")
        {
        }

        /// <summary>
        /// The seven inputs are all required, and their order fixes the indices 0 to 6 used by
        /// GetData below.
        /// </summary>
        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Bulkhead plate", "bhd_plate", "Bulkhead plate definition", GH_ParamAccess.item);
            pManager.AddGenericParameter("Web laminate", "web_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Crown laminate", "crown_lam", "Stiffener web laminate", GH_ParamAccess.item);
            pManager.AddNumberParameter("spacing", "spacing", "Stiffener spacing", GH_ParamAccess.item);
            pManager.AddNumberParameter("Height", "height", "Top-hat height", GH_ParamAccess.item);
            pManager.AddNumberParameter("Width", "width", "Top-hat width", GH_ParamAccess.item);
            pManager.AddNumberParameter("Flange width", "flange width", "Top-hat flange width", GH_ParamAccess.item);
        }

        /// <summary>
        /// There are only two outputs, so the weight parameters sit at index 1 here rather than at
        /// index 2 as in the mirrored stiffener components.
        /// </summary>
        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddBrepParameter("Bulkhead horizontals Port", "Bulkhead horizontals port",
                "Bulkhead horizontals stiffeners (port side)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters",
                GH_ParamAccess.item);
        }

        /// <summary>
        /// Each local keeps its initial null or 0 when GetData finds nothing at its index.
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

            double height = 0;
            DA.GetData(4, ref height);

            double width = 0;
            DA.GetData(5, ref width);

            double flange = 0;
            DA.GetData(6, ref flange);
            
            // With an invalid license neither output is set.
            if (License.LicenseManager.isValid)
            {
                // The constructor takes the inputs in registration order, and getMirrorBrep is
                // never called here.
                bhdHorizontalStiffener component = new bhdHorizontalStiffener(plate,
                webLam, crownLam, spacing, height, width, flange);
                Brep[] brep = component.getBrep();
                DA.SetDataList(0, brep);
                DA.SetData(1, component.getWeightParameters());
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bulkhead_horizontals;

        /// <summary>
        /// Saved definitions locate this component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("864933F2-4736-49DC-9665-41347FEB1A73");
    }
}
