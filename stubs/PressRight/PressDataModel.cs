/*
 * STAND-IN for the data model of the instrument maker's .prv reader library: the header, jobs,
 * phases, checkpoints and curves that CallaNo.PressRightFile fills from the stand-in .prv format.
 */
using System;
using System.Collections.Generic;

namespace PressDataModel.Fundamental
{
    public enum Unit { none, N, daN, kN, lb, m, mm, micron, inches, gradC, Bar, sec, watt, volt, mV, ampere, microA, mA, ohm, Oz, kg, t, Yd, ft, l, gal, m_s, Pascal, hp, deg, rad }
}

namespace PressDataModel
{
    using PressDataModel.Fundamental;

    public class PressRightFileInfo
    {
        public string DeviceName { get; set; }
        public DateTime FileDate { get; set; }
        public ScaleInfo scaleInfo { get; set; }
    }

    /// <summary>Axis units and decimals, and the factors that turn raw band values into units.</summary>
    public class ScaleInfo
    {
        public Unit UnitPosition { get; set; }
        public Unit umForza { get; set; }
        public int DecimaliQuota { get; set; }
        public int DecimaliForza { get; set; }
        public double ScalePosition { get; set; } = 1;
        public double ScaleForce { get; set; } = 1;
    }

    public class PressRightJob
    {
        public string JobName { get; set; }
        public string DeviceName { get; set; }
        public List<PressRightPhase> PhaseList { get; set; } = new List<PressRightPhase>();
    }

    public class PressRightPoint
    {
        public double x { get; set; }
        public double y { get; set; }
    }

    /// <summary>Raw named values of a phase, such as the band point counts PuntiInf and PuntiSup.</summary>
    public class PhaseParameters : Dictionary<string, double>
    {
        public byte GetUInt8(string name) => Convert.ToByte(this[name]);
    }

    public class CheckPointData
    {
        public enum CheckPointType { NotUsed, SpeedCheck, MinMax, Inclination, VerticalCheck, HorizontalCheck, LocalStop, VerticalCapture }

        public CheckPointType Type { get; set; }
        public double ValA { get; set; }
        public double ValB { get; set; }
        public double ValC { get; set; }
        public double ValD { get; set; }
    }

    public class PressRightPhase
    {
        public string PhaseName { get; set; }
        public bool Enabled { get; set; }
        public int NumberOfRepeats { get; set; }
        public double PeakForceMin { get; set; }
        public double PeakForceMax { get; set; }
        public double StopForce { get; set; }
        public double ContactTriggerForce { get; set; }
        public double ForceFeedbackGain { get; set; }
        public double AuxiliaryLimitMin { get; set; }
        public double AuxiliaryLimitMax { get; set; }
        public double ReachedPositionLimitMin { get; set; }
        public double ReachedPositionLimitMax { get; set; }
        public double StopPosition { get; set; }
        public double ApproachPosition { get; set; }
        public double RestPosition { get; set; }
        public double EndMaskPosition { get; set; }
        public double PreStopPosition { get; set; }
        public double AuxiliaryStopValue { get; set; }
        public double Test1Position { get; set; }
        public double StartDelay { get; set; }
        public double ContactPositionLimitMin { get; set; }
        public double ContactPositionLimitMax { get; set; }
        public double ApproachSpeed { get; set; }
        public double ContactSpeed { get; set; }
        public double WorkingSpeed { get; set; }
        public double PreStopSpeed { get; set; }
        public double ReturnSpeed { get; set; }
        public double SpeedLimitMin { get; set; }
        public double SpeedLimitMax { get; set; }
        public double StopDelay { get; set; }
        public double ToolWeight { get; set; }
        public double InitialDAC1Value { get; set; }
        public double FinalDAC1Value { get; set; }
        public double SetPoint1 { get; set; }
        public double YAxisMax { get; set; }
        public double XAxisMin { get; set; }
        public double XAxisMax { get; set; }

        public List<CheckPointData> CheckPoints { get; set; } = new List<CheckPointData>();
        public PhaseParameters Parameters { get; set; } = new PhaseParameters();
        /// <summary>Raw band points, lower and upper, before the scale factors.</summary>
        public List<PressRightPoint> BandInf { get; set; } = new List<PressRightPoint>();
        public List<PressRightPoint> BandSup { get; set; } = new List<PressRightPoint>();

        public int CheckPointCount => CheckPoints.Count;
        public CheckPointData GetCheckPoint(int index) => CheckPoints[index];
        public double GetBandInfX(int index) => BandInf[index].x;
        public double GetBandInfY(int index) => BandInf[index].y;
        public double GetBandSupX(int index) => BandSup[index].x;
        public double GetBandSupY(int index) => BandSup[index].y;
    }

    /// <summary>The values the instrument records once for all the channels of a cycle.</summary>
    public class PressRightCurve
    {
        public string DeviceName { get; set; }
        public string PartNumber { get; set; }
        public string OrderName { get; set; }
        public string UserName { get; set; }
        public int Repetition { get; set; }
        /// <summary>Sampling rate in Hz.</summary>
        public int Frequenza { get; set; }
        public double ReachedPosition { get; set; }
        public double ContactPosition { get; set; }
        public double ReachedForceChanel1 { get; set; }
        public double ReachedForceChanel2 { get; set; }
        public double ReachedForceChanel3 { get; set; }
        public double ReachedForceChanel4 { get; set; }
        public double ReachedForceChanel5 { get; set; }
        public double ReachedForceChanel6 { get; set; }
        public int RejectFlagsChanel1 { get; set; }
        public int RejectFlagsChanel2 { get; set; }
        public int RejectFlagsChanel3 { get; set; }
        public int RejectFlagsChanel4 { get; set; }
        public int RejectFlagsChanel5 { get; set; }
        public int RejectFlagsChanel6 { get; set; }
        public int RejectFlagsH { get; set; }
        public int RejectFlagsU { get; set; }
        /// <summary>Measured checkpoint values, by checkpoint position.</summary>
        public List<double> Value1 { get; set; } = new List<double>();
        public List<double> Value2 { get; set; } = new List<double>();

        public double Value1CheckPoint(int index) => Value1[index];
        public double Value2CheckPoint(int index) => Value2[index];
    }

    /// <summary>One channel of a cycle: its phase, the shared values and its sampled points.</summary>
    public class PressRightCurveSingleChanel
    {
        public int ChannelNumber { get; set; }
        public int PhaseNumber { get; set; }
        public PressRightCurve MultiChannel { get; set; }
        public List<PressRightPoint> Points { get; set; } = new List<PressRightPoint>();

        public int Size => Points.Count;
        public PressRightPoint GetPoint(int index) => Points[index];
    }
}
