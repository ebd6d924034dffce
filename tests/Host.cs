using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DradeRio;
using Grasshopper.Kernel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>What the host does for the tests: the Eto platform, the canvas's solve, and the hull of the jobs.</summary>
static class Host
{
    static Host()
    {
        new Eto.Forms.Application(new Eto.ConsolePlatform());
    }

    public static void Start() { }

    /// <summary>Solves a component; a null input is not wired, a list is wired as a list.</summary>
    public static List<object>[] Solve(GH_Component component, params object[] inputs)
    {
        Start();
        return component.Solve(inputs.Select(i => i == null ? new List<object>()
            : i is IList list && !(i is string) ? list.Cast<object>().ToList()
            : new List<object> { i }).ToArray());
    }

    /// <summary>What the console platform prints while the action runs.</summary>
    public static string Printed(Action action)
    {
        Start();
        TextWriter was = Console.Out;
        var printed = new StringWriter();
        Console.SetOut(printed);
        try { action(); }
        finally { Console.SetOut(was); }
        return printed.ToString();
    }

    public static readonly object[] Keel = { 20.0, 5.0, 70.0, false };
    public static readonly object[] Sheer = { 90.0, 55.0, 80.0, 50.0 };
    public static readonly object[] Chine = { 85.0, 60.0, 90.0, 5.0, 10.0, 50.0, 15.0, 40.0, 12.0, false };

    /// <summary>The hull parameters as the Hard chine hull component derives them from its inputs.</summary>
    public static hullParameters Parameters(double loa, double bmax, double hk, IList<object> keel, IList<object> sheer, IList<object> chine)
    {
        var p = new hullParameters { loa = loa, bmax = bmax, hk = hk };
        p.forefootx = p.loa * 0.01 * (double)keel[0];
        p.ar = (double)keel[1];
        p.ak = (double)keel[2];
        p.stemIsStraight = (bool)keel[3];
        p.bt = p.bmax * 0.01 * (double)sheer[0];
        p.bmax_pos = p.loa * 0.01 * (double)sheer[1];
        p.ht = 0.01 * p.hk * (double)sheer[2];
        p.bowFullness = 0.01 * (double)sheer[3];
        p.lc = p.loa * 0.01 * (double)chine[0];
        p.hc = p.hk * 0.01 * (double)chine[1];
        p.bc = p.bt * 0.01 * (double)chine[2];
        p.chine_flat = p.bc * 0.01 * (double)chine[3];
        p.chine_angle = (double)chine[4];
        p.chineFullness = 0.01 * (double)chine[5];
        p.bx = (double)chine[6];
        p.bxpos = p.loa * 0.01 * (double)chine[7];
        p.beta = (double)chine[8];
        p.chinever2 = (bool)chine[9];
        return p;
    }

    public static hullParameters Parameters() => Parameters(10, 3, 1.5, Keel, Sheer, Chine);

    static planinghull boat;
    static Rhino.Geometry.Brep boatBrep;

    /// <summary>The hull of the jobs: loa 10, bmax 3, hk 1.5.</summary>
    public static planinghull Boat => boat ??= new planinghull(Parameters());
    public static Rhino.Geometry.Brep BoatBrep => boatBrep ??= Boat.getBasicHullModel();

    /// <summary>A closed box of 10 x 2 x 1 standing on z = 0 about the centreline.</summary>
    public static Rhino.Geometry.Brep Box() =>
        new Rhino.Geometry.BoundingBox(new Rhino.Geometry.Point3d(0, -1, 0), new Rhino.Geometry.Point3d(10, 1, 1)).ToBrep();

    /// <summary>Runs with the document in the given units, then puts the metric document back.</summary>
    public static T InUnits<T>(Rhino.UnitSystem units, Func<T> action)
    {
        Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem = units;
        try { return action(); }
        finally { Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem = Rhino.UnitSystem.Meters; }
    }
}
