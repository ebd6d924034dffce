/*
 * Builds a parametric planing-hull model in Rhino from one hullParameters object. The constructor
 * copies the parameters into fields and derives fixed control points for the keel, the sheer ends,
 * the maximum-beam point and the inner and outer chines, with x = 0 at the transom and x = loa at
 * the bow. Curve getters turn those points into keel, forefoot, sheer, chine and transom-section
 * curves. Surface getters sweep or network-fill those curves into half-hull breps, which
 * getBasicHullModel joins, mirrors across the XZ plane and optionally cuts with a step and a
 * bow-thruster tunnel. Nothing is cached, so every getter rebuilds its geometry, and most of them
 * read the active Rhino document's absolute tolerance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Rhino;
using Rhino.Geometry.Intersect;
using System.IO;

 

namespace DradeRio
{
    /// <summary>
    /// Holds one hull's dimensions and derived points; each public getter recomputes its geometry
    /// from them, so results stay consistent only because the fields never change after
    /// construction.
    /// </summary>
    public class planinghull
    {
        // Hull parameters
        private double loa; // length overall
        /// <summary>
        /// X of the point where the straight keel meets the forefoot curve (k1, at z = 0); also
        /// sets the keel height at the transom through ar.
        /// </summary>
        private double forefootx;
        private double bmax; // max beam
        private double bmax_pos; // max beam position
        private double lc; // chine length
        private double hc; // chine height
        private double hk; // max height above base
        /// <summary>
        /// Sheer height at the transom (s0.Z); together with hk it sets the straight sheer slope
        /// used for bmax_point and the sheer control points.
        /// </summary>
        private double ht;
        /// <summary>
        /// Full transom beam at the sheer; only half of it is used, because the model is built on
        /// the +Y side and mirrored.
        /// </summary>
        private double bt;
        /// <summary>
        /// In degrees; k0.Z = tan(ar)·forefootx lifts the keel at the transom above the forefoot
        /// point.
        /// </summary>
        private double ar; // forefoot angle
        /// <summary>
        /// In degrees; sets the end tangent of the forefoot curve at the bow as (loa, 0,
        /// loa·tan(ak)).
        /// </summary>
        private double ak;
        private double beta; // deadrise angle
        private double bx; // transom deadrise angle
        private double bxpos; // buttock/knuckle x pos
        private double bc; // chine beam at transom
        private double chine_flat; // chine flat
        private double chine_angle;
        private double bowFullness;
        private double chineFullness;
        private double sideCurvature_y; // side curvature Y
        private double sideCurvature_z; // side curvature Z
        /// <summary>
        /// Mapped to the parameter 1 − sideChineHeight·0.01 on the s0→c0_o line, so 30 gives 0.7.
        /// </summary>
        private double sideChineHeight; // configuration/location from 0 - 100% of hull side from keel to sheer
        private double sideChineWidth; // offset from sheer in y direction
        private double stepDepth; // z value
        /// <summary>
        /// In degrees; tilts the vertical step face about the Y axis in getBasicHullModel.
        /// </summary>
        private double stepAngle;
        /// <summary>
        /// X where the sloped step line ends and the step face rises.
        /// </summary>
        private double stepPos;
        private double tunnelDiameter; // [mm]
        /// <summary>
        /// X of the bow-thruster tunnel axis; tunnelVerticalPos is its Z.
        /// </summary>
        private double tunnelLongPos;
        private double tunnelVerticalPos;
        private double shaftAngle; // [deg]
        private double discDiameter; // propeller disc diameter [mm]
        private double discDistFromCl; // propeller disc distance from hull center line [mm]
        private double shaftDiameter; // [mm]
        private double propHubZ; // propeller hub z [mm]
        private double propDistFromTransom; // distance from transom (Propeller) [mm]
        private double discThickness; // [mm]
        private double rudderBladeChord; // [mm]
        private double rudderBladeSpan;
        /// <summary>
        /// Fraction from 0 to 1 along the rudder's rake line; the point at 1 − rudderBalance is the
        /// one placed on the hull and used as the shaft foot.
        /// </summary>
        private double rudderBalance;
        /// <summary>
        /// Normalized-length fraction along the blade's forward vertical edge where the raked top
        /// edge starts.
        /// </summary>
        private double rudderRake;
        private double rudderRadius; // [mm]
        private double rudderDistFromTransom; // [mm]
        private double rudderDistFromCL; // [mm]
        private double rudderThickness; // [mm]
        private double rudderShaftLength; // [mm]
        private double rudderShaftDiameter; // [mm]
        /// <summary>
        /// Chooses a cubic forefoot through a fixed middle point plus a straight k2→k3 stem,
        /// instead of one cubic through k1, k2, k3.
        /// </summary>
        private bool stemIsStraight;
        /// <summary>
        /// Checked before sideHasChine in getTransomSection, so a curved side takes precedence
        /// there.
        /// </summary>
        private bool sideIsCurved;
        private bool sideHasChine;
        private bool sideHasStep;
        private bool hasBowThruster;
        private bool hasProps;
        private bool hasRudders;
        private bool isMultihull;
        /// <summary>
        /// When true, both chine curves end with a cubic span that has an extra control point at
        /// 0.7·lc and height hc, instead of the quadratic span.
        /// </summary>
        private bool chinever2;
        private bool forefoot2;

        // Point3d variables
        private Point3d k0, k1, k2, k3;
        /// <summary>
        /// Sheer end points: s0 at the transom half-beam, and s1 at the bow on the centreline,
        /// identical to k3.
        /// </summary>
        private Point3d s0, s1;
        /// <summary>
        /// Lies on the straight sheer line at bmax_pos, half the maximum beam out from the
        /// centreline.
        /// </summary>
        private Point3d bmax_point;
        /// <summary>
        /// Inner chine: c0_i at the transom, c1_i at bxpos, and c2_i, which meets the keel profile
        /// at k2 (y = 0).
        /// </summary>
        private Point3d c0_i, c1_i, c2_i;
        /// <summary>
        /// Outer chine: offset from the inner chine by chine_flat in Y and rises by
        /// tan(chine_angle)·chine_flat, converging to c2_i at k2.
        /// </summary>
        private Point3d c0_o, c1_o, c2_o;


        // Constructor
        public planinghull(hullParameters parameters)
        {
            // Copies every parameter first, because the point calculations below read the fields.
            loa = parameters.loa; forefootx = parameters.forefootx;
            bmax = parameters.bmax; bmax_pos = parameters.bmax_pos;
            lc = parameters.lc; hc = parameters.hc; hk = parameters.hk;
            ht = parameters.ht; bt = parameters.bt;
            ar = parameters.ar; ak = parameters.ak; beta = parameters.beta;
            bx = parameters.bx; bxpos = parameters.bxpos; bc = parameters.bc;
            chine_flat = parameters.chine_flat; chine_angle = parameters.chine_angle;
            bowFullness = parameters.bowFullness;
            chineFullness = parameters.chineFullness;
            sideCurvature_y = parameters.sideCurvature_y;
            sideCurvature_z = parameters.sideCurvature_z;
            sideChineHeight = parameters.sideChineHeight;
            sideChineWidth = parameters.sideChineWidth;

            stepDepth = parameters.stepDepth; stepAngle = parameters.stepAngle;
            stepPos = parameters.stepPos;

            tunnelDiameter = parameters.tunnelDiameter;
            tunnelLongPos = parameters.tunnelLongPos;
            // Several fields take differently named parameters: tunnerlVerticalPos here, and below
            // hubZ, discLongPos and hasPropellers.
            tunnelVerticalPos = parameters.tunnerlVerticalPos;
            shaftAngle = parameters.shaftAngle;

            discDiameter = parameters.discDiameter;
            discDistFromCl = parameters.discDistFromCl;
            shaftDiameter = parameters.shaftDiameter;
            propHubZ = parameters.hubZ;
            propDistFromTransom = parameters.discLongPos;
            discThickness = parameters.discThickness;

            rudderBladeChord = parameters.rudderBladeChord;
            rudderBladeSpan = parameters.rudderBladeSpan;
            rudderBalance = parameters.rudderBalance;
            rudderRake = parameters.rudderRake;
            rudderRadius = parameters.rudderRadius;
            rudderDistFromTransom = parameters.rudderDistFromTransom;
            rudderDistFromCL = parameters.rudderDistFromCL;

            rudderThickness = parameters.rudderThickness;
            rudderShaftLength = parameters.rudderShaftLength;
            rudderShaftDiameter = parameters.rudderShaftDiameter;

            stemIsStraight = parameters.stemIsStraight;
            sideIsCurved = parameters.sideIsCurved;
            sideHasChine = parameters.sideHasChine;
            sideHasStep = parameters.sideHasStep;
            hasBowThruster = parameters.hasBowThruster;
            hasProps = parameters.hasPropellers; hasRudders = parameters.hasRudders;

            chinever2 = parameters.chinever2;
            forefoot2 = parameters.forefoot2;

            // Example: ar = 5° and forefootx = 3000 give k0.Z = 0.0875·3000 ≈ 262, so the keel
            // falls from the transom to k1 at z = 0.
            k0 = new Point3d(0, 0, Math.Tan(ar * Math.PI / 180) * forefootx);
            k1 = new Point3d(forefootx, 0, 0);
            k2 = new Point3d(lc, 0, hc);
            k3 = new Point3d(loa, 0, hk);
            s0 = new Point3d(0, bt * 0.5, ht);
            s1 = new Point3d(loa, 0, hk);
            // The sheer runs straight from ht at x = 0 to hk at loa; with ht = 1000, hk = 1500 and
            // loa = 10000 the slope is 0.05, so bmax_pos = 4000 puts bmax_point at z = 1200.
            double sheer_slope = (hk - ht) / loa;
            bmax_point = new Point3d(bmax_pos, bmax * 0.5, sheer_slope * bmax_pos + ht);

            // Half chine beam minus the flat, i.e. the inner chine's Y at the transom and at
            // bxpos.
            double Y_i = bc * 0.5 - chine_flat;
            // Z is the rise over Y_i at deadrise beta plus the keel height at the transom; e.g.
            // Y_i = 1000 and beta = 20° add 364 above k0.Z.
            c0_i = new Point3d(0, bc * 0.5 - chine_flat, Math.Tan(beta * (Math.PI / 180)) * Y_i + Math.Tan(ar * Math.PI / 180) * forefootx);
            // Same Y as c0_i; its rise over Y_i uses bx instead of beta.
            c1_i = new Point3d(bxpos, bc * 0.5 - chine_flat, Math.Tan(bx * Math.PI / 180) * Y_i + Math.Tan(ar * Math.PI / 180) / (forefootx - bxpos));
            c2_i = new Point3d(lc, 0, hc);

            // Outer points sit chine_flat further out and tan(chine_angle)·chine_flat higher;
            // chine_angle = 0 makes the chine flat horizontal.
            double chine_tan_angle = Math.Tan(Math.PI / 180 * chine_angle);
            c0_o = new Point3d(0, c0_i.Y + chine_flat, c0_i.Z + chine_tan_angle * chine_flat);
            c1_o = new Point3d(bxpos, c1_i.Y + chine_flat, c1_i.Z + chine_tan_angle * chine_flat);
            // Sharing c2_i makes the chine flat taper to zero width at k2.
            c2_o = c2_i;
        }

        // =======================================Main methods==================================
        public NurbsCurve getKeelCurve()
        {
            // Degree-1 curve, so the keel is a straight line from the transom point k0 to k1.
            List<Point3d> list = new List<Point3d>
            {
                k0, k1
            };
            NurbsCurve curve = NurbsCurve.Create(false, 1, list);

            // Returns a new NurbsCurve built from the created one.
            return new NurbsCurve(curve);
        }

        /// <summary>
        /// Returns three curves: [0] the whole profile from k1 to the bow, [1] its part k1→k2, and
        /// [2] its part k2→k3. getBottomSurfaces uses [1] and the side builders use [2].
        /// </summary>
        public Curve[] getForefootCurves()
        {

            // Start tangent along the keel direction, so the forefoot leaves k1 in line with the
            // straight keel.
            Vector3d v0 = Vector3d.Subtract(new Vector3d(k1), new Vector3d(k0));
            Vector3d v1 = new Vector3d(loa, 0, loa * Math.Tan(ak * (Math.PI / 180)));

            List<Point3d> list = new List<Point3d>
            {
                k1, k2, k3
            };

            // Cubic interpolation passes through k2, which lets the split below land exactly on
            // the chine end.
            Curve curve = Curve.CreateInterpolatedCurve(list, 3, CurveKnotStyle.ChordSquareRoot, v0, v1);

            if (stemIsStraight)
            {
                // Straight stem from k2 to k3; the cubic below only bends the profile up from k1
                // to k2.
                Curve lineSegment1 = NurbsCurve.Create(false, 1, new Point3d[] { k2, k3 });
                Vector3d start_tan = Vector3d.Subtract(new Vector3d(k1), new Vector3d(k0));
                Vector3d end_tan = Vector3d.Subtract(new Vector3d(k3), new Vector3d(k2));
                // Extra point on the baseline 10% beyond k1 keeps the cubic low before it rises to
                // k2; its start and end tangents match the keel and the straight stem.
                Point3d mid = new Point3d(k1.X * 1.1, 0, 0);
                Curve curve1 = Curve.CreateInterpolatedCurve(new Point3d[] { k1, mid, k2 }, 3, CurveKnotStyle.Chord, start_tan, end_tan);

                // Takes the first joined result as the whole profile.
                Curve[] curves1 = Curve.JoinCurves(new Curve[] { curve1, lineSegment1 }, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                curve = curves1[0];
            }

            double T = 0;
            // Finds the parameter nearest k2 so the split separates the bottom part from the stem
            // part.
            curve.ClosestPoint(k2, out T);
            Curve[] splittedCurve = curve.Split(T);

            // Index 0 keeps the unsplit profile; indices 1 and 2 are the split pieces in curve
            // order.
            Curve[] curves = new Curve[3] { curve, splittedCurve[0], splittedCurve[1] };

            return curves;
        }

        /// <summary>
        /// Builds the sheer from two quadratic spans meeting at bmax_point. Their control points c1
        /// and c0 lie on the same half-beam, sheer-slope line as bmax_point, so the spans join with
        /// a matching tangent there.
        /// </summary>
        public Curve getSheerCurve()
        {
            Point3d c0 = new Point3d();
            double sheer_slope = (hk - ht) / loa;
            // bowFullness moves c0 between bmax_pos (0) and the bow (1); loa = 10000, bmax_pos =
            // 4000 and 0.5 give c0.X = 7000.
            c0.X = (loa - bmax_pos) * bowFullness + bmax_pos;
            c0.Y = bmax * 0.5;
            c0.Z = sheer_slope * c0.X + ht;
            Point3d c1 = new Point3d();
            // c1 mirrors c0 about bmax_pos; in the example above, c1.X = 1000.
            c1.X = bmax_pos - (c0.X - bmax_pos);
            c1.Y = bmax * 0.5;
            c1.Z = sheer_slope * c1.X + ht;

            List<Point3d> list = new List<Point3d>
            {
                bmax_point, c0, s1
            };
            // Forward span ends at s1 on the centreline, closing the sheer at the bow.
            NurbsCurve curve0 = NurbsCurve.Create(false, 2, list);

            list = new List<Point3d>
            {
                s0, c1, bmax_point
            };
            NurbsCurve curve1 = NurbsCurve.Create(false, 2, list);

            // Aft span is listed first so the joined sheer runs from transom to bow.
            return Curve.JoinCurves(new Curve[] { curve1, curve0 })[0];
        }

        /// <summary>
        /// Returns the inner chine: a quadratic from c0_i to c1_i, followed by a quadratic, or with
        /// chinever2 a cubic, from c1_i to c2_i at the keel.
        /// </summary>
        public Curve getInnerChineCurve()
        {
            Point3d c_mid_bf = new Point3d();
            Point3d c_mid_af = new Point3d();


            // This middle control point equals c0_i in all three coordinates.
            Point3d Goalpost = new Point3d();
            Goalpost.X = 0;
            Goalpost.Y = c0_i.Y;
            Goalpost.Z = c0_i.Z;
            List<Point3d> list = new List<Point3d>
            {
                c0_i, Goalpost, c1_i
            };
            NurbsCurve bow_flat = NurbsCurve.Create(false, 2, list);

            // The middle control point keeps c1_i's width and height out to chineFullness·lc, so a
            // higher fullness holds the chine out longer before it curves in; lc = 8000 and 0.6
            // give x = 4800.
            c_mid_bf.X = chineFullness * lc;
            c_mid_bf.Y = c1_i.Y;
            c_mid_bf.Z = c1_i.Z;
            list = new List<Point3d>
            {
                c1_i, c_mid_bf, c2_i
            };
            NurbsCurve chine_before_flat = NurbsCurve.Create(false, 2, list);

            Curve[] join_curve0 = Curve.JoinCurves(new Curve[] { bow_flat, chine_before_flat });

            if (chinever2)
            {
                // The extra cubic control point sits at 0.7·lc, at the keel-meeting height hc but
                // still at the chine's width.
                c_mid_af.X = 0.7 * lc;
                c_mid_af.Y = c1_i.Y;
                c_mid_af.Z = hc;

                list = new List<Point3d>
                {
                    c1_i, c_mid_bf, c_mid_af, c2_i
                };
                NurbsCurve chine_after_flat = NurbsCurve.Create(false, 3, list);
                // Replaces the quadratic join above; the earlier join result is discarded.
                join_curve0 = Curve.JoinCurves(new Curve[] { bow_flat, chine_after_flat });
            }
            return join_curve0[0];
        }

        /// <summary>
        /// Same construction as getInnerChineCurve applied to the outer chine points, so the two
        /// chines share x stations and end together at k2.
        /// </summary>
        public Curve getOutterChineCurve()
        {
            double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            Point3d c_mid_bf = new Point3d();
            Point3d c_mid_af = new Point3d();
            Point3d Goalpost = new Point3d();
            Goalpost.X = 0;
            Goalpost.Y = c0_o.Y;
            Goalpost.Z = c0_o.Z;

            List<Point3d> list = new List<Point3d>
            {
                c0_o, Goalpost, c1_o
            };
            NurbsCurve bow_flat = NurbsCurve.Create(false, 2, list);

            c_mid_bf.X = chineFullness * lc;
            c_mid_bf.Y = c1_o.Y;
            c_mid_bf.Z = c1_o.Z;
            list = new List<Point3d>
            {
                c1_o, c_mid_bf, c2_o
            };
            NurbsCurve chine_before_flat = NurbsCurve.Create(false, 2, list);

            // The first join uses the document tolerance; the chinever2 join below uses the
            // default.
            Curve[] join_curve0 = Curve.JoinCurves(new Curve[] { bow_flat, chine_before_flat }, ab_tol);
            if (chinever2)
            {
                c_mid_bf.X = chineFullness * lc;
                c_mid_bf.Y = c1_o.Y;
                c_mid_bf.Z = c1_o.Z;
                c_mid_af.X = 0.7 * lc;
                c_mid_af.Y = c1_o.Y;
                c_mid_af.Z = hc;

                list = new List<Point3d>
                {
                    c1_o, c_mid_bf, c_mid_af, c2_o
                };
                NurbsCurve chine_after_flat = NurbsCurve.Create(false, 3, list);
                join_curve0 = Curve.JoinCurves(new Curve[] { bow_flat, chine_after_flat });
            }
            return join_curve0[0];
        }

        /// <summary>
        /// Builds the half section at x = 0 and returns four curves: [0] k0→c0_i (bottom), [1]
        /// c0_i→c0_o (chine flat), [2] the side from c0_o up to s0, and [3] all three joined into
        /// one outline.
        /// </summary>
        public Curve[] getTransomSection()
        {
            Curve keelLine = NurbsCurve.Create(false, 1, new Point3d[] { k0, c0_i });
            Curve stemCurve = NurbsCurve.Create(false, 1, new Point3d[] { c0_i, c0_o });
            Curve[] ls0;
            if (sideIsCurved)
            {
                // Parameter 0.5 on the two-point line from the chine to the sheer gives the side's
                // midpoint.
                Point3d mid = NurbsCurve.Create(false, 1, new Point3d[] { c0_o, s0 }).PointAt(0.5);
                // Scales the midpoint's Y and Z about the centreline and baseline; e.g. Y = 1000
                // with sideCurvature_y = 0.1 gives a control point at Y = 1100.
                Point3d tang_peak = new Point3d(mid.X, mid.Y * (1 + sideCurvature_y), mid.Z * (1 + sideCurvature_z));
                NurbsCurve tang = NurbsCurve.Create(false, 2, new Point3d[] { c0_o, tang_peak, s0 });
                ls0 = new Curve[4] { keelLine, stemCurve, tang, Curve.JoinCurves(new Curve[] { keelLine, stemCurve, tang })[0] };
            }
            else if (!sideHasChine)
            {
                NurbsCurve sheerWidthCurve0 = NurbsCurve.Create(false, 1, new Point3d[] { c0_o, s0 });
                ls0 = new Curve[4] { keelLine, stemCurve, sheerWidthCurve0, Curve.JoinCurves(new Curve[] { keelLine, stemCurve, sheerWidthCurve0 })[0] };
            }
            else
            {
                // Example: sideChineHeight = 30 gives 0.7 along s0→c0_o.
                double chine_pos = 1 - sideChineHeight * 0.01;
                Curve sh = NurbsCurve.Create(false, 1, new Point3d[] { s0, c0_o });
                Point3d p0 = sh.PointAt(chine_pos);
                // p1 steps inward by sideChineWidth at the same height, forming the knuckle's
                // horizontal ledge.
                Point3d p1 = new Point3d(p0.X, p0.Y - sideChineWidth, p0.Z);
                Curve chinewedge1 = NurbsCurve.Create(false, 1, new Point3d[] { p1, p0 });
                Curve chinewedgeLine0 = NurbsCurve.Create(false, 1, new Point3d[] { s0, p0 });
                Curve chinewedgeLine1 = NurbsCurve.Create(false, 1, new Point3d[] { p1, c0_o });

                // Outline runs c0_o→p1, p1→p0, then p0→s0 after joining.
                Curve[] topSide = Curve.JoinCurves(new Curve[] { chinewedgeLine1, chinewedgeLine0, chinewedge1 }, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
                ls0 = new Curve[4] { keelLine, stemCurve, topSide[0], Curve.JoinCurves(new Curve[] { keelLine, stemCurve, topSide[0] })[0] };
            }
            return ls0;
        }

        /// <summary>
        /// Sweeps along two rails, the inner chine and the keel profile (keel plus forefoot up to
        /// k2), using the transom bottom line k0→c0_i as the section; the result is one half of the
        /// bottom.
        /// </summary>
        public Brep getBottomSurfaces()
        {
            Curve[] transom_curves = getTransomSection();
            Curve[] stems = getForefootCurves();
            // Joins the straight keel with forefoot piece [1], so this rail runs from k0 to k2,
            // the same end as the inner chine.
            Curve stem = Curve.JoinCurves(new Curve[] { getKeelCurve(), stems[1] })[0];
            Brep[] bottommeshBreps = Brep.CreateFromSweep(getInnerChineCurve(), stem, transom_curves[0], false, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);

            return bottommeshBreps[0];
        }

        /// <summary>
        /// Sweeps the chine-flat section c0_i→c0_o along the inner and outer chines, which meet at
        /// k2, so the strip narrows to a point there.
        /// </summary>
        public Brep getChineSurfaces()
        {
            Curve[] transom_curves = getTransomSection();

            Brep[] breps = Brep.CreateFromSweep(getInnerChineCurve(), getOutterChineCurve(), transom_curves[1], false, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
            // Flip reverses the swept face's normal direction.
            breps[0].Flip();
            return breps[0];
        }

        /// <summary>
        /// When sideHasChine is set, returns the two knuckle lines along the hull side. They are
        /// taken from the same two sweeps that getSideSurfaces builds, so the edge indices must
        /// match there. Without a side chine, both entries stay null.
        /// </summary>
        public Curve[] getSideChineCurves()
        {
            double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            Curve[] recurvedChines = new Curve[2];
            if (sideHasChine)
            {
                double chine_pos = 1 - sideChineHeight * 0.01;
                Curve sh = NurbsCurve.Create(false, 1, new Point3d[] { s0, c0_o });
                // p1 here is the point on the sheer-to-chine line, labelled p0 in
                // getTransomSection.
                Point3d p1 = sh.PointAt(chine_pos);
                Curve chinewedgeLine0 = NurbsCurve.Create(false, 1, new Point3d[] { p1, s0 });
                Curve chinewedgeLine1 = NurbsCurve.Create(false, 1, new Point3d[] { c0_o, new Point3d(p1.X, p1.Y - sideChineWidth, p1.Z) });

                double T = 0;
                Curve[] forefootCurves = getForefootCurves();
                // Splits the stem at the point nearest the bow location that sits as far below hk
                // as p1 sits below ht, so the knuckle drops by the same amount at both ends.
                forefootCurves[2].ClosestPoint(new Point3d(loa, 0, hk - (ht - p1.Z)), out T);
                Curve[] forefootSplittedCurves = forefootCurves[2].Split(T);

                // Upper sweep: sheer and outer chine as rails, with the transom line from the
                // knuckle to s0 and the upper stem piece as sections.
                Brep[] chine0 = Brep.CreateFromSweep(
                    getSheerCurve(),
                    getOutterChineCurve(),
                    new List<Curve> { chinewedgeLine0, forefootSplittedCurves[1] },
                    false, ab_tol);
                // Lower sweep: same rails, with the transom line from the chine to the knuckle's
                // inner point and the lower stem piece as sections.
                Brep[] chine1 = Brep.CreateFromSweep(
                    getSheerCurve(),
                    getOutterChineCurve(),
                    new List<Curve> { chinewedgeLine1, forefootSplittedCurves[0] },
                    false, ab_tol);
                recurvedChines[0] = chine0[0].Edges[2];
                recurvedChines[1] = chine1[0].Edges[0];
            }
            return recurvedChines;
        }

        /// <summary>
        /// Throws, with the failing step as the inner exception, when any step of the side
        /// construction fails.
        /// </summary>
        public Brep getSideSurfaces()
        {
            // Wraps every step so that any geometry failure, including an empty result array,
            // reaches callers as one InvalidOperationException.
            try
            {
                double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

                Brep meshBrep = null;
                if (!sideHasChine)
                {
                    Curve[] transom_curves = getTransomSection();
                    Curve[] forefootCurves = getForefootCurves();

                    int tmp = 0;
                    // Without a side chine, one network surface fills the four-sided patch bounded
                    // by the outer chine, sheer, transom side curve and upper stem.
                    NurbsSurface nurbSurface = NurbsSurface.CreateNetworkSurface(new Curve[] { getOutterChineCurve(), getSheerCurve(), transom_curves[2], forefootCurves[2] }, 1, ab_tol, ab_tol, ab_tol, out tmp);
                    meshBrep = nurbSurface.ToBrep();
                }
                else
                {
                    int tmp = 0;
                    // Rebuilds the same knuckle points and sweeps as getSideChineCurves.
                    double chine_pos = 1 - sideChineHeight * 0.01;
                    Curve sh = NurbsCurve.Create(false, 1, new Point3d[] { s0, c0_o });
                    Point3d p1 = sh.PointAt(chine_pos);
                    Point3d p0 = new Point3d(p1.X, p1.Y - sideChineWidth, p1.Z);
                    Curve chinewedge1 = NurbsCurve.Create(false, 1, new Point3d[] { p0, p1 });
                    Curve chinewedgeLine0 = NurbsCurve.Create(false, 1, new Point3d[] { p1, s0 });
                    Curve chinewedgeLine1 = NurbsCurve.Create(false, 1, new Point3d[] { c0_o, new Point3d(p1.X, p1.Y - sideChineWidth, p1.Z) });

                    double T = 0;
                    Curve[] forefootCurves = getForefootCurves();
                    forefootCurves[2].ClosestPoint(new Point3d(loa, 0, hk - (ht - p1.Z)), out T);
                    Curve[] forefootSplittedCurves = forefootCurves[2].Split(T);

                    Brep[] chine0 = Brep.CreateFromSweep(
                        getSheerCurve(),
                        getOutterChineCurve(),
                        new List<Curve> { chinewedgeLine0, forefootSplittedCurves[1] },
                        false, ab_tol);
                    Brep[] chine1 = Brep.CreateFromSweep(
                        getSheerCurve(),
                        getOutterChineCurve(),
                        new List<Curve> { chinewedgeLine1, forefootSplittedCurves[0] },
                        false, ab_tol);
                    // Fills the ledge between the two sweeps from their facing edges and the
                    // transom ledge line, then joins the three into one side.
                    NurbsSurface nurbSurface = NurbsSurface.CreateNetworkSurface(new Curve[] { chine0[0].Edges[2], chine1[0].Edges[0], chinewedge1 }, 1, ab_tol, ab_tol, ab_tol, out tmp);
                    Brep chinewedge_surf = nurbSurface.ToBrep();
                    meshBrep = Brep.JoinBreps(new Brep[] { chine0[0], chinewedge_surf, chine1[0] }, ab_tol)[0];
                }
                return meshBrep;
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("The hull side could not be built.", e);
            }
        }

        /// <summary>
        /// Closes the transom outline at x = 0 by running from s0 to the centreline at sheer height
        /// and back down to k0, then fills it as a planar face.
        /// </summary>
        public Brep getTransomSurface()
        {
            Curve[] transom_curves = getTransomSection();
            Curve temp1 = NurbsCurve.Create(false, 1, new Point3d[] { s0, new Point3d(0, 0, ht) });
            Curve temp2 = NurbsCurve.Create(false, 1, new Point3d[] { new Point3d(0, 0, ht), k0 });

            Curve[] joined_crvs = Curve.JoinCurves(new Curve[] { transom_curves[3], temp1, temp2 }, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);
            Brep transom_surf = Brep.CreatePlanarBreps(joined_crvs[0], RhinoDoc.ActiveDoc.ModelAbsoluteTolerance)[0];
            return transom_surf;
        }

        /// <summary>
        /// Joins the half-hull surfaces, mirrors them across the XZ plane and joins both halves;
        /// the optional step and tunnel are then cut from that full hull.
        /// </summary>
        public Brep getBasicHullModel()
        {
            isMultihull = false;
            double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            Brep meshBrep = null;
            if (!isMultihull)
            {
                Brep bottom = getBottomSurfaces();
                Brep chine = getChineSurfaces();
                Brep side = getSideSurfaces();
                Brep transom = getTransomSurface();

                Brep mesh = Brep.JoinBreps(new Brep[] { bottom, chine, side, transom }, ab_tol)[0];

                Brep meshMirrored = mesh.DuplicateBrep();

                // A mirror through the origin with a Y normal maps y to −y, giving the port half.
                Transform xform = Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0));
                meshMirrored.Transform(xform);

                Brep[] meshs1 = { mesh, meshMirrored };
                meshBrep = Brep.JoinBreps(meshs1, ab_tol)[0];
                if (sideHasStep)
                {
                    // Step profile in the XZ plane: down from k0 to z = stepDepth at the transom,
                    // forward along a line with the sheer's slope to x = stepPos, then up.
                    Curve stepCurve0 = NurbsCurve.Create(false, 1, new Point3d[] { k0, new Point3d(0, 0, stepDepth) });
                    double stepPos2 = (hk - ht) / loa * stepPos + stepCurve0.PointAtEnd.Z;
                    Curve stepCurve1 = NurbsCurve.Create(false, 1, new Point3d[] { stepCurve0.PointAtEnd, new Point3d(stepPos, 0, stepPos2) });
                    Vector3d stepCurve = Vector3d.ZAxis;
                    // Rotating +Z about +Y by stepAngle gives (sin a, 0, cos a); e.g. 10° leans
                    // the face about 0.17 toward the bow per unit of rise.
                    stepCurve.Rotate(stepAngle * Math.PI / 180, Vector3d.YAxis);
                    // Length 100·hk makes the face rise well above the hull.
                    Curve stepCurve2 = new Line(stepCurve1.PointAtEnd, stepCurve, 100 * hk).ToNurbsCurve();
                    Curve curvejoin = Curve.JoinCurves(new Curve[] { stepCurve1, stepCurve2 }, ab_tol)[0];
                    // Extruding the profile by ±bmax on each side makes a cutter wider than the
                    // full beam.
                    Brep brep1 = Surface.CreateExtrusion(curvejoin, new Vector3d(new Point3d(0, bmax, 0))).ToBrep();
                    Brep brep2 = Surface.CreateExtrusion(curvejoin, new Vector3d(new Point3d(0, -bmax, 0))).ToBrep();
                    Brep brepjoin = Brep.JoinBreps(new Brep[] { brep1, brep2 }, ab_tol)[0];
                    brepjoin.Flip();
                    Brep unstepped = meshBrep;
                    // If Trim's first entry is null, the second is used.
                    Brep trimmed1 = meshBrep.Trim(brepjoin, ab_tol)[0];
                    if (trimmed1 == null) trimmed1 = meshBrep.Trim(brepjoin, ab_tol)[1];
                    Brep trimmed2 = brepjoin.Trim(trimmed1, ab_tol)[0];
                    meshBrep = Brep.JoinBreps(new Brep[] { trimmed1, trimmed2 }, ab_tol)[0];
                    // If the pieces don't join, the cutter's orientation is reversed and the trim
                    // is redone from the unstepped hull.
                    if (meshBrep == null)
                    {
                        brepjoin.Flip();
                        trimmed1 = unstepped.Trim(brepjoin, ab_tol)[0];
                        if (trimmed1 == null) trimmed1 = unstepped.Trim(brepjoin, ab_tol)[1];
                        trimmed2 = brepjoin.Trim(trimmed1, ab_tol)[0];
                        meshBrep = Brep.JoinBreps(new Brep[] { trimmed1, trimmed2 }, ab_tol)[0];
                    }
                }
                if (hasBowThruster)
                {
                    // Capping closes the hull into a solid before the boolean difference.
                    meshBrep = meshBrep.CapPlanarHoles(ab_tol);

                    Point3d center = new Point3d(tunnelLongPos, 0, tunnelVerticalPos);
                    // WorldZX has its normal along world Y, so each cylinder's axis runs across
                    // the hull; heights of bmax and −bmax reach past the half-beam on both sides.
                    Circle c1 = new Circle(Plane.WorldZX, center, tunnelDiameter * 0.5);
                    Circle c2 = new Circle(Plane.WorldZX, center, tunnelDiameter * 0.5);
                    Cylinder pipe1 = new Cylinder(c1, bmax);
                    Cylinder pipe2 = new Cylinder(c2, -bmax);
                    Brep[] brps = { pipe1.ToBrep(false, false), pipe2.ToBrep(false, false) };

                    Brep pipesJoined = Brep.JoinBreps(brps, ab_tol)[0];

                    // The first result of the difference becomes the hull.
                    Brep[] resultTunnel = Brep.CreateBooleanDifference(meshBrep, pipesJoined, ab_tol);

                    meshBrep = resultTunnel[0];
                }
            }
            return meshBrep;
        }
        
        /// <summary>
        /// Returns [shaft, disc, mirrored shaft, mirrored disc]: a thickened propeller disc and a
        /// shaft pipe on the starboard side, plus their copies mirrored across the centreplane.
        /// </summary>
        public Brep[] getShaftGear()
        {
            double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;

            Plane discPlane = Plane.WorldYZ;
            // WorldYZ faces along X; rotating it by −shaftAngle about Y keeps the disc
            // perpendicular to the shaft below.
            discPlane.Rotate(-shaftAngle * Math.PI / 180, new Vector3d(0, 1, 0));
            Circle circle = new Circle(discPlane, discDiameter * 0.5);
            // The circle is built at the origin and then moved to its longitudinal position,
            // lateral offset and hub height.
            circle.Translate(new Vector3d(propDistFromTransom, discDistFromCl, propHubZ));
            Brep circleBrep = Brep.CreatePlanarBreps(circle.ToNurbsCurve(), ab_tol)[0];
            // Offsetting both sides and making a solid gives a disc of discThickness total.
            circleBrep = Brep.CreateFromOffsetFace(circleBrep.Faces[0], discThickness, ab_tol, true, true);

            Vector3d shaftVector = new Vector3d(1, 0, 0);
            shaftVector.Rotate(-shaftAngle * Math.PI / 180, new Vector3d(0, 1, 0));
            // The unit-length shaft line from the disc centre is lengthened by loa at its end so
            // it certainly crosses the bottom.
            Line shaftLine = new Line(circle.Center, shaftVector);
            shaftLine.Extend(0, loa);

            Curve curveLineshaftLine = shaftLine.ToNurbsCurve();
            Brep[] shaftbreps = Brep.CreatePipe(curveLineshaftLine, shaftDiameter * 0.5, true, PipeCapMode.None, true, ab_tol, ab_tol);
            // Splits the pipe with the half bottom surface and keeps the first piece.
            Brep meshBrepShaftTrim = shaftbreps[0].Split(getBottomSurfaces(), ab_tol)[0];
            Brep meshMirror1 = (Brep)meshBrepShaftTrim.Duplicate();
            meshMirror1.Transform(Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0)));
            Brep meshMirror2 = (Brep)circleBrep.Duplicate();
            meshMirror2.Transform(Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0)));
            Brep[] output = new Brep[] { meshBrepShaftTrim, circleBrep, meshMirror1, meshMirror2 };
            return output;
        }

        /// <summary>
        /// Returns [shaft, blade, mirrored shaft, mirrored blade]. The blade outline is drawn in
        /// the XZ plane at the origin, then moved so its balance point sits on the bottom straight
        /// above the rudder position.
        /// </summary>
        public Brep[] getRudders()
        {
            double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            Point3d rudderOrigin = new Point3d(rudderDistFromTransom, rudderDistFromCL, 0);
            Point3d rudderOrigin_=
                Intersection.ProjectPointsToBreps(new Brep[] { getBottomSurfaces() }, new Point3d[] { rudderOrigin }, new Vector3d(0, 0, 1), ab_tol)[0];
            // Outline corners: the chord runs along +X and the span along +Z from the origin.
            Point3d points0 = new Point3d(rudderBladeChord, 0, 0);
            Point3d points1 = new Point3d(rudderBladeChord, 0, rudderBladeSpan);
            Point3d points2 = new Point3d(0, 0, rudderBladeSpan);
            Point3d points3 = new Point3d(0, 0, 0);
            Curve TE = new Line(points0, points1).ToNurbsCurve();
            NurbsCurve SE = new Line(points2, points3).ToNurbsCurve();
            Curve LE = new Line(points3, points0).ToNurbsCurve();
            // The raked top edge runs from a point rudderRake of the way down the forward vertical
            // edge to the aft top corner.
            Curve teRake = new Line(SE.PointAtNormalizedLength(rudderRake), points1).ToNurbsCurve();

            // Rounds the aft lower corner between the aft vertical edge and the bottom edge with
            // radius rudderRadius.
            Curve[] filletCurves = Curve.CreateFilletCurves(TE, TE.PointAtEnd, LE, LE.PointAtEnd, rudderRadius, true, true, true, ab_tol, ab_tol);


            Curve seRake = new Line(SE.PointAtNormalizedLength(rudderRake), points3).ToNurbsCurve();


            // Joins raked top, rounded aft/bottom edge and the forward edge below the rake into
            // one closed outline.
            Curve rudderJoint = Curve.JoinCurves(new Curve[] { teRake, filletCurves[0], seRake }, ab_tol)[0];

            Brep rudderBrep = Brep.CreatePlanarBreps(rudderJoint, ab_tol)[0];
            // rudderBalance = 0.3 picks the point 70% along the raked top edge from its forward
            // end.
            Point3d rudderbalancePoint = teRake.PointAtNormalizedLength(1 - rudderBalance);
            Vector3d movingVector = Point3d.Subtract(rudderOrigin_, rudderbalancePoint);
            double ruddersurfacethickness = rudderThickness * 0.5;
            // Half thickness offset to both sides gives a blade rudderThickness thick.
            Brep trudder = Brep.CreateFromOffsetFace(rudderBrep.Faces[0], ruddersurfacethickness, ab_tol, true, true);
            trudder.Translate(movingVector);
            // The balance point is moved with the blade so the shaft starts at the hull contact
            // point and rises rudderShaftLength.
            rudderbalancePoint.Transform(Transform.Translation(movingVector));
            Point3d rudderShaftpoint1 = new Point3d(rudderbalancePoint.X, rudderbalancePoint.Y, rudderbalancePoint.Z + rudderShaftLength);
            Curve rudderShaftCurve = new Line(rudderbalancePoint, rudderShaftpoint1).ToNurbsCurve();
            Brep[] rudderShaftPipe = Brep.CreatePipe(rudderShaftCurve, rudderShaftDiameter * 0.5, false, PipeCapMode.None, true, ab_tol, ab_tol);
            Brep rudderShaftPipeMirror = (Brep)rudderShaftPipe[0].Duplicate();
            Brep trudderMirror = (Brep)trudder.Duplicate();
            rudderShaftPipeMirror.Transform(Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0)));
            trudderMirror.Transform(Transform.Mirror(new Point3d(0, 0, 0), new Vector3d(0, 1, 0)));
            Brep[] output = new Brep[] { rudderShaftPipe[0], trudder, rudderShaftPipeMirror, trudderMirror };
            return output;
        }

        /// <summary>
        /// Without a step, returns the joined starboard half directly; with a step, rebuilds the
        /// full stepped hull and trims it at the centreplane.
        /// </summary>
        public Brep getHalfBasicModel()
        {
            double ab_tol = RhinoDoc.ActiveDoc.ModelAbsoluteTolerance;
            Brep bottom = getBottomSurfaces();
            Brep chine = getChineSurfaces();
            Brep side = getSideSurfaces();
            Brep transom = getTransomSurface();

            Brep meshBrep = Brep.JoinBreps(new Brep[] { bottom, chine, side, transom }, ab_tol)[0];
            if (!sideHasStep) return meshBrep;
            meshBrep = getBasicHullModel();

            // The three points span the XZ plane through the centreline.
            Plane pl = new Plane((new Point3d(0, 0, 0)), new Point3d(loa, 0, 0), new Point3d(loa, 0, hk));
            meshBrep = meshBrep.Trim(pl, ab_tol)[0];
            return meshBrep;
        }

        public Curve[] getStations(int numOfSections)
        {
            // n stations split the length into n + 1 gaps, e.g. 9 stations on 10000 are 1000
            // apart; contours are taken on the full mirrored hull.
            double seperation_distance = loa / (numOfSections + 1);
            Curve[] stationCurves = new Curve[numOfSections];
            return Brep.CreateContourCurves(getBasicHullModel(), new Point3d(0, 0, 0), new Point3d(loa, 0, 0), seperation_distance);

        }

        public Curve[] getWaterlines(double distance)
        {
            Curve[] stationCurves = new Curve[(int)(hk / distance)];
            // Horizontal sections every distance from z = 0 to hk.
            return Brep.CreateContourCurves(getBasicHullModel(), new Point3d(0, 0, 0), new Point3d(0, 0, hk), distance);

        }

        public Curve[] getButtocks(double distance)
        {
            Curve[] buttockCurves = new Curve[(int)(bmax / distance)];
            // Longitudinal sections every distance across the full beam, from y = −bmax to bmax.
            return Brep.CreateContourCurves(getBasicHullModel(), new Point3d(0, -bmax, 0), new Point3d(0, bmax, 0), distance);

        }

        public double getBmax()
        {
            return bmax;
        }

        public double getHullLength()
        {
            return loa;
        }

        public double getMaxChineBeam()
        {
            // Doubles the half-hull extent of the inner chine, so the chine flat is not included.
            return 2 * getInnerChineCurve().GetBoundingBox(true).Max.Y;     
        }

        public double getDeadrise() {
            // Returns bx, the angle used at bxpos for c1_i, not beta, which sets the section at x
            // = 0.
            return bx;
        }

        public double getLc(){
            return lc;
        }
        public double getAp() {
            // Doubles the half bottom's surface area to cover both sides.
            return 2 * getBottomSurfaces().GetArea();
        }

        public double getBc() {
            return bc;
        }
    }
}
