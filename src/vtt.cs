/*
 * Estimates hull resistance and power at a given speed from a regression. The constructor stores
 * every dimension in feet, square feet and pounds, converting when units is "Metric", and derives
 * displaced volume. getResistance checks five hull and speed ratios against fixed ranges. Only if
 * all five pass does it evaluate the regression and add friction correction, margin, appendage and
 * air terms, then convert the total to effective and shaft power. Otherwise it returns an all-NaN
 * result carrying the error text.
 */
using System;

namespace DradeRio
{
    /// <summary>
    /// VTT resistance method
    /// </summary>
    internal class Vtt
    {
        string units;
        /// <summary>
        /// g is in ft/s², matching the imperial units every stored value ends up in.
        /// </summary>
        double g = 32.174;
        double cd;
        double margin;
        double opc;
        double drive_loss;
        double water_density;
        double kinematic_viscosity;
        double lwl;
        double bwl;
        double disp;
        double volume;
        double cross_area;
        double at; // submerged transom area
        double ax;
        double dcf;
        double draught;

        /// <summary>
        /// Constructor for VTT resistance 
        /// </summary>
        public Vtt(string units, double lwl, double bwl, double draught, double at,
            double ax, double disp, double cross_area, double margin, double opc, double drive_loss)
        {
            this.units = units;
            this.drive_loss = drive_loss;
            this.margin = margin;
            this.cd = 0.7;
            this.dcf = 0.0004;
            this.opc = opc;
            // Only the exact string "Metric" triggers conversion, using 3.28084 ft per m, 10.7639
            // ft² per m² and 2.20462 lb per kg. Any other string treats the inputs as already
            // imperial.
            if ((units == "Metric")) {
                this.water_density = 1.988828;
                this.kinematic_viscosity = 1.2809041e-05;
                this.lwl = (lwl * 3.28084);
                this.draught = (draught * 3.28084);
                this.at = (at * 10.7639);
                this.ax = (ax * 10.7639);
                this.bwl = (bwl * 3.28084);
                this.disp = (disp * 2.20462);
                // For example, 10000 kg becomes 22046.2 lb, and 22046.2 / (32.174 × 1.988828)
                // gives about 344.5 ft³.
                this.volume = (this.disp / (g * water_density));
                this.cross_area = (cross_area * 10.7639);
            }
            else {
                this.water_density = 1.988828;
                this.kinematic_viscosity = 1.2809041e-05;
                this.lwl = lwl;
                this.draught = draught;
                this.at = at;
                this.ax = ax;
                this.bwl = bwl;
                this.disp = disp;
                this.volume = (disp / (g * water_density));
                this.cross_area = cross_area;
            }

        }

