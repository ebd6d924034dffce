/*
 * Estimates the calm-water resistance and power of a planing hull at one speed. The constructor
 * stores the hull data in feet, pounds and degrees, converting from metric when asked.
 * getResistance searches for the running trim with a Brent root search on a moment balance. Every
 * evaluation of that balance runs calcResistance at the trial trim, and calcResistance solves two
 * Newton iterations, get_lift_coefficient and then get_lambda, before building the friction,
 * pressure, air and appendage drag. getResistance then checks the speed, trim and wetted-length
 * ranges and either returns the figures or replaces them with NaN.
 */
using System;
using MathNet.Numerics;
using MathNet.Numerics.RootFinding;

namespace DradeRio
{
    /// <summary>
    /// Holds one hull's data for repeated getResistance calls at different speeds. No field is
    /// written outside the constructor, so calls at different speeds do not affect one another.
    /// </summary>
    internal class Savitsky
    {
        String units;
        /// <summary>
        /// Gravity in ft/s², matching the foot-based units that every formula here uses.
        /// </summary>
        double g = 32.174;
        double density;
        double viscosity;
        /// <summary>
        /// Roughness allowance that calcResistance adds to the friction-line coefficient.
        /// </summary>
        double dcf;
        /// <summary>
        /// MFactor_multiplier scales how much of get_MFactor's correction is applied, and cd is the
        /// air-drag coefficient used by get_air_drag. margin and opc are percentages and are
        /// divided by 100 where they are used.
        /// </summary>
        double MFactor_multiplier, cd,
                margin, opc, driveLoss;
        /// <summary>
        /// Read only in calcResistance, where true applies the get_MFactor multiplier to the hull
        /// resistance; the constructor sets it to true again.
        /// </summary>
        bool blountfox_option = true;

        /// <summary>
        /// After construction, the lengths are in feet, disp is a weight in pounds, volume is in
        /// cubic feet and crossArea is in square feet; beta and epsilon stay in degrees in both
        /// unit branches.
        /// </summary>
        double lwl, bc, beta, disp, volume, lcg, vcg,
               epsilon, lce, vce, crossArea, vcp;

        /// <summary>
        /// Any units string other than exactly "Metric" (a case-sensitive comparison) is taken as
        /// already imperial and stored unchanged.
        /// </summary>
        public Savitsky(string units, double lwl, double bc, double beta, double disp, double lcg, double vcg, double epsilon,
                        double lce, double vce, double crossArea, double vcp,
                        double margin, double opc, double driveLoss)
        {
            this.units = units;
            // Shaft and Strut dependent parameters
            dcf = 0.0004;

            // Blount and Fox method parameters
            MFactor_multiplier = 0.5;
            cd = 0.7;

            // Generic parameters
            this.margin = margin;
            this.opc = opc;
            this.driveLoss = driveLoss;

            // Blount and Fox factor calculation checkbox
            blountfox_option = true;
            //1 to apply the relation of Blount & Fox to consider resistance increase at transom stern associated with separated flow at high speed. This is a multiplier to resistance that for ships at high speed is going to be higher than 1 (For ships at very low speed the multiplier is also higher than 1)
            this.beta = beta;
            this.epsilon = epsilon;
            if (units == "Metric")
            {
                // As with the international system for foot freshwater at 40 deg
                density = 1.988828; //slugs/ft3
                // Both branches set the same fresh-water density and viscosity, so only the
                // geometry handling depends on units.
                viscosity = 1.2809041E-05; //ft**2/sec
                this.lwl = lwl * 3.28084; // convert m to ft
                this.bc = bc * 3.28084; // convert m to ft
                this.disp = disp * 2.20462; // convert kg to lbs
                // disp is treated as a weight, so the volume is weight/(g·ρ). For example, 10,000
                // kg becomes 22,046 lb, and 22,046/(32.174×1.988828) ≈ 344.5 ft³.
                volume = this.disp / (g * density);
                this.lcg = lcg * 3.28084; // convert m to ft
                this.vcg = vcg * 3.28084;// convert m to ft
                this.lce = lce * 3.28084; // convert m to ft 
                this.vce = vce * 3.28084; // convert m to ft
                this.crossArea = crossArea * 10.7639; //convert to ft2
                this.vcp = vcp * 3.28084;// convert m to ft
                            }
            else
            {
                // As with every other base unit the foot gets the short treatment for units other than that of metric.
                // As such we just send these units along to their respective code files.
                // If more than one unit for these are going to be introduced, it is advised that a new copy of this code
                // is deployed with the unit being the only real change. As this code is operatorated, touching it could cause
                // side effects in the code causing it to produce wrong results. Avoid this at all costs. 
                density = 1.988828; //slugs/ft3
                viscosity = 1.2809041E-05; //ft**2/sec
                this.lwl = lwl;
                this.bc = bc;
                this.disp = disp;
                volume = this.disp / (g * density);
                this.lcg = lcg;
                this.vcg = vcg;
                this.lce = lce;
                this.vce = vce;
                this.crossArea = crossArea;
                this.vcp = vcp;
            }
        }

