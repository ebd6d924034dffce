using System;

using Rhino;
using Rhino.Geometry;

namespace DradeRio
{
    /// <summary>
    /// Estimates significant vertical acceleration, heave and pitch from empirical fits in SI
    /// units.
    /// </summary>
    public class Motions
    {
        public double vertacc;
        public double pitch;
        public double heave;

        public Motions(double speed, double volume, double sigwaveheight, double bc, double bx, double lcg)
        {



            //Speeds between 0 and 50 knosth
            //Hwaves between 0 and 10 meters.

            double speedms = speed * 0.514444;

            //Therefore, depending on the wave encounter frequency, the vessel will experience either heaving, pitching, or a combination of both. The theory gives the values of the encounter frequencies, significant (average of the highest third) vertical accelera- tions, heave amplitudes, and nitch amplitudes for a given sea- state and vessel speed.
            //Molland_ChK_071_MCKO

            //Volume coefficient (Taylor) --> Cv
            double cv = volume / (9.81 * Math.Pow(bc, 3));

            //Froude length --> FL
            double fl = speedms / Math.Sqrt(9.81 * bc);

            //Significant Vertical Acceleration (SVA) [m/s2]
            vertacc = 8.7 * fl * (sigwaveheight / bc) / (Math.Sqrt(bx) * lcg / bc - sigwaveheight / bc);

            //Heave Amplitude [m]
            heave = bc * 1.03 / (lcg / bc / (sigwaveheight / bc) - cv);

            //Pitch Amplitude [deg]
            pitch = (66.9 - 5.1 * fl) / (1.05 / cv + Math.Pow(lcg, 2) / Math.Pow(bc, 2) / (sigwaveheight / bc));
        }
    }
}
