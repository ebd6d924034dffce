// Stand-in for Rhino.Geometry: points, vectors, planes, lines, boxes and transforms, with their
// real arithmetic.
using System;

namespace Rhino.Geometry
{
    public struct Point3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Point3d(Vector3d v) { X = v.X; Y = v.Y; Z = v.Z; }

        /// <summary>
        /// Unset is all NaN in this stub, and IsValid checks only for NaN. Rhino instead marks
        /// unset points with RhinoMath.UnsetValue.
        /// </summary>
        public static Point3d Unset => new Point3d(double.NaN, double.NaN, double.NaN);
        internal static Point3d Origin => new Point3d(0, 0, 0);
        public bool IsValid => !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsNaN(Z);

        public double DistanceTo(Point3d other) => (this - other).Length;

        public void Transform(Transform xform) => this = xform * this;

        public static Vector3d Subtract(Point3d a, Point3d b) => a - b;

        public static Vector3d operator -(Point3d a, Point3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Point3d operator +(Point3d a, Vector3d v) => new Point3d(a.X + v.X, a.Y + v.Y, a.Z + v.Z);
        public static Point3d operator -(Point3d a, Vector3d v) => new Point3d(a.X - v.X, a.Y - v.Y, a.Z - v.Z);
        public static Point3d operator +(Point3d a, Point3d b) => new Point3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point3d operator *(Point3d a, double s) => new Point3d(a.X * s, a.Y * s, a.Z * s);
        public static Point3d operator *(double s, Point3d a) => a * s;
        public static Point3d operator /(Point3d a, double s) => new Point3d(a.X / s, a.Y / s, a.Z / s);

        public override string ToString() => FormattableString.Invariant($"{X:0.###},{Y:0.###},{Z:0.###}");
    }