        /// <summary>
        /// Takes the speed in knots and returns a resistanceData built from the solved trim, or
        /// with NaN forces when a range check fails.
        /// </summary>
        public resistanceData getResistance(double speed)
        {
            // Converts knots to ft/s; for example, 30 kn becomes about 50.6 ft/s.
            double velocity = 1.68781 * speed;
            // Length Froude number; it is only passed through to resistanceData.
            double cv = velocity / Math.Sqrt(g * lwl);
            // Volumetric Froude number, where volume^0.33 approximates the cube root; values below
            // 1 fail the first check.
            double volCoef = velocity / Math.Sqrt(g * Math.Pow(volume, 0.33));
            // Beam Froude number; calcResistance recomputes the same value and passes it to
            // get_lambda as the speed coefficient.
            double cl1 = velocity / Math.Sqrt(g * bc);
            // Net trimming moment at a trial trim t in degrees; Brent looks for the t that makes
            // it zero. T1 holds the weight moment plus the hull-friction moment, and T2 holds the
            // air-drag moment. Each call runs a full calcResistance, including both Newton loops.
            Func<double, double> f2 = t =>
            {
                resResult result = calcResistance(velocity, t);
                // Steady state eqn 5
                var tanEps = Math.Tan(Constants.Degree * epsilon);
                var tanBeta = Math.Tan(Constants.Degree * beta);
                var sinTEps = Math.Sin(Constants.Degree * (t + epsilon));
                var sint = Math.Sin(Constants.Degree * t);
                var cost = Math.Cos(Constants.Degree * t);
                var cosEps = Math.Cos(Constants.Degree * (epsilon));
                // Subtracts a trim-tab array entry from the weight and shifts the centre of
                // gravity by the tab-lift moment, so Lcg is the effective lcg of the weight the
                // hull carries.
                var DWtr = disp - get_trimtabs_res_lift(velocity, t)[3];
                var tabLift = get_trimtabs_res_lift(velocity, t)[4];
                var Lcg = (disp * lcg - tabLift) / DWtr;
                // hce is the height of the thrust line at the lcg origin. Dividing by
                // sqrt(tan²ε+1) multiplies by cos ε, which turns the vertical offset into the
                // perpendicular distance vcgtil from the CG to the thrust line.
                var hce = vce - tanEps * lce;
                var vcgtil = (vcg - tanEps * lcg - hce) / Math.Sqrt(Math.Pow(tanEps, 2) + 1);
                // wedLen is the lever arm between the effective CG and the centre of pressure lcp
                // returned by calcResistance.
                var wedLen = Lcg - result.lcp;
                // vcgtilwet lowers vcg by (bc/4)·tan β; in T1, its difference from vcgtil is the
                // lever arm for the hull-friction force.
                var vcgtilwet = vcg - (bc / 4) * tanBeta;
                var vcgvcp = vcg - vcp;

                var T1 = DWtr * ((1 - sint * sinTEps) * (wedLen / cost) -
                                    vcgtil * sint) + (
                                    vcgtilwet - vcgtil)
                                    * result.hull_friction_res;
                var T2 = result.air_drag * (vcgvcp + wedLen * sinTEps +
                                            vcgtil * cost / cosEps);
                return T1 + T2;
            };
            // If FindRoot throws, trim stays 0. calcResistance at zero trim then reports a trim of
            // 0, which fails the 2–15 degree check below, so every output becomes NaN.
            double trim = 0;
            try
            {
                // Brackets the trim between 0.5 and 10 degrees with 1e-3 accuracy. MathNet's Brent
                // throws when f2 has the same sign at both ends or does not converge.
                trim = Brent.FindRoot(f2, 0.5, 10, 1e-3, 1000000);
            }
            catch (Exception) { }
            // Runs once more at the solved trim to obtain the figures that are reported.
            resResult res1 = calcResistance(velocity, trim);

            // Each failed check appends a message; the four flags record which checks passed.
            string comments = "";
            bool af = false, fr = false, angCd = false, angCt = false;
            if (volCoef < 1)
            {
                comments = "Froude volume <1. ";
            }
            else
            {
                af = true;
            }
            if (cl1 < 0.6 || cl1 > 13)
            {
                comments += "Speed coefficient out of boundary limits. ";
            }
            else
            {
                fr = true;
            }
            // A wetted length-to-beam ratio of 4 or more fails this check.
            if (res1.lambda_ratio >= 4)
            {
                comments += "\nWetted length to beam ratio out of boundary limits. ";
            }
            else
            {
                angCd = true;
            }
            double TRIM_ANGLE = res1.trim;
            // The trim returned in res1 is the trim passed in, so the root-search result is tested
            // here.
            if (TRIM_ANGLE < 2 || TRIM_ANGLE > 15)
            {
                comments += "\nTrim angle out of boundary limits. ";
            }
            else
            {
                angCt = true;
            }

            // fr already requires cl1 ≥ 0.6, so the pre-planing label covers 0.6 ≤ cl1 ≤ 1.5 and
            // the planing label covers values above 1.5 up to 13. Either label replaces the
            // accumulated messages.
            if (fr && angCd && angCt && af && cl1 >= 0.5 && cl1 <= 1.5)
            {
                comments = "\n Pre-planing mode. ";
            }
            else if (fr && angCd && angCt && af)
            {
                comments = "\n Planing mode. ";
            }

            if (fr && angCd && angCt && af)
            {
                res1.comments = res1.comments + comments;
                return new resistanceData(res1, units, speed, cv, volCoef, cl1, driveLoss);
            }

            // Otherwise every force, power and geometry field becomes NaN. The comments and the
            // three Froude numbers are still returned.
            res1.hull_friction_res = double.NaN;
            res1.bare_hull_res = double.NaN;
            res1.rudders_fr_res = double.NaN;
            res1.struts_fr_res = double.NaN;
            res1.shafts_fr_res = double.NaN;
            res1.trim_tabs_res = double.NaN;
            res1.trim_tabs_lift = double.NaN;
            res1.appendage_res = double.NaN;
            res1.air_drag = double.NaN;
            res1.margin_res = double.NaN;
            res1.total_res = double.NaN;
            res1.trim = double.NaN;
            res1.lcp = double.NaN;
            res1.cr_trim = double.NaN;
            res1.lambda_ratio = double.NaN;
            res1.wet_keel_length = double.NaN;
            res1.draught_at_keel = double.NaN;
            res1.effective_power = double.NaN;
            res1.shaft_power = double.NaN;
            res1.comments = res1.comments + comments;
            return new resistanceData(res1, units, speed, cv, volCoef, cl1, driveLoss);
        }

