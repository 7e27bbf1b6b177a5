/*
 * Declares the small data types a phase is built from: plotted points, pairs of measured
 * checkpoint values, checkpoint definitions, upper and lower tolerance limits, and the Phase
 * itself with its table of numeric settings. Phase ties them together by holding a band, the
 * checkpoint list and the units for position and force.
 */
using System.Collections.Generic;

namespace PressClass
{
    public class Point
    {
        public float X { get; set; }
        public float Y { get; set; }
    }

    public class CheckPointMeasure
    {
        public float Valore1 { get; set; }
        public float Valore2 { get; set; }
    }

    public class CheckPoint
    {
        /// <summary>
        /// The values start at 0x10 and can be combined with bitwise OR. A checkpoint with neither
        /// bit set has Options equal to zero.
        /// </summary>
        [System.Flags]
        public enum EnumOptions
        {
            ReturnCurve = 0x10,
            SpecialWhenTouched = 0x20,
        }

        public enum EnumType
        {
            NotUsed = 0,
            Vertical,
            Horizzontal,
            Inclinazione,
            LocalStop,
            Minmax,
            Speed,
            VerticalCapture,
            HorizontalCapture
        }

        public EnumOptions Options;
        public EnumType Type;
        /// <summary>
        /// Always allocated with four slots whatever the Type, so readers can index 0 to 3 without
        /// a null check.
        /// </summary>
        public float[] Parameters = new float[4];
    }

    public class TolleranceBand
    {
        /// <summary>
        /// Shadows PressClass.Point inside this class, so Lower and Upper hold this nested type and
        /// the two types are not interchangeable.
        /// </summary>
        public class Point
        {
            public float X { get; set; }
            public float Y { get; set; }
        }

        public List<Point> Lower = new List<Point>();
        public List<Point> Upper = new List<Point>();
    }

    public class Phase
    {
        public enum IDparameter
        {
            paramForceMin,
            paramForceMax,
            paramForceStop,
            paramForceContact,
            paramForceCylinder,
            paramValueMin,
            paramValueMax,
            paramPkPkValueMin,
            paramPkPkValueMax,
            paramAverageValueMin,
            paramAverageValueMax,
            paramPositionMin,
            paramPositionMax,
            paramPositionStop,
            paramPositionApproach,
            paramPositionRest,
            paramPositionMask,
            paramPositionPreStop,
            paramProbeStop,
            paramProbeMin,
            paramProbeMax,
            paramProbeTestPosit,
            paramStartDelay,
            paramDuration,
            paramContactMin,
            paramContactMax,
            paramSpeedApproach,
            paramSpeedContact,
            paramSpeedWorking,
            paramSpeedPreStop,
            paramSpeedReturn,
            paramSpeedMin,
            paramSpeedMax,
            paramStopDelay,
            paramToolWeight,
            paramInitialPressure,
            paramFinalPressure,
            paramForceSetPoint,
            paramPositionSetPoint,
            paramGraphMaxYinstr,
            paramGraphMinXinstr,
            paramGraphMaxXinstr,
            paramGraphMaxForce,
            paramGraphMinPosit,
            paramGraphMaxPosit,
            paramGraphMinTime,
            paramGraphMaxTime,
            paramGraphMinValue,
            paramGraphMaxValue,
            paramGraphMaxSpeed,
        }

        public bool Enabled { get; set; }
        /// <summary>
        /// Sized from the number of IDparameter names, so each member cast to int indexes its own
        /// slot; for example, paramForceMax is slot 1. This relies on the members keeping their
        /// default consecutive values starting at zero.
        /// </summary>
        public float[] Parameter = new float[System.Enum.GetNames(typeof(IDparameter)).Length];
        /// <summary>
        /// Has no initializer, so it stays null until a caller assigns a band.
        /// </summary>
        public TolleranceBand Band { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public Unit UnitPosition { get; set; }
        public Unit UnitForce { get; set; }

        public List<CheckPoint> CheckPointList = new List<CheckPoint>();
    }
}
