/*
 * Holds a hull's settings as public, mutable fields: numeric dimensions and ratios, propeller and
 * rudder measurements, boolean feature switches, a units label and paired minimum and maximum
 * limits. The class has no behaviour of its own. A caller builds an instance with the empty
 * constructor, then reads and writes the fields directly. Any code holding the same instance sees
 * each change.
 */
using System;
using Grasshopper.Kernel;
using Rhino;
using Rhino.Geometry;

namespace DradeRio
{
    public class hullParameters
    {
        // Numeric parameters
        public double loa;
        /// <summary>
        /// Fields without an initializer start at 0.0, so each value stays zero until a caller
        /// assigns it.
        /// </summary>
        public double forefootx;
        public double bmax;
        public double bmax_pos;
        public double lc;
        public double hc;
        public double hk;
        public double ht;
        public double bt;
        public double ar;
        public double ak;
        public double beta;
        public double bx;
        public double bxpos;
        public double bc;
        public double chine_flat;
        public double chine_angle;
        public double bowFullness;
        public double chineFullness;
        public double sideChineHeight;
        public double sideChineWidth;
        public double sideCurvature_y;
        public double sideCurvature_z;
        public double stepPos;
        public double stepAngle;
        public double stepDepth;
        public double tunnelDiameter;
        public double tunnelLongPos;
        public double tunnerlVerticalPos;

        public double shaftAngle;
        public double discDiameter;
        public double discLongPos;
        public double discDistFromCl;
        public double shaftDiameter;
        public double hubZ;
        public double discThickness;

        public double rudderBladeChord;
        public double rudderBladeSpan;
        public double rudderBalance;
        public double rudderRake;
        public double rudderRadius;
        public double rudderDistFromTransom;
        public double rudderDistFromCL;
        public double rudderThickness;
        public double rudderShaftLength;
        public double rudderShaftDiameter;

        // Boolean options
        public bool stemIsStraight;
        /// <summary>
        /// These flags have no initializer, so each starts false and every optional feature is off
        /// by default.
        /// </summary>
        public bool sideIsCurved;
        public bool sideHasChine;
        public bool sideHasStep;
        public bool hasBowThruster;
        public bool hasPropellers;
        public bool hasRudders;
        public bool chinever2;
        public bool forefoot2;


        /// <summary>
        /// The only field with a non-numeric default. Nothing in this class converts any value
        /// according to it.
        /// </summary>
        public string units = "Metric";

        // Min/max limits
        public double minForefoot = 0.6, maxForefoot = 1;
        /// <summary>
        /// Each limit pair is a plain initialized field, and nothing in this class clamps the
        /// parameters above to it. In every pair the minimum is below the maximum, for example -5
        /// to 5 here.
        /// </summary>
        public double minRocker = -5, maxRocker = 5;
        public double minStemAngle = 35, maxStemAngle = 90;
        public double minLc = 0.8, maxLc = 1.0;
        public double minHc = 0.3, maxHc = 0.9;
        public double minBc = 0.8, maxBc = 1;
        public double minChineFlat = 0.04, maxChineFlat = 0.05;
        public double minChineAngle = -5, maxChineAngle = 5;
        public double minChineFullness = 0.5, maxChineFullness = 0.9;
        public double minXLocation = 0.3, maxXLocation = 0.6;
        public double minBx = 10.0, maxBx = 35.0;
        public double minBeta = 10.0, maxBeta = 35;
        public double minBt = 0.8, maxBt = 1.0;
        public double minMaxBeamPos = 0.5, maxMaxBeamPos = 0.85;
        public double minHt = 0.5, maxHt = 1;
        public double minBowFullness = 0.5, maxBowFullness = 0.8;
        /// <summary>
        /// With no initializer this minimum is 0.0, giving a range of 0 to 0.05. The same holds for
        /// the side chine depth minimum and both thruster minima, whose maxima are 100.
        /// </summary>
        public double minSideCurvatureY;
        public double maxSideCurvatureY = 0.05;
        public double minSideCurvatureZ = -0.2;
        public double maxSideCurvatureZ = 0.2;
        public double minSideChineDepth;
        public double maxSideCHineDepth = 100;
        public double minThrusterLongPos;
        public double maxThrusterLongPos = 100;
        public double minThrusterVertPos;
        public double maxThrusterVertPos = 100;
        /// <summary>
        /// Empty constructor, so the field initializers are the only defaults.
        /// </summary>
        public hullParameters()
        {
        }
    }
}
