/*
 * Builds a row of transverse stiffeners on a plate's Brep, each made of two webs, a crown joining
 * their lower ends and two flanges lying on the plate, and reports their area, mass and centre of
 * gravity. The constructor does all the geometry work once: it lays a line across the plate's Y
 * extent, copies it along X by the spacing, projects each copy onto the plate, offsets it into web
 * and flange curves, then sweeps, lofts and joins these into one Brep per stiffener. The component
 * Breps stay in parallel arrays indexed by stiffener, and the area, mass and centroid getters read
 * them on every call. Area and mass totals are doubled, and getMirrorBrep returns copies reflected
 * across the XZ plane.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using System.Resources;

namespace DradeRio
{
    /// <summary>
    /// Class that makes a transverse stiffener.
    /// </summary>
    class deckTransverseStiffener
    {
        private Plate plate;
        private Laminate webLaminate;
        private Laminate crownLaminate;
        /// <summary>
        /// spacing, startPos and endPos are X distances measured from the plate's minimum X corner.
        /// </summary>
        private double spacing;
        private double startPos;
        private double endPos;

        private double height;
        private double width;
        private double flangeWidth;

        private int numOfStiffeners;

        /// <summary>
        /// Holds one joined Brep per stiffener; the five component arrays below share its indices
        /// and are kept so areas and centroids can be computed per part.
        /// </summary>
        private Brep[] stiffenerGeometry;
        private Brep[] stiffenerWebRightGeometry;
        private Brep[] stiffenerWebLeftGeometry;
        private Brep[] stiffenerCrownGeometry;
        private Brep[] stiffenerFlangeRightGeometry;
        private Brep[] stiffenerFlangeLeftGeometry;

        public deckTransverseStiffener(Plate plate, Laminate webLaminate, Laminate crownLaminate, double spacing, double startPos, double endPos, double height, double width, double flangeWidth)
        {
            // Needs an active Rhino document; this tolerance is used for every projection, offset,
            // sweep and join below.
            tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            this.plate = plate;
            this.webLaminate = webLaminate;
            this.crownLaminate = crownLaminate;
            this.spacing = spacing;
            this.startPos = startPos;
            this.endPos = endPos;

            this.height = height;
            this.width = width;
            this.flangeWidth = flangeWidth;

            BoundingBox box = plate.getBrep().GetBoundingBox(true);
            // Corner(true, true, true) is the minimum-X, minimum-Y, minimum-Z corner and
            // Corner(true, false, true) the same corner at maximum Y, so the two points span the
            // plate's full width in Y at its lowest Z.
            Point3d P1 = box.Corner(true, true, true);
            Point3d P2 = box.Corner(true, false, true);

            // A zero startPos places the first stiffener one spacing in from the plate edge; only
            // the parameter changes here, while the stored field keeps the value that was passed.
            if (startPos == 0)
            {
                startPos = spacing;
            }

            P1.X = P1.X + startPos;
            // Both points share the same X, so the start line runs straight across Y.
            P2.X = P1.X;

            Line startLine = new Line(P1, P2);

            //number of stiffeners
            double stiffAreaLength = endPos - startPos + spacing;
            // The range is inclusive of both ends. For example, startPos 1, endPos 5 and spacing 1
            // give a length of 5 and five stiffeners at offsets 1, 2, 3, 4 and 5. Math.Round
            // rounds halves to the nearest even number, so 2.5 gives 2.
            numOfStiffeners = (int)Math.Round(stiffAreaLength / spacing);
            // A range shorter than half a spacing rounds to zero; at least one stiffener is always
            // built.
            if (numOfStiffeners == 0)
            {
                numOfStiffeners = 1;
            }

            Curve[] TransCurves = new Curve[numOfStiffeners];
            TransCurves = arrayCurve(new LineCurve(startLine), new Vector3d(spacing, 0, 0), numOfStiffeners);

            stiffenerGeometry = new Brep[numOfStiffeners];
            stiffenerWebRightGeometry = new Brep[numOfStiffeners];
            stiffenerWebLeftGeometry = new Brep[numOfStiffeners];
            stiffenerCrownGeometry = new Brep[numOfStiffeners];
            stiffenerFlangeLeftGeometry = new Brep[numOfStiffeners];
            stiffenerFlangeRightGeometry = new Brep[numOfStiffeners];
            Curve[] stiffenerWebLeftCurves = new Curve[numOfStiffeners];
            Curve[] stiffenerWebRightCurves = new Curve[numOfStiffeners];
            Curve[] stiffenerWebRightCurvesProj = new Curve[numOfStiffeners];
            Curve[] stiffenerWebLeftCurvesProj = new Curve[numOfStiffeners];
            Line[] stiffenerCrownLine = new Line[numOfStiffeners];
            Line[] stiffenerWebLeftLine = new Line[numOfStiffeners];
            Line[] stiffenerWebRightLine = new Line[numOfStiffeners];

            Curve[] crownCurves = new Curve[numOfStiffeners];
            Brep plate_ = plate.getBrep();


            //make the stiffeners
            for (int j = 0; j < numOfStiffeners; j++)
            {
                //get crown curve (on top of plate)
                crownCurves[j] = Curve.ProjectToBrep(TransCurves[j], plate_, new Vector3d(0, 0, -1), tolerance)[0];

                //offset crown curve to make configuration of stiffener
                Plane referencePlane = Plane.WorldXY;
                // Offsetting in the world XY plane by plus and minus half the width gives the two
                // web base lines, one on each side of the crown curve.
                stiffenerWebRightCurves[j] = crownCurves[j].Offset(referencePlane, width * 0.5, tolerance, CurveOffsetCornerStyle.None)[0];
                stiffenerWebLeftCurves[j] = crownCurves[j].Offset(referencePlane, width * (-0.5), tolerance, CurveOffsetCornerStyle.None)[0];

                //project new curves on the top of the plate
                stiffenerWebRightCurvesProj[j] = Curve.ProjectToBrep(stiffenerWebRightCurves[j], plate_, Vector3d.ZAxis, tolerance)[0];
                // Each projection keeps only the first curve returned, so a crossing that yields
                // several pieces is cut down to one.
                stiffenerWebLeftCurvesProj[j] = Curve.ProjectToBrep(stiffenerWebLeftCurves[j], plate_, Vector3d.ZAxis, tolerance)[0];

                //find lines
                Vector3d tanVector = crownCurves[j].TangentAtStart;
                tanVector.Unitize();
                // Crossing the tangent with the Z axis gives a horizontal direction perpendicular
                // to the stiffener, along which the web bottoms are spread.
                Vector3d crossProduct = Vector3d.CrossProduct(tanVector, Vector3d.ZAxis);
                crossProduct.Unitize();
                // The crown lies height below the start of the projected crown curve.
                Point3d start = new Point3d(crownCurves[j].PointAtStart.X, crownCurves[j].PointAtStart.Y, crownCurves[j].PointAtStart.Z - height);
                Point3d Webpt1 = start + crossProduct * 0.5 * width;
                Point3d Webpt2 = start - crossProduct * 0.5 * width;

                double Webpt1DistToProj = stiffenerWebRightCurvesProj[j].PointAtStart.DistanceTo(Webpt1);
                double Webpt2DistToProj = stiffenerWebRightCurvesProj[j].PointAtStart.DistanceTo(Webpt2);

                Point3d pt1, pt2;
                Line Webline1, Webline2;
                // Whichever bottom point is nearer the right web's start becomes pt1 and ends the
                // right web line, so each web runs from its plate edge down to the bottom point on
                // its own side and the two web lines do not cross.
                if (Webpt1DistToProj < Webpt2DistToProj)
                {
                    pt1 = Webpt1;
                    pt2 = Webpt2;
                    Webline1 = new Line(stiffenerWebRightCurvesProj[j].PointAtStart, pt1);
                    Webline2 = new Line(stiffenerWebLeftCurvesProj[j].PointAtStart, pt2);
                }
                else
                {
                    pt1 = Webpt2;
                    pt2 = Webpt1;
                    Webline1 = new Line(stiffenerWebRightCurvesProj[j].PointAtStart, pt1);
                    Webline2 = new Line(stiffenerWebLeftCurvesProj[j].PointAtStart, pt2);
                }


                stiffenerCrownLine[j] = new Line(pt1, pt2);
                stiffenerWebRightLine[j] = Webline1;
                stiffenerWebLeftLine[j] = Webline2;

                //make flange curves offsetting curves
                Curve stiffenerFlangeLeftCurve = stiffenerWebRightCurvesProj[j].Offset(Plane.WorldXY, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];
                // Each flange curve lies a further flangeWidth outward from its web base curve, on
                // the side away from the stiffener.
                Curve stiffenerFlangeRightCurve = stiffenerWebLeftCurvesProj[j].Offset(Plane.WorldXY, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];

                //project flange curves on surface
                stiffenerFlangeLeftCurve = Curve.ProjectToBrep(stiffenerFlangeLeftCurve, plate_, new Vector3d(0, 0, -1), tolerance)[0];
                stiffenerFlangeRightCurve = Curve.ProjectToBrep(stiffenerFlangeRightCurve, plate_, new Vector3d(0, 0, -1), tolerance)[0];

                //make surfaces 
                stiffenerWebRightGeometry[j] = Brep.CreateFromSweep(stiffenerWebRightCurvesProj[j], stiffenerWebRightLine[j].ToNurbsCurve(), false, tolerance)[0];
                // Each web is swept along its projected base curve with the web line as the
                // profile, so its cross-section is set only by the first point of the curve.
                stiffenerWebLeftGeometry[j] = Brep.CreateFromSweep(stiffenerWebLeftCurvesProj[j], stiffenerWebLeftLine[j].ToNurbsCurve(), false, tolerance)[0];
                // The crown is lofted between the edges at index 2 of the two web sweeps, so it
                // depends on that edge being the lower profile edge of each sweep.
                stiffenerCrownGeometry[j] = Brep.CreateFromLoft(new Curve[] { stiffenerWebRightGeometry[j].Edges[2], stiffenerWebLeftGeometry[j].Edges[2] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];
                // stiffenerFlangeLeftGeometry holds the strip between the left web base curve and
                // its flange curve, and stiffenerFlangeRightGeometry the strip on the right web
                // side.
                stiffenerFlangeLeftGeometry[j] = Brep.CreateEdgeSurface(new Curve[] { stiffenerFlangeRightCurve, stiffenerWebLeftCurvesProj[j] });
                stiffenerFlangeRightGeometry[j] = Brep.CreateEdgeSurface(new Curve[] { stiffenerFlangeLeftCurve, stiffenerWebRightCurvesProj[j] });

                //merge breps
                stiffenerGeometry[j] = Brep.JoinBreps(new Brep[] { stiffenerWebRightGeometry[j], stiffenerWebLeftGeometry[j], stiffenerCrownGeometry[j], stiffenerFlangeLeftGeometry[j], stiffenerFlangeRightGeometry[j] }, tolerance)[0];
            }
        }
        private double tolerance;
        /// <summary>
        /// Returns N copies of G, the copy at index i shifted by i times D, so index 0 sits where G
        /// is; a null G or an invalid D gives an empty array.
        /// </summary>
        private Curve[] arrayCurve(Curve G, Vector3d D, int N)
        {
            List<Curve> startCurves = new List<Curve>(N);
            if (G != null && D.IsValid && N >= 0)
            {
                for (int i = 0; i < N; i++)
                {
                    Transform moveSpacing = Transform.Translation(D * i);
                    // Duplicating first leaves the curve passed in unmoved.
                    GeometryBase geom = G.Duplicate();
                    geom.Transform(moveSpacing);
                    startCurves.Add((Curve)geom);
                }
            }
            return startCurves.ToArray();
        }

        public Brep[] getBrep()
        {
            return stiffenerGeometry;
        }

        public Brep[] getMirrorBrep()
        {
            Brep[] mirrorBrep = new Brep[stiffenerGeometry.Length];
            for (int i = 0; i < mirrorBrep.Length; i++)
            {
                mirrorBrep[i] = stiffenerGeometry[i].DuplicateBrep();
                // The mirror plane passes through the origin with the Y axis as its normal, so
                // each copy has its Y coordinates negated; the stored stiffeners are not changed.
                mirrorBrep[i].Transform(Transform.Mirror(new Plane(new Point3d(0, 0, 0), Vector3d.YAxis)));
            }
            return mirrorBrep;
        }

        #region (get) for area
        /// <summary>
        /// Part of the geometry class. Gets the area of all stiffener webs combined. Directionally does not have an impact.
        /// </summary>
        private double getWebArea()
        {
            double area_Right = 0;
            double area_Left = 0;
            // Sums the right webs and then the left webs of every stiffener; each GetArea call
            // recomputes from the Brep.
            for (int i = 0; i < numOfStiffeners; i++)
            {
                area_Right += stiffenerWebRightGeometry[i].GetArea();
            }

            for (int i = 0; i < numOfStiffeners; i++)
            {
                area_Left += stiffenerWebLeftGeometry[i].GetArea();
            }

            return area_Right + area_Left;
        }

        /// <summary>
        /// Part of the geometry class. Gets the area of all stiffener crown combined. Directionally does not have an impact.
        /// </summary>
        private double getCrownArea()
        {
            double area = 0;
            for (int i = 0; i < numOfStiffeners; i++)
            {
                area += stiffenerCrownGeometry[i].GetArea();
            }

            return area;
        }

        /// <summary>
        /// Part of the geometry class. Gets the area of all stiffener flanges combined. Directionally does not have an impact.
        /// </summary>
        private double getFlangesArea()
        {
            double area_Right = 0;
            double area_Left = 0;
            for (int i = 0; i < numOfStiffeners; i++)
            {
                // The area of the left flange array is summed into area_Right; only the total
                // returned depends on it.
                area_Right += stiffenerFlangeLeftGeometry[i].GetArea();
            }
            for (int i = 0; i < numOfStiffeners; i++)
            {
                area_Left += stiffenerFlangeRightGeometry[i].GetArea();
            }

            return area_Right + area_Left;
        }

        /// <summary>
        /// Part of the geometry class. Gets the total area of all stiffeners combined. Directionally does not have an impact.
        /// </summary>
        public double getArea()
        {
            // The sum of webs, crowns and flanges is doubled, giving the same factor of two that
            // the mass getters apply.
            return (getWebArea() + getCrownArea() + getFlangesArea()) * 2;
        }
        #endregion

        #region (get) for weights and COG calc

        /// <summary>
        /// Part of the weight class. Gets the crown cenroid.
        /// </summary>
        private Point3d getCrownCG()
        {
            // AreaMassProperties over the whole array gives one area-weighted centroid for all
            // crowns together.
            return AreaMassProperties.Compute(stiffenerCrownGeometry).Centroid;
        }

        /// <summary>
        /// Part of the weight class. Gets the webs cenroid.
        /// </summary>
        private Point3d getWebCG()
        {
            Point3d stiffenerWebRightCG = AreaMassProperties.Compute(stiffenerWebRightGeometry).Centroid;
            Point3d stiffenerWebLeftCG = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Centroid;

            double weightRight = AreaMassProperties.Compute(stiffenerWebRightGeometry).Area;
            double weightLeft = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Area;

            // The two centroids are weighted by their areas, so a side with more web area pulls
            // the result toward it; if both areas are zero the division gives NaN.
            double sumX = stiffenerWebRightCG.X * weightRight + stiffenerWebLeftCG.X * weightLeft;
            double sumZ = stiffenerWebRightCG.Z * weightRight + stiffenerWebLeftCG.Z * weightLeft;
            double weightSum = weightRight + weightLeft;

            // Y is fixed at zero rather than taken from the centroids.
            return new Point3d(sumX / weightSum, 0, sumZ / weightSum);
        }

        /// <summary>
        /// Part of the weight class. Gets the flanges cenroid.
        /// </summary>
        private Point3d getFlangesCG()
        {
            Point3d flangesRightCG = AreaMassProperties.Compute(stiffenerFlangeRightGeometry).Centroid;
            Point3d flangesLeftCG = AreaMassProperties.Compute(stiffenerFlangeLeftGeometry).Centroid;

            double weightRight = AreaMassProperties.Compute(stiffenerFlangeRightGeometry).Area;
            double weightLeft = AreaMassProperties.Compute(stiffenerFlangeLeftGeometry).Area;

            double sumX = flangesRightCG.X * weightRight + flangesLeftCG.X * weightLeft;
            double sumZ = flangesRightCG.Z * weightRight + flangesLeftCG.Z * weightLeft;
            double weightSum = weightRight + weightLeft;

            return new Point3d(sumX / weightSum, 0, sumZ / weightSum);
        }
        /// <summary>
        /// Part of the weight class. Gets the weight of all stiffener webs combined.
        /// </summary>
        private double getWebMass()
        {
            // Webs and flanges use the web laminate's mass per area and crowns the crown
            // laminate's, each applied to the doubled area.
            return 2.0 * getWebArea() * webLaminate.getMassPerArea();
        }

        /// <summary>
        /// Part of the weight class. Gets the weight of all stiffener crowns combined.
        /// </summary>
        private double getCrownMass()
        {
            return 2.0 * getCrownArea() * crownLaminate.getMassPerArea();
        }

        /// <summary>
        /// Part of the weight class. Gets the weight of all stiffener flanges combined.
        /// </summary>
        private double getFlangesMass()
        {
            return 2.0 * getFlangesArea() * webLaminate.getMassPerArea();
        }

        /// <summary>
        /// Part of the weight class.Gets the total weight of all stiffeners combined.
        /// </summary>
        public double getMass()
        {
            return getWebMass() + getCrownMass() + getFlangesMass();
        }

        /// <summary>
        /// Gets the center of gravity of total stiffeners.
        /// </summary>
        public Point3d getCG()
        {
            double totMass = getMass();
            double[] compMoments = new double[3];
            // Each part's moment is its mass times its centroid; the getters are called again for
            // every coordinate, so the areas and centroids are recomputed each time.
            double[] webMoments = { getWebMass() * getWebCG().X, getWebMass() * getWebCG().Y, getWebMass() * getWebCG().Z };
            double[] crownMoments = { getCrownMass() * getCrownCG().X, getCrownMass() * getCrownCG().Y, getCrownMass() * getCrownCG().Z };
            double[] flangesMoments = { getFlangesMass() * getFlangesCG().X, getFlangesMass() * getFlangesCG().Y, getFlangesMass() * getFlangesCG().Z };

            for (int i = 0; i < 3; i++)
            {
                compMoments[i] = webMoments[i] + crownMoments[i] + flangesMoments[i];
                // Dividing the summed moments by total mass gives the combined centroid. For
                // example, webs of mass 10 at X 2, crowns of mass 5 at X 4 and flanges of mass 5
                // at X 0 give (20 + 20 + 0) / 20 = 2.
                compMoments[i] = compMoments[i] / totMass;
            }

            // Only X and Z are carried over; Y is returned as zero.
            return new Point3d(compMoments[0], 0, compMoments[2]);
        }

        /// <summary>
        /// Part of the weight class. Calculates stiffener moments from center of gravity of stiffener systems.
        /// </summary>
        public double[] getMoments()
        {
            double mass = getMass();

            // Multiplying the combined centroid by the total mass gives back the summed part
            // moments in X and Z, with Y set to zero.
            return new double[] { getCG().X * mass, 0, getCG().Z * mass };
        }
        /// <summary>
        /// Part of the weight class
        /// </summary>
        public Weight getWeightParameters()
        {
            // Packs the total mass and the moments from getMoments into a Weight; every call
            // recomputes all geometry properties.
            return (new Weight(getMass(), getMoments()));
        }
        #endregion
    }
}
