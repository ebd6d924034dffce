/*
 * Builds surfaces for a set of stiffeners along a plate and reports their area, mass, centre of
 * gravity and moments. Each stiffener has two webs rising from the plate, a crown joining their
 * tops and two flanges lying on the plate beside the webs. The constructor does all the geometry.
 * It lays one straight centreline along X, copies it in Y, projects the copies onto the plate and
 * stores each stiffener's parts in parallel arrays. Every other method derives its result from
 * those arrays: areas are summed by part, masses use each laminate's mass per area, and the
 * centroid and moments weight the parts by mass.
 */
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace DradeRio {
    /// <summary>
    /// The constructor does all geometry work, and every other method reads only what it stores in
    /// the fields below.
    /// </summary>
    internal class btmLongStiffener {
        Plate plate;
        Rhino.Geometry.Brep plate_geometry;
        Laminate webLaminate;
        Laminate crownLaminate;
        /// <summary>
        /// Read from the active Rhino document when the object is created and used by every offset,
        /// projection, sweep and join below; without an active document this access throws.
        /// </summary>
        double tolerance = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
        /// <summary>
        /// Lengths in model units: spacing is the Y step between stiffeners, startPos and endPos
        /// are X distances from the plate's minimum X, height is the web height, width is the
        /// distance between the two web feet, and flangeWidth is each flange's plan width.
        /// </summary>
        double spacing, startPos, endPos, height, width, flangeWidth;
        int numOfStiffeners;
        /// <summary>
        /// Y position of the first stiffener's centreline.
        /// </summary>
        double CLOffset;

        /// <summary>
        /// Parallel arrays with one slot per stiffener: the joined brep, plus its webs, crown and
        /// flanges kept apart so their areas and centroids can be summed by part.
        /// </summary>
        Rhino.Geometry.Brep[] stiffenerGeometry;
        Rhino.Geometry.Brep[] stiffenerWebRightGeometry;
        Rhino.Geometry.Brep[] stiffenerWebLeftGeometry;
        Rhino.Geometry.Brep[] stiffenerCrownGeometry;
        Rhino.Geometry.Brep[] stiffenerFlangeRightGeometry;
        Rhino.Geometry.Brep[] stiffenerFlangeLeftGeometry;

        public btmLongStiffener(Plate plate, Laminate webLaminate, Laminate crownLaminate, int numOfStiffeners, double CLOffset, double spacing, double startPos, double endPos, double height, double width, double flangeWidth, bool isPerpendicularToPlate)
        {
            // INITIALIZE STUFF
            this.plate = plate;
            this.plate_geometry = plate.getBrep();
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

            // All arrays are sized by numOfStiffeners; a count of zero leaves them empty, so the
            // area sums return 0.
            this.stiffenerGeometry = new Rhino.Geometry.Brep[numOfStiffeners];
            this.stiffenerWebRightGeometry = new Rhino.Geometry.Brep[numOfStiffeners];
            this.stiffenerWebLeftGeometry = new Rhino.Geometry.Brep[numOfStiffeners];
            this.stiffenerCrownGeometry = new Rhino.Geometry.Brep[numOfStiffeners];
            this.stiffenerFlangeLeftGeometry = new Rhino.Geometry.Brep[numOfStiffeners];
            this.stiffenerFlangeRightGeometry = new Rhino.Geometry.Brep[numOfStiffeners];


            // Per-stiffener working curves: plan offsets of the centreline, their projections onto
            // the plate (the web feet), and straight lines that form the web profiles and crown
            // edges.
            Rhino.Geometry.Curve[] stiff_webcurveRight = new Rhino.Geometry.Curve[numOfStiffeners];
            Rhino.Geometry.Curve[] stiff_webcurveLeft = new Rhino.Geometry.Curve[numOfStiffeners];
            Rhino.Geometry.Curve[] stiff_webLoftright = new Rhino.Geometry.Curve[numOfStiffeners];
            Rhino.Geometry.Curve[] stiff_webLoftleft = new Rhino.Geometry.Curve[numOfStiffeners];
            Rhino.Geometry.Line[] stiff_webLineRight = new Rhino.Geometry.Line[numOfStiffeners];
            Rhino.Geometry.Line[] stiff_webLineLeft = new Rhino.Geometry.Line[numOfStiffeners];
            Rhino.Geometry.Line[] stiff_webCrownLine = new Rhino.Geometry.Line[numOfStiffeners];
            Rhino.Geometry.Line[] stiff_webLineRightRight = new Rhino.Geometry.Line[numOfStiffeners];
            Rhino.Geometry.Line[] stiff_webLineLeftLeft = new Rhino.Geometry.Line[numOfStiffeners];
            Rhino.Geometry.Line[] stiff_webCrownCurve = new Rhino.Geometry.Line[numOfStiffeners];

            // Get Boundlines and Corners
            BoundingBox plate_vpanelbox = plate_geometry.GetBoundingBox(true);
            // Corner(true, false, true) picks minimum X, maximum Y and minimum Z of the plate's
            // box; only its X and Z are used, because Y is set to 0 below.
            Point3d boxCorner = plate_vpanelbox.Corner(true, false, true);
            // Both ends sit at the box's lowest Z, and the projections along the Z axis later
            // carry the curves onto the plate surface.
            Point3d startPoint = new Point3d(boxCorner.X + startPos, 0.0D, boxCorner.Z);
            Point3d endPoint = new Point3d(boxCorner.X + endPos, 0.0D, boxCorner.Z);
            Rhino.Geometry.Line BoundOS1 = new Rhino.Geometry.Line(startPoint, endPoint);

            // The line runs from larger X to smaller X whichever of startPos and endPos is bigger;
            // e.g. startPos 1 and endPos 5 on a box starting at X 0 give a line from X 5 to X 1.
            // The offsets below inherit this direction, which decides which side a positive offset
            // lands on.
            if (BoundOS1.PointAt(0).X < BoundOS1.PointAt(1).X) {
                BoundOS1.Flip();
            }
            BoundOS1.Transform(Transform.Translation(new Vector3d(0.0d, CLOffset, 0.0d)));
            // One centreline per stiffener, stepped by spacing in +Y; with CLOffset 1, spacing 0.5
            // and three stiffeners they lie at Y 1, 1.5 and 2.
            Rhino.Geometry.Curve[] arrayCrv = arrayCurve(new Rhino.Geometry.LineCurve(BoundOS1), new Vector3d(0, spacing, 0), numOfStiffeners);

            Rhino.Geometry.Curve[] cc = new Rhino.Geometry.Curve[numOfStiffeners];
            for (int i = 0; i < numOfStiffeners; i++) {
                // The centreline projected onto the plate, used only by the straight-up branch; if
                // a projection misses the plate, the empty result makes [0] throw, so every
                // centreline must lie over the plate.
                cc[i] = Curve.ProjectToBrep(arrayCrv[i], plate_geometry, new Vector3d(0, 0, 1), tolerance)[0];
                // Normals for the perpendicular webs are read from the surface of the first face.
                Surface Plsrfc = plate_geometry.Faces[0].UnderlyingSurface();

                // Plan offsets by half the width on each side of the straight centreline, giving
                // two parallel lines that are width apart.
                stiff_webcurveRight[i] = arrayCrv[i].Offset(Plane.WorldXY, width * 0.5, tolerance, CurveOffsetCornerStyle.None)[0];
                stiff_webcurveLeft[i] = arrayCrv[i].Offset(Plane.WorldXY, width * -0.5, tolerance, CurveOffsetCornerStyle.None)[0];

                // The web feet: the offsets projected onto the plate. Every later step builds from
                // these two curves.
                stiff_webLoftright[i] = Curve.ProjectToBrep(stiff_webcurveRight[i], plate_geometry, Vector3d.ZAxis, tolerance)[0];
                stiff_webLoftleft[i] = Curve.ProjectToBrep(stiff_webcurveLeft[i], plate_geometry, Vector3d.ZAxis, tolerance)[0];

                // Web tops are placed either along the plate normal at each foot's start (this
                // branch) or straight up in +Z from the projected centreline (else branch).
                if (isPerpendicularToPlate) {
                    Point3d CC_endPoint1 = stiff_webLoftright[i].PointAtStart;
                    Point3d CC_endPoint2 = stiff_webLoftleft[i].PointAtStart;
                    // Each foot start is pulled onto the brep and then onto face 0's surface to
                    // get the u, v parameters at which the normal is evaluated.
                    Point3d closeCC_endPoint1 = plate_geometry.ClosestPoint(CC_endPoint1);
                    Point3d closeCC_endPoint2 = plate_geometry.ClosestPoint(CC_endPoint2);
                    double uu1;
                    double vv1;
                    Plsrfc.ClosestPoint(closeCC_endPoint1, out uu1, out vv1);
                    double uu2;
                    double vv2;
                    Plsrfc.ClosestPoint(closeCC_endPoint2, out uu2, out vv2);
                    Vector3d normstiff1normPl = Plsrfc.NormalAt(uu1, vv1);
                    Vector3d normstiff2normPl = Plsrfc.NormalAt(uu2, vv2);
                    normstiff1normPl.Unitize();
                    normstiff2normPl.Unitize();

                    // The top points lie height away from each foot, against the unit surface
                    // normal; the face orientation decides whether that is above or below the
                    // plate.
                    Point3d stiffEndPoint1_1 = CC_endPoint1 - normstiff1normPl * height;
                    Point3d stiffEndPoint2_2 = CC_endPoint2 - normstiff2normPl * height;

                    stiff_webCrownLine[i] = new Rhino.Geometry.Line(stiffEndPoint1_1, stiffEndPoint2_2);
                    stiff_webLineRight[i] = new Rhino.Geometry.Line(CC_endPoint1, stiffEndPoint1_1);
                    stiff_webLineLeft[i] = new Rhino.Geometry.Line(CC_endPoint2, stiffEndPoint2_2);

                    Point3d stiffEndCL = new Point3d(0, 0, 0);
                    Rhino.Geometry.Line lineRight = new Rhino.Geometry.Line();
                    Rhino.Geometry.Line lineLeft = new Rhino.Geometry.Line();


                    // The right foot is paired with whichever top point is nearer, so the two webs
                    // do not cross.
                    if (stiff_webLoftright[i].PointAtStart.DistanceTo(stiffEndPoint1_1) < stiff_webLoftright[i].PointAtStart.DistanceTo(stiffEndPoint2_2)) {
                        stiffEndCL = stiffEndPoint1_1;

                        lineRight = new Rhino.Geometry.Line(stiff_webLoftright[i].PointAtStart, stiffEndCL);
                        lineLeft = new Rhino.Geometry.Line(stiff_webLoftleft[i].PointAtStart, stiffEndPoint2_2);
                    }

                    else {
                        // Swapped case: the right foot goes to the second top point, the left foot
                        // to the first, and the crown line below follows the swapped ends.
                        stiffEndCL = stiffEndPoint2_2;
                        stiffEndPoint2_2 = stiffEndPoint1_1;

                        lineRight = new Rhino.Geometry.Line(stiff_webLoftright[i].PointAtStart, stiffEndCL);
                        lineLeft = new Rhino.Geometry.Line(stiff_webLoftleft[i].PointAtStart, stiffEndPoint2_2);
                    }


                    stiff_webCrownLine[i] = new Rhino.Geometry.Line(stiffEndCL, stiffEndPoint2_2);
                    stiff_webLineRight[i] = lineRight;
                    stiff_webLineLeft[i] = lineLeft;



                    // Each flange is offset in plan away from its own web foot by flangeWidth, with
                    // the web's own sign, and then projected back onto the plate.
                    Curve leftFlange = stiff_webLoftright[i].Offset(Plane.WorldXY, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];
                    Curve rightFlange = stiff_webLoftleft[i].Offset(Plane.WorldXY, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];

                    // Both flange edges are dropped back onto the plate, so each flange surface
                    // lies on the plate between that edge and its web foot.
                    leftFlange = Curve.ProjectToBrep(leftFlange, plate_geometry, new Vector3d(0, 0, 1), tolerance)[0];
                    rightFlange = Curve.ProjectToBrep(rightFlange, plate_geometry, new Vector3d(0, 0, 1), tolerance)[0];

                    // Each web sweeps its straight start profile along its foot curve as the rail,
                    // keeping one profile along the whole length.
                    stiffenerWebRightGeometry[i] = Brep.CreateFromSweep(stiff_webLoftright[i], stiff_webLineRight[i].ToNurbsCurve(), false, tolerance)[0];
                    stiffenerWebLeftGeometry[i] = Brep.CreateFromSweep(stiff_webLoftleft[i], stiff_webLineLeft[i].ToNurbsCurve(), false, tolerance)[0];


                    // The crown is lofted between the edges at index 2 of the two web breps, so it
                    // is correct only while index 2 is each web's top edge.
                    stiffenerCrownGeometry[i] = Brep.CreateFromLoft(new Curve[] {
                        stiffenerWebRightGeometry[i].Edges[2],
                        stiffenerWebLeftGeometry[i].Edges[2]
                    }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];

                    // Each flange surface spans its projected outer edge and the web foot it was
                    // offset from: leftFlange pairs with the right foot and rightFlange with the
                    // left foot.
                    stiffenerFlangeLeftGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { leftFlange, stiff_webLoftright[i] });
                    stiffenerFlangeRightGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { rightFlange, stiff_webLoftleft[i] });

                    // The five parts are joined at tolerance and only the first joined piece is
                    // kept. A part that fails to join is missing from stiffenerGeometry but still
                    // counts in the part arrays used for area and mass.
                    stiffenerGeometry[i] = Brep.JoinBreps(new Rhino.Geometry.Brep[] {
                        stiffenerWebRightGeometry[i],
                        stiffenerWebLeftGeometry[i],
                        stiffenerCrownGeometry[i],
                        stiffenerFlangeLeftGeometry[i],
                        stiffenerFlangeRightGeometry[i],
                    }, tolerance)[0];
                }


                else {
                    // Tops sit above the start of the projected centreline, raised by height in +Z
                    // and spread by half the width each way in Y, so the crown is level across its
                    // width.
                    Point3d CC_endPoint1 = cc[i].PointAtStart;
                    CC_endPoint1.Transform(Transform.Translation(new Vector3d(0, 0, height)));
                    Point3d CC_endPoint1_right = CC_endPoint1;
                    Point3d CC_endPoint1_left = CC_endPoint1;

                    CC_endPoint1_right.Transform(Transform.Translation(0, 0.5 * width, 0));
                    CC_endPoint1_left.Transform(Transform.Translation(0, -0.5 * width, 0));

                    Point3d CCPt1 = new Point3d(0, 0, 0);
                    Point3d CCPt2 = new Point3d(0, 0, 0);
                    // The right foot gets the nearer of the two tops so the webs do not cross; the
                    // same choice is repeated at the far end.
                    if (stiff_webLoftright[i].PointAtStart.DistanceTo(CC_endPoint1_right) < stiff_webLoftright[i].PointAtStart.DistanceTo(CC_endPoint1_left)) {
                        CCPt1 = CC_endPoint1_right;
                        CCPt2 = CC_endPoint1_left;
                        stiff_webLineRight[i] = new Rhino.Geometry.Line(stiff_webLoftright[i].PointAtStart, CCPt1);
                        stiff_webLineLeft[i] = new Rhino.Geometry.Line(stiff_webLoftleft[i].PointAtStart, CCPt2);
                    }

                    else {
                        CCPt1 = CC_endPoint1_left;
                        CCPt2 = CC_endPoint1_right;
                        stiff_webLineRight[i] = new Rhino.Geometry.Line(stiff_webLoftright[i].PointAtStart, CCPt1);
                        stiff_webLineLeft[i] = new Rhino.Geometry.Line(stiff_webLoftleft[i].PointAtStart, CCPt2);
                    }
                    stiff_webCrownLine[i] = new Rhino.Geometry.Line(CCPt1, CCPt2);

                    // The far-end profiles are built the same way from the centreline's end point,
                    // giving each web a second shape for its sweep.
                    Point3d CC_endPoint2_1 = cc[i].PointAtEnd;
                    CC_endPoint2_1.Transform(Transform.Translation(new Vector3d(0, 0, height)));
                    Point3d CC_endPoint2_1_right = CC_endPoint2_1; Point3d CC_endPoint2_1_left = CC_endPoint2_1;
                    CC_endPoint2_1_right.Transform(Transform.Translation(0, 0.5 * width, 0));
                    CC_endPoint2_1_left.Transform(Transform.Translation(0, -0.5 * width, 0));
                    Point3d CCPt3 = new Point3d(0, 0, 0);
                    Point3d CCPt4 = new Point3d(0, 0, 0);
                    if (stiff_webLoftright[i].PointAtEnd.DistanceTo(CC_endPoint2_1_right) < stiff_webLoftright[i].PointAtEnd.DistanceTo(CC_endPoint2_1_left)) {
                        CCPt3 = CC_endPoint2_1_right;
                        CCPt4 = CC_endPoint2_1_left;
                        stiff_webLineRightRight[i] = new Rhino.Geometry.Line(stiff_webLoftright[i].PointAtEnd, CCPt3);
                        stiff_webLineLeftLeft[i] = new Rhino.Geometry.Line(stiff_webLoftleft[i].PointAtEnd, CCPt4);
                    }

                    else {
                        CCPt3 = CC_endPoint2_1_left;
                        CCPt4 = CC_endPoint2_1_right;
                        stiff_webLineRightRight[i] = new Rhino.Geometry.Line(stiff_webLoftright[i].PointAtEnd, CCPt3);
                        stiff_webLineLeftLeft[i] = new Rhino.Geometry.Line(stiff_webLoftleft[i].PointAtEnd, CCPt4);
                    }
                    stiff_webCrownCurve[i] = new Rhino.Geometry.Line(CCPt3, CCPt4);

                    // The flange edges are made exactly as in the perpendicular branch.
                    Curve leftFlange = stiff_webLoftright[i].Offset(Plane.WorldXY, flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];
                    Curve rightFlange = stiff_webLoftleft[i].Offset(Plane.WorldXY, -flangeWidth, tolerance, CurveOffsetCornerStyle.None)[0];

                    leftFlange = Curve.ProjectToBrep(leftFlange, plate_geometry, new Vector3d(0, 0, 1), tolerance)[0];
                    rightFlange = Curve.ProjectToBrep(rightFlange, plate_geometry, new Vector3d(0, 0, 1), tolerance)[0];


                    // A one-rail sweep through two profiles, so a web can change from its start
                    // profile to its end profile along the rail when the plate's height varies.
                    SweepOneRail sweep = new SweepOneRail();
                    sweep.GlobalShapeBlending = true;

                    stiffenerWebRightGeometry[i] = sweep.PerformSweep(
                        stiff_webLoftright[i],
                        new Curve[] {
                        stiff_webLineRight[i].ToNurbsCurve(),
                        stiff_webLineRightRight[i].ToNurbsCurve()
                        }
                        )[0];
                    stiffenerWebLeftGeometry[i] = sweep.PerformSweep(
                        stiff_webLoftleft[i],
                        new Curve[] {
                        stiff_webLineLeft[i].ToNurbsCurve(),
                        stiff_webLineLeftLeft[i].ToNurbsCurve()
                        }
                        )[0];

                    // As above, the crown is correct only while edge index 2 is the top edge of
                    // each swept web.
                    stiffenerCrownGeometry[i] = Brep.CreateFromLoft(new Curve[] {
                        stiffenerWebRightGeometry[i].Edges[2],
                        stiffenerWebLeftGeometry[i].Edges[2]
                    }, Point3d.Unset, Point3d.Unset, LoftType.Normal, false)[0];

                    stiffenerFlangeLeftGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { leftFlange, stiff_webLoftright[i] });
                    stiffenerFlangeRightGeometry[i] = Brep.CreateEdgeSurface(new Curve[] { rightFlange, stiff_webLoftleft[i] });

                    // The same join as above: only the first joined piece is kept.
                    stiffenerGeometry[i] = Brep.JoinBreps(new Brep[] {
                        stiffenerWebRightGeometry[i],
                        stiffenerWebLeftGeometry[i],
                        stiffenerCrownGeometry[i],
                        stiffenerFlangeLeftGeometry[i],
                        stiffenerFlangeRightGeometry[i],
                    }, tolerance)[0];

                }

            }

        }

        /// <summary>
        /// Returns N copies of G, where copy i is moved by D times i, so the first copy stays where
        /// G is; e.g. D (0, 0.5, 0) with N 3 gives Y offsets 0, 0.5 and 1. A null G or an invalid D
        /// gives an empty array, and the constructor's [i] reads would then throw.
        /// </summary>
        private Rhino.Geometry.Curve[] arrayCurve(Curve G, Vector3d D, int N)
        {
            List<Curve> B = new List<Curve>(N);

            if (G != null && D.IsValid && N >= 0)
            {
                for (int i = 0; i < N; i++)
                {
                    Transform T = Transform.Translation(D * i);
                    // G is duplicated so that G itself is never moved.
                    GeometryBase B1 = G.Duplicate();
                    B1.Transform(T);
                    B.Add((Curve)B1);
                }
            }
            return B.ToArray();
        }


        //Get the outer bound of all stiffeners
        public Rhino.Geometry.Brep[] getBrep()
        {
            // Returns the stored array itself, not a copy; getSolidBrep works on this same array.
            return this.stiffenerGeometry;
        }

        //Get the mirrored stiffeners
        public Rhino.Geometry.Brep[] getMirrorBrep()
        {
            Rhino.Geometry.Brep[] mirroredPlate = new Rhino.Geometry.Brep[this.stiffenerGeometry.Length];
            for (int i = 0; i < mirroredPlate.Length; i++)
            {
                // Each brep is copied first so the stored stiffeners stay in place. The mirror
                // plane passes through the origin with normal Y, so each point (x, y, z) maps to
                // (x, -y, z).
                mirroredPlate[i] = this.stiffenerGeometry[i].DuplicateBrep();
                mirroredPlate[i].Transform(Transform.Mirror(new Plane(new Point3d(0, 0, 0), Vector3d.YAxis)));
            }
            return mirroredPlate;
        }

        //Get the solid brep of the stiffeners
        public Rhino.Geometry.Brep[] getSolidBrep()
        {
            // A fixed shell thickness of 0.02 model units, offset outward into closed solids.
            double thickness = 0.02;
            bool outwards = true;
            bool solid = true;
            Rhino.Geometry.Brep[] breps1;
            Rhino.Geometry.Brep[] breps2;
            // All stiffeners are joined before offsetting. Stiffeners that do not touch each other
            // stay separate pieces, and each piece is thickened.
            Rhino.Geometry.Brep[] joinedBreps = Rhino.Geometry.Brep.JoinBreps(this.getBrep(), tolerance).SelectMany(
                piece => Rhino.Geometry.Brep.CreateOffsetBrep(piece,
                thickness, outwards, solid, tolerance,
                out breps1, out breps2)).ToArray();
            return joinedBreps;
        }

        //Calculate web area of the stiffeners
        private double getWebArea()
        {
            // Sums both webs of every stiffener in the built set; the mirrored set is not included
            // here.
            double stiffenerWebRightArea = 0;
            double stiffenerWebLeftArea = 0;
            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                stiffenerWebRightArea += this.stiffenerWebRightGeometry[i].GetArea();
            }
            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                stiffenerWebLeftArea += this.stiffenerWebLeftGeometry[i].GetArea();
            }
            return stiffenerWebRightArea + stiffenerWebLeftArea;
        }

        //Calculates crown area of the stiffeners
        private double getCrownArea()
        {
            // Sums the crowns of every stiffener in the built set.
            double crownArea = 0;
            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                crownArea += this.stiffenerCrownGeometry[i].GetArea();
            }
            return crownArea;
        }

        //Calculate flange area of the stiffeners
        private double getFlangesArea()
        {
            // Sums both flanges of every stiffener; only the total is returned.
            double flangeRightArea = 0;
            double flangeLeftArea = 0;
            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                flangeRightArea += this.stiffenerFlangeLeftGeometry[i].GetArea();
            }
            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                flangeLeftArea += this.stiffenerFlangeRightGeometry[i].GetArea();
            }
            return flangeRightArea + flangeLeftArea;
        }

        //Calculates entire laminate area of the stiffeners
        public double getArea()
        {
            // The sum is doubled because getMirrorBrep yields the same shapes mirrored across the
            // XZ plane, with equal area; e.g. webs 4, crown 1 and flanges 2 give 14.
            double totalArea = (getWebArea() + getCrownArea() + getFlangesArea()) * 2;
            return totalArea;
        }

        //Calculates the Center of Gravity a crown
        private Rhino.Geometry.Point3d getCrownCG()
        {
            // The centroid of all crowns taken together, computed over the whole array in one
            // call.
            Rhino.Geometry.Point3d cg = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerCrownGeometry
                ).Centroid;
            return cg;
        }

        //Calculates the Center of Gravity of the Webs
        private Rhino.Geometry.Point3d getWebCG()
        {
            // Right and left webs are computed separately and combined by area; e.g. areas 2 and 2
            // with centroid X 1 and 3 give X 2. Y is returned as 0, which is the centroid Y of
            // these webs taken together with their mirror across the XZ plane.
            Rhino.Geometry.Point3d cg1 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerWebRightGeometry
                ).Centroid;
            Rhino.Geometry.Point3d cg2 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerWebLeftGeometry
                ).Centroid;
            double area1 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerWebRightGeometry
                ).Area;
            double area2 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerWebLeftGeometry
                ).Area;
            double cgx = (cg1.X * area1 + cg2.X * area2);
            double cgz = (cg1.Z * area1 + cg2.Z * area2);
            double areaTotal = area1 + area2;
            return new Rhino.Geometry.Point3d(cgx / areaTotal, 0, cgz / areaTotal);
        }

        //Calculates the Center of Gravity of the flanges
        private Rhino.Geometry.Point3d getFlangesCG()
        {
            // The same area-weighted combination as getWebCG, applied to the two flange sets.
            Rhino.Geometry.Point3d cg1 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerFlangeRightGeometry
                ).Centroid;
            Rhino.Geometry.Point3d cg2 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerFlangeLeftGeometry
                ).Centroid;
            double area1 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerFlangeRightGeometry
                ).Area;
            double area2 = Rhino.Geometry.AreaMassProperties.Compute(
                this.stiffenerFlangeLeftGeometry
                ).Area;
            double cgx = (cg1.X * area1 + cg2.X * area2);
            double cgz = (cg1.Z * area1 + cg2.Z * area2);
            double areaTotal = area1 + area2;
            return new Rhino.Geometry.Point3d(cgx / areaTotal, 0, cgz / areaTotal);
        }

        //Calculate Mass of the web
        private double getWebMass()
        {
            // Web area times the laminate's mass per area, doubled for the mirrored set as in
            // getArea.
            return 2 * getWebArea() * webLaminate.getMassPerArea();
        }

        //Calculate Mass of the crown
        private double getCrownMass()
        {
            // The crown alone uses crownLaminate.
            return 2 * getCrownArea() * crownLaminate.getMassPerArea();
        }

        //Calculate Mass of the Flanges
        private double getFlangesMass()
        {
            // The flanges are weighted with the web laminate's mass per area.
            return 2 * getFlangesArea() * webLaminate.getMassPerArea();
        }

        //Calculates entire mass of the stiffeners
        public double getMass()
        {
            return getWebMass() + getCrownMass() + getFlangesMass();
        }

        //Calculates entire center of gravity of the stiffeners
        public Rhino.Geometry.Point3d getCG()
        {
            double m = getMass(); // Caching the mass

            // Mass times centroid is built per axis for each part, then summed and divided by the
            // total mass.
            double[] calculateComponents = new double[3];
            double[] calculateWebComponents = {
            getWebMass() * getWebCG().X,
            getWebMass() * getWebCG().Y,
            getWebMass() * getWebCG().Z
        };

            double[] calculateCrownComponents = {
            getCrownMass() * getCrownCG().X,
            getCrownMass() * getCrownCG().Y,
            getCrownMass() * getCrownCG().Z
        };

            double[] calculateFlangeComponents = {
            getFlangesMass() * getFlangesCG().X,
            getFlangesMass() * getFlangesCG().Y,
            getFlangesMass() * getFlangesCG().Z
        };

            // A mass-weighted average of the three part centroids; e.g. webs of mass 10 at X 1,
            // crown 5 at X 4 and flanges 5 at X 0 give (10 + 20 + 0) / 20 = 1.5. A total mass of
            // zero gives a non-finite result.
            for (int i = 0; i < 3; i++)
            {
                calculateComponents[i] = calculateWebComponents[i] + calculateCrownComponents[i] + calculateFlangeComponents[i];
                calculateComponents[i] = calculateComponents[i] / m;
            }
            // Y is returned as 0, as in the web and flange centroids.
            return new Rhino.Geometry.Point3d(calculateComponents[0], 0, calculateComponents[2]);
        }

        //Calculates the moments of the stiffeners
        public double[] getMoments()
        {
            // First moments about the origin, mass times CG X and Z, with a Y moment of 0; e.g.
            // mass 20 with CG (1.5, 0, 2) gives 30, 0 and 40.
            double w = getMass();
            return new double[] {
                getCG().X * w,
                0,
                getCG().Z * w
            };
        }

        //Calculates the weight parameters of the stiffeners
        public Weight getWeightParameters()
        {
            // Each call recomputes areas, masses and centroids from the stored breps, because no
            // result is kept between calls.
            return new Weight(getMass(), getMoments());
        }

    }
}
