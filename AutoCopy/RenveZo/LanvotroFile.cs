/*
 * Reads one recorded pressing file through the library's PressRightFile loader and copies it into
 * the inherited part record. The constructor loads the file and passes it to Populate. Populate
 * fills the header fields, then builds jobs and phases before curves, because each curve's
 * checkpoint count is taken from the first job's phases. Last, it ORs each curve's reject flags
 * into one result. Nearly every source read goes through TryGet, so a missing object or a throwing
 * getter gives a default value; an exception outside TryGet reaches the constructor, which then
 * marks the data invalid.
 */
using System;
using System.IO;
using PressClass;
using PressDataModel;

namespace RenveZo;

/// <summary>
/// Part record built from one file. The extra properties are set only while loading, so they keep
/// their defaults when loading fails or when the file holds neither a job nor curves.
/// </summary>
public sealed class LanvotroFile : Piece
{
    public string[] PhaseNames { get; private set; } = Array.Empty<string>();
    /// <summary>
    /// Becomes true when any enabled phase of any job has a repeat count above zero, and is never
    /// reset.
    /// </summary>
    public bool JobWithRepetitions { get; private set; }
    /// <summary>
    /// Copied from the source's SinglePhase flag. The three properties below are filled only when
    /// it is true and at least one curve exists.
    /// </summary>
    public bool PieceMultiFile { get; private set; }
    public int PhaseNumberOfFile { get; private set; }
    public int RepetitionNumberOfFile { get; private set; }
    public bool PhaseOfFileHasRepetitions { get; private set; }

    public LanvotroFile(string fileName)
    {
        FileName = fileName;
        Name = Path.GetFileNameWithoutExtension(fileName);

        // Any exception from loading, or from the unguarded reads in Populate, lands in the catch.
        // Fields set before the failure keep their values while DataValid turns false.
        try
        {
            var source = new CallaNo.PressRightFile();
            source.CaricaSingoloFile(fileName);
            Populate(source);
        }
        catch
        {
            DataValid = false;
        }
    }

    private void Populate(CallaNo.PressRightFile source)
    {
        // The file counts as usable if it has a job or at least one curve. Otherwise nothing else
        // is filled and the result fields keep their inherited values.
        DataValid = source.Job != null || (source.Curves != null && source.Curves.Count > 0);
        if (!DataValid) return;

        // The device name falls back from the file header to the job and then to the first curve.
        // Blank or whitespace names are skipped, and an empty string results if all three are
        // empty. Jobs use this value as their own fallback, so it must be set before AddJobs runs.
        var fileInfoDeviceName = TryGet(() => source.FileInfo.DeviceName, "");
        InstrumentName = FirstNotEmpty(
            fileInfoDeviceName,
            TryGet(() => source.Job.DeviceName, ""),
            TryGet(() => source.Curves[0].MultiChannel.DeviceName, ""));

        // The fallback argument is evaluated before TryGet runs. The file's last write time is
        // therefore always read, but it is used only when the header date is missing or throws.
        Data = TryGet(() => source.FileInfo.FileDate, File.GetLastWriteTime(FileName));
        // With no curves, firstCurve is null. The three reads below then throw inside TryGet and
        // yield empty strings.
        var firstCurve = source.Curves != null && source.Curves.Count > 0 ? source.Curves[0].MultiChannel : null;
        SerialNumber = TryGet(() => firstCurve.PartNumber, "");
        OrderCode = TryGet(() => firstCurve.OrderName, "");
        UserCode = TryGet(() => firstCurve.UserName, "");

        // Order matters here: AddCurves looks up each curve's phase in Jobs[0] to know how many
        // checkpoint values to read.
        AddJobs(source);
        AddCurves(source);

        PieceMultiFile = source.SinglePhase;
        if (PieceMultiFile && source.Curves != null && source.Curves.Count > 0)
        {
            PhaseNumberOfFile = source.Curves[0].PhaseNumber;
            RepetitionNumberOfFile = TryGet(() => source.Curves[0].MultiChannel.Repetition, 0);
            // True only when the phase number is a valid 1-based index into the job's phase list
            // and that phase's repeat count is above zero. For example, phase 2 of a 3-phase job
            // with 4 repeats gives true, and phase 0 gives false.
            PhaseOfFileHasRepetitions = PhaseNumberOfFile > 0
                && PhaseNumberOfFile <= source.Job.PhaseList.Count
                && TryGet(() => source.Job.PhaseList[PhaseNumberOfFile - 1].NumberOfRepeats, 0) > 0;
        }

        // The result starts as a pass, so with no curves it stays OK with code 0.
        ResultOK = true;
        ResultCode = 0;
        if (source.Curves == null)
        {
            return;
        }

        // Each curve's reject bits are ORed together, so ResultCode holds every flag raised on any
        // channel, and one nonzero curve code fails the whole part.
        foreach (var curve in source.Curves)
        {
            var rejectCode = RejectCode(curve);
            ResultCode |= rejectCode;
            if (rejectCode != 0)
            {
                ResultOK = false;
            }
        }
    }

