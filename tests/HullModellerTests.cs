/*
 * Tests for the hull modeller and lines components and the planinghull geometry behind them, run
 * through Host. Host.Solve wraps each argument as one wired input. Host.Boat and Host.BoatBrep are
 * built once from Host.Parameters(): loa 10, bmax 3, hk 1.5. The geometry tests share that hull.
 * The branch and appendage tests change a fresh copy of the parameters instead. The expected
 * numbers come from those inputs, for example a chine X position of 40 % of 10 giving x 4.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DradeRio;
using DradeRio.Hull_lines.Components;
using DradeRio.Hull_Modeler.Components;
using Rhino.Geometry;
using Xunit;

public class HullModellerTests
{
    [Fact]
    public void KeelSheerAndChineListTheirInputsInTheOrderTheHullReadsThem()
    {
        // Each list component is expected to put its whole input list into output 0 as a single
        // List<object> item, hence the Single and the cast. Assert.Equal then compares it element
        // by element with the Host array it was fed.
        List<object> keel = (List<object>)Host.Solve(new KeelComponent(), Host.Keel)[0].Single();
        List<object> sheer = (List<object>)Host.Solve(new SheerComponent(), Host.Sheer)[0].Single();
        List<object> chine = (List<object>)Host.Solve(new ChineComponent(), Host.Chine)[0].Single();

        Assert.Equal(Host.Keel, keel);
        Assert.Equal(Host.Sheer, sheer);
        Assert.Equal(Host.Chine, chine);
    }

    [Fact]
    public void HardChineHullSetsNothingWithoutALicence()
    {
        // Output 0 is passed on unopened. Host.Solve spreads a list, so the hull's keel input
        // receives the one inner list as its single item, as on the canvas.
        List<object> keel = Host.Solve(new KeelComponent(), Host.Keel)[0];
        List<object> sheer = Host.Solve(new SheerComponent(), Host.Sheer)[0];
        List<object> chine = Host.Solve(new ChineComponent(), Host.Chine)[0];

        List<object>[] outputs = Host.Solve(new HullComponent(), 10.0, 3.0, 1.5, keel, sheer, chine);

        // The six outputs still come back, because the stub sizes the result from the registered
        // outputs; the test expects every one to stay empty.
        Assert.Equal(6, outputs.Length);
        Assert.All(outputs, Assert.Empty);
    }

    [Fact]
    public void HardChineHullSpansItsLengthAndBeamWithEveryPart()
    {
        planinghull hull = Host.Boat;

        BoundingBox box = Host.BoatBrep.GetBoundingBox(true);
        // The expected box follows from the inputs: x runs over loa 0 to 10, y over half of bmax
        // each side (±1.5), and the top is hk 1.5.
        Assert.Equal(0, box.Min.X, 6);
        Assert.Equal(10, box.Max.X, 6);
        Assert.Equal(-1.5, box.Min.Y, 6);
        Assert.Equal(1.5, box.Max.Y, 6);
        Assert.Equal(1.5, box.Max.Z, 6);
        foreach (Brep part in new[] { hull.getBottomSurfaces(), hull.getSideSurfaces(), hull.getChineSurfaces(), hull.getTransomSurface() })
        {
            Assert.True(part.GetArea() > 0);
        }
        // Expects getAp to equal twice the area of the Brep from getBottomSurfaces, to 9 decimals.
        Assert.Equal(2 * hull.getBottomSurfaces().GetArea(), hull.getAp(), 9);
    }

    [Fact]
    public void TheChineKnuckleStandsAtItsShareOfTheHullLength()
    {
        // Chine "X Position" 40 % of a 10 m hull: the flat inner chine runs from the transom to x 4.
        Curve chine = Host.Boat.getInnerChineCurve();
        // ClosestPoint only yields the parameter t; the point is read back at t. The knuckle must
        // have X 4 and the same Y as the curve's start, so the inner chine keeps a constant half
        // beam up to there.
        chine.ClosestPoint(new Point3d(4, 0, 0), out double t);

        Point3d knuckle = chine.PointAt(t);
        Assert.Equal(4, knuckle.X, 6);
        Assert.Equal(chine.PointAtStart.Y, knuckle.Y, 6);
    }

    [Fact]
    public void TheChineStandsItsDeadriseAboveTheKeelAtTheTransom()
    {
        // Deadrise 12° across the inner chine's half beam, on top of the keel's rise aft.
        Point3d chine = Host.Boat.getInnerChineCurve().PointAtStart;
        Point3d keel = Host.Boat.getKeelCurve().PointAtStart;

        // With beta 12, tan 12° ≈ 0.2126, so a chine at y 1.2 must stand about 0.255 above the
        // keel's start.
        Assert.Equal(Math.Tan(12 * Math.PI / 180) * chine.Y, chine.Z - keel.Z, 9);
    }

    [Theory]
    [InlineData("side chine")]
    [InlineData("straight stem")]
    [InlineData("alternative chine")]
    public void HullBranchesStillCloseTheHull(string branch)
    {
        hullParameters p = Host.Parameters();
        // Each case turns on one branch in an otherwise unchanged parameter set, so any difference
        // from Host.Boat comes from that branch.
        if (branch == "side chine")
        {
            p.sideHasChine = true;
            p.sideChineHeight = 40;
            p.sideChineWidth = 0.05;
        }
        if (branch == "straight stem") p.stemIsStraight = true;
        if (branch == "alternative chine") p.chinever2 = true;
        var hull = new planinghull(p);

        Brep side = hull.getSideSurfaces();
        BoundingBox box = hull.getBasicHullModel().GetBoundingBox(true);

        Assert.NotNull(side);
        Assert.True(side.GetArea() > 0);
        // The summed side and bottom areas must differ from the base hull to 6 decimals, which
        // shows the branch took effect. The box checks below still require the full 10 m length
        // and 1.5 half beam.
        Assert.NotEqual(Host.Boat.getSideSurfaces().GetArea() + Host.Boat.getBottomSurfaces().GetArea(), side.GetArea() + hull.getBottomSurfaces().GetArea(), 6);
        Assert.Equal(10, box.Max.X, 6);
        Assert.Equal(1.5, box.Max.Y, 6);
    }

    [Fact]
    public void HullStationsCutTheHullAtEvenSpacing()
    {
        List<object> stations = Host.Solve(new StationsComponent(), Host.BoatBrep, 4)[0];

        // loa 10 and 4 stations: cuts at x 2, 4, 6 and 8, each running from side to side.
        Assert.Equal(new[] { 2.0, 4, 6, 8 }, stations.Cast<Curve>().Select(c => Math.Round(c.PointAtStart.X, 6)));
        // Every station's end Y must be the negated start Y, so the cut is symmetric about the
        // centreline.
        Assert.All(stations.Cast<Curve>(), c => Assert.Equal(-c.PointAtStart.Y, c.PointAtEnd.Y, 6));
    }

    [Fact]
    public void HullWaterlinesCutTheHullAtTheSpacingAsked()
    {
        List<object> waterlines = Host.Solve(new WaterlinesComponent(), Host.BoatBrep, 0.5)[0];

        // At a spacing of 0.5 on a 1.5 m deep hull, only the heights 0.5 and 1.0 may appear, not 0
        // or 1.5. Distinct allows several curves at one height.
        Assert.Equal(new[] { 0.5, 1.0 }, waterlines.Cast<Curve>().Select(c => Math.Round(c.PointAtStart.Z, 6)).Distinct());
        // A curve whose highest point equals its start Z lies in a horizontal plane.
        Assert.All(waterlines.Cast<Curve>(), c => Assert.Equal(c.PointAtStart.Z, c.GetBoundingBox(true).Max.Z, 6));
    }

    [Fact]
    public void HullButtocksCutTheStarboardHalfAtTheSpacingAsked()
    {
        List<object> buttocks = Host.Solve(new ButtocksComponent(), Host.BoatBrep, 0.5)[0];

        // The Y values must include the centreline 0 and the outer 1.5, and no negative values.
        Assert.Equal(new[] { 0.0, 0.5, 1.0, 1.5 }, buttocks.Cast<Curve>().Select(c => Math.Round(c.PointAtStart.Y, 6)).Distinct());
    }

    [Fact]
    public void LinesPlanDrawsProfilePlanAndBodyPlanFlat()
    {
        List<object> drawing = Host.Solve(new _2DLinesPlanComponent(), Host.BoatBrep, 4, 0.5, 0.5)[0];

        int edges = Host.BoatBrep.DuplicateEdgeCurves().Length;
        int waterlines = Brep.CreateContourCurves(Host.BoatBrep, new Point3d(0, 0, 0), new Point3d(0, 0, 1.5), 0.5).Length;
        int buttocks = Brep.CreateContourCurves(Host.BoatBrep, new Point3d(0, 0, 0), new Point3d(0, 1.5, 0), 0.5).Length;
        // The expected count is every edge curve three times, each waterline contour twice, each
        // buttock contour once, and two curves for each of the 4 stations.
        Assert.Equal(3 * edges + 2 * waterlines + buttocks + 2 * 4, drawing.Count);
        // A maximum Z of 0 for every curve shows the drawing was laid flat.
        Assert.All(drawing.Cast<Curve>(), c => Assert.Equal(0, c.GetBoundingBox(true).Max.Z, 6));
    }

    [Fact]
    public void HalfModelShaftGearAndRuddersComeBackForAUsersValues()
    {
        hullParameters p = Host.Parameters();
        p.shaftAngle = 10; p.discDiameter = 0.5; p.discLongPos = 1.5; p.discDistFromCl = 0.5;
        p.shaftDiameter = 0.05; p.hubZ = -0.3; p.discThickness = 0.05;
        p.rudderBladeChord = 0.3; p.rudderBladeSpan = 0.4; p.rudderBalance = 0.2; p.rudderRake = 0.1; p.rudderRadius = 0.05;
        p.rudderDistFromTransom = 0.5; p.rudderDistFromCL = 0.5; p.rudderThickness = 0.03;
        p.rudderShaftLength = 0.5; p.rudderShaftDiameter = 0.05;
        var hull = new planinghull(p);

        Brep half = hull.getHalfBasicModel();
        Brep[] shaft = hull.getShaftGear();
        Brep[] rudders = hull.getRudders();

        // The half model must carry exactly half the full hull's area, and with the check below it
        // must lie on the y ≥ 0 side, allowing 1e-9 of noise.
        Assert.Equal(Host.BoatBrep.GetArea() / 2, half.GetArea(), 6);
        Assert.True(half.GetBoundingBox(true).Min.Y > -1e-9);
        foreach (Brep[] set in new[] { shaft, rudders })
        {
            // Both the shaft gear and the rudders must come as four Breps: [0] and [2] of equal
            // area, and [1] and [3] centred at opposite Y.
            Assert.Equal(4, set.Length);
            Assert.True(set[0].GetArea() > 0 && set[1].GetArea() > 0);
            Assert.Equal(set[0].GetArea(), set[2].GetArea(), 9);
            Assert.Equal(-set[1].GetBoundingBox(true).Center.Y, set[3].GetBoundingBox(true).Center.Y, 9);
        }
        // The rudder stock stands on the bottom above the rudder position.
        Point3d foot = rudders[0].GetBoundingBox(true).Min;
        // The expected range for the foot is from z 0 up to the rudder shaft length of 0.5.
        Assert.InRange(foot.Z, 0, 0.5);
    }
}