    public struct Vector3d
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }

        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }
        public Vector3d(Point3d p) { X = p.X; Y = p.Y; Z = p.Z; }

        public static Vector3d XAxis => new Vector3d(1, 0, 0);
        public static Vector3d YAxis => new Vector3d(0, 1, 0);
        public static Vector3d ZAxis => new Vector3d(0, 0, 1);

        public double this[int index] => index == 0 ? X : index == 1 ? Y : Z;
        public double Length => Math.Sqrt(X * X + Y * Y + Z * Z);
        public bool IsValid => !double.IsNaN(X) && !double.IsNaN(Y) && !double.IsNaN(Z);

        public bool Unitize()
        {
            double length = Length;
            if (length == 0 || double.IsNaN(length)) return false;
            X /= length; Y /= length; Z /= length;
            return true;
        }

        public bool Rotate(double angle, Vector3d axis)
        {
            this = Geometry.Transform.Rotation(angle, axis, Point3d.Origin) * this;
            return true;
        }

        public static Vector3d CrossProduct(Vector3d a, Vector3d b) =>
            new Vector3d(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X);
        public static Vector3d Subtract(Vector3d a, Vector3d b) => a - b;

        public static Vector3d operator +(Vector3d a, Vector3d b) => new Vector3d(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Vector3d operator -(Vector3d a, Vector3d b) => new Vector3d(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        public static Vector3d operator -(Vector3d a) => new Vector3d(-a.X, -a.Y, -a.Z);
        public static Vector3d operator *(Vector3d a, double s) => new Vector3d(a.X * s, a.Y * s, a.Z * s);
        public static Vector3d operator *(double s, Vector3d a) => a * s;
        public static double operator *(Vector3d a, Vector3d b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;
        public static Vector3d operator /(Vector3d a, double s) => new Vector3d(a.X / s, a.Y / s, a.Z / s);
    }

    public struct Plane
    {
        public Point3d Origin { get; set; }
        public Vector3d XAxis { get; set; }
        public Vector3d YAxis { get; set; }
        public Vector3d ZAxis { get; set; }

        public Plane(Point3d origin, Vector3d xAxis, Vector3d yAxis)
        {
            Vector3d x = xAxis, z = Vector3d.CrossProduct(xAxis, yAxis);
            x.Unitize();
            z.Unitize();
            Origin = origin;
            XAxis = x;
            YAxis = Vector3d.CrossProduct(z, x);
            ZAxis = z;
        }

        public Plane(Point3d origin, Vector3d normal)
        {
            Vector3d z = normal;
            z.Unitize();
            Vector3d x = Math.Abs(z.Z) > 0.9 ? Vector3d.CrossProduct(Vector3d.YAxis, z) : Vector3d.CrossProduct(Vector3d.ZAxis, z);
            x.Unitize();
            Origin = origin;
            XAxis = x;
            YAxis = Vector3d.CrossProduct(z, x);
            ZAxis = z;
        }

        public Plane(Point3d origin, Point3d xPoint, Point3d yPoint) : this(origin, xPoint - origin, yPoint - origin) { }

        public static Plane WorldXY => new Plane(Point3d.Origin, Vector3d.XAxis, Vector3d.YAxis);
        public static Plane WorldYZ => new Plane(Point3d.Origin, Vector3d.YAxis, Vector3d.ZAxis);
        public static Plane WorldZX => new Plane(Point3d.Origin, Vector3d.ZAxis, Vector3d.XAxis);

        public Point3d PointAt(double u, double v) => Origin + XAxis * u + YAxis * v;

        public double DistanceTo(Point3d p) => (p - Origin) * ZAxis;

        public bool Rotate(double angle, Vector3d axis)
        {
            Transform r = Geometry.Transform.Rotation(angle, axis, Origin);
            XAxis = r * XAxis;
            YAxis = r * YAxis;
            ZAxis = r * ZAxis;
            return true;
        }
    }

    public struct Line
    {
        public Point3d From { get; set; }
        public Point3d To { get; set; }

        public Line(Point3d from, Point3d to) { From = from; To = to; }
        public Line(Point3d start, Vector3d span) { From = start; To = start + span; }
        public Line(Point3d start, Vector3d direction, double length)
        {
            Vector3d d = direction;
            d.Unitize();
            From = start;
            To = start + d * length;
        }

        public Vector3d Direction => To - From;
        public double Length => From.DistanceTo(To);

        public Point3d PointAt(double t) => From + (To - From) * t;

        public void Flip() { Point3d p = From; From = To; To = p; }

        public bool Transform(Transform xform)
        {
            From = xform * From;
            To = xform * To;
            return true;
        }

        public bool Extend(double startLength, double endLength)
        {
            Vector3d d = Direction;
            d.Unitize();
            Point3d from = From - d * startLength;
            To = To + d * endLength;
            From = from;
            return true;
        }

        public NurbsCurve ToNurbsCurve() => NurbsCurve.Create(false, 1, new[] { From, To });
    }

    public struct Circle
    {
        public Plane Plane { get; set; }
        public double Radius { get; set; }
        public Point3d Center => Plane.Origin;

        public Circle(Plane plane, double radius) { Plane = plane; Radius = radius; }
        public Circle(Plane plane, Point3d center, double radius)
        {
            plane.Origin = center;
            Plane = plane;
            Radius = radius;
        }

        public bool Translate(Vector3d v)
        {
            Plane p = Plane;
            p.Origin = p.Origin + v;
            Plane = p;
            return true;
        }

        public Point3d PointAt(double angle) =>
            Center + Plane.XAxis * (Radius * Math.Cos(angle)) + Plane.YAxis * (Radius * Math.Sin(angle));

        /// <summary>
        /// In this stub the circle becomes a closed polygon of 64 straight legs, its last point
        /// repeating the first. Rhino instead gives an exact rational circle.
        /// </summary>
        public NurbsCurve ToNurbsCurve()
        {
            var points = new Point3d[65];
            for (int i = 0; i <= 64; i++) points[i] = PointAt(2 * Math.PI * (i % 64) / 64);
            return new NurbsCurve(points);
        }
    }

    public struct Cylinder
    {
        public Circle BaseCircle { get; set; }
        public double Height { get; set; }

        public Cylinder(Circle baseCircle, double height) { BaseCircle = baseCircle; Height = height; }

        /// <summary>
        /// Both cap flags are ignored in this stub, and the brep comes only from the extruded
        /// circle, unlike Rhino, which adds the caps asked for.
        /// </summary>
        public Brep ToBrep(bool capBottom, bool capTop)
        {
            Curve circle = BaseCircle.ToNurbsCurve();
            return Surface.CreateExtrusion(circle, BaseCircle.Plane.ZAxis * Height).ToBrep();
        }
    }

    public struct BoundingBox
    {
        public Point3d Min { get; set; }
        public Point3d Max { get; set; }

        public BoundingBox(Point3d min, Point3d max) { Min = min; Max = max; }

        public static BoundingBox Empty => new BoundingBox(new Point3d(1, 1, 1), new Point3d(-1, -1, -1));
        public bool IsValid => Min.X <= Max.X && Min.Y <= Max.Y && Min.Z <= Max.Z;
        public Vector3d Diagonal => Max - Min;
        public Point3d Center => (Min + Max) * 0.5;

        internal static BoundingBox Of(System.Collections.Generic.IEnumerable<Point3d> points)
        {
            BoundingBox box = Empty;
            bool first = true;
            foreach (Point3d p in points)
            {
                if (first) { box = new BoundingBox(p, p); first = false; continue; }
                box.Min = new Point3d(Math.Min(box.Min.X, p.X), Math.Min(box.Min.Y, p.Y), Math.Min(box.Min.Z, p.Z));
                box.Max = new Point3d(Math.Max(box.Max.X, p.X), Math.Max(box.Max.Y, p.Y), Math.Max(box.Max.Z, p.Z));
            }
            return box;
        }

        /// <summary>A flag that is true takes the minimum of that axis.</summary>
        public Point3d Corner(bool minX, bool minY, bool minZ) =>
            new Point3d(minX ? Min.X : Max.X, minY ? Min.Y : Max.Y, minZ ? Min.Z : Max.Z);

        public Point3d[] GetCorners() => new[]
        {
            Corner(true, true, true), Corner(false, true, true), Corner(false, false, true), Corner(true, false, true),
            Corner(true, true, false), Corner(false, true, false), Corner(false, false, false), Corner(true, false, false),
        };

        public Point3d PointAt(double tx, double ty, double tz) =>
            new Point3d(Min.X + tx * (Max.X - Min.X), Min.Y + ty * (Max.Y - Min.Y), Min.Z + tz * (Max.Z - Min.Z));

        public Brep ToBrep() => Brep.CreateBox(this);
    }

    public struct Transform
    {
        // Row-major 4 x 4 matrix.
        readonly double[] m;

        Transform(double[] m) { this.m = m; }

        /// <summary>
        /// A Transform left at its default, with no matrix, reads as the identity here, unlike
        /// Rhino, where a default Transform is all zeros.
        /// </summary>
        double M(int r, int c) => m == null ? (r == c ? 1 : 0) : m[r * 4 + c];

        public static Transform Identity => new Transform(new double[] { 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, 0, 1 });

        public static Transform Translation(Vector3d v) =>
            new Transform(new double[] { 1, 0, 0, v.X, 0, 1, 0, v.Y, 0, 0, 1, v.Z, 0, 0, 0, 1 });

        public static Transform Translation(double x, double y, double z) => Translation(new Vector3d(x, y, z));

        public static Transform Mirror(Point3d pointOnMirrorPlane, Vector3d normal)
        {
            Vector3d n = normal;
            n.Unitize();
            double d = new Vector3d(pointOnMirrorPlane) * n;
            return new Transform(new double[]
            {
                1 - 2 * n.X * n.X, -2 * n.X * n.Y, -2 * n.X * n.Z, 2 * d * n.X,
                -2 * n.Y * n.X, 1 - 2 * n.Y * n.Y, -2 * n.Y * n.Z, 2 * d * n.Y,
                -2 * n.Z * n.X, -2 * n.Z * n.Y, 1 - 2 * n.Z * n.Z, 2 * d * n.Z,
                0, 0, 0, 1,
            });
        }

        public static Transform Mirror(Plane mirrorPlane) => Mirror(mirrorPlane.Origin, mirrorPlane.ZAxis);

        public static Transform Rotation(double angle, Vector3d axis, Point3d center)
        {
            Vector3d a = axis;
            a.Unitize();
            double c = Math.Cos(angle), s = Math.Sin(angle), t = 1 - c;
            double[] r =
            {
                t * a.X * a.X + c, t * a.X * a.Y - s * a.Z, t * a.X * a.Z + s * a.Y,
                t * a.X * a.Y + s * a.Z, t * a.Y * a.Y + c, t * a.Y * a.Z - s * a.X,
                t * a.X * a.Z - s * a.Y, t * a.Y * a.Z + s * a.X, t * a.Z * a.Z + c,
            };
            var p = new Vector3d(center);
            double tx = p.X - (r[0] * p.X + r[1] * p.Y + r[2] * p.Z);
            double ty = p.Y - (r[3] * p.X + r[4] * p.Y + r[5] * p.Z);
            double tz = p.Z - (r[6] * p.X + r[7] * p.Y + r[8] * p.Z);
            return new Transform(new double[] { r[0], r[1], r[2], tx, r[3], r[4], r[5], ty, r[6], r[7], r[8], tz, 0, 0, 0, 1 });
        }

        /// <summary>True where the transform turns space inside out, as a mirror does.</summary>
        internal bool Reverses =>
            M(0, 0) * (M(1, 1) * M(2, 2) - M(1, 2) * M(2, 1))
            - M(0, 1) * (M(1, 0) * M(2, 2) - M(1, 2) * M(2, 0))
            + M(0, 2) * (M(1, 0) * M(2, 1) - M(1, 1) * M(2, 0)) < 0;

        /// <summary>
        /// The bottom row is never read, so there is no perspective divide, unlike Rhino, which
        /// divides by the homogeneous w. Affine transforms give the same result either way.
        /// </summary>
        public static Point3d operator *(Transform t, Point3d p) => new Point3d(
            t.M(0, 0) * p.X + t.M(0, 1) * p.Y + t.M(0, 2) * p.Z + t.M(0, 3),
            t.M(1, 0) * p.X + t.M(1, 1) * p.Y + t.M(1, 2) * p.Z + t.M(1, 3),
            t.M(2, 0) * p.X + t.M(2, 1) * p.Y + t.M(2, 2) * p.Z + t.M(2, 3));

        public static Vector3d operator *(Transform t, Vector3d v) => new Vector3d(
            t.M(0, 0) * v.X + t.M(0, 1) * v.Y + t.M(0, 2) * v.Z,
            t.M(1, 0) * v.X + t.M(1, 1) * v.Y + t.M(1, 2) * v.Z,
            t.M(2, 0) * v.X + t.M(2, 1) * v.Y + t.M(2, 2) * v.Z);
    }
}
