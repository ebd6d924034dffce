// Stand-in for Rhino.Geometry.Intersect: points cast onto breps.
using System.Collections.Generic;
using System.Linq;

namespace Rhino.Geometry.Intersect
{
    public static class Intersection
    {
        /// <summary>Each point cast along the direction, both ways; the hits nearest first.</summary>
        public static Point3d[] ProjectPointsToBreps(IEnumerable<Brep> breps, IEnumerable<Point3d> points, Vector3d direction, double tolerance)
        {
            var result = new List<Point3d>();
            foreach (Point3d p in points)
            {
                IEnumerable<double> hits = breps.Where(b => b != null).SelectMany(b => b.RayHits(p, direction)).OrderBy(System.Math.Abs);
                result.AddRange(hits.Select(h => p + direction * h));
            }
            return result.ToArray();
        }
    }
}