    /// <summary>
    /// Builds one job per station, with ids starting at 1, and converts and appends each phase in
    /// source order.
    /// </summary>
    private void AddJobs(CallaNo.PressRightFile source)
    {
        // At least one job is built even when the station count is zero or negative.
        var jobCount = Math.Max(1, source.StationCount);
        for (var m = 0; m < jobCount; ++m)
        {
            var sourceJob = source.JobOfMachine(m);
            var job = new Job
            {
                Id = m + 1,
                Name = TryGet(() => sourceJob.JobName, ""),
                InstrumentName = FirstNotEmpty(TryGet(() => sourceJob.DeviceName, ""), InstrumentName)
            };

            // PhaseList is read outside TryGet, so a null job or a null list throws out to the
            // constructor and invalidates the data.
            for (var p = 0; p < sourceJob.PhaseList.Count; ++p)
            {
                var sourcePhase = sourceJob.PhaseList[p];
                var phase = ConvertPhase(source, sourcePhase, p + 1);
                job.Phases.Add(phase);
                if (phase.Enabled && TryGet(() => sourcePhase.NumberOfRepeats, 0) > 0)
                    JobWithRepetitions = true;
            }

            Jobs.Add(job);
        }

        // Phase names come from the first job only. A null name becomes an empty string, so the
        // array has one entry per phase.
        PhaseNames = Jobs.Count == 0
            ? Array.Empty<string>()
            : Jobs[0].Phases.ConvertAll(phase => phase.Name ?? "").ToArray();
    }

