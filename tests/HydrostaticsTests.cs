/*
 * Tests the hydrostatics solver, the volume slicer and the two hydrostatics components. A 10 × 2 ×
 * 1 box from Host.Box has hydrostatics that are easy to work by hand, and the Host hull checks
 * only ranges. Each solver is built from a Brep, a density of 1.025 and Tolerance, and is then
 * solved either by draught or by weight before its getters are read. One test reaches the private
 * bisection by reflection to trace its halvings.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using DradeRio;
using DradeRio.Hydrostatics.Components;
using Rhino.Geometry;
using Xunit;

public class HydrostaticsTests
{
    const double Tolerance = 0.001;

    [Fact]
    public void HydrostaticsComponentsSetNothingWithoutALicence()
    {
        // The draught component is fed box, density and draught 0.5; the weight component is fed
        // box, density, weight 10.25 and 10.
        Assert.All(Host.Solve(new HydrostaticsDraughtComponent(), Host.Box(), 1.025, 0.5), Assert.Empty);
        Assert.All(Host.Solve(new HydrostaticsWeightComponent(), Host.Box(), 1.025, 10.25, 10), Assert.Empty);
    }

    [Fact]
    public void BoxAtHalfItsDepthHasTheBoxHydrostatics()
    {
        var solver = new hydrostaticsSolver(Host.Box(), 1.025, Tolerance);

        solver.solveWithDraught(0.5);

        // Within the stand-in's resolution: the water surface is cut in cells of 0.3 along x.
        Assert.Equal(10, solver.getVolume(), 2);
        Assert.Equal(10.25, solver.getWeight(), 2);
        Assert.Equal(10, solver.getLwl(), 0.31);
        Assert.Equal(2, solver.getBwl(), 2);
        Assert.Equal(20, solver.getAwp(), 0.61);
        Assert.Equal(5, solver.getCob().X, 6);
        Assert.Equal(0.25, solver.getCob().Z, 6);
        Assert.Equal(5, solver.getCof().X, 0.16);
        // The expected ratio is 10·2³/12/10 ≈ 0.667: the second moment of a 10 × 2 rectangle about
        // its centreline (L·B³/12), divided by the volume of 10.
        Assert.Equal(10 * 8 / 12.0 / 10, solver.getWpmoments() / solver.getVolume(), 0.03);
        string summary = solver.getSummary();
        foreach (string line in new[] { "Draught \t0.5", "Volume \t10", "Disp. weight \t10.25", "BWL \t2", "Cb \t1", "Cm \t1" })
        {
            Assert.Contains(line, summary);
        }
    }

    [Fact]
    public void BoxAwayFromTheOriginIsCutAtItsOwnMidship()
    {
        // The same box, moved to x 20…30. Cm of 1 can only come from a cut at its own midship, x
        // 25, since a cut at x 5 would miss the box.
        var solver = new hydrostaticsSolver(new BoundingBox(new Point3d(20, -1, 0), new Point3d(30, 1, 1)).ToBrep(), 1.025, Tolerance);

        solver.solveWithDraught(0.5);

        Assert.EndsWith("Cm \t1", solver.getSummary());
    }

    [Fact]
    public void DraughtAboveTheHullIsAFailureNotZeros()
    {
        var solver = new hydrostaticsSolver(Host.Box(), 1.025, Tolerance);

        // A draught of 2 lies above the box top at 1.
        Assert.Throws<InvalidOperationException>(() => solver.solveWithDraught(2));
    }

    [Fact]
    public void BoxCarryingItsHalfDepthWeightFloatsAtHalfItsDepth()
    {
        var solver = new hydrostaticsSolver(Host.Box(), 1.025, Tolerance);

        solver.solveWithWeight(10.25, 10);

        // Ten halvings of the box depth leave the draught within 1/1024.
        Assert.Equal(0.5, solver.getDraught(), 0.002);
        // A draught error of at most 0.002 over the 20 m² waterplane moves the volume by at most
        // 0.04, inside the 0.05 allowed.
        Assert.Equal(10, solver.getVolume(), 0.05);
    }

    [Fact]
    public void HullFloatsBetweenKeelAndSheerWithFinerCoefficients()
    {
        var solver = new hydrostaticsSolver(Host.BoatBrep, 1.025, Tolerance);

        solver.solveWithDraught(0.4);

        Assert.True(solver.getVolume() > 0);
        Assert.InRange(solver.getLwl(), 1, 10);
        Assert.InRange(solver.getBwl(), 0.5, 3);
        Assert.InRange(solver.getCob().Z, 0, 0.4);
        string summary = solver.getSummary();
        foreach (string coefficient in new[] { "Cb", "Cwp", "Cp", "Cm" })
        {
            // The value starts after the name plus its space and tab (hence the + 2) and ends at
            // the next '\r'. Each coefficient must lie strictly inside (0.01, 0.999), below the
            // box's value of 1.
            string value = summary.Substring(summary.IndexOf(coefficient + " \t") + coefficient.Length + 2).Split('\r')[0];
            Assert.InRange(double.Parse(value), 0.01, 0.999);
        }
    }

    [Fact]
    public void SliceVolumeCountsNothingBelowTheBoxAndAllAboveIt()
    {
        // The target is half the box, so the difference runs from -10 through 0 to +10.
        var slice = new sliceVolume(Host.Box(), 0.5, Tolerance);

        // The submerged volume is 20 × the depth in water, clamped to 0…10, less the target of 10.
        // So z -1 and z 0 both give -10, z 0.25 gives 5 − 10 = -5, and z 1 gives 10 − 10 = 0 plus
        // the full 10 above the target, hence 10.
        Assert.Equal(-10, slice.getVolumeDifference(0), 6);
        Assert.Equal(-10, slice.getVolumeDifference(-1), 6);
        Assert.Equal(10, slice.getVolumeDifference(1), 6);
        Assert.Equal(0, slice.getVolumeDifference(0.5), 6);
        Assert.Equal(-5, slice.getVolumeDifference(0.25), 6);
        Assert.Equal(0.75, slice.planeAt(0.75).Origin.Z, 9);
    }

    [Fact]
    public void BisectionKeepsTheHalfWhereTheSignChangesAndReturnsItsLeftEnd()
    {
        var solver = new hydrostaticsSolver(Host.Box(), 1.025, Tolerance);
        MethodInfo bisection = typeof(hydrostaticsSolver).GetMethod("BisectionRootFinding", BindingFlags.NonPublic | BindingFlags.Instance);
        Type function = typeof(hydrostaticsSolver).GetNestedType("Function", BindingFlags.NonPublic);
        Func<double, double> line = x => x - 0.3;
        // The sixth argument is a ref or out slot. Invoke writes its final value back into args,
        // which is why args[5] is read after the call.
        object[] args = { Delegate.CreateDelegate(function, line.Target, line.Method), 0.0, 1.0, 1e-15, 3, 0 };

        double root = (double)bisection.Invoke(solver, args);

        // Three halvings: [0, 1] → [0, 0.5] → [0.25, 0.5] → [0.25, 0.375]; the left end is kept.
        Assert.Equal(0.25, root, 12);
        Assert.Equal(3, (int)args[5]);
    }
}
