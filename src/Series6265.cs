/*
 * Estimates planing-hull resistance and power from regression polynomials in four normalised hull
 * parameters. The constructor stores imperial data. getResistance checks five input ranges and, if
 * all pass, evaluates each regression (for c_v, fn_v, lcb_v and t_v) at every point of a
 * volumetric Froude grid, then interpolates the results to the actual Froude value. These values
 * feed two friction-line calculations that give the hull force, to which margin, appendage and air
 * drag are added. When any check fails, the forces come back as NaN together with the messages.
 */
using System;
using MathNet.Numerics;

namespace DradeRio
{
    /// <summary>
    /// Fields are written only in the constructor, so one instance can be asked for many speeds in
    /// any order.
    /// </summary>
    internal class Series6265
    {
        /* 
            Input data are obtained from the following sources:

            Longitudinal Center of Buoyancy (LCB)
            Flat Wetted Area (WET AREA)

            Both parameters need to be calculated explicitly after offset definition
        */
        //(Disp weigth, LWL design, Beam, Keel heigth, Max. pitch angle before spray, Planing area, speed)
        string units;
        /// <summary>
        /// Air-drag coefficient used only by get_air_drag. getResistance declares its own local cd,
        /// which hides this field inside that method.
        /// </summary>
        double cd;
        /// <summary>
        /// margin and opc are percentages divided by 100 where used; drive_loss is only handed on
        /// to resistanceData.
        /// </summary>
        double margin, opc, drive_loss;
        /// <summary>
        /// When true, the last term of the resistance and trim regressions is 1 instead of 0, which
        /// adds each row's final coefficient.
        /// </summary>
        bool series65;
        // Hull-dependent parameters: mighjt need a different input schema with the other things.
        double beta;
        // Fluid dependent parameters
        double water_density, kinematic_viscosity;

        //From the hull parameters sheet
        double lwl, bc, disp, volume, cross_area, chine_length, ap, lcg;
        //Length of chine = Length of planing hull bottom LC2

        double g = 32.174; // Gravitational constant for ft/s

        /// <summary>
        /// Any units value other than exactly "Metric" is taken as feet, square feet and pounds and
        /// stored as given; beta stays in degrees either way.
        /// </summary>
        public Series6265(string units, double lwl, double chine_length, double bc, double ap, double beta, double disp, double lcg,
                          double cross_area, double margin, double opc, double drive_loss, bool series65)
        {
            this.units = units;

            this.beta = beta;

            this.margin = margin;
            this.drive_loss = drive_loss;

            cd = 0.7; //For flat plates based on NACA skin friction

            this.opc = opc;

            this.series65 = series65;

            if (units == "Metric") // Convert everything to imperial
            {
                water_density = 1.988828; //slugs/ft3
                kinematic_viscosity = 1.2809041E-05; //ft**2/sec
                this.lwl = lwl * 3.28084; // convert m to ft
                this.bc = bc * 3.28084; // convert m to ft
                this.disp = disp * 2.20462; // convert kg to lbs
                // Weight in pounds over g·ρ gives the displaced volume in ft³; for example, 5,000
                // kg becomes 11,023 lb and 11,023/63.99 ≈ 172 ft³.
                volume = this.disp / (g * water_density);
                this.cross_area = cross_area * 10.7639; //convert to ft2
                this.chine_length = chine_length * 3.28084; //convert from m to ft
                this.ap = ap * 10.7639; // Conver from m2 to ft2
                this.lcg = lcg * 3.28084; // Convert from m to ft
            }
            else
            {
                water_density = 1.988828; //slugs/ft3
                kinematic_viscosity = 1.2809041E-05; //ft**2/sec
                this.lwl = lwl;
                this.bc = bc;
                this.disp = disp;
                volume = disp / (g * water_density);
                this.cross_area = cross_area;
                this.chine_length = chine_length;
                this.ap = ap;
                this.lcg = lcg;
            }
        }

