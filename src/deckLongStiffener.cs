using System.Collections.Generic;
using System.Linq;

using Rhino;
using Rhino.Geometry;
using System.Resources;

namespace DradeRio
{
    /// <summary>
    /// Class that makes a long stiffener.
    /// </summary>
    class deckLongStiffener
    {
        private Plate plate;
        private Brep plate_geometry;
        private Laminate webLaminate;
        private Laminate crownLaminate;

        private double spacing;
        private double startPos;
        private double endPos;

        private double height;
        private double width;
        private double flangeWidth;

        private int numOfStiffeners;

        private double CLOffset;

        private Brep[] stiffenerGeometry;
        private Brep[] stiffenerWebRightGeometry;
        private Brep[] stiffenerWebLeftGeometry;
        private Brep[] stiffenerCrownGeometry;
        private Brep[] stiffenerFlangeRightGeometry;
        private Brep[] stiffenerFlangeLeftGeometry;


        public deckLongStiffener(Plate plate, Laminate webLaminate, Laminate crownLaminate, int numOfStiffeners, double CLOffset, double spacing, double startPos, double endPos, double height, double width, double flangeWidth)
        {
            tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            this.plate = plate;
            plate_geometry = plate.getBrep();
            this.webLaminate = webLaminate;
            this.crownLaminate = crownLaminate;

            this.numOfStiffeners = numOfStiffeners;
            this.CLOffset = CLOffset;

            this.spacing = spacing;
            this.startPos = startPos;
            this.endPos = endPos;

            this.height = height;
            this.width = width;
            this.flangeWidth = flangeWidth;

            stiffenerGeometry = new Brep[numOfStiffeners];
            stiffenerWebRightGeometry = new Brep[numOfStiffeners];
            stiffenerWebLeftGeometry = new Brep[numOfStiffeners];
            stiffenerCrownGeometry = new Brep[numOfStiffeners];
            stiffenerFlangeLeftGeometry = new Brep[numOfStiffeners];
            stiffenerFlangeRightGeometry = new Brep[numOfStiffeners];

            Curve[] stiffenerWebRightCurves = new Curve[numOfStiffeners];
            Curve[] stiffenerWebLeftCurves = new Curve[numOfStiffeners];
            Curve[] stiffenerWebRightCurvesProj = new Curve[numOfStiffeners];
            Curve[] stiffenerWebLeftCurvesProj = new Curve[numOfStiffeners];
            Line[] stiffenerCrownLine = new Line[numOfStiffeners];
            Line[] stiffenerWebRightLine = new Line[numOfStiffeners];
            Line[] stiffenerWebLeftLine = new Line[numOfStiffeners];

            BoundingBox box = plate_geometry.GetBoundingBox(true);
            Point3d P1 = box.Corner(true, false, true);
            // The run starts from the min-X, max-Z corner of the plate's bounding box, so startPos
            // and endPos are measured forward from the plate's aft end and the line sits at the
            // plate's top height, above the surface it is later projected onto.
            Line startLine = new Line(new Point3d(P1.X + startPos, 0, P1.Z), new Point3d(P1.X + endPos, 0, P1.Z));
            // Shifting sideways by CLOffset puts the first stiffener that far from the centreline
            // at Y = 0; the others follow at multiples of spacing.
            startLine.Transform(Transform.Translation(new Vector3d(0, CLOffset, 0)));

            // Copies are stepped in +Y, so stiffener j lies at CLOffset + j * spacing; for example
            // CLOffset 0.3 and spacing 0.5 give 0.3, 0.8 and 1.3 for three stiffeners.
            Curve[] TransCurves = arrayCurve(new LineCurve(startLine), new Vector3d(0, spacing, 0), numOfStiffeners);



            Curve[] crownCurves = new Curve[numOfStiffeners];
            for (int j = 0; j < numOfStiffeners; j++)
            {
                //get crown curve (on top of plate)
                crownCurves[j] = Curve.ProjectToBrep(TransCurves[j], plate_geometry, new Vector3d(0, 0, -1), tolerance)[0];

                //offset curves to make configuration of stiffener
                Plane referencePlane = Plane.WorldXY;
                // The web curves are offset from the unprojected straight line in the world XY
                // plane and projected afterwards, so the half-width is measured in plan rather
                // than along the curved deck.
                stiffenerWebRightCurves[j] = TransCurves[j].Offset(referencePlane, width * 0.5, tolerance, CurveOffsetCornerStyle.None)[0];
                stiffenerWebLeftCurves[j] = TransCurves[j].Offset(referencePlane, width * (-0.5), tolerance, CurveOffsetCornerStyle.None)[0];

                //project curves on the top of the plate
                stiffenerWebRightCurvesProj[j] = Curve.ProjectToBrep(stiffenerWebRightCurves[j], plate_geometry, new Vector3d(0, 0, -1), tolerance)[0];
                stiffenerWebLeftCurvesProj[j] = Curve.ProjectToBrep(stiffenerWebLeftCurves[j], plate_geometry, new Vector3d(0, 0, -1), tolerance)[0];

                //find lines

                Vector3d tanVector = crownCurves[j].TangentAtStart;
                tanVector.Unitize();
                Vector3d crossProduct = Vector3d.CrossProduct(tanVector, Vector3d.ZAxis);
                crossProduct.Unitize();
                Point3d start = new Point3d(crownCurves[j].PointAtStart.X, crownCurves[j].PointAtStart.Y, crownCurves[j].PointAtStart.Z - height);
                Point3d Webpt1 = start + crossProduct * 0.5 * width;
                Point3d Webpt2 = start - crossProduct * 0.5 * width;

                // Both candidate points are measured against the right web's start, so whichever
                // is nearer becomes the right web's lower end; this keeps the two webs from
                // crossing whatever way the offset sign turns out.
                double Webpt1DistToProj = stiffenerWebRightCurvesProj[j].PointAtStart.DistanceTo(Webpt1);
                double Webpt2DistToProj = stiffenerWebRightCurvesProj[j].PointAtStart.DistanceTo(Webpt2);

                Point3d pt1, pt2;
                Line Webline1, Webline2;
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

                //make flange curves

                Curve stiffenerFlangeLeftCurve = stiffenerWebRightCurvesProj[j].Offset(Plane.WorldXY, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];
                Curve stiffenerFlangeRightCurve = stiffenerWebLeftCurvesProj[j].Offset(Plane.WorldXY, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];

                //project flange curves
                stiffenerFlangeLeftCurve = Curve.ProjectToBrep(stiffenerFlangeLeftCurve, plate_geometry, new Vector3d(0, 0, -1), tolerance)[0];
                stiffenerFlangeRightCurve = Curve.ProjectToBrep(stiffenerFlangeRightCurve, plate_geometry, new Vector3d(0, 0, -1), tolerance)[0];

                //make surfaces 
                stiffenerWebRightGeometry[j] = Brep.CreateFromSweep(stiffenerWebRightCurvesProj[j], stiffenerWebRightLine[j].ToNurbsCurve(), false, tolerance)[0];
                stiffenerWebLeftGeometry[j] = Brep.CreateFromSweep(stiffenerWebLeftCurvesProj[j], stiffenerWebLeftLine[j].ToNurbsCurve(), false, tolerance)[0];
                // Edge index 2 is taken as the lower edge of each swept web; the crown is lofted
                // between those two edges, so a change in how the sweeps are built can change
                // which edge index is the right one.
                stiffenerCrownGeometry[j] = Brep.CreateFromLoft(new Curve[] { stiffenerWebRightGeometry[j].Edges[2], stiffenerWebLeftGeometry[j].Edges[2] }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];
                stiffenerFlangeLeftGeometry[j] = Brep.CreateEdgeSurface(new Curve[] { stiffenerFlangeLeftCurve, stiffenerWebRightCurvesProj[j] });
                stiffenerFlangeRightGeometry[j] = Brep.CreateEdgeSurface(new Curve[] { stiffenerFlangeRightCurve, stiffenerWebLeftCurvesProj[j] });

                //merge breps
                stiffenerGeometry[j] = Brep.JoinBreps(new Brep[] { stiffenerWebRightGeometry[j], stiffenerWebLeftGeometry[j], stiffenerCrownGeometry[j], stiffenerFlangeLeftGeometry[j], stiffenerFlangeRightGeometry[j] }, tolerance)[0];
            }

        }

