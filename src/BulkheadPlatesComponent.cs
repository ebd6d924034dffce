/*
 * Builds a bulkhead at a given longitudinal position from lists of hull and deck breps.
 * bulkheadPlates produces the bulkhead brep, which is then paired with the input laminate in a
 * Plate. A Weight is computed from that plate's mass and moments. The three outputs are the brep
 * itself, the Plate that stiffener components take as their plate input, and the weight.
 */
using System;
using System.Collections.Generic;
using Grasshopper.Kernel;
using Rhino.Geometry;

namespace DradeRio
{
    public class BulkheadPlatesComponent : GH_Component
    {
        public BulkheadPlatesComponent()
          : base("Bulkhead plate", "Bulkhead plate",
              "Bulkhead plate definition","Norberix Workbench","     Structure (GRP)")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Hull and deck inputs use list access, so each can carry several breps and is read
            // with GetDataList.
            pManager.AddBrepParameter("Hull Breps", "hull brep", "Hull brep.", GH_ParamAccess.list);
            pManager.AddBrepParameter("Deck Breps", "deck brep", "deck brep.", GH_ParamAccess.list);
            pManager.AddNumberParameter("Long position", "Long position", "Long position", GH_ParamAccess.item);
            pManager.AddGenericParameter("Plate laminate", "laminate", "Plate laminate.", GH_ParamAccess.item);
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Bulkhead brep", "Bulkhead brep", "Bulkhead brep", GH_ParamAccess.item);
            pManager.AddGenericParameter("Bulkhead plate", "Bulkhead plate", "Bulkhead plate", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weight parameters", "weight parameters", "weight parameters",
                GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<Brep> hullBrep = new List<Brep>();
            List<Brep> deckBrep = new List<Brep>();
            Laminate laminate = null;
            double position = 0;

            try
            {
                DA.GetDataList(0, hullBrep);
                DA.GetDataList(1, deckBrep);
            }
            catch (Exception)
            {
            }

            if (License.LicenseManager.isValid)
            {
                // Position and laminate are read only after the license check passes; without a
                // valid license no output is set.
                DA.GetData(2, ref position);
                DA.GetData(3, ref laminate);

                // bulkheadPlates receives the two brep lists and the position, but not the
                // laminate.
                bulkheadPlates component = new bulkheadPlates(hullBrep, deckBrep, position);

                DA.SetData(0, component.getBrep());
                // The Plate pairs the bulkhead brep with the laminate. Its mass and moments feed
                // the Weight sent to output 2.
                Plate plate = new Plate(component.getBrep(), laminate);
                DA.SetData(1, plate);
                Weight weight = new Weight(plate.getMass(), plate.getMoments());
                DA.SetData(2, weight);
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bulkhead_plates;

        /// <summary>
        /// Saved definitions locate this component by this GUID, so it must stay unchanged.
        /// </summary>
        public override Guid ComponentGuid => new Guid("39366FEC-FB66-4BC8-8545-E4D64400EBB1");
    }
}