    /// <summary>
    /// Creates one curve per source curve. All curves share the axis units and decimal digits from
    /// the file's scale info, or no unit and 0 digits when that info is missing.
    /// </summary>
    private void AddCurves(CallaNo.PressRightFile source)
    {
        if (source.Curves == null) return;

        var scale = source.FileInfo?.scaleInfo;
        var xUnit = ConvertUnit(scale?.UnitPosition ?? PressDataModel.Fundamental.Unit.none);
        var yUnit = ConvertUnit(scale?.umForza ?? PressDataModel.Fundamental.Unit.none);
        var xDigits = scale?.DecimaliQuota ?? 0;
        var yDigits = scale?.DecimaliForza ?? 0;

        foreach (var singleSource in source.Curves)
        {
            var multi = singleSource.MultiChannel;
            var samplingRate = TryGet(() => multi.Frequenza, 0);
            // The sampling time is one million divided by the rate; for example, a rate of 2000
            // gives 500. A rate of zero or below gives 0 instead of dividing by zero.
            var samplingTime = samplingRate > 0 ? 1000000f / samplingRate : 0f;
            // Peak Y is the reached force of the channel this curve belongs to. Channels outside 1
            // to 6 give 0.
            var curve = new Curve(1, (short)singleSource.PhaseNumber, samplingTime, xUnit, xDigits, yUnit, yDigits)
            {
                PeakValueX = Convert.ToSingle(TryGet(() => multi.ReachedPosition, 0d)),
                PeakValueY = Convert.ToSingle(ReachedForce(multi, singleSource.ChannelNumber)),
                ContactPosition = Convert.ToSingle(TryGet(() => multi.ContactPosition, 0d))
            };

            // Checkpoint measures are read from the source slots of the same-numbered phase in
            // the first job, skipping the slots ConvertPhase skips, so they pair by position with
            // the CheckPointList that AddJobs built from that phase. With no matching phase, none
            // are added.
            var sourcePhase = TryGet(() => source.JobOfMachine(0).PhaseList[singleSource.PhaseNumber - 1], (PressRightPhase?)null);
            for (var enumType = 0; enumType < TryGet(() => sourcePhase.CheckPointCount, 0); ++enumType)
            {
                var data = TryGet(() => sourcePhase.GetCheckPoint(enumType), (CheckPointData?)null);
                if (data == null || data.Type == CheckPointData.CheckPointType.NotUsed) continue;
                curve.CheckPointValue.Add(new CheckPointMeasure
                {
                    Valore1 = Convert.ToSingle(TryGet(() => multi.Value1CheckPoint(enumType), 0d)),
                    Valore2 = Convert.ToSingle(TryGet(() => multi.Value2CheckPoint(enumType), 0d))
                });
            }

            // Points are copied in index order and narrowed to float.
            for (var index = 0; index < singleSource.Size; ++index)
            {
                var point = singleSource.GetPoint(index);
                curve.Points.Add(new Point
                {
                    X = Convert.ToSingle(point.x),
                    Y = Convert.ToSingle(point.y)
                });
            }

            Curves.Add(curve);
        }
    }