        private double tolerance;

        /// <summary>
        /// Given a curve G, evenly space the curves along a offset vector D with number N
        /// </summary>
        private Curve[] arrayCurve(Curve G, Vector3d D, int N)
        {
            List<Curve> startCurves = new List<Curve>(N);
            if (G != null && D.IsValid && N >= 0)
            {
                for (int i = 0; i < N; i++)
                {
                    Transform moveSpacing = Transform.Translation(D * i);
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

        /// <summary>
        /// Mirrors about the XZ plane through the origin, giving the matching set on the other side
        /// of the centreline at Y = 0.
        /// </summary>
        public Brep[] getMirrorBrep()
        {
            Brep[] mirrorBrep = new Brep[stiffenerGeometry.Length];
            for (int i = 0; i < mirrorBrep.Length; i++)
            {
                mirrorBrep[i] = stiffenerGeometry[i].DuplicateBrep();
                mirrorBrep[i].Transform(Transform.Mirror(new Plane(new Point3d(0, 0, 0), Vector3d.YAxis)));
            }
            return mirrorBrep;
        }

        /// <summary>
        /// Joins the stiffeners and thickens each joined piece by 0.02 model units, so stiffeners
        /// that do not touch each other are all kept.
        /// </summary>
        public Brep[] getSolidBrep()
        {
            return Brep.JoinBreps(getBrep(), tolerance).SelectMany(piece => Brep.CreateOffsetBrep(piece, 0.02, true, true, tolerance, out Brep[] b, out Brep[] w)).ToArray();
        }

        #region (get) for area
        /// <summary>
        /// Part of the geometry class. Gets the area of all stiffener webs combined. Directionally does not have an impact.
        /// </summary>
        private double getWebArea()
        {
            double area_Right = 0;
            double area_Left = 0;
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
            // Times two counts the mirrored side, since only one side's geometry is stored.
            return (getWebArea() + getCrownArea() + getFlangesArea()) * 2;
        }
        #endregion

        #region (get) for weights and COG calc

        /// <summary>
        /// Part of the weight class. Gets the crown cenroid.
        /// </summary>
        private Point3d getCrownCG()
        {
            return AreaMassProperties.Compute(stiffenerCrownGeometry).Centroid;
        }

        /// <summary>
        /// Part of the weight class. Gets the webs cenroid.
        /// </summary>
        private Point3d getWebCG()
        {
            Point3d stiffenerWebRightCG = AreaMassProperties.Compute(stiffenerWebRightGeometry).Centroid;
            Point3d stiffenerWebLeftCG = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Centroid;

            // The areas are used as weights in place of masses; this is valid because both webs
            // share one laminate.
            double weightRight = AreaMassProperties.Compute(stiffenerWebRightGeometry).Area;
            double weightLeft = AreaMassProperties.Compute(stiffenerWebLeftGeometry).Area;

            double sumX = stiffenerWebRightCG.X * weightRight + stiffenerWebLeftCG.X * weightLeft;
            double sumZ = stiffenerWebRightCG.Z * weightRight + stiffenerWebLeftCG.Z * weightLeft;
            double weightSum = weightRight + weightLeft;

            // Y is set to 0 because the mirrored set cancels the sideways moment, leaving the
            // combined centroid on the centreline.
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
            // The factor 2.0 counts the mirrored stiffeners, matching getArea.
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
            // Flanges use the web laminate, not the crown laminate.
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
            // A total mass of zero, for example with no stiffeners, gives NaN coordinates.
            double totMass = getMass();
            double[] compMoments = new double[3];
            double[] webMoments = { getWebMass() * getWebCG().X, getWebMass() * getWebCG().Y, getWebMass() * getWebCG().Z };
            double[] crownMoments = { getCrownMass() * getCrownCG().X, getCrownMass() * getCrownCG().Y, getCrownMass() * getCrownCG().Z };
            double[] flangesMoments = { getFlangesMass() * getFlangesCG().X, getFlangesMass() * getFlangesCG().Y, getFlangesMass() * getFlangesCG().Z };

            for (int i = 0; i < 3; i++)
            {
                compMoments[i] = webMoments[i] + crownMoments[i] + flangesMoments[i];
                compMoments[i] = compMoments[i] / totMass;
            }

            // Y is dropped because the mirrored pair is symmetric about the centreline.
            return new Point3d(compMoments[0], 0, compMoments[2]);
        }

        /// <summary>
        /// Part of the weight class. Calculates stiffener moments from center of gravity of stiffener systems.
        /// </summary>
        public double[] getMoments()
        {
            double mass = getMass();

            // Each call to getCG rebuilds every area and centroid again, so this method repeats
            // the full geometry work twice.
            return new double[] { getCG().X * mass, 0, getCG().Z * mass };
        }

        /// <summary>
        /// Part of the weight class
        /// </summary>
        public Weight getWeightParameters()
        {
            return (new Weight(getMass(), getMoments()));
        }
        #endregion
    }
}
