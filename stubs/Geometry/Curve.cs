// Stand-in for Rhino.Geometry curves: every curve is a polyline, with its parameter running from
// 0 to 1 along its length.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry
{
    public enum CurveKnotStyle { Uniform, Chord, ChordSquareRoot }

    public enum CurveOffsetCornerStyle { None, Sharp, Round, Smooth, Chamfer }

    public enum PipeCapMode { None, Flat, Round }

    public enum LoftType { Normal, Loose, Tight, Straight, Developable, Uniform }

    public abstract class GeometryBase
    {
        public abstract bool Transform(Transform xform);
        public abstract GeometryBase Duplicate();
        public abstract BoundingBox GetBoundingBox(bool accurate);

        public bool Translate(Vector3d v) => Transform(Geometry.Transform.Translation(v));
        public bool Rotate(double angle, Vector3d axis, Point3d center) => Transform(Geometry.Transform.Rotation(angle, axis, center));
    }

    public class Curve : GeometryBase
    {
        /// <summary>Steps into which the stand-in divides every straight piece it makes.</summary>
        internal const int Steps = 16;

        internal List<Point3d> Points;

        internal Curve(IEnumerable<Point3d> points) { Points = points.ToList(); }

        internal static Curve Divided(IList<Point3d> corners)
        {
            var points = new List<Point3d>();
            for (int i = 0; i + 1 < corners.Count; i++)
            {
                for (int k = 0; k < Steps; k++) points.Add(corners[i] + (corners[i + 1] - corners[i]) * ((double)k / Steps));
            }
            if (corners.Count > 0) points.Add(corners[corners.Count - 1]);
            return new NurbsCurve(points);
        }

        public Point3d PointAtStart => Points[0];
        public Point3d PointAtEnd => Points[Points.Count - 1];
        public bool IsClosed => Points.Count > 2 && PointAtStart.DistanceTo(PointAtEnd) < 1e-9;
        public bool IsValid => Points.Count > 1;

        public Vector3d TangentAtStart
        {
            get
            {
                Vector3d t = Points.Count > 1 ? Points[1] - Points[0] : new Vector3d();
                t.Unitize();
                return t;
            }
        }

        public double GetLength()
        {
            double length = 0;
            for (int i = 1; i < Points.Count; i++) length += Points[i].DistanceTo(Points[i - 1]);
            return length;
        }

        double[] Stations()
        {
            var s = new double[Points.Count];
            for (int i = 1; i < Points.Count; i++) s[i] = s[i - 1] + Points[i].DistanceTo(Points[i - 1]);
            double total = s[s.Length - 1];
            for (int i = 0; i < s.Length; i++) s[i] = total > 0 ? s[i] / total : (s.Length > 1 ? (double)i / (s.Length - 1) : 0);
            return s;
        }

        public Point3d PointAt(double t)
        {
            if (Points.Count == 1) return Points[0];
            double[] s = Stations();
            if (t <= 0) return Points[0];
            if (t >= 1) return PointAtEnd;
            int i = 1;
            while (i < s.Length - 1 && s[i] < t) i++;
            double span = s[i] - s[i - 1];
            double f = span > 0 ? (t - s[i - 1]) / span : 0;
            return Points[i - 1] + (Points[i] - Points[i - 1]) * f;
        }

        public Point3d PointAtNormalizedLength(double t) => PointAt(t);

        public bool ClosestPoint(Point3d testPoint, out double t)
        {
            double[] s = Stations();
            double best = double.MaxValue;
            t = 0;
            for (int i = 1; i < Points.Count; i++)
            {
                Vector3d d = Points[i] - Points[i - 1];
                double len2 = d * d;
                double f = len2 > 0 ? Math.Clamp(((testPoint - Points[i - 1]) * d) / len2, 0, 1) : 0;
                double dist = (Points[i - 1] + d * f).DistanceTo(testPoint);
                if (dist < best)
                {
                    best = dist;
                    t = s[i - 1] + (s[i] - s[i - 1]) * f;
                }
            }
            return Points.Count > 1;
        }

        /// <summary>The two pieces either side of t, each measured anew from 0 to 1.</summary>
        public Curve[] Split(double t)
        {
            if (t <= 0 || t >= 1) return new[] { Duplicate() as Curve };
            double[] s = Stations();
            Point3d cut = PointAt(t);
            var first = new List<Point3d>();
            var second = new List<Point3d> { cut };
            for (int i = 0; i < Points.Count; i++)
            {
                if (s[i] < t) first.Add(Points[i]);
                else if (s[i] > t) second.Add(Points[i]);
            }
            first.Add(cut);
            return new Curve[] { new NurbsCurve(first), new NurbsCurve(second) };
        }

        /// <summary>
        /// Tolerance and cornerStyle are ignored in this stub. Each point moves sideways by
        /// distance, along the cross product of its local direction with the plane normal. Corners
        /// are never filled, trimmed or rounded, unlike Rhino, which shapes them by the chosen
        /// style.
        /// </summary>
        public Curve[] Offset(Plane plane, double distance, double tolerance, CurveOffsetCornerStyle cornerStyle)
        {
            if (Points.Count < 2) return new Curve[0];
            var result = new List<Point3d>();
            for (int i = 0; i < Points.Count; i++)
            {
                Vector3d tangent = Points[Math.Min(i + 1, Points.Count - 1)] - Points[Math.Max(i - 1, 0)];
                Vector3d side = Vector3d.CrossProduct(tangent, plane.ZAxis);
                side.Unitize();
                result.Add(Points[i] + side * distance);
            }
            return new Curve[] { new NurbsCurve(result) };
        }

        public override bool Transform(Transform xform)
        {
            for (int i = 0; i < Points.Count; i++) Points[i] = xform * Points[i];
            return true;
        }

        public override GeometryBase Duplicate() => new NurbsCurve(Points);
        internal Curve DuplicateCurve() => new NurbsCurve(Points);

        public override BoundingBox GetBoundingBox(bool accurate) => BoundingBox.Of(Points);

        internal Curve Reversed() => new NurbsCurve(Enumerable.Reverse(Points));

        /// <summary>Points at count + 1 even steps of length.</summary>
        internal Point3d[] Sample(int count)
        {
            var result = new Point3d[count + 1];
            for (int i = 0; i <= count; i++) result[i] = PointAt((double)i / count);
            return result;
        }

        /// <summary>
        /// Degree, knot style and both tangents are ignored in this stub: the points are joined by
        /// straight legs, unlike Rhino, which returns a smooth curve through them.
        /// </summary>
        public static Curve CreateInterpolatedCurve(IEnumerable<Point3d> points, int degree, CurveKnotStyle knots, Vector3d startTangent, Vector3d endTangent) =>
            Divided(points.ToList());

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves) => JoinCurves(inputCurves, RhinoDoc.ActiveDoc.ModelAbsoluteTolerance);

        public static Curve[] JoinCurves(IEnumerable<Curve> inputCurves, double joinTolerance)
        {
            var pending = inputCurves.Where(c => c != null && c.Points.Count > 0).Select(c => new List<Point3d>(c.Points)).ToList();
            var joined = new List<Curve>();
            double tol = Math.Max(joinTolerance, 1e-9);
            while (pending.Count > 0)
            {
                List<Point3d> chain = pending[0];
                pending.RemoveAt(0);
                bool grown = true;
                while (grown)
                {
                    grown = false;
                    for (int i = 0; i < pending.Count; i++)
                    {
                        List<Point3d> c = pending[i];
                        Point3d head = chain[0], tail = chain[chain.Count - 1];
                        if (tail.DistanceTo(c[0]) <= tol) chain.AddRange(c.Skip(1));
                        else if (tail.DistanceTo(c[c.Count - 1]) <= tol) chain.AddRange(Enumerable.Reverse(c).Skip(1));
                        else if (head.DistanceTo(c[c.Count - 1]) <= tol) chain.InsertRange(0, c.Take(c.Count - 1));
                        else if (head.DistanceTo(c[0]) <= tol) chain.InsertRange(0, Enumerable.Reverse(c).Take(c.Count - 1));
                        else continue;
                        pending.RemoveAt(i);
                        grown = true;
                        break;
                    }
                }
                joined.Add(new NurbsCurve(chain));
            }
            return joined.ToArray();
        }

        public static Curve ProjectToPlane(Curve curve, Plane plane) =>
            new NurbsCurve(curve.Points.Select(p => p - plane.ZAxis * plane.DistanceTo(p)));

        public static Curve[] ProjectToBrep(Curve curve, Brep brep, Vector3d direction, double tolerance) =>
            ProjectToBrep(curve, new[] { brep }, direction, tolerance);

        /// <summary>
        /// Each point is cast along the direction, both ways. The nearest hits in order form the
        /// curve; where every ray passes through the breps, the far hits follow back the other way
        /// and close it.
        /// </summary>
        public static Curve[] ProjectToBrep(Curve curve, IEnumerable<Brep> breps, Vector3d direction, double tolerance)
        {
            List<Brep> targets = breps.Where(b => b != null).ToList();
            var near = new List<Point3d>();
            var far = new List<Point3d>();
            bool through = true;
            foreach (Point3d p in curve.Points)
            {
                List<double> hits = targets.SelectMany(b => b.RayHits(p, direction)).OrderBy(Math.Abs).ToList();
                if (hits.Count == 0) continue;
                near.Add(p + direction * hits[0]);
                double farthest = hits.OrderBy(h => Math.Abs(h - hits[0])).Last();
                if (Math.Abs(farthest - hits[0]) * direction.Length <= tolerance) through = false;
                far.Add(p + direction * farthest);
            }
            if (near.Count == 0) return new Curve[0];
            if (through && near.Count > 1)
            {
                far.Reverse();
                near.AddRange(far);
                near.Add(near[0]);
            }
            return new Curve[] { new NurbsCurve(near) };
        }

        /// <summary>The two curves joined at the corner where they meet.</summary>
        public static Curve[] CreateFilletCurves(Curve curve0, Point3d point0, Curve curve1, Point3d point1, double radius, bool join, bool trim, bool arcExtension, double tolerance, double angleTolerance) =>
            JoinCurves(new[] { curve0, curve1 }, Math.Max(tolerance, point0.DistanceTo(point1)));
    }

    /// <summary>
    /// NurbsCurve.Create in this stub ignores periodic and degree. Rhino instead builds a curve of
    /// that degree, which above degree 1 generally passes only near the inner control points.
    /// </summary>
    public class NurbsCurve : Curve
    {
        internal NurbsCurve(IEnumerable<Point3d> points) : base(points) { }

        public NurbsCurve(NurbsCurve other) : base(other.Points) { }

        /// <summary>Keeps the control points: the control polygon, each leg divided.</summary>
        public static NurbsCurve Create(bool periodic, int degree, IEnumerable<Point3d> points) =>
            (NurbsCurve)Divided(points.ToList());
    }

    public class LineCurve : Curve
    {
        public LineCurve(Line line) : base(Divided(new[] { line.From, line.To }).Points) { }
    }
}
