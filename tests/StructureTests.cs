/*
 * Builds plates, laminates and stiffener sets on the shared test hull and checks their geometry
 * and weights. A Laminate turns a ply list and a glass ratio into mass per area and thickness, and
 * a Plate pairs a surface with a laminate. Each stiffener class takes a Plate, laminates and size
 * figures, and returns breps, area, mass, centre and a Weight with moments. Deck and bulkhead
 * plates are generated once and cached in static fields, so later tests reuse them. AssertWeighed
 * holds the weight rules that complete stiffener sets must meet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DradeRio;
using DradeRio.Structure.Components;
using DradeRio.Structure.Logic;
using Grasshopper.Kernel;
using Rhino.Geometry;
using Xunit;

public class StructureTests
{
    /// <summary>
    /// One ply per line, written as type-weight; two plies here.
    /// </summary>
    static readonly string Layup = "csm-450" + Environment.NewLine + "wr-600";
    /// <summary>
    /// A new laminate at a glass ratio of 0.35 on each access; its mass per area is 3.0 in the
    /// default units.
    /// </summary>
    static Laminate Lam => new Laminate(Layup, 0.35);

    static Brep deck;
    /// <summary>
    /// Built on first use and kept for every later test; the start, end and two heights match the
    /// straight profile from (0, 0, 1.0) to (10, 0, 1.2) used below.
    /// </summary>
    static Brep Deck => deck ??= new DeckPlateGenerator2(Host.BoatBrep, 0, 10, 1.0, 1.2).getDeckPlates();
    static Brep bulkhead;
    /// <summary>
    /// Cut at x = 4 from the hull below the cached deck, so building it also builds Deck.
    /// </summary>
    static Brep Bulkhead => bulkhead ??= new bulkheadPlates(new List<Brep> { Host.BoatBrep }, new List<Brep> { Deck }, 4).getBrep();

    /// <summary>A stiffener set weighs its area in the one laminate, and its moments follow its centre.</summary>
    static void AssertWeighed(dynamic stiffeners, int count)
    {
        Brep[] breps = stiffeners.getBrep();
        double mass = stiffeners.getMass();
        Point3d cg = stiffeners.getCG();
        Weight weight = stiffeners.getWeightParameters();

        Assert.Equal(count, breps.Length);
        Assert.All(breps, b => Assert.True(b.GetArea() > 0));
        double drawn = breps.Sum(b => b.GetArea());
        double area = stiffeners.getArea();
        // The reported area may be the drawn area or twice it, which allows for sets that also
        // count a mirrored copy not returned by getBrep.
        Assert.True(Math.Abs(area - drawn) < 1e-6 || Math.Abs(area - 2 * drawn) < 1e-6, $"{area} from {drawn}");
        // Mass is the area times the laminate's 3.0 per unit area.
        Assert.Equal(area * 3.0, mass, 6);
        Assert.Equal(mass, weight.getWeight(), 9);
        Assert.Equal(mass * cg.X, weight.getMoments()[0], 6);
        // The moments are the weight times the centre in x, zero athwartships, and the weight
        // times the centre in z.
        Assert.Equal(0, weight.getMoments()[1]);
        Assert.Equal(mass * cg.Z, weight.getMoments()[2], 6);
    }

    [Fact]
    public void StructureComponentsSetNothingWithoutALicence()
    {
        // Each concrete component type in the two namespaces is created through its parameterless
        // constructor and solved with thirteen null inputs; adding or removing a component there
        // changes the count of 14.
        IEnumerable<Type> gated = typeof(Laminate).Assembly.GetTypes()
            .Where(t => typeof(GH_Component).IsAssignableFrom(t) && !t.IsAbstract)
            .Where(t => t.Namespace == "DradeRio" || t.Namespace == "DradeRio.Structure.Components");
        Assert.Equal(14, gated.Count());
        foreach (Type type in gated)
        {
            var inputs = new object[13];
            Assert.All(Host.Solve((GH_Component)Activator.CreateInstance(type), inputs), Assert.Empty);
        }
    }

    [Fact]
    public void LaminateWeighsItsPliesThroughTheGlassRatio()
    {
        Assert.Equal(3.0, Lam.getMassPerArea(), 9);
        Assert.Equal(1.845, Lam.getThickness(), 9);
        Assert.Equal(2, Lam.getNumOfLayers());
    }

    [Fact]
    public void LaminateRules()
    {
        // An unknown ply is a layer of nothing; a feet document weighs in pounds a square foot, a
        // millimetre one in kilograms a square millimetre; an 800 roving is 0.96 thick.
        var unknown = new Laminate(Layup + Environment.NewLine + "carbon-200", 0.35);
        Laminate pounds = Host.InUnits(Rhino.UnitSystem.Feet, () => Lam);
        Laminate millimetres = Host.InUnits(Rhino.UnitSystem.Millimeters, () => Lam);

        Assert.Equal(3, unknown.getNumOfLayers());
        Assert.Equal(3.0, unknown.getMassPerArea(), 9);
        // 3.0 kg/m² becomes 3.0 × 2.20462 lb over 0.3048² ft², about 0.614 lb per square foot; in
        // millimetres it is 3.0 over 10⁶.
        Assert.Equal(3.0 * 2.20462 * 0.3048 * 0.3048, pounds.getMassPerArea(), 9);
        Assert.Equal(3.0e-6, millimetres.getMassPerArea(), 12);
        Assert.Equal(0.96, new Laminate("wr-800", 0.35).getThickness(), 9);
    }

    [Fact]
    public void PlateWeighsBothSidesAtItsCentre()
    {
        Brep bottom = Host.Boat.getBottomSurfaces();
        var plate = new Plate(bottom, Lam);

        Weight weight = plate.getWeightParameters();

        // Both faces count, so a bottom of area A weighs 2 × A × 3.0, and the moments use the
        // centroid of the single surface.
        Assert.Equal(2 * bottom.GetArea() * 3.0, weight.getWeight(), 9);
        Point3d cg = AreaMassProperties.Compute(bottom).Centroid;
        Assert.Equal(new[] { weight.getWeight() * cg.X, 0, weight.getWeight() * cg.Z }, weight.getMoments());
    }

    [Fact]
    public void DeckPlatesFromAProfileSpanTheHullAtTheProfile()
    {
        // A straight deck line rising from a height of 1.0 at x = 0 to 1.2 at x = 10.
        Curve profile = new Line(new Point3d(0, 0, 1.0), new Point3d(10, 0, 1.2)).ToNurbsCurve();

        Brep plates = new DeckPlatesGenerator(Host.BoatBrep, profile).getDeckPlates();

        BoundingBox box = plates.GetBoundingBox(true);
        // The plates sit between the two profile heights, reach a half-breadth of 1.2 to 1.5 on
        // each side, symmetric about the centreline, and cover an area of 19.2 to 30.
        Assert.InRange(box.Min.Z, 1.0 - 1e-9, 1.2);
        Assert.InRange(box.Max.Y, 1.2, 1.5);
        Assert.Equal(-box.Max.Y, box.Min.Y, 9);
        Assert.InRange(plates.GetArea(), 0.8 * 10 * 2.4, 10 * 3);
    }

    [Fact]
    public void DeckPlatesWithoutAProfileMatchTheSameStraightDeck()
    {
        Curve profile = new Line(new Point3d(0, 0, 1.0), new Point3d(10, 0, 1.2)).ToNurbsCurve();
        Brep fromProfile = new DeckPlatesGenerator(Host.BoatBrep, profile).getDeckPlates();

        Assert.Equal(fromProfile.GetArea(), Deck.GetArea(), 9);
    }

    [Fact]
    public void BulkheadPlateFillsTheHullBelowTheDeckAtItsStation()
    {
        BoundingBox box = Bulkhead.GetBoundingBox(true);

        // The bulkhead is flat at x = 4 and reaches down to within 0.4 of the base.
        Assert.Equal(4, box.Min.X, 9);
        Assert.Equal(4, box.Max.X, 9);
        Assert.InRange(box.Min.Z, 0, 0.4);
        Assert.True(Bulkhead.GetArea() > 1);
        // Forward of the bow there is no hull to cut it from.
        Assert.Throws<InvalidOperationException>(() => new bulkheadPlates(new List<Brep> { Host.BoatBrep }, new List<Brep> { Deck }, 20));
    }

    [Fact]
    public void BottomLongitudinalsStandOnTheBottomWithFlangesOutside()
    {
        var stiffeners = new btmLongStiffener(new Plate(Host.Boat.getBottomSurfaces(), Lam), Lam, Lam, 3, 0.3, 0.3, 1, 7, 0.1, 0.08, 0.05, false);

        AssertWeighed(stiffeners, 3);
        // Each flange lies outside its web: the stiffener spans width + 2 flanges across.
        foreach (Brep b in stiffeners.getBrep())
        {
            BoundingBox box = b.GetBoundingBox(true);
            // With a web width of 0.08 and flanges of 0.05, the span across is 0.18.
            Assert.Equal(0.08 + 2 * 0.05, box.Max.Y - box.Min.Y, 6);
        }
    }

    [Fact]
    public void BottomLongitudinalsPerpendicularToThePlateRunAlongIt()
    {
        // With the final flag set, the stiffeners still start near x = 1, but the width check is
        // widened to 0.17 to 0.23.
        var stiffeners = new btmLongStiffener(new Plate(Host.Boat.getBottomSurfaces(), Lam), Lam, Lam, 3, 0.3, 0.3, 1, 7, 0.1, 0.08, 0.05, true);

        AssertWeighed(stiffeners, 3);
        foreach (Brep b in stiffeners.getBrep())
        {
            BoundingBox box = b.GetBoundingBox(true);
            Assert.InRange(box.Min.X, 0.95, 1.05);
            Assert.InRange(box.Min.Y, 0.1, 1.0);
            Assert.InRange(box.Max.Y - box.Min.Y, 0.08 + 2 * 0.05 - 0.01, 0.08 + 2 * 0.05 + 0.05);
        }
    }

    [Fact]
    public void BottomTransversesStandEverySpacingOnTheBottom()
    {
        var stiffeners = new btmTransverseStiffener(new Plate(Host.Boat.getBottomSurfaces(), Lam), Lam, Lam, 1, 1, 7, 0.1, 0.08, 0.05);

        // From 1 to 7 every 1: seven frames.
        AssertWeighed(stiffeners, 7);
    }

    [Fact]
    public void BottomTransversesStandSquareOnAPlateWhoseNormalFacesUp()
    {
        // A flat bottom of 8 x 1 rising 0.3 to the side; its surface normal (0, -2.4, 8) faces up.
        Brep plate = NurbsSurface.CreateFromCorners(new Point3d(0, 0, 0), new Point3d(8, 0, 0), new Point3d(8, 1, 0.3), new Point3d(0, 1, 0.3)).ToBrep();
        var stiffeners = new btmTransverseStiffener(new Plate(plate, Lam), Lam, Lam, 1, 1, 7, 0.1, 0.08, 0.05);

        Vector3d normal = new Vector3d(0, -2.4, 8);
        normal.Unitize();
        foreach (Brep b in stiffeners.getBrep())
        {
            // The web runs from the middle of edge 0 to the middle of edge 2; a cross product with
            // the unit normal below 0.05 keeps the two within about 3 degrees of parallel.
            Vector3d web = b.Edges[2].PointAt(0.5) - b.Edges[0].PointAt(0.5);
            web.Unitize();
            Assert.True(Vector3d.CrossProduct(web, normal).Length < 0.05, $"web {web.X:0.00},{web.Y:0.00},{web.Z:0.00}");
        }
    }

    [Fact]
    public void SideLongitudinalsRunAlongTheSide()
    {
        var stiffeners = new sideLongStiffeners(new Plate(Host.Boat.getSideSurfaces(), Lam), Lam, Lam, 2, 0.6, 0.2, 1, 7, 0.1, 0.08, 0.05);

        AssertWeighed(stiffeners, 2);
    }

    [Fact]
    public void SideLongitudinalsOffTheSideAreLeftOutAndTheRestWeighed()
    {
        // Spaced 2 apart, only the first of three lies on the side.
        var plate = new Plate(Host.Boat.getSideSurfaces(), Lam);
        var stiffeners = new sideLongStiffeners(plate, Lam, Lam, 3, 0.6, 2, 1, 7, 0.1, 0.08, 0.05);
        var first = new sideLongStiffeners(plate, Lam, Lam, 1, 0.6, 2, 1, 7, 0.1, 0.08, 0.05);

        // The missing stiffeners are null in both lists, so this set is not passed to
        // AssertWeighed; its weight must equal that of the set holding only the first stiffener.
        Assert.Equal(new Brep[] { null, null }, stiffeners.getBrep().Skip(1));
        Assert.Equal(new Brep[] { null, null }, stiffeners.getMirrorBrep().Skip(1));
        Assert.Equal(first.getMass(), stiffeners.getWeightParameters().getWeight(), 9);
    }

    [Fact]
    public void SideTransversesStandEverySpacing()
    {
        var stiffeners = new sideTransverseStiffeners(new Plate(Host.Boat.getSideSurfaces(), Lam), Lam, Lam, 1, 1, 7, 0.1, 0.08, 0.05);

        AssertWeighed(stiffeners, 7);
    }

    [Fact]
    public void DeckLongitudinalsRunUnderTheDeck()
    {
        var stiffeners = new deckLongStiffener(new Plate(Deck, Lam), Lam, Lam, 2, 0.3, 0.3, 1, 7, 0.08, 0.08, 0.05);

        AssertWeighed(stiffeners, 2);
        // Every deck longitudinal reaches below the lowest point of the deck plate.
        Assert.All(stiffeners.getBrep(), b => Assert.True(b.GetBoundingBox(true).Min.Z < Deck.GetBoundingBox(true).Min.Z));
    }

    [Fact]
    public void DeckTransversesStandEverySpacing()
    {
        var stiffeners = new deckTransverseStiffener(new Plate(Deck, Lam), Lam, Lam, 1, 1, 7, 0.08, 0.08, 0.05);

        AssertWeighed(stiffeners, 7);
    }

    [Fact]
    public void BulkheadHorizontalsFollowTheSpacingUpThePlate()
    {
        var stiffeners = new bhdHorizontalStiffener(new Plate(Bulkhead, Lam), Lam, Lam, 0.35, 0.08, 0.08, 0.05);

        // (plate height + spacing) / spacing - 2 whole stiffeners.
        BoundingBox box = Bulkhead.GetBoundingBox(true);
        // The cast truncates: a plate 1.0 high gives 1.35 / 0.35 - 2 = 1.86, so one stiffener.
        AssertWeighed(stiffeners, (int)((box.Max.Z - box.Min.Z + 0.35) / 0.35 - 2));
    }

    [Fact]
    public void BulkheadVerticalsStandBesideTheCentreline()
    {
        var stiffeners = new bhdVerticalStiffener(new Plate(Bulkhead, Lam), Lam, Lam, 2, 0.3, 0.4, 0.08, 0.08, 0.05);

        AssertWeighed(stiffeners, 2);
    }

    [Fact]
    public void WeightCollectorSetsNothingWithoutALicence()
    {
        // Two weights, each with its moment array; with no valid licence, the collector outputs
        // nothing.
        var weights = new List<object> { new Weight(2, new[] { 2.0, 0, 4 }), new Weight(6, new[] { 18.0, 0, 6 }) };

        Assert.All(Host.Solve(new WeightCollectorComponent(), weights), Assert.Empty);
    }
}
