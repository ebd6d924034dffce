/*
 * Turns a text laminate plan into a thickness and a mass per area, then uses that to weigh a plate
 * and a set of side stiffeners modelled as Rhino Breps. Laminate is built first and reads the
 * active Rhino document's unit system, so one must exist. Plate and sideLongStiffeners keep only
 * one half of a symmetric part in their geometry and double areas and masses to count the other
 * half. sideLongStiffeners builds its geometry in its constructor and keeps it in parallel arrays.
 * Its getters recompute areas, centroids and masses from those arrays on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

using Grasshopper.Kernel;

using Rhino.Geometry;
using MathNet.Numerics.LinearAlgebra;

namespace DradeRio
{
    /// <summary>
    /// Holds the thickness, layer count and mass per area of one laminate, all worked out once in
    /// the constructor.
    /// </summary>
    class Laminate
    {
        string lam_plan;
        /// <summary>
        /// Divides the summed layer weight, so a value of 0.5 doubles the mass per area.
        /// </summary>
        double glassRatio;
        double massPerArea;
        double thickness;
        /// <summary>
        /// Counts every non-empty plan line, including names the switch does not recognise.
        /// </summary>
        int numOfLayers;

        /// <summary>
        /// The result depends on the plan text, the glass ratio and the active document's model
        /// units. Example in metres with glassRatio 0.5 and a plan of "csm-450" and "wr-600" on
        /// separate lines: thickness 1.125 + 0.72 = 1.845, weight 1050, then 1.05 / 0.5 = 2.1,
        /// divided by 1² = 2.1. A glassRatio of 0 gives infinity, or NaN when no line matched.
        /// </summary>
        public Laminate(string lam_plan, double glassRatio)
        {
            this.lam_plan = lam_plan;
            this.glassRatio = glassRatio;

            var descr = new string[0];
            double weigth = 0;

            try
            {
                // Only Environment.NewLine separates entries, and blank lines are dropped. A null
                // plan throws here; the catch logs it and leaves descr empty, so the laminate has
                // zero layers, zero thickness and zero weight.
                descr = lam_plan.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception: " + e.Message);
            }

            this.numOfLayers = descr.Length;

            for (int i = 0; i < descr.Length; i++)
            {
                // Matching is exact and case-sensitive, so a name with extra spaces or another
                // spelling adds neither thickness nor weight but still counts in numOfLayers.
                switch (descr[i])
                {
                    case "csm-300":
                        this.thickness += 0.75;
                        weigth += 300;
                        break;

                    case "csm-450":
                        this.thickness += 1.125;
                        weigth += 450;
                        break;

                    case "csm-600":
                        this.thickness += 1.5;
                        weigth += 600;
                        break;

                    case "wr-600":
                        this.thickness += 0.72;
                        weigth += 600;
                        break;

                    case "wr-800":
                        this.thickness += 0.96;
                        weigth += 800;
                        break;

                    // Each combi entry adds the thickness of two layers but only its own single
                    // weight figure.
                    case "combi-900":
                        this.thickness += 0.72; //WR
                        this.thickness += 0.75; //CSM
                        weigth += 900;
                        break;

                    case "combi-1100":
                        this.thickness += 0.96; //WR
                        this.thickness += 0.75; //CSM
                        weigth += 1100;
                        break;
                }
            }

            // Divides the summed weight by 1000 before applying the glass ratio.
            this.massPerArea = weigth / 1000;
            this.massPerArea = this.massPerArea / this.glassRatio;

            // The mass is converted from kilograms to pounds for feet, inch and yard models, and
            // the area from square metres to the square of the model unit.
            if (Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Feet || Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Inches || Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem == Rhino.UnitSystem.Yards)
            {
                this.massPerArea = 2.20462 * this.massPerArea;
            }
            // UnitScale(Meters, model) is the number of model units in one metre, so dividing by
            // its square rescales the per-area value. In millimetres the scale is 1000, so 2.1
            // becomes 2.1e-6.
            this.massPerArea = this.massPerArea / Math.Pow(Rhino.RhinoMath.UnitScale(Rhino.UnitSystem.Meters, Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem), 2);
        }

        public double getThickness()
        {
            return this.thickness;
        }

        public double getMassPerArea()
        {
            return this.massPerArea;
        }

        public string getPlan()
        {
            return this.lam_plan;
        }
        public int getNumOfLayers()
        {
            return this.numOfLayers;
        }

    }

    /// <summary>
    /// Pairs one half of a plate surface with its laminate. Every figure it returns counts both
    /// halves.
    /// </summary>
    class Plate
    {
        Laminate lam;
        Brep plate_geometry;

        public Plate(Brep plate_geometry, Laminate lam)
        {
            this.plate_geometry = plate_geometry;
            this.lam = lam;
        }

        public Brep getBrep()
        {
            return this.plate_geometry;
        }

        /// <summary>
        /// Returns 0 if the Brep or the laminate is null, or if either call throws; otherwise 2 ×
        /// area × mass per area. Example: area 3 with 2.1 per unit area gives 12.6.
        /// </summary>
        public double getMass()
        {
            double area = 0;
            double massPerArea = 0;

            try
            {
                area = this.plate_geometry.GetArea();
            }
            catch
            {
                return 0;
            }
            try
            {
                massPerArea = this.lam.getMassPerArea();
            }
            catch
            {
                return 0;
            }

            return 2 * area * massPerArea;
        }

        /// <summary>
        /// Doubles the Brep area to count the mirrored half, and returns 0 if the area call fails.
        /// </summary>
        public double getArea()
        {
            double area = 0;
         
            try
            {
                area = this.plate_geometry.GetArea();
            }
            catch
            {
                return 0;
            }

            return 2 * area;
        }
        /// <summary>
        /// Returns the origin when the centroid cannot be computed, so the moments then come out as
        /// zero.
        /// </summary>
        public Point3d getCG()
        {
            try
            {
                var centroid = (AreaMassProperties.Compute(this.plate_geometry)).Centroid;
                return centroid;
            }
            catch
            {
                return new Point3d();
            }
        }
        /// <summary>
        /// Takes moments about X and Z only; the Y entry is fixed at 0. Each call recomputes the
        /// mass and the centroid twice.
        /// </summary>
        public double[] getMoments()
        {
            return new double[] { this.getMass() * this.getCG().X, 0, this.getMass() * this.getCG().Z };
        }

        public Laminate getLam()
        {
            return this.lam;
        }

        public Weight getWeightParameters()
        {
            return new Weight(this.getMass(), this.getMoments());
        }


    }
    /// <summary>
    /// Builds a row of stiffeners on one plate half. Each one has two webs, a crown, two flanges
    /// and a joined Brep. The arrays are indexed by stiffener, and an entry stays null when that
    /// stiffener fails to build.
    /// </summary>
    class sideLongStiffeners
    {
        Plate plate;
        Brep plate_geometry;
        Laminate webLaminate;
        Laminate crownLaminate;
        double spacing;           // Spacing from edge
        double startPos;          // Start
        double endPos;            // End
        double height;
        /// <summary>
        /// Read from the active document when the object is created, and used for every offset,
        /// projection, sweep and join.
        /// </summary>
        private double tolerance = Rhino.RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

        double width;             // Width of Stiffener
        int numOfStiffeners;      // Number of Stiffeners
        double CLOffset;
        double flangeWidth;


        Brep[] stiffenerGeometry;
        Brep[] stiffenerWebRightGeometry;
        Brep[] stiffenerWebLeftGeometry;
        Brep[] stiffenerFlangeRightGeometry;
        Brep[] stiffenerFlangeLeftGeometry;
        Brep[] stiffenerCrownGeometry;
        /// <summary>
        /// numOfStiffeners sets every array length and must not be negative. startPos and endPos
        /// are measured in X from the plate bounding box minimum. CLOffset and spacing are measured
        /// in Z from that minimum. Example: with CLOffset 100, spacing 50 and three stiffeners, the
        /// base lines sit at minimum Z + 100, + 150 and + 200.
        /// </summary>
        public sideLongStiffeners(
        Plate plate,
        Laminate webLaminate,
        Laminate crownLaminate,
        int numOfStiffeners,
        double CLOffset,
        double spacing,
        double startPos,
        double endPos,
        double height,
        double width,
        double flangeWidth)
        {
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
            this.stiffenerGeometry = new Brep[numOfStiffeners];
            this.stiffenerWebRightGeometry = new Brep[numOfStiffeners];
            this.stiffenerWebLeftGeometry = new Brep[numOfStiffeners];
            this.stiffenerCrownGeometry = new Brep[numOfStiffeners];
            this.stiffenerFlangeLeftGeometry = new Brep[numOfStiffeners];
            this.stiffenerFlangeRightGeometry = new Brep[numOfStiffeners];

            // Reference Curves of Stiffeners
            var CLstiffenerCurves = new Curve[numOfStiffeners];     // Middle lines
            var webRightRef = new Curve[numOfStiffeners];         // Right Web
            var webLeftRef = new Curve[numOfStiffeners];          // Left Web

            var webRightPointMiddle = new Point3d[numOfStiffeners];
            var webLeftPointMiddle = new Point3d[numOfStiffeners];
            var webRight = new Line[numOfStiffeners];           // Right Edge of Stiffener
            var webLeft = new Line[numOfStiffeners];            // Left Edge of Stiffener
            var crownMiddle = new Line[numOfStiffeners];           // Middle of Stiffener
                                                                   //Bounding Box
            var BB = plate_geometry.GetBoundingBox(true);
            // The corner with every minimum coordinate gives the X and Z origin for the base line.
            // The line itself is placed at Y = 0.
            var BBminPointonCurve = BB.Corner(true, true, true);

            Line CLLine = new Line(new Point3d(BBminPointonCurve.X + startPos, 0, BBminPointonCurve.Z), new Point3d(BBminPointonCurve.X + endPos, 0, BBminPointonCurve.Z));
            CLLine.Transform(Transform.Translation(new Vector3d(0, 0, CLOffset)));
            Curve CLstiffenerCurve = new LineCurve(CLLine);

            // Each copy is shifted by spacing in Z, so stiffener i lies at CLOffset + i × spacing
            // above the minimum.
            Curve[] baseLinearray = arrayCurve(CLstiffenerCurve, new Vector3d(0, 0, spacing), numOfStiffeners);

            // Create curves for the web faces
            var webRightEdge = new Curve[numOfStiffeners];
            var webLeftEdge = new Curve[numOfStiffeners];

            Curve flangeUpRight = null;
            Curve flangeUpLeft = null;
            for (int i = 0; i < numOfStiffeners; i++)
            {
                try
                {
                    // Projects along +Y onto the plate and keeps only the first curve returned. If
                    // nothing is returned, indexing [0] throws and the stiffener is skipped.
                    CLstiffenerCurves[i] = Curve.ProjectToBrep(baseLinearray[i], plate_geometry, new Vector3d(0.0, 1, 0.0), tolerance)[0]; // Projiziert der Linie auf die Plate

                    // The offset is taken in the world ZX plane, so the two web edges sit width/2
                    // to either side of the base line.
                    webRightEdge[i] = baseLinearray[i].Offset(Plane.WorldZX, width * 0.5, tolerance, CurveOffsetCornerStyle.Sharp)[0]; // Rippe um Rippenbreite/2 nach rechts verschoben 
                    webLeftEdge[i] = baseLinearray[i].Offset(Plane.WorldZX, width * -0.5, tolerance, CurveOffsetCornerStyle.Sharp)[0]; // Rippe um -Rippenbreite/2 nach links verschoben


                    webRightRef[i] = Curve.ProjectToBrep(webRightEdge[i], plate_geometry, new Vector3d(0.0, 1, 0.0), tolerance)[0]; 
                    webLeftRef[i] = Curve.ProjectToBrep(webLeftEdge[i], plate_geometry, new Vector3d(0.0, 1, 0.0), tolerance)[0];

                    // Both web tops take their Y from the start of the centre-line projection
                    // minus height, so they lie at the same Y. X and Z come from each web's own
                    // projected start point.
                    webRightPointMiddle[i] = new Point3d(webRightRef[i].PointAtStart.X, CLstiffenerCurves[i].PointAtStart.Y - height, webRightRef[i].PointAtStart.Z);
                    webLeftPointMiddle[i] = new Point3d(webLeftRef[i].PointAtStart.X, CLstiffenerCurves[i].PointAtStart.Y - height, webLeftRef[i].PointAtStart.Z);

                    crownMiddle[i] = new Line(webRightPointMiddle[i], webLeftPointMiddle[i]);
                    webRight[i] = new Line(webRightRef[i].PointAtStart, webRightPointMiddle[i]);       // Line von CS bis Höhe h
                    webLeft[i] = new Line(webLeftRef[i].PointAtStart, webLeftPointMiddle[i]);        // Line von CS bis Höhe h

                    // Both flange curves are overwritten on every pass. If this block throws, this
                    // stiffener is skipped and its geometry stays null.
                    flangeUpRight = webRightRef[i].Offset(Plane.WorldZX, flangeWidth, tolerance, CurveOffsetCornerStyle.Sharp)[0]; // Flansch von der Platten richtung aus verschieben
                    flangeUpLeft = webLeftRef[i].Offset(Plane.WorldZX, -flangeWidth, tolerance, CurveOffsetCornerStyle.Sharp)[0]; // Flansch von der Platten richtung aus verschieben

                    flangeUpRight = Curve.ProjectToBrep(flangeUpRight, plate_geometry, new Vector3d(0.0, 1, 0.0), tolerance)[0];
                    flangeUpLeft = Curve.ProjectToBrep(flangeUpLeft, plate_geometry, new Vector3d(0.0, 1, 0.0), tolerance)[0];
                }
                catch
                {
                    continue;
                }
                try
                {

                    // Sweeps each projected web curve along its straight line from the plate up to
                    // the height. The first Brep returned is kept.
                    stiffenerWebRightGeometry[i] = Brep.CreateFromSweep(webRightRef[i], webRight[i].ToNurbsCurve(), false, tolerance)[0]; // Web right bauen
                    stiffenerWebLeftGeometry[i] = Brep.CreateFromSweep(webLeftRef[i], webLeft[i].ToNurbsCurve(), false, tolerance)[0]; // Web left bauen

                    // Lofts between edge index 2 of the two web surfaces to close the top. This
                    // depends on the edge order the sweep produces.
                    stiffenerCrownGeometry[i] = Brep.CreateFromLoft(
                        new Curve[]
                        {
                            stiffenerWebRightGeometry[i].Edges[2],
                            stiffenerWebLeftGeometry[i].Edges[2]
                        },
                        Point3d.Unset,
                        Point3d.Unset,
                        LoftType.Normal,
                        false)[0];

                    // The array named left gets the surface on the right web curve, and the right
                    // one gets the left. The two are always summed together, so the area and mass
                    // totals come out the same either way.
                    stiffenerFlangeLeftGeometry[i] = Brep.CreateEdgeSurface(new[] { flangeUpRight, webRightRef[i] });
                    stiffenerFlangeRightGeometry[i] = Brep.CreateEdgeSurface(new[] { flangeUpLeft, webLeftRef[i] });
                    // Keeps only the first Brep from the join. If the parts do not join into one
                    // piece, the other pieces are dropped from stiffenerGeometry but still count
                    // in the area sums.
                    stiffenerGeometry[i] = Brep.JoinBreps(new[] {
  stiffenerWebRightGeometry[i],
  stiffenerWebLeftGeometry[i],
  stiffenerCrownGeometry[i],
  stiffenerFlangeLeftGeometry[i],
  stiffenerFlangeRightGeometry[i]
}, tolerance)[0];

                }
                catch (Exception)
                {
                    // Clears every part of this stiffener, so a partly built stiffener adds
                    // nothing to areas or masses.
                    stiffenerWebRightGeometry[i] = null;
                    stiffenerWebLeftGeometry[i] = null;
                    stiffenerCrownGeometry[i] = null;
                    stiffenerFlangeLeftGeometry[i] = null;
                    stiffenerFlangeRightGeometry[i] = null;
                    stiffenerGeometry[i] = null;
                }

            }



        }

        /// <summary>
        /// Returns N copies of G, copy i moved by i × D, so the first copy stays in place. It
        /// returns an empty array if G is null or D is invalid.
        /// </summary>
        private Curve[] arrayCurve(Curve G, Vector3d D, int N)
        {
            List<Curve> G_arr = new List<Curve>(N);
            if (G != null && D.IsValid && N >= 0)
            {
                for (int i = 0; i < N; i++)
                {
                    Transform xform = Transform.Translation(D * i);
                    GeometryBase curveInstance = G.Duplicate();
                    curveInstance.Transform(xform);
                    G_arr.Add(curveInstance as Curve);
                }
            }
            return G_arr.ToArray();
        }

        public Brep[] getBrep()
        {

            return this.stiffenerGeometry;
        }
        /// <summary>
        /// Returns copies, so stiffenerGeometry itself is left unmoved.
        /// </summary>
        public Brep[] getMirrorBrep()
        {
            var geometry = new Brep[this.stiffenerGeometry.Length];
            for (int i = 0; i < geometry.Length; i++)
            {

                geometry[i] = this.stiffenerGeometry[i]?.DuplicateBrep();
                // Mirrors across the plane through the origin with normal Y. This produces the
                // opposite half matching the factor 2 used for area and mass. A stiffener that
                // failed to build stays null.
                geometry[i]?.Transform(Transform.Mirror(new Plane(new Point3d(0, 0, 0), Vector3d.YAxis)));
            }
            return geometry;
        }

        /// <summary>
        /// Sums both webs over all stiffeners for one half only, a stiffener that failed to build
        /// counting as zero. The callers apply the factor 2.
        /// </summary>
        private double getWebArea()
        {
            double webRightarea = 0;
            double webLeftarea = 0;

            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                webRightarea += this.stiffenerWebRightGeometry[i]?.GetArea() ?? 0;
            }

            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                webLeftarea += this.stiffenerWebLeftGeometry[i]?.GetArea() ?? 0;
            }

            var totalarea = webRightarea + webLeftarea;

            return totalarea;
        }

        private double getCrownArea()
        {
            double crownarea = 0;

            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                crownarea += this.stiffenerCrownGeometry[i]?.GetArea() ?? 0;
            }
            return crownarea;
        }

        private double getFlangesArea()
        {
            double flangeRight = 0;
            double flangeLeft = 0;

            for (int i = 0; i < this.numOfStiffeners; i++)
            {
                flangeLeft += this.stiffenerFlangeLeftGeometry[i]?.GetArea() ?? 0;
                flangeRight += this.stiffenerFlangeRightGeometry[i]?.GetArea() ?? 0;
            }

            var totalArea = flangeRight + flangeLeft;
            return totalArea;
        }
        /// <summary>
        /// Example: web 4, crown 1 and flanges 2 on one half give (4 + 1 + 2) × 2 = 14.
        /// </summary>
        public double getArea()
        {
            var webarea = this.getWebArea();
            var crownarea = this.getCrownArea();
            var flangesarea = this.getFlangesArea();
            var totalArea = (webarea + crownarea + flangesarea) * 2;
            return totalArea;
        }

        /// <summary>
        /// Its centroid comes from all crown surfaces taken together.
        /// </summary>
        private Point3d getCrownCG()
        {
            return (AreaMassProperties.Compute(this.stiffenerCrownGeometry)).Centroid;
        }

        /// <summary>
        /// Averages the two web centroids weighted by their areas. Y is forced to 0, and a total
        /// area of 0 gives NaN coordinates. Example: a right web of area 2 at X = 10 and a left web
        /// of area 2 at X = 14 give X = 12.
        /// </summary>
        private Point3d getWebCG()
        {

            var centroidRight = (AreaMassProperties.Compute(this.stiffenerWebRightGeometry)).Centroid;
            var centroidLeft = (AreaMassProperties.Compute(this.stiffenerWebLeftGeometry)).Centroid;
            var areaRight = (AreaMassProperties.Compute(this.stiffenerWebRightGeometry)).Area;
            var areaLeft = (AreaMassProperties.Compute(this.stiffenerWebLeftGeometry)).Area;

            var sum_CG_times_area_x = centroidRight.X * areaRight + centroidLeft.X * areaLeft;
            var sum_CG_times_area_z = centroidRight.Z * areaRight + centroidLeft.Z * areaLeft;
            var sum_area = areaRight + areaLeft;

            return new Point3d(sum_CG_times_area_x / sum_area, 0, sum_CG_times_area_z / sum_area);

        }

        private Point3d getFlangesCG()
        {

            var centroidRight = (AreaMassProperties.Compute(this.stiffenerFlangeRightGeometry)).Centroid;
            var centroidLeft = (AreaMassProperties.Compute(this.stiffenerFlangeLeftGeometry)).Centroid;
            var areaRight = (AreaMassProperties.Compute(this.stiffenerFlangeRightGeometry)).Area;
            var areaLeft = (AreaMassProperties.Compute(this.stiffenerFlangeLeftGeometry)).Area;

            var sum_CG_times_area_x = centroidRight.X * areaRight + centroidLeft.X * areaLeft;
            var sum_CG_times_area_z = centroidRight.Z * areaRight + centroidLeft.Z * areaLeft;
            var sum_area = areaRight + areaLeft;

            return new Point3d(sum_CG_times_area_x / sum_area, 0, sum_CG_times_area_z / sum_area);
        }
        /// <summary>
        /// The flanges below also use the web laminate; only the crown uses crownLaminate.
        /// </summary>
        private double getWebMass()
        {
            return (this.getWebArea() * this.webLaminate.getMassPerArea()) * 2;
        }
        private double getCrownMass()
        {
            return (this.getCrownArea() * this.crownLaminate.getMassPerArea()) * 2;
        }

        private double getFlangesMass()
        {
            return (this.getFlangesArea() * this.webLaminate.getMassPerArea()) * 2;
        }

        public double getMass()
        {
            return (this.getWebMass() + this.getCrownMass() + this.getFlangesMass());
        }
        /// <summary>
        /// Averages the web, crown and flange centroids weighted by their masses. Each mass and
        /// centroid is recomputed for every coordinate. Example: web mass 6 at X = 12 and crown
        /// mass 2 at X = 20, with no flanges, give (72 + 40) / 8 = 14.
        /// </summary>
        public Point3d getCG()
        {
            var totalMass = this.getMass();

            var CG = new double[3];

            // Each moment array is indexed by coordinate X, Y, Z.
            var webMoments = new double[] { this.getWebMass() * this.getWebCG().X, this.getWebMass() * this.getWebCG().Y, this.getWebMass() * this.getWebCG().Z };
            var crownMoments = new double[] { this.getCrownMass() * this.getCrownCG().X, this.getCrownMass() * this.getCrownCG().Y, this.getCrownMass() * this.getCrownCG().Z };
            var flangeMoments = new double[] { this.getFlangesMass() * this.getFlangesCG().X, this.getFlangesMass() * this.getFlangesCG().Y, this.getFlangesMass() * this.getFlangesCG().Z };
            for (int i = 0; i < 3; i++)
            {
                CG[i] = webMoments[i] + crownMoments[i] + flangeMoments[i]; //CG_total
                // A total mass of 0 makes this NaN or infinite.
                CG[i] = CG[i] / totalMass;
            }
            // The Y term is computed but dropped, which keeps the centre of gravity on the
            // symmetry plane.
            return new Point3d(CG[0], 0, CG[2]);
        }

        /// <summary>
        /// Multiplies the combined centroid by the total mass, with the same X, 0, Z layout Plate
        /// uses.
        /// </summary>
        public double[] getMoments()
        {
            var totalMass = this.getMass();
            return new double[] { this.getCG().X * totalMass, 0, this.getCG().Z * totalMass };
        }

        /// <summary>
        /// Passes the same mass and moment layout as Plate.getWeightParameters, so both kinds of
        /// part can be combined the same way.
        /// </summary>
        public Weight getWeightParameters()
        {

            return new Weight(this.getMass(), this.getMoments
            ());
        }
    }
}
