/*
 * Checks six resistance methods on one planing hull by rebuilding their outputs from first
 * principles. Resistance builds the calculator for a method name and returns its resistanceData.
 * The theory recomputes air drag, margin, total resistance and the three powers from the reported
 * bare-hull resistance. The other tests pin down the Crouch formula, Savitsky's trim and unit
 * handling, how out-of-range input is reported, and the motion fits. Results are compared in
 * kilonewtons and kilowatts, and imperial values are converted through the constants below.
 */
using System;
using System.Collections.Generic;
using DradeRio;
using DradeRio.Resistance.Components;
using Grasshopper.Kernel;
using Xunit;

public class ResistanceTests
{
    // A 12 m planing boat of 15 t: waterline 11 m, chine beam 3.2 m, deadrise 16°, LCG 4.5 m,
    // 6 m² of cross area, a margin of 10 %, OPC 55 % and a drive loss of 5 %.
    const double Margin = 10, Opc = 55, Loss = 5, Cross = 6;
    /// <summary>
    /// Lbf turns pounds into kilonewtons, since one pound-force is about 4.448 N, and Ft is feet
    /// per metre.
    /// </summary>
    const double Lbf = 0.00444822822, Ft = 3.28084;

    /// <summary>
    /// f scales the lengths, f2 the cross area and lb the displacement; with Ft, 10.7639 and
    /// 2.20462 it describes the same boat in feet and pounds, while the deadrise stays at 16.
    /// </summary>
    static Savitsky Savitsky(string units = "Metric", double f = 1, double f2 = 1, double lb = 1) =>
        new Savitsky(units, 11 * f, 3.2 * f, 16, 15000 * lb, 4.5 * f, 0.9 * f, 0, 2 * f, 0.3 * f, Cross * f2, 1.5 * f, Margin, Opc, Loss);

    /// <summary>
    /// Each method runs at one speed in knots; Mercier stays at 15 because at 25 it reports its FnV
    /// ratio out of bounds.
    /// </summary>
    public static IEnumerable<object[]> Methods() => new[]
    {
        new object[] { "Savitsky", 30.0 },
        new object[] { "Mercier", 15.0 },
        new object[] { "Crouch", 30.0 },
        new object[] { "Series 62", 30.0 },
        new object[] { "Series 65", 30.0 },
        new object[] { "VTT", 20.0 },
    };

    /// <summary>
    /// Any name not listed falls to the VTT arm; the final flag picks Series 65 over Series 62, and
    /// 190 is the Crouch coefficient C.
    /// </summary>
    static resistanceData Resistance(string method, double knots) => method switch
    {
        "Savitsky" => Savitsky().getResistance(knots),
        "Mercier" => new Mercier("Metric", 11, 3.2, 0.8, 20, 1.2, 2.0, 15000, Cross, Margin, Opc, Loss).getResistance(knots),
        "Crouch" => new Crouch("Metric", 11, 15000, Cross, Margin, Opc, Loss, 190).getResistance(knots),
        "Series 62" => new Series6265("Metric", 11, 10, 3.2, 28, 16, 15000, 4.0, Cross, Margin, Opc, Loss, false).getResistance(knots),
        "Series 65" => new Series6265("Metric", 11, 10, 3.2, 28, 16, 15000, 4.0, Cross, Margin, Opc, Loss, true).getResistance(knots),
        _ => new Vtt("Metric", 11, 3.2, 0.8, 1.2, 2.0, 15000, Cross, Margin, Opc, Loss).getResistance(knots),
    };

    [Fact]
    public void ResistanceComponentsSetNothingWithoutALicence()
    {
        var components = new GH_Component[]
        {
            new SavitskyComponent(), new MercierComponent(), new CrouchComponent(),
            new Series_62Component(), new Series65Component(), new VTTComponent(),
        };
        foreach (GH_Component component in components)
        {
            // Fifteen inputs, all set to 1.0; with no valid licence, every output of every
            // component must stay empty.
            var inputs = new object[15];
            for (int i = 0; i < inputs.Length; i++) inputs[i] = 1.0;
            Assert.All(Host.Solve(component, inputs), Assert.Empty);
        }
    }

    [Theory]
    [MemberData(nameof(Methods))]
    public void EachMethodGivesResistanceAndPowerThatFollowItsFormulas(string method, double knots)
    {
        resistanceData r = Resistance(method, knots);

        double v = 1.68781 * knots;
        // Half the air density in slugs per cubic foot, times v², times the cross area in square
        // feet, times 0.7, then converted to kN; at 30 knots v is 50.63 ft/s, which gives 137.7
        // lb, about 0.61 kN.
        double air = 0.5 * 0.0023769 * v * v * (Cross * 10.7639) * 0.7 * Lbf;
        Assert.True(r.bare_hull_res > 0, r.comments);
        // Compared to six places against the rounded value, so the methods must report air drag to
        // two decimals.
        Assert.Equal(Math.Round(air, 2), r.air_drag, 6);
        Assert.Equal(r.bare_hull_res * Margin / 100, r.margin_res, 0.01);
        Assert.Equal(r.bare_hull_res + r.margin_res + r.air_drag, r.total_res, 0.02);
        // Resistance in pounds times speed in ft/s, divided by 550, gives horsepower, and 0.7457
        // turns that into kW; the tolerances absorb the rounding of each reported value.
        Assert.Equal(r.total_res / Lbf * v / 550 * 0.7457, r.effective_power, 0.2);
        Assert.Equal(r.effective_power / (Opc / 100), r.shaft_power, 0.02);
        Assert.Equal(r.shaft_power / (1 - Loss / 100), r.total_power, 0.02);
    }