        /// <summary>
        /// Takes the speed in knots. When any range check fails, every force is NaN but the three
        /// speed figures and the message text are still returned.
        /// </summary>
        public resistanceData getResistance(double speed)
        {

            string comment = "";
            // lcbbwl is lcg as a fraction of the chine length, cp is the planing area over
            // volume^0.66 (close to volume to the two-thirds), and lpbp is the chine length over
            // the beam.
            double lcbbwl = lcg / chine_length;
            double cp = ap / (Math.Pow(volume, 0.66));
            double lpbp = chine_length / bc;
            // Despite its name, cv is the speed in ft/s; cv_speed is the length Froude number and
            // csl_speed is the beam Froude number.
            double cv = 1.68781 * speed; // convert knots into ft/s
            double f_volume = cv / (Math.Sqrt(g * Math.Pow(volume, 0.33)));
            double cv_speed = cv / (Math.Sqrt(g * lwl));
            double csl_speed = cv / (Math.Sqrt(g * bc));
            //Check limits
            bool cp_fr = false, lcb_fr = false, lbp_fr = false, beta_fr = false, fnv_fr = false;
            // Only the first message uses assignment, which is harmless because comment starts
            // empty. All five flags must be true before any regression runs.
            if (cp >= 4.25 && cp <= 9.5) { cp_fr = true; } else { comment = "Planing area coeffcient out of bounds."; }
            if (lcbbwl >= 0.3 && lcbbwl <= 0.448) { lcb_fr = true; } else { comment += "\n LCG location out of bounds."; }
            if (lpbp >= 2.36 && lpbp <= 6.73) { lbp_fr = true; } else { comment += "\n Lp/Bp ratio out of bounds"; }
            if (beta >= 13 && beta <= 37.4) { beta_fr = true; } else { comment += "\n Deadrise angle out of bounds."; }
            if (f_volume >= 1 && f_volume <= 3.5) { fnv_fr = true; } else { comment += "\n Froude volume out of bounds."; }
            if (cp_fr && lcb_fr && lbp_fr && beta_fr && fnv_fr)
            {
                double d1, d2, d3, d4;
                // Each d maps its checked range onto −1 to +1. For example, cp 4.25 gives −1,
                // 6.875 gives 0 and 9.5 gives +1. d2 does the same for lcg/chine_length between
                // 0.30 and 0.448 (as a percentage, 30 to 44.8), d3 for 2.36 to 6.73, and d4 for 13
                // to 37.4 degrees. For cp = 8.0, d1 = 1.125/2.625 ≈ 0.43.
                d1 = (cp - 6.875) / 2.625;
                d2 = (100 * (lcg / chine_length) - 37.4) / 7.4;
                d3 = (lpbp - 4.545) / 2.185;
                d4 = (beta - 25.2) / 12.2;
                // The resistance grid has 8 points up to 3.5, and the other three have 9 points up
                // to 4. Because f_volume was checked to lie between 1 and 3.5, every interpolation
                // stays inside its grid.
                double[] c_fnv = new double[] { 1, 1.25, 1.5, 1.75, 2, 2.5,
                        3,3.5 };
                double[] trim_fnv = new double[] { 1, 1.25, 1.5, 1.75, 2,
                        2.5, 3, 3.5, 4 };
                double[] lcb_fnv = new double[] { 1, 1.25, 1.5, 1.75, 2, 2.5, 3, 3.5, 4 };
                double[] t_v_fnv = new double[] { 1, 1.25, 1.5, 1.75, 2, 2.5, 3, 3.5, 4 };
                // The 18th term is 0 in this set and 1 in terms_c65. It switches on the last
                // coefficient only when series65 is set.
                double[] terms_c = new double[]
                    {1, d1, d2, d3, d4, d1 * d2, d1 * d3, d3 * d4, d1 * d1, d2 * d2, d3 * d3, d4 * d4, d1 * d4 * d4, d2 * d1 * d1, d2 * d3 * d3, d2 * d4 * d4, d3 * d4 * d4, 0};
                // Same terms as terms_c except for the final switch term.
                double[] terms_c65 = new double[] { 1, d1, d2, d3, d4, d1 * d2, d1 * d3,
                        d3 * d4, d1 * d1, d2 * d2, d3 * d3, d4 * d4, d1 * d4 * d4,
                        d2 * d1 * d1, d2 * d3 * d3, d2 * d4 * d4, d3 * d4 * d4, 1 };
                // The trim terms use different cross products: d1·d3, d2·d3 and d2·d4 in slots
                // 5–7, and d1·d3², d3·d4² and d4·d2² in slots 12, 15 and 16.
                double[] terms_t = new double[]
                    {1, d1, d2, d3, d4, d1 * d3, d2 * d3, d2 * d4, d1 * d1, d2 * d2, d3 * d3, d4 * d4, d1 * d3 * d3, d2 * d1 * d1, d2 * d3 * d3, d3 * d4 * d4, d4 * d2 * d2, 0};
                double[] terms_t65 = new double[]
                    {1, d1, d2, d3, d4, d1 * d3, d2 * d3, d2 * d4, d1 * d1, d2 * d2, d3 * d3, d4 * d4, d1 * d3 * d3, d2 * d1 * d1, d2 * d3 * d3, d3 * d4 * d4, d4 * d2 * d2, 1};
                // terms_l and terms_s have 8 entries and no series65 switch, so lcb_v and t_v do
                // not depend on that flag.
                double[] terms_l = new double[]
                    {1, d1, d2, d3, d4, d2 * d2, d3 * d3, d2 * d3 * d3};
                double[] terms_s = new double[]
                    {1, d1, d2, d3, d4, d1 * d4, d3 * d3, d2 * d4 * d4};
                // Each c_coeff row holds 18 coefficients in terms_c order for one c_fnv point.
                // Rows 1 to 8 go with Froude volume 1, 1.25, 1.5, 1.75, 2, 2.5, 3 and 3.5, and a
                // zero drops that term at that speed.
                double[] c_coeff_1 = new double[]
                    {0.06166659, -0.02068559, -0.01159428, -0.03102352, 0, 0, 0.00286041,
                        0, 0.00905674, 0.00630047, 0.02153703, 0, 0, 0, -0.01066115, 0, 0,
                        -0.00990906};
                double[] c_coeff_2 = new double[]
                    {0.0921846, -0.04135239, -0.01133362, -0.05630887, 0, 0, 0.01238261,
                        0, 0.01448677, 0.01698212, 0.03570836, 0, 0, 0, -0.01426742,
                        0, 0.00417371, -0.00499868};
                double[] c_coeff_3 = new double[]
                    {0.10261366, -0.03581788, -0.00927631, -0.04981934, 0, 0, 0.00914594,
                        0, 0.01237267, 0.01670406, 0.02497512, 0, 0, 0, -0.00970227, 0,
                        0.00535018, 0};
                double[] c_coeff_4 = new double[]
                    {0.10997288, -0.03368683, -0.00721882, -0.04533287, 0, 0, 0.00966439,
                        0, 0.01881432, 0.01666895, 0.01610927, 0, -0.00584924, 0, -0.00776786,
                        0, 0.00798569, 0};
                double[] c_coeff_5 = new double[]
                    {0.12342421, -0.03039523, -0.00996893, -0.04212487, 0, 0, 0.0110891,
                        0, 0.02114185, 0.01498626, 0.00450583, 0, -0.01213373, 0.0102507,
                        0, -0.00927555, 0.01115392, 0};
                double[] c_coeff_6 = new double[]
                    {0.13344753, -0.02033408, 0, -0.02674611, 0, 0.01028233, 0, -0.0083857,
                        0.01695077, 0.01453727, -0.00453941, 0, -0.01539055, 0.01179381,
                        0, -0.02265445, 0.01116712, 0.01462743};
                double[] c_coeff_7 = new double[]{
                        0.13738033, -0.00486718, 0.0151753, -0.0172123, 0.01429118,
                        0.01811335, 0, -0.01831473, 0.0144047, 0.00948421, 0, 0.00765337,
                        -0.02448441, 0, -0.00778079, -0.02389701, 0, 0.02486347 };
                double[] c_coeff_8 = new double[]{
                        0.12710047, 0, 0.0134467, 0.02592634, 0.02900173, 0.04055339, 0,
                        -0.01584742, 0.03768682, 0, 0.01635087, 0.02470056, -0.03109249,
                        -0.03995866, -0.02575325, 0, -0.0408265, 0.00541199 };
                // Eight coefficients, one per Froude point in c_fnv. Each coefficient is
                // the dot product of the 18 regression terms with that speed's coefficient row.
                double[] C_cal = new double[8];
                // Both loops form the same eight dot products; only the term vector differs.
                if (this.series65 == false)
                {
                    for (int i = 0; i < 18; i++)
                    {
                        C_cal[0] = C_cal[0] + c_coeff_1[i] * terms_c[i];
                        C_cal[1] = C_cal[1] + c_coeff_2[i] * terms_c[i];
                        C_cal[2] = C_cal[2] + c_coeff_3[i] * terms_c[i];
                        C_cal[3] = C_cal[3] + c_coeff_4[i] * terms_c[i];
                        C_cal[4] = C_cal[4] + c_coeff_5[i] * terms_c[i];
                        C_cal[5] = C_cal[5] + c_coeff_6[i] * terms_c[i];
                        C_cal[6] = C_cal[6] + c_coeff_7[i] * terms_c[i];
                        C_cal[7] = C_cal[7] + c_coeff_8[i] * terms_c[i];
                    }
                    //--
                }
                else
                {
                    for (int i = 0; i < 18; i++)
                    {
                        C_cal[0] = C_cal[0] + terms_c65[i] * c_coeff_1[i];
                        C_cal[1] = C_cal[1] + terms_c65[i] * c_coeff_2[i];
                        C_cal[2] = C_cal[2] + terms_c65[i] * c_coeff_3[i];
                        C_cal[3] = C_cal[3] + terms_c65[i] * c_coeff_4[i];
                        C_cal[4] = C_cal[4] + terms_c65[i] * c_coeff_5[i];
                        C_cal[5] = C_cal[5] + terms_c65[i] * c_coeff_6[i];
                        C_cal[6] = C_cal[6] + terms_c65[i] * c_coeff_7[i];
                        C_cal[7] = C_cal[7] + terms_c65[i] * c_coeff_8[i];
                    }
                }
                // MathNet's Interpolate.Common builds an interpolant through the eight (Froude,
                // coefficient) pairs. At a grid value such as 2.0, the result is C_cal[4].
                double c_v = Interpolate.Common(c_fnv, C_cal).Interpolate(f_volume);
                //--
                double[] trim_coeff_1 = new double[] { 1.33336293, -1.03702812, -1.83432596,
                        -1.15780847, -0.44247566, 0.4822243, 1.5602212, 0, 0.23129493,
                        0.81705244, 0.77721697, 0.42095809, 0, 0, -1.31998028, 0,
                        1.77654067, 0 };
                // The nine trim rows pair in order with trim_fnv values 1 to 4, each holding 18
                // coefficients in terms_t order.
                double[] trim_coeff_2 = new double[] { 2.75105083, -1.86276316,
                        -1.53407422, -2.57565899, -0.366031, 1.14962838, 0.78308941, 0,
                        0.7278895, 0.990262, 1.63732229, 0.48076851, -0.7661938, 0,
                        -1.06647051, 0, 0.98510573, 0 };
                double[] trim_coeff_3 = new double[] { 3.20884172, -1.79648922, -1.55056152,
                        -2.73103753, -0.38527222, 1.32316858, 0.77159688, 0, 0.7811323,
                        0.93398783, 1.66100134, 0.6116156, -1.02118319, 0, -0.75930774,
                        0, 0.82727403, 0 };
                double[] trim_coeff_4 = new double[] { 3.4636892, -2.36844448,
                        -1.72094149, -2.8789717, -0.48195065, 1.30002617, 0.74495377, 0,
                        1.08787427, 0.8919514, 1.45160997, 0.72207309, -0.45775147, 0,
                        -0.4648859, 0, 0.70090751, 0 };
                double[] trim_coeff_5 = new double[] { 3.92282114, -2.75880036, -1.84237867,
                        -2.67156966, -0.42806926, 1.13565883, 0.60675291, 0, 1.48532225,
                        0.82089541, 0.61935881, 0.77346695, 0, 0, 0, 0, 0.31589615, 0 };
                double[] trim_coeff_6 = new double[] { 4.33912398, -2.48144444,
                        -1.53976972, -1.63892185, -0.73197975, 0.30211957, 0, -0.53871035,
                        0.83576886, 0.67384787, -0.73224333, 0.32902463, 0.4606677, 0,
                        0.74883439, 0.24236948, 1.05978194, 0.6448093 };
                double[] trim_coeff_7 = new double[] { 3.84085312, -1.97280091, -0.90049877,
                        -0.75972903, -0.74778298, -0.45415533, -0.48898871, -0.65202352,
                        0.81571059, 0.5081759, -0.63049648, 0, 0, 0, 0.68629671,
                        0.77829394, 0.89846908, 1.13525183 };
                double[] trim_coeff_8 = new double[] { 4.02473013, -1.38826006, -0.83941923,
                        1.02117918, 0, -0.41309091, 0, -1.0269636, 0.57099631, -0.53188085,
                        -0.24371396, 0, 0, -1.01829318, 0, -1.01220609, 0, 0 };
                double[] trim_coeff_9 = new double[] { 4.24066972, -1.28313404, -0.44692903,
                        1.33437093, 0.83158531, 0, 0, -0.9812579, -0.13408536,
                        -0.79474929, 0, 0, 0, 0, 0, -1.31954182, 0, 0 };
                // Nine values, paired with the 9-point trim_fnv grid, so fn_v is reported
                // as the trim.
                double[] trim_cal = new double[9];
                // As with C_cal, the branch only chooses between terms_t and terms_t65.
                if (series65 == false)
                {
                    for (int i = 0; i < 18; i++)
                    {
                        trim_cal[0] = trim_cal[0] + terms_t[i] * trim_coeff_1[i];
                        trim_cal[1] = trim_cal[1] + terms_t[i] * trim_coeff_2[i];
                        trim_cal[2] = trim_cal[2] + terms_t[i] * trim_coeff_3[i];
                        trim_cal[3] = trim_cal[3] + terms_t[i] * trim_coeff_4[i];
                        trim_cal[4] = trim_cal[4] + terms_t[i] * trim_coeff_5[i];
                        trim_cal[5] = trim_cal[5] + terms_t[i] * trim_coeff_6[i];
                        trim_cal[6] = trim_cal[6] + terms_t[i] * trim_coeff_7[i];
                        trim_cal[7] = trim_cal[7] + terms_t[i] * trim_coeff_8[i];
                        trim_cal[8] = trim_cal[8] + terms_t[i] * trim_coeff_9[i];
                    }
                }
                else
                {
                    for (int i = 0; i < 18; i++)
                    {
                        trim_cal[0] = trim_cal[0] + terms_t65[i] * trim_coeff_1[i];
                        trim_cal[1] = trim_cal[1] + terms_t65[i] * trim_coeff_2[i];
                        trim_cal[2] = trim_cal[2] + terms_t65[i] * trim_coeff_3[i];
                        trim_cal[3] = trim_cal[3] + terms_t65[i] * trim_coeff_4[i];
                        trim_cal[4] = trim_cal[4] + terms_t65[i] * trim_coeff_5[i];
                        trim_cal[5] = trim_cal[5] + terms_t65[i] * trim_coeff_6[i];
                        trim_cal[6] = trim_cal[6] + terms_t65[i] * trim_coeff_7[i];
                        trim_cal[7] = trim_cal[7] + terms_t65[i] * trim_coeff_8[i];
                        trim_cal[8] = trim_cal[8] + terms_t65[i] * trim_coeff_9[i];
                    }
                }
                //--
                double fn_v = Interpolate.Common(trim_fnv, trim_cal).Interpolate(f_volume);
                //--
                double[] lcb_coeff_1 = new double[] { 7.35972955, 1.67293911, -0.0719308,
                        0.42800156, -0.06055862, 0.27473585, -0.38915391, 0.44976935 };
                // The nine lcb rows hold 8 coefficients each in terms_l order and pair with
                // lcb_fnv.
                double[] lcb_coeff_2 = new double[] { 7.28287556, 1.90314232, -0.17774343,
                        0.72564445, -0.11250616, -0.03968004, -0.49279052, 0.58469101 };
                double[] lcb_coeff_3 = new double[] { 7.20829266, 1.88377274, -0.17756813,
                        0.99430103, -0.02734152, -0.228364, -0.60402762, 0.54501203 };
                double[] lcb_coeff_4 = new double[] { 7.15098528, 1.97128608, 0.01462322,
                        1.29217163, 0.13028786, -0.58283712, -0.63793414, 0.28694207 };
                double[] lcb_coeff_5 = new double[] { 7.01829675, 2.03566157, 0.16029332,
                        1.47999022, 0.2980538, -0.81367931, -0.7126169, 0.24704447 };
                double[] lcb_coeff_6 = new double[] { 5.95292073, 2.11515615, 0.62862102,
                        1.47732914, 0.72808374, -0.63393784, 0.09803725, -0.26483977 };
                double[] lcb_coeff_7 = new double[] { 5.43200915, 2.00972331, 0.83801974,
                        1.26920476, 0.85896318, -0.53871323, -0.00352813, -0.38300992 };
                double[] lcb_coeff_8 = new double[] { 5.36244782, 2.02278043, 1.34709626,
                        0.72279653, 1.61946479, -0.16624795, -0.46934336, 0.29587827 };
                double[] lcb_coeff_9 = new double[] { 5.0278817, 2.01557671, 1.70218866,
                        0.55645074, 1.58873964, -0.37730699, -0.74794949, 0.47600574 };
                // Uses the shorter 8-term polynomial, terms_l. The 9 results are paired with grid
                // lcb_fnv.
                double[] lcb_cal = new double[9];
                // Runs 8 times because terms_l and each lcb row have 8 entries.
                for (int i = 0; i < 8; i++)
                {
                    lcb_cal[0] = lcb_cal[0] + terms_l[i] * lcb_coeff_1[i];
                    lcb_cal[1] = lcb_cal[1] + terms_l[i] * lcb_coeff_2[i];
                    lcb_cal[2] = lcb_cal[2] + terms_l[i] * lcb_coeff_3[i];
                    lcb_cal[3] = lcb_cal[3] + terms_l[i] * lcb_coeff_4[i];
                    lcb_cal[4] = lcb_cal[4] + terms_l[i] * lcb_coeff_5[i];
                    lcb_cal[5] = lcb_cal[5] + terms_l[i] * lcb_coeff_6[i];
                    lcb_cal[6] = lcb_cal[6] + terms_l[i] * lcb_coeff_7[i];
                    lcb_cal[7] = lcb_cal[7] + terms_l[i] * lcb_coeff_8[i];
                    lcb_cal[8] = lcb_cal[8] + terms_l[i] * lcb_coeff_9[i];
                }
                //--
                double lcb_v = Interpolate.Common(lcb_fnv, lcb_cal).Interpolate(f_volume);
                //--
                double[] t_v_coeff_1 = new double[] { 0.77418144, -0.12184031,
                        0.18434727, 0.02339267, -0.25569737, -0.0129073, 0, -0.3647295 };
                // The nine t_v rows hold 8 coefficients each in terms_s order and pair with
                // t_v_fnv.
                double[] t_v_coeff_2 = new double[] { 0.76501529, -0.10417762, 0.13168583,
                        0.0477575, -0.19439791, -0.09672286, -0.02082503, -0.23899868 };
                double[] t_v_coeff_3 = new double[] { 0.75219908, -0.09481551, 0.10375325,
                        0.07262345, -0.14539163, -0.11005719, -0.04265106, -0.15158548 };
                double[] t_v_coeff_4 = new double[] { 0.73615807, -0.07336621, 0.10912236,
                        0.09796173, -0.10503104, -0.11534376, -0.06489656, -0.12144172 };
                double[] t_v_coeff_5 = new double[] { 0.7012852, -0.0513349, 0.11752245,
                        0.11686546, -0.05033986, -0.11283571, -0.0540419, -0.06682152 };
                double[] t_v_coeff_6 = new double[] { 0.61213431, -0.01425025, 0.14618187,
                        0.11621771, 0, -0.07581007, 0, -0.04426719 };
                double[] t_v_coeff_7 = new double[] { 0.56207094, 0, 0.15420571, 0.09202312,
                        0.02384494, -0.03928807, 0, -0.0184441 };
                double[] t_v_coeff_8 = new double[] { 0.53520799, 0, 0.1581711, 0.05459982,
                        0.03461336, -0.03873253, 0, -0.02929236 };
                double[] t_v_coeff_9 = new double[] { 0.50483383, 0, 0.12210944,
                        0.04477227, 0.02768969, -0.31366527, 0, 0.01197709 };
                // Uses the 8-term polynomial terms_s. The 9 results are paired with grid t_v_fnv and
                // give the wetted-area factor t_v.
                double[] c_t_v = new double[9];
                // Runs 8 times to match terms_s.
                for (int i = 0; i < 8; i++)
                {
                    c_t_v[0] = c_t_v[0] + terms_s[i] * t_v_coeff_1[i];
                    c_t_v[1] = c_t_v[1] + terms_s[i] * t_v_coeff_2[i];
                    c_t_v[2] = c_t_v[2] + terms_s[i] * t_v_coeff_3[i];
                    c_t_v[3] = c_t_v[3] + terms_s[i] * t_v_coeff_4[i];
                    c_t_v[4] = c_t_v[4] + terms_s[i] * t_v_coeff_5[i];
                    c_t_v[5] = c_t_v[5] + terms_s[i] * t_v_coeff_6[i];
                    c_t_v[6] = c_t_v[6] + terms_s[i] * t_v_coeff_7[i];
                    c_t_v[7] = c_t_v[7] + terms_s[i] * t_v_coeff_8[i];
                    c_t_v[8] = c_t_v[8] + terms_s[i] * t_v_coeff_9[i];
                }
                //--
                double t_v = Interpolate.Common(t_v_fnv, c_t_v).Interpolate(f_volume);
                //--
                double delta_t = Math.Pow(disp / 100000, 0.33);
                // ut scales f_volume by a fixed factor and is used only in rv and in the local cd.
                double ut = 19.32 * f_volume;
                double lm = delta_t * chine_length;
                // s scales the chine length by delta_t and t_v and serves as the length in rv; e
                // scales it once more by delta_t.
                double s = t_v * lm;
                double rv = ut * s / kinematic_viscosity;
                // Same 0.075/(log10 R − 2)² friction line as in the other resistance class, here
                // evaluated at ut and s.
                double ct = 0.075 / Math.Pow(Math.Log10(rv) - 2, 2);
                // The local cd scales c_v by 100000, divides by ut²·1.9905·0.5·lcb_v and subtracts
                // ct, leaving the coefficient part not covered by friction.
                double cd = ((c_v * 100000) / (Math.Pow(ut, 2) * 1.9905 * 0.5 * lcb_v)) - ct;
                double e = s * delta_t;
                double k = lcb_v * Math.Pow(delta_t, 2);
                // The ship's Reynolds number uses the actual speed in ft/s and length e.
                double re = cv * e / kinematic_viscosity;
                double cf = 0.075 / Math.Pow(Math.Log10(re) - 2, 2);
                // ct_v adds the friction coefficient at the ship's Reynolds number to that
                // remainder; k = lcb_v·delta_t² is the area that both forces below use.
                double ct_v = cf + cd;
                // cf_res is the friction-only force and res the whole hull force, both in lbf;
                // they go into resResult in that order.
                double cf_res = cf * 0.5 * water_density * Math.Pow(cv, 2) * k;
                double res = ct_v * 0.5 * water_density * Math.Pow(cv, 2) * k;
                //--
                double appendage_res = res * (margin / 100);
                // The appendage helpers take the speed in ft/s, and the trim-tab helper receives
                // fn_v as its trim.
                double rudders_fr_res = get_rudder_friction_res(cv);
                double struts_fr_res = get_strut_friction_res(cv);
                double shafts_fr_res = get_shaft_res_lift(cv)[0];
                double trim_tabs_res = get_trimtabs_res_lift(cv, fn_v)[0];
                double air_drag = get_air_drag(cv);
                // Totals, including the margin term computed just above as res times margin
                // percent.
                double appendage_res_totl = rudders_fr_res + struts_fr_res
                        + shafts_fr_res + trim_tabs_res;
                double total_res = res + appendage_res + rudders_fr_res
                        + struts_fr_res + shafts_fr_res + trim_tabs_res + air_drag;
                // Horizontal power in hp; for example, 2,000 lbf at 50 ft/s is about 181.8 hp, and
                // with opc 55 the shaft power is about 330.6 hp.
                double effPwr = total_res * cv / 550;
                double shaftpwr = effPwr / (opc / 100);
                //-----
                return new resistanceData(new resResult(cf_res, res, rudders_fr_res, struts_fr_res, shafts_fr_res,
                        trim_tabs_res, double.NaN, appendage_res_totl, air_drag,
                        appendage_res, total_res, fn_v, double.NaN, double.NaN, double.NaN,
                        double.NaN, double.NaN, effPwr, shaftpwr, comment), units, speed,
                        cv_speed, f_volume, csl_speed, drive_loss);
            }
            //-----
            return new resistanceData(new resResult(double.NaN, double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN, double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN, double.NaN, double.NaN,
                    double.NaN, double.NaN, double.NaN, double.NaN, comment), units, speed, cv_speed, f_volume,
                    csl_speed, drive_loss);
        }

        /// <summary>
        /// ½·ρair·V²·A·cd using the field cd of 0.7, not getResistance's local; for example, 50
        /// ft/s over 40 ft² gives about 83.2 lbf.
        /// </summary>
        private double get_air_drag(double velocity)
        {
            var airDensity = 0.0023769; // units for a certain temperature i suppose. As this is not a time sensitive simulation.
            double air = 0.5 * airDensity * Math.Pow(velocity, 2) * cross_area * cd;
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
            var arrResLift = new double[2];
            return arrResLift;
        }

        private double[] get_trimtabs_res_lift(double velocity, double trim)
        {
            var arrTrimTabRes = new double[6];
            return arrTrimTabRes;
        }
    }
}