    /// <summary>
    /// Converts one source phase by storing each setting in its Parameter slot, then adds
    /// checkpoints and tolerance bands. The phase id is the 1-based position passed in.
    /// </summary>
    private static Phase ConvertPhase(CallaNo.PressRightFile file, PressRightPhase source, int phaseNumber)
    {
        var scale = file.FileInfo?.scaleInfo;
        var phase = new Phase
        {
            Id = phaseNumber,
            Name = TryGet(() => source.PhaseName, ""),
            Enabled = TryGet(() => source.Enabled, false),
            UnitPosition = ConvertUnit(scale?.UnitPosition ?? PressDataModel.Fundamental.Unit.none),
            UnitForce = ConvertUnit(scale?.umForza ?? PressDataModel.Fundamental.Unit.none),
            Band = new TolleranceBand()
        };

        // Each Set stores 0 when its getter throws, so a missing setting reads as zero instead of
        // failing the phase.
        Set(phase, Phase.IDparameter.paramForceMin, () => source.PeakForceMin);
        Set(phase, Phase.IDparameter.paramForceMax, () => source.PeakForceMax);
        Set(phase, Phase.IDparameter.paramForceStop, () => source.StopForce);
        Set(phase, Phase.IDparameter.paramForceContact, () => source.ContactTriggerForce);
        Set(phase, Phase.IDparameter.paramForceCylinder, () => source.ForceFeedbackGain);
        Set(phase, Phase.IDparameter.paramValueMin, () => source.AuxiliaryLimitMin);
        Set(phase, Phase.IDparameter.paramValueMax, () => source.AuxiliaryLimitMax);
        Set(phase, Phase.IDparameter.paramPositionMin, () => source.ReachedPositionLimitMin);
        Set(phase, Phase.IDparameter.paramPositionMax, () => source.ReachedPositionLimitMax);
        Set(phase, Phase.IDparameter.paramPositionStop, () => source.StopPosition);
        Set(phase, Phase.IDparameter.paramPositionApproach, () => source.ApproachPosition);
        Set(phase, Phase.IDparameter.paramPositionRest, () => source.RestPosition);
        Set(phase, Phase.IDparameter.paramPositionMask, () => source.EndMaskPosition);
        Set(phase, Phase.IDparameter.paramPositionPreStop, () => source.PreStopPosition);
        Set(phase, Phase.IDparameter.paramProbeStop, () => source.AuxiliaryStopValue);
        Set(phase, Phase.IDparameter.paramProbeMin, () => source.AuxiliaryLimitMin);
        Set(phase, Phase.IDparameter.paramProbeMax, () => source.AuxiliaryLimitMax);
        Set(phase, Phase.IDparameter.paramProbeTestPosit, () => source.Test1Position);
        Set(phase, Phase.IDparameter.paramStartDelay, () => source.StartDelay);
        Set(phase, Phase.IDparameter.paramContactMin, () => source.ContactPositionLimitMin);
        Set(phase, Phase.IDparameter.paramContactMax, () => source.ContactPositionLimitMax);
        Set(phase, Phase.IDparameter.paramSpeedApproach, () => source.ApproachSpeed);
        Set(phase, Phase.IDparameter.paramSpeedContact, () => source.ContactSpeed);
        Set(phase, Phase.IDparameter.paramSpeedWorking, () => source.WorkingSpeed);
        Set(phase, Phase.IDparameter.paramSpeedPreStop, () => source.PreStopSpeed);
        Set(phase, Phase.IDparameter.paramSpeedReturn, () => source.ReturnSpeed);
        Set(phase, Phase.IDparameter.paramSpeedMin, () => source.SpeedLimitMin);
        Set(phase, Phase.IDparameter.paramSpeedMax, () => source.SpeedLimitMax);
        Set(phase, Phase.IDparameter.paramStopDelay, () => source.StopDelay);
        Set(phase, Phase.IDparameter.paramToolWeight, () => source.ToolWeight);
        Set(phase, Phase.IDparameter.paramInitialPressure, () => source.InitialDAC1Value);
        Set(phase, Phase.IDparameter.paramFinalPressure, () => source.FinalDAC1Value);
        Set(phase, Phase.IDparameter.paramForceSetPoint, () => source.SetPoint1);
        Set(phase, Phase.IDparameter.paramPositionSetPoint, () => source.SetPoint1);
        Set(phase, Phase.IDparameter.paramGraphMaxYinstr, () => source.YAxisMax);
        Set(phase, Phase.IDparameter.paramGraphMinXinstr, () => source.XAxisMin);
        Set(phase, Phase.IDparameter.paramGraphMaxXinstr, () => source.XAxisMax);
        Set(phase, Phase.IDparameter.paramGraphMaxForce, () => source.YAxisMax);
        Set(phase, Phase.IDparameter.paramGraphMinPosit, () => source.XAxisMin);
        Set(phase, Phase.IDparameter.paramGraphMaxPosit, () => source.XAxisMax);

        // Unused and unreadable checkpoint slots are skipped, so list positions can be lower than
        // source slot indices. For example, if slots 0 and 2 are used, they become list entries 0
        // and 1.
        for (var i = 0; i < TryGet(() => source.CheckPointCount, 0); ++i)
        {
            var data = TryGet(() => source.GetCheckPoint(i), (CheckPointData?)null);
            if (data == null || data.Type == CheckPointData.CheckPointType.NotUsed) continue;
            phase.CheckPointList.Add(new CheckPoint
            {
                Type = ConvertCheckPointType(data.Type),
                Parameters =
                {
                    [0] = Convert.ToSingle(data.ValA),
                    [1] = Convert.ToSingle(data.ValB),
                    [2] = Convert.ToSingle(data.ValC),
                    [3] = Convert.ToSingle(data.ValD)
                }
            });
        }

        AddBands(source, phase, scale);
        return phase;
    }