    [Fact]
    public void CrouchHullResistanceIsThePowerOfItsCoefficient()
    {
        resistanceData r = Resistance("Crouch", 30);

        // R = W V² / C² · 0.55 · 550 / v, W in lb, V in knots, v in ft/s.
        double bare = 15000 * 2.20462 * 30 * 30 / (190 * 190) * 0.55 * 550 / (1.68781 * 30);
        // At 30 knots, W is 33069 lb and this gives about 4925 lb, or 21.91 kN after rounding to
        // two decimals.
        Assert.Equal(Math.Round(bare * Lbf, 2), r.bare_hull_res, 6);
        // Volumetric Froude number on the displaced volume in ft³, sea water 1.988828 slugs/ft³.
        double volume = 15000 * 2.20462 / (32.174 * 1.988828);
        Assert.Equal(Math.Round(1.68781 * 30 / Math.Sqrt(32.174 * Math.Pow(volume, 0.33)), 2), r.fnv, 6);
    }

    [Fact]
    public void SavitskyPlanesAtAnEquilibriumTrim()
    {
        resistanceData r = Resistance("Savitsky", 30);

        Assert.InRange(r.trim, 2, 15);
        Assert.Contains("Planing mode.", r.comments);
    }

    [Fact]
    public void SavitskyGivesTheSameResultsInFeetAndPounds()
    {
        resistanceData metric = Savitsky().getResistance(30);
        // The same hull in feet, square feet and pounds must give the same trim, and its pound and
        // horsepower results must match once converted to kN and kW.
        resistanceData imperial = Savitsky("Imperial", Ft, 10.7639, 2.20462).getResistance(30);

        Assert.Equal(metric.trim, imperial.trim, 2);
        Assert.Equal(metric.bare_hull_res, imperial.bare_hull_res * Lbf, 0.01);
        Assert.Equal(metric.total_res, imperial.total_res * Lbf, 0.01);
        Assert.Equal(metric.effective_power, imperial.effective_power * 0.7457, 0.01);
        Assert.Equal(metric.total_power, imperial.shaft_power * 0.7457 / (1 - Loss / 100), 0.01);
    }

    [Fact]
    public void OutOfRangeInputIsReportedWithEveryReasonAndNoNumbers()
    {
        // At 3 knots the hull is too slow for Savitsky, which reports both failed limits in one
        // comments string.
        resistanceData slow = Savitsky().getResistance(3);
        resistanceData mercier = Resistance("Mercier", 25);
        // Differs from the Series 62 case in Methods only in an LCG of 6.0 instead of 4.0.
        resistanceData series = new Series6265("Metric", 11, 10, 3.2, 28, 16, 15000, 6.0, Cross, Margin, Opc, Loss, false).getResistance(30);

        Assert.Contains("Froude volume <1.", slow.comments);
        Assert.Contains("Speed coefficient out of boundary limits.", slow.comments);
        Assert.Contains("FnV ratio out of bounds.", mercier.comments);
        Assert.Contains("LCG location out of bounds.", series.comments);
        // Whatever the failed limit, the total resistance comes back as NaN rather than a number.
        Assert.All(new[] { slow, mercier, series }, r => Assert.True(double.IsNaN(r.total_res)));
    }

    [Fact]
    public void MotionsFollowTheirEmpiricalFits()
    {
        var motions = new Motions(30, 15, 1.0, 3.2, 16, 4.5);

        // Beam Froude number: 30 knots in m/s over the square root of g times the 3.2 m beam,
        // about 2.75; cv is 15 over g times the beam cubed.
        double fl = 30 * 0.514444 / Math.Sqrt(9.81 * 3.2);
        double cv = 15 / (9.81 * Math.Pow(3.2, 3));
        // Checked to nine places, so the motions must follow exactly these fits and constants.
        Assert.Equal(8.7 * fl * (1.0 / 3.2) / (4.0 * 4.5 / 3.2 - 1.0 / 3.2), motions.vertacc, 9);
        Assert.Equal(3.2 * 1.03 / (4.5 / 3.2 / (1.0 / 3.2) - cv), motions.heave, 9);
        Assert.Equal((66.9 - 5.1 * fl) / (1.05 / cv + 4.5 * 4.5 / (3.2 * 3.2) / (1.0 / 3.2)), motions.pitch, 9);
    }
}