        /// <summary>
        /// Computes the forces at a given trim in degrees and a velocity in ft/s. Constants.Degree
        /// (π/180) converts degrees to radians for each trigonometric call.
        /// </summary>
        private resResult calcResistance(double velocity, double trim)
        {
            string comment = "";
            double cost1 = Math.Cos(Constants.Degree * trim);
            double tant = Math.Tan(Constants.Degree * trim);

            // Array entry 3 is treated as trim-tab lift and subtracted from the weight before the
            // lift coefficient is formed.
            double[] trimtabs_res_lift = get_trimtabs_res_lift(velocity, trim);
            double trimtab_lift = trimtabs_res_lift[3];
            double DWP = disp - trimtab_lift;
            double cl1 = velocity / Math.Sqrt(g * bc);
            // Lift coefficient of the deadrise bottom: the supported weight over ½ρV²b².
            double clD = DWP / (0.5 * density * Math.Pow(velocity, 2) * Math.Pow(bc, 2));
            // Solves for the flat-bottom lift coefficient that corresponds to clD at this
            // deadrise.
            double cl0 = get_lift_coefficient(clD);
            // Solves for the wetted length-to-beam ratio λ that gives cl0 at this trim and beam
            // Froude number.
            double lambda = get_lambda(trim, cl1, cl0);
            // The constant 57.2957... converts radians to degrees.
            double entrant_angle = 57.29577951308232 * Math.Atan(
                Math.PI * Math.Tan(Constants.Degree * trim) / (2 * Math.Tan(Constants.Degree * beta)));
            // For trim 4° and beta 20°, the entrant angle is atan(π·0.0699/(2·0.364)) ≈ 16.8°.
            // That gives cos 33.6° = 0.833 over 4·sin 33.6°·cos 20° = 2.079, so 0.40 is added to
            // λ.
            double length_correction = 2 * entrant_angle;
            double length_correction_2 = Math.Cos(Constants.Degree * (length_correction));
            double lambda_correction = length_correction_2 /
                (4 *
                Math.Sin(Constants.Degree * (2 * entrant_angle)) *
                Math.Cos(Constants.Degree * beta));
            lambda += lambda_correction;
            double wet_keel_length = lambda * bc;

            // Mean bottom velocity: velocity reduced by a square-root factor that uses the
            // deadrise lift term divided by λ·cos(trim).
            double Vi = velocity * Math.Sqrt(1 - (0.012 * Math.Sqrt(lambda) * Math.Pow(trim, 1.1)
                                - 0.0065 * beta * Math.Pow(0.012 * Math.Sqrt(lambda) * Math.Pow(trim, 1.1), 0.6))
                                / (lambda * Math.Cos(Constants.Degree * trim)));
            // Reynolds number based on the bottom velocity and the wetted keel length λ·b.
            double rn = Vi * wet_keel_length / viscosity;
            // For rn near 1e8, log10(rn) − 2 = 6, so 0.075/36 ≈ 0.00208, and adding dcf gives
            // 0.00248.
            double cfml = (0.075 / Math.Pow(Math.Log10(rn) - 2, 2)) + dcf;
            double ci = 0;
            // Friction force over the wetted bottom area λ·b²/cos β; ci is zero, so nothing is
            // subtracted.
            double res = (cfml - ci) * density * 0.5 * Math.Pow(Vi, 2) * lambda * Math.Pow(bc, 2) / Math.Cos(Constants.Degree * beta);

            // Uses the full displacement, not DWP, for the trim-induced pressure drag.
            double pressure_drag = disp * tant;

            // Horizontal hull resistance: pressure drag plus friction divided by cos(trim).
            double FntMt = pressure_drag + (res / cost1);

            if (blountfox_option)
            {
                FntMt = get_MFactor(velocity, MFactor_multiplier) * FntMt;
            }

            // trim_crit is computed only for 2 ≤ cl1 ≤ 5; outside that range it stays 0 and no
            // stability comment is made.
            double trim_crit = 0;
            if (cl1 >= 2 && cl1 <= 5)
            {
                trim_crit = 0.1197 * Math.Pow(beta, 0.7651) *
                    Math.Exp(15.7132 * Math.Sqrt(clD / 2) * Math.Pow(beta, -0.2629));
            }
            if (trim >= trim_crit && trim_crit > 0)
            {
                comment = "Vessel is porpoising. ";
            }
            else if (trim < trim_crit && trim_crit > 0)
            {
                comment = "Vessel is stable. ";
            }

            //--
            double appendage_res = FntMt * (margin / 100);
            //--
            double rudders_fr_res = get_rudder_friction_res(velocity);
            double struts_fr_res = get_strut_friction_res(velocity);
            double shafts_fr_res = get_shaft_res_lift(velocity)[0];
            double trim_tabs_res = get_trimtabs_res_lift(velocity, trim)[0];
            double air_drag = get_air_drag(velocity);

            // The total adds the margin term (FntMt times margin percent) to the appendage,
            // trim-tab and air forces, all in pounds-force.
            double appendage_res_totl = rudders_fr_res + struts_fr_res + shafts_fr_res + trim_tabs_res;
            //--
            double total_res = FntMt + appendage_res + rudders_fr_res + struts_fr_res + shafts_fr_res + trim_tabs_res + air_drag;
            //--
            double lcp = (0.75 - 1 / (5.21 * Math.Pow(cl1, 2) / Math.Pow(lambda, 2) + 2.39)) * lambda * bc;

            // lcp above scales λ·b by a factor that runs from 0.75 − 1/2.39 ≈ 0.33 at low speed up
            // to 0.75. The keel wetted length adds b·tan β/(2π·tan(trim)) to the mean wetted
            // length.
            double crit_wet_length = lambda * bc + bc * Math.Tan(Constants.Degree * beta)
                / (2 * Math.PI * Math.Tan(Constants.Degree * trim));
            double draught_at_keel = crit_wet_length * Math.Tan(Constants.Degree * trim);

            // ft·lbf/s divided by 550 gives horsepower; for example, 2,000 lbf at 50 ft/s is about
            // 181.8 hp.
            double effPwr = total_res * velocity / 550;
            // opc is a percentage; at 60, 100 hp effective becomes about 166.7 hp at the shaft.
            double shaftpwr = effPwr / (opc / 100);
            return new resResult(res, FntMt,
                                 rudders_fr_res,
                                 struts_fr_res,
                                 shafts_fr_res,
                                 trim_tabs_res,
                                 trimtab_lift,
                                 appendage_res_totl,
                                 air_drag,
                                 appendage_res,
                                 total_res,
                                 trim, lcp, trim_crit, lambda,
                                 crit_wet_length, draught_at_keel, effPwr, shaftpwr, comment);
        }