    /// <summary>
    /// Copies the lower and upper band points, at most 15 per side, dividing raw values by the
    /// position and force scale factors. These factors default to 1 without scale info. For
    /// example, a raw X of 1250 with a position scale of 100 becomes 12.5.
    /// </summary>
    private static void AddBands(PressRightPhase source, Phase destination, ScaleInfo? scale)
    {
        // The point counts come from the phase's raw parameter block, and a missing entry gives
        // zero points.
        var lowerCount = TryGet(() => source.Parameters.GetUInt8("PuntiInf"), 0);
        var upperCount = TryGet(() => source.Parameters.GetUInt8("PuntiSup"), 0);
        var scalePosition = scale?.ScalePosition ?? 1.0;
        var scaleForce = scale?.ScaleForce ?? 1.0;

        for (var i = 0; i < Math.Min(lowerCount, 15); ++i)
        {
            destination.Band.Lower.Add(new TolleranceBand.Point
            {
                X = Convert.ToSingle(source.GetBandInfX(i) / scalePosition),
                Y = Convert.ToSingle(source.GetBandInfY(i) / scaleForce)
            });
        }

        for (var i = 0; i < Math.Min(upperCount, 15); ++i)
        {
            destination.Band.Upper.Add(new TolleranceBand.Point
            {
                X = Convert.ToSingle(source.GetBandSupX(i) / scalePosition),
                Y = Convert.ToSingle(source.GetBandSupY(i) / scaleForce)
            });
        }
    }

    /// <summary>
    /// The enum value is used directly as the index into the Parameter array.
    /// </summary>
    private static void Set(Phase phase, Phase.IDparameter parameter, Func<double> value)
        => phase.Parameter[(int)parameter] = Convert.ToSingle(TryGet(value, 0d));

    /// <summary>
    /// Packs the channel's own reject flags into the low bits, the H flags shifted left by 8 and
    /// the U flags by 16. For example, channel flags 0x05, H 0x01 and U 0x02 give 0x20105.
    /// Unreadable flags count as 0, and channels outside 1 to 6 contribute only the H and U parts.
    /// </summary>
    private static int RejectCode(PressRightCurveSingleChanel curve)
    {
        var multi = curve.MultiChannel;
        int code = curve.ChannelNumber switch
        {
            1 => TryGet(() => multi.RejectFlagsChanel1, 0),
            2 => TryGet(() => multi.RejectFlagsChanel2, 0),
            3 => TryGet(() => multi.RejectFlagsChanel3, 0),
            4 => TryGet(() => multi.RejectFlagsChanel4, 0),
            5 => TryGet(() => multi.RejectFlagsChanel5, 0),
            6 => TryGet(() => multi.RejectFlagsChanel6, 0),
            _ => 0
        };
        return code
            | TryGet(() => multi.RejectFlagsH, 0) << 8
            | TryGet(() => multi.RejectFlagsU, 0) << 16;
    }

    private static double ReachedForce(PressRightCurve source, int channel) => channel switch
    {
        1 => TryGet(() => source.ReachedForceChanel1, 0d),
        2 => TryGet(() => source.ReachedForceChanel2, 0d),
        3 => TryGet(() => source.ReachedForceChanel3, 0d),
        4 => TryGet(() => source.ReachedForceChanel4, 0d),
        5 => TryGet(() => source.ReachedForceChanel5, 0d),
        6 => TryGet(() => source.ReachedForceChanel6, 0d),
        _ => 0
    };

    /// <summary>
    /// Any type without a match, including NotUsed, maps to NotUsed.
    /// </summary>
    private static CheckPoint.EnumType ConvertCheckPointType(CheckPointData.CheckPointType type) => type switch
    {
        CheckPointData.CheckPointType.SpeedCheck => CheckPoint.EnumType.Speed,
        CheckPointData.CheckPointType.MinMax => CheckPoint.EnumType.Minmax,
        CheckPointData.CheckPointType.Inclination => CheckPoint.EnumType.Inclinazione,
        CheckPointData.CheckPointType.VerticalCheck => CheckPoint.EnumType.Vertical,
        CheckPointData.CheckPointType.HorizontalCheck => CheckPoint.EnumType.Horizzontal,
        CheckPointData.CheckPointType.LocalStop => CheckPoint.EnumType.LocalStop,
        CheckPointData.CheckPointType.VerticalCapture => CheckPoint.EnumType.VerticalCapture,
        _ => CheckPoint.EnumType.NotUsed
    };