        /// <summary>
        /// Get resistance
        /// </summary>
        public resistanceData getResistance(double speed)
        {
            string error_msg = "";
            // This converts knots to ft/s, so 20 knots becomes 33.756 ft/s.
            double velocity = (speed * 1.68781);
            double froude_volume = (velocity / Math.Sqrt((g * Math.Pow(volume, 0.33))));
            double froude_length = (velocity / Math.Sqrt((g * lwl)));
            double slenderness_ratio = (lwl / Math.Pow(volume, 0.33));
            double lwl_bwl_ratio = (lwl / bwl);
            double bwl_draft_ratio = (bwl / draught);

            //1. Check slenderness ratio
            bool slen = false;
            bool lwl_bwl = false;
            bool bwl_draft = false;
            bool at_ax = false;
            bool frd = false;
            // Each check sets its flag or adds a message. Only the first assigns error_msg
            // outright; the later ones append newline-prefixed lines, so every failing check is
            // reported.
            if ((slenderness_ratio >= 4.494) && (slenderness_ratio <= 6.81))
            {
                slen = true;
            }
                else
            {
                error_msg = "Slenderness ratio out of bounds.";
            }
            //2. Check L/B
            if ((lwl_bwl_ratio >= 2.73) && (lwl_bwl_ratio <= 5.43))
            {
                lwl_bwl = true;
            }
                else {
                error_msg += "\n L/B out of bounds.";
            }
            //3. Check B/T
            if ((bwl_draft_ratio >= 3.75) && (bwl_draft_ratio <= 7.54))
            {
                bwl_draft = true;
            }
                else
            {
                error_msg += "\n B/T out of bounds";
            }
            //4. Check At/Ax
            if ((at / ax >= 0.43 && (at / ax <= 0.995)))
            {
                at_ax = true;
            }
                else
            {
                error_msg += "\n At/Ax out of bounds.";
            }
            //5. Check Froude number by volume
            if ((froude_volume >= 1.8 && (froude_volume <= 3.3)))
            {
                frd = true;
            }
                else
            {
                error_msg += "\n Froude volume out of bounds.";
            }

            //2.Resistance 
            if (slen)
            {
                if (lwl_bwl)
                {
                    if (bwl_draft)
                    {
                        if (at_ax)
                        {
                            if (frd)
                            {
                                double draft_factor = Math.Pow(volume, 0.33) / draught;
                                double ratio_lwl_draft = lwl / draught;
                                double ratio_bwl_lwl = bwl / lwl;
                                double a_ratio = at / ax;
                                double ld_ratio = slenderness_ratio;
                                double frd_volume = froude_volume;
                                // Seven terms pair index by index with the seven coefficients in
                                // c0, and the loop bound of 7 must match both array lengths.
                                double[] t0 = { 1.0,
                                (draft_factor * draft_factor * draft_factor), (frd_volume / ld_ratio), (ratio_lwl_draft * ratio_lwl_draft * frd_volume),
                                (ld_ratio * ld_ratio * frd_volume * frd_volume), (ld_ratio * ld_ratio * ld_ratio * frd_volume * frd_volume),
                                (ratio_bwl_lwl * a_ratio * frd_volume * frd_volume)};
                                double[] c0 = { -0.03546471, 0.00129099, 0.5160341,
                                -0.00010596, -0.000903, 0.00017501 , -0.02784726};
                                double t_sum = 0.0;
                                for (int i = 0; i < 7; i++)
                                {
                                    t_sum = t_sum + (t0[i] * c0[i]);
                                }
                                double reynolds_c = froude_volume * slenderness_ratio * 1.7500544e+07;
                                double bt_ratio = bwl / draught;
                                double surface_ratio = 2.262 * Math.Sqrt(slenderness_ratio * (1.0 + (0.046 * bt_ratio) + (0.00287 * Math.Pow(bt_ratio, 2.0))));
                                // Both friction coefficients use 0.075 / (log10(Re) − 2)²: cfc
                                // uses the scaled reynolds_c, and cfpu uses velocity × lwl /
                                // viscosity.
                                double cfc = 0.075 / Math.Pow(Math.Log10(reynolds_c) - 2.0, 2.0);
                                double reynolds_pu = (velocity * lwl) / kinematic_viscosity;
                                double cfpu = 0.075 / Math.Pow(Math.Log10(reynolds_pu) - 2.0, 2.0);
                                // The regression sum plus (cfpu + dcf − cfc) × 0.5 × surface_ratio
                                // × Fv² is multiplied by displacement, giving hull resistance in
                                // the same pound units as disp.
                                double res_hull = ((t_sum + ((cfpu + dcf - cfc) * 0.5 * surface_ratio * Math.Pow(froude_volume, 2.0))) * disp);
                                // margin is a percentage of hull resistance, so a margin of 10
                                // adds 10% of res_hull.
                                double res_margin = ((res_hull * margin) / 100.0);
                                double res_rudder = get_rudder_friction_res(velocity);
                                double res_strut = get_strut_friction_res(velocity);
                                double res_shaft = get_shaft_res_lift(velocity)[0];
                                double res_trimtabs = get_trimtabs_res_lift(velocity, 0.0)[0];
                                double res_air = get_air_drag(velocity);
                                double res_appendages = res_rudder + res_strut + res_shaft + res_trimtabs;
                                // res_total adds each appendage term individually rather than
                                // res_appendages, which is only reported.
                                double res_total = res_hull + res_margin + res_rudder + res_strut + res_shaft + res_trimtabs + res_air;
                                // Uses 550 ft·lbf/s per horsepower, and opc is a percentage. For
                                // example, 1000 lb at 33.756 ft/s gives 61.4 EHP, and an opc of 50
                                // gives 122.7 SHP.
                                double power_ehp = (res_total * velocity) / 550.0;
                                double power_shp = power_ehp / (opc / 100.0);
                                var result = new resResult(double.NaN, res_hull, res_rudder, res_strut, res_shaft, res_trimtabs,
                                    double.NaN, res_appendages, res_air, res_margin, res_total,
                                    double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, power_ehp, power_shp, error_msg);
                                return new resistanceData(result, units, speed, froude_length, froude_volume, double.NaN, drive_loss);

                            }
                        }
                    }
                }
            }
            // Every result slot is NaN here, while the Froude numbers and error_msg are still
            // returned.
            return new resistanceData(new resResult(double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN,
                double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN,
                double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, error_msg), units, speed, froude_length, froude_volume, double.NaN, drive_loss);

        }

        private double get_air_drag(double velocity)
        {
            double air_density = 0.0023769;
            // For example, 33.756 ft/s with a cross_area of 50 ft² and a cd of 0.7 gives about
            // 47.4 lb.
            return 0.5 * air_density * Math.Pow(velocity, 2.0) * cross_area * cd;
        }

        /// <summary>
        /// Returns zero, so this term adds nothing to res_total or res_appendages.
        /// </summary>
        private double get_strut_friction_res(double velocity)
        {
            double res_strut = 0.0;
            return res_strut;
        }

        private double get_rudder_friction_res(double velocity)
        {
            double res_rudder = 0.0;
            return res_rudder;
        }

        /// <summary>
        /// getResistance reads only index 0; both entries are zero.
        /// </summary>
        private double[] get_shaft_res_lift(double velocity)
        {
            double[] shaft = new double[2];
            shaft[0] = 0.0;
            shaft[1] = 0.0;
            return shaft;
        }

        /// <summary>
        /// Returns six zeros, and getResistance reads only index 0, with trim passed as 0.0.
        /// </summary>
        private double[] get_trimtabs_res_lift(double velocity, double trim)
        {
            double[] trimtabs = new double[6];
            return trimtabs;
        }

    }
}