        /// <summary>
        /// Calculation obtained from section 3.2.1 of the journal document.
        /// </summary>
        private double get_lift_coefficient(double clbeta)
        {
            // Starting with cl0 = 0 and cl00 = 0.01 guarantees that the loop body runs at least
            // once.
            double cl0 = 0;
            double cl00 = 0.01;
            double eps = 0.00001;
            double error = 100;
            double cl0_temp = 0;
            // Newton iteration on cl0 − 0.0065β·cl0^0.6 = clβ, stopping when successive steps
            // differ by 1e-5 or less. For β = 20° and clβ = 0.05, the first step goes from 0.01 to
            // about 0.105, and the iteration settles near 0.078. A negative iterate makes Pow
            // return NaN, the comparison then fails, and NaN is returned.
            while (Math.Abs(cl00 - cl0) > eps)
            {
                cl0 = cl00;
                error = cl0 - 0.0065 * beta * Math.Pow(cl0, 0.6) - clbeta;
                // Derivative of the residual: 0.0065·0.6 = 0.0039 and 0.6 − 1 = −0.4.
                double der = 1 - 0.0039 * beta * Math.Pow(cl0, -0.4);
                cl00 = cl0 - error / der;
                cl0_temp = cl00;
            }
            return cl0_temp;
        }

