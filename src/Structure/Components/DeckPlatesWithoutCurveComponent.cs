using Grasshopper.Kernel;
using DradeRio.Structure.Logic;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;
    
  
namespace DradeRio.Structure.Components
    {
        /// <summary>
        /// Variant of the deck plate component that builds a straight profile from two X positions
        /// and two Z depths instead of taking a curve.
        /// </summary>
        public class DeckPlatesWithoutCurveComponent : GH_Component
        {
         
            public DeckPlatesWithoutCurveComponent()
              : base("Deck plates 2", "Deck plates 2",
                  "Deck plates modelling component without profile curve",
                  "Paracraft Workbench", "      Modeller")
            {
          }

            /// <summary>
            /// Registers all the input parameters for this component.
            /// </summary>
            protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
            {
             pManager.AddBrepParameter("Hull Breps", "hull brep", "Hull brep.", GH_ParamAccess.item);
                // The positions become X coordinates and the depths become Z coordinates of the
                // profile line at Y = 0.
                pManager.AddNumberParameter("Start position", "Start pos", "Deck start position", GH_ParamAccess.item);
                pManager.AddNumberParameter("End position", "End pos", "Deck end position", GH_ParamAccess.item);
                pManager.AddNumberParameter("Depth at start", "Start depth", "Deck start depth", GH_ParamAccess.item);
                pManager.AddNumberParameter("Depth at end", "End depth", "Deck end depth", GH_ParamAccess.item);
         
            }
   

            /// <summary>
            /// Registers all the output parameters for this component.
            /// </summary>
            protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
            {
             pManager.AddBrepParameter("Deck plates", "Deck plates", "Breps for deck plates", GH_ParamAccess.item);
          }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object can be used to retrieve data from input parameters and 
        /// to store data in output parameters.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
            {
                Brep hullBrep = null;
                double startPos = 0;
                double endPos = 0;
                double startDepth = 0;
                double endDepth = 0;

                // GetData results are not checked; unset inputs stay 0, which gives a degenerate
                // profile if both ends are then equal.
                DA.GetData(0, ref hullBrep);
                DA.GetData(1, ref startPos);
                DA.GetData(2, ref endPos);
                DA.GetData(3, ref startDepth);
                DA.GetData(4, ref endDepth);

            // Without a valid licence nothing is generated and the output stays empty.
            if (License.LicenseManager.isValid)
            {
                // All geometry is built in the generator's constructor, so any failure in its
                // modelling steps happens here.
                DeckPlateGenerator2 platesGenerator = new DeckPlateGenerator2(hullBrep, startPos, endPos, startDepth, endDepth);
                Brep plates = platesGenerator.getDeckPlates();

                DA.SetData(0, plates);
            }


        }

            /// <summary>
            /// Gets the unique ID for this component. Do not change this ID after release.
            /// </summary>
            public override Guid ComponentGuid
            {
                get { return new Guid("AC01B372-8D4B-4B8F-B981-E834C380B694"); }
            }

            protected override System.Drawing.Bitmap Icon
            {
            get
            {
                return Properties.Resources.floor;
            }
            }
        }
    }