    /// <summary>
    /// Units with no counterpart map to un_none. Pairing is by member name, not numeric value, so
    /// the two enums need not share an order.
    /// </summary>
    private static Unit ConvertUnit(PressDataModel.Fundamental.Unit unit) => unit switch
    {
        PressDataModel.Fundamental.Unit.N => Unit.un_N,
        PressDataModel.Fundamental.Unit.daN => Unit.un_daN,
        PressDataModel.Fundamental.Unit.kN => Unit.un_kN,
        PressDataModel.Fundamental.Unit.lb => Unit.un_lb,
        PressDataModel.Fundamental.Unit.m => Unit.un_m,
        PressDataModel.Fundamental.Unit.mm => Unit.un_mm,
        PressDataModel.Fundamental.Unit.micron => Unit.un_microm,
        PressDataModel.Fundamental.Unit.inches => Unit.un_in,
        PressDataModel.Fundamental.Unit.gradC => Unit.un_gradiC,
        PressDataModel.Fundamental.Unit.Bar => Unit.un_Bar,
        PressDataModel.Fundamental.Unit.sec => Unit.un_sec,
        PressDataModel.Fundamental.Unit.watt => Unit.un_W,
        PressDataModel.Fundamental.Unit.volt => Unit.un_V,
        PressDataModel.Fundamental.Unit.mV => Unit.un_mV,
        PressDataModel.Fundamental.Unit.ampere => Unit.un_A,
        PressDataModel.Fundamental.Unit.microA => Unit.un_microA,
        PressDataModel.Fundamental.Unit.mA => Unit.un_mA,
        PressDataModel.Fundamental.Unit.ohm => Unit.un_ohm,
        PressDataModel.Fundamental.Unit.Oz => Unit.un_Oz,
        PressDataModel.Fundamental.Unit.kg => Unit.un_kg,
        PressDataModel.Fundamental.Unit.t => Unit.un_t,
        PressDataModel.Fundamental.Unit.Yd => Unit.un_Yd,
        PressDataModel.Fundamental.Unit.ft => Unit.un_ft,
        PressDataModel.Fundamental.Unit.l => Unit.un_l,
        PressDataModel.Fundamental.Unit.gal => Unit.un_gal,
        PressDataModel.Fundamental.Unit.m_s => Unit.un_m_s,
        PressDataModel.Fundamental.Unit.Pascal => Unit.un_Pa,
        PressDataModel.Fundamental.Unit.hp => Unit.un_CV,
        PressDataModel.Fundamental.Unit.deg => Unit.un_gradi,
        PressDataModel.Fundamental.Unit.rad => Unit.un_rad,
        _ => Unit.un_none
    };

    /// <summary>
    /// Returns the first value that is neither null nor whitespace-only, or an empty string when
    /// none qualifies.
    /// </summary>
    private static string FirstNotEmpty(params string[] values)
    {
        foreach (var value in values)
        {
            if (!string.IsNullOrWhiteSpace(value)) return value;
        }
        return "";
    }

    /// <summary>
    /// Gives string reads an empty-string default fallback and forwards to the generic version.
    /// </summary>
    private static string TryGet(Func<string> getter, string fallback = "")
        => TryGet<string>(getter, fallback);

    /// <summary>
    /// Runs the getter and returns the fallback when it throws any exception or returns null, so a
    /// null anywhere in the getter's member chain also gives the fallback. For value types the null
    /// check never applies.
    /// </summary>
    private static T TryGet<T>(Func<T> getter, T fallback = default!)
    {
        try
        {
            var value = getter();
            return value is null ? fallback : value;
        }
        catch
        {
            return fallback;
        }
    }
}