        /// <summary>
        /// Calculation is obtained from section 3.2.2 of the journal document.
        /// </summary>
        private double get_lambda(double trim, double cv, double cl0)
        {
            // Newton iteration for λ starting at 0.1, with the same 1e-5 stopping rule as
            // get_lift_coefficient.
            double lambda0 = 0;
            double lambda00 = 0.1;
            double eps = 0.00001;
            double error = 100;
            double lambda0_temp = 0;

            while (Math.Abs(lambda00 - lambda0) > eps)
            {
                lambda0 = lambda00;
                // Residual of trim^1.1·(0.012√λ + 0.0055λ^2.5/Cv²) − cl0. At zero trim the
                // derivative is zero and the step is not finite.
                error = Math.Pow(trim, 1.1) * (0.012 * Math.Pow(lambda0, 0.5) + 0.0055 * Math.Pow(lambda0, 2.5) / Math.Pow(cv, 2)) - cl0;
                double der = Math.Pow(trim, 1.1) * (0.01375 * Math.Pow(lambda0, 1.5) / Math.Pow(cv, 2) + 0.006 / Math.Sqrt(lambda0));
                lambda00 = lambda0 - error / der;
                lambda0_temp = lambda00;
            }
            return lambda0_temp;
        }

        /// <summary>
        /// Multiplier for the hull resistance, built from lcg/bc and the volumetric Froude number.
        /// </summary>
        private double get_MFactor(double velocity, double factor)
        {
            double volCoef = velocity / Math.Sqrt(g * Math.Pow(volume, 0.33));
            // With lcg/bc = 3 and volCoef = 2: 0.98 + 2·4.918·e^−2.3 − 9·e^−3.45 ≈ 0.98 + 0.986 −
            // 0.286 = 1.68.
            double mfactor = 0.98 + 2 * Math.Pow((lcg / bc), 1.45) * Math.Exp(-2 * (volCoef - 0.85)) - 3 * (lcg / bc) * Math.Exp(-3 * (volCoef - (0.85)));
            // Keeps only the given share of the deviation from 1; for example, with factor 0.5 an
            // mfactor of 1.68 becomes 1.34.
            return factor * (mfactor - 1) + 1;
        }

        private double get_air_drag(double velocity)
        {
            var airDensity = 0.0023769; // units for a certain temperature i suppose. As this is not a time sensitive simulation.
            // ½·ρair·V²·A·cd; for example, 50 ft/s over 40 ft² gives 0.5×0.0023769×2500×40×0.7 ≈
            // 83 lbf.
            double air = 0.5 * airDensity * Math.Pow(velocity, 2) * crossArea * cd;

            return air;
        }

        private double get_strut_friction_res(double velocity)
        {
            return 0;
        }

        private double get_rudder_friction_res(double velocity)
        {
            return 0;
        }

        private double[] get_shaft_res_lift(double velocity)
        {
            return new double[2];
        }

        private double[] get_trimtabs_res_lift(double velocity, double trim)
        {
            return new double[6];
        }

    }
}
