using Rhino.Geometry;
using Rhino.Geometry.Intersect;
using System;

namespace DradeRio.Structure.Logic
{
    /// <summary>
    /// Class responsible for modelling of deck plates
    /// </summary>
    class DeckPlateGenerator2
    {
        Brep hull;
        double startPos;
        double endPos;
        double startDepth;
        double endDepth;


        Brep deckPlates1;
        Brep deckPlates2;
        Brep deckPlates;
        Brep deck;


        /// <summary>
        /// Initalize a generator with Brep geometry of the hull and a straight deck line given by start and end positions and depths
        /// </summary>
        /// <param name="hull"></param>
        /// <param name="start"></param>
        /// <param name="end"></param>
        /// <param name="startDepth"></param>
        /// <param name="endDepth"></param>
        public DeckPlateGenerator2(Brep hull, double start, double end, double startDepth, double endDepth)
        {
            this.hull = hull;
            this.startPos = start;
            this.endPos = end;
            this.startDepth = startDepth;
            this.endDepth = endDepth;
            
            //Modelling brep based on the parameters and geometry
            Point3d point1 = new Point3d(startPos, 0, startDepth);
            Point3d point2 = new Point3d(endPos, 0, endDepth);

            // Example: start 0, end 10, depths 1 and 2 give a line from (0,0,1) to (10,0,2).
            Curve profile = new Line(point1, point2).ToNurbsCurve();

            double minTol = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            BoundingBox hullBbox = hull.GetBoundingBox(true);
            // This corner has the maximum Y of the hull box; its Y is the extrusion distance to
            // each side, which assumes the hull spans both sides of Y = 0.
            Point3d hullPoint = hullBbox.Corner(true, false, true);

            deckPlates1 = Surface.CreateExtrusion(profile, new Vector3d(0, hullPoint.Y, 0)).ToBrep();
            deckPlates2 = Surface.CreateExtrusion(profile, new Vector3d(0, -hullPoint.Y, 0)).ToBrep();
            // Only the first joined Brep is kept; if the two halves do not join, one half is
            // dropped.
            deckPlates = Brep.JoinBreps(new Brep[] { deckPlates1, deckPlates2 }, minTol)[0];
            // Only the first trimmed piece is kept, so a profile cut by the hull into several
            // pieces loses all but one.
            deck = deckPlates.Trim(hull, minTol)[0];
            // The normal is reversed after trimming, which the curve-based generator does not do.
            deck.Flip();
        }

        /// <summary>
        /// Returns a Brep of deck plates.
        /// </summary>
        /// <returns></returns>
        public Brep getDeckPlates()
        {
            return this.deck;
        }
    }
}
