/*
 * Stores one recorded curve: the station and phase it belongs to, its time value, axis units and
 * display decimals. It also holds the sampled points and the peak, contact and checkpoint results.
 * The identifying fields are fixed at construction, while the lists and results are public and are
 * filled in afterwards.
 */
using System.Collections.Generic;

namespace PressClass
{
    public class Curve
    {
        public int Phase { get; private set; }
        public int Station { get; private set; }
        public float Microseconds { get; private set; }
        public Unit UnitX { get; private set; }
        public Unit UnitY { get; private set; }
        public int DecimalsX { get; private set; }
        public int DecimalsY { get; private set; }

        public List<Point> Points = new List<Point>();

        public float PeakValueX { get; set; }
        public float PeakValueY { get; set; }
        public float ContactPosition { get; set; }
        public List<CheckPointMeasure> CheckPointValue = new List<CheckPointMeasure>();
        /// <summary>
        /// Station and phase arrive as short and are widened to int, so the stored ids always fit
        /// the short range.
        /// </summary>
        public Curve(short station, short phase, float microseconds, Unit unitX, int decimalsX, Unit unitY, int decimalsY) {
            this.Station = station;
            this.Phase = phase;
            this.Microseconds = microseconds;
            this.UnitX = unitX;
            this.DecimalsX = decimalsX;
            this.UnitY = unitY;
            this.DecimalsY = decimalsY;
        }
    }
}
