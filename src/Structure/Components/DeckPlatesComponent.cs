using Grasshopper.Kernel;
using DradeRio.Structure.Logic;
using Rhino.Geometry;
using System;
using System.Drawing;
using System.Linq;
    
  
namespace DradeRio.Structure.Components
    {
        /// <summary>
        /// Builds deck plates by extruding a profile curve sideways across the hull and trimming
        /// the result with the hull.
        /// </summary>
        public class DeckPlatesComponent : GH_Component
        {
         
            public DeckPlatesComponent()
              : base("Deck plates", "Deck plates",
                  "Deck plates modelling component",
                  "Paracraft Workbench", "      Modeller")
            {
          }

            /// <summary>
            /// Registers all the input parameters for this component.
            /// </summary>
            protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
            {
             pManager.AddBrepParameter("Hull Breps", "hull brep", "Hull brep.", GH_ParamAccess.item);
            // The profile is expected to lie in the XZ plane at Y = 0, since the generator
            // extrudes it along ±Y from there.
            pManager.AddCurveParameter("Deck profile", "Deck profile", "Deck profile curve", GH_ParamAccess.item);    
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
            Curve profileCrv = null;

            // Inputs are not checked, so a missing hull or curve reaches the generator as null.
            DA.GetData(0, ref hullBrep);
            DA.GetData(1, ref profileCrv);

            // Without a valid licence no geometry is built and the output stays empty.
            if (License.LicenseManager.isValid)
            {
                DeckPlatesGenerator platesGenerator = new DeckPlatesGenerator(hullBrep, profileCrv);
                Brep plates = platesGenerator.getDeckPlates();

                DA.SetData(0, plates);


            }

        }

            /// <summary>
            /// Gets the unique ID for this component. Do not change this ID after release.
            /// </summary>
            public override Guid ComponentGuid
            {
                get { return new Guid("18B5B854-1BD6-46E0-A7E1-E21F909E1E10"); }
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
