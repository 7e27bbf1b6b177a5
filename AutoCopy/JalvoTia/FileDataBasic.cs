/*
 * Loads a measurement file once and copies its basic details into read-only fields. DataValid is
 * true only when the file reports valid data with at least one job and one curve. Otherwise, or on
 * any exception, the other fields keep their defaults or whatever was set before the failure.
 */
using System;
using RenveZo;
using PressRightLib;
namespace JalvoTia
{
    public class FileDataBasic {
    
        public readonly string InstrumentName;
        public readonly string[] PhaseName;
        public readonly string PieceCode;
        public readonly bool JobWithRetpetitions;
        public readonly string JobName;
        public readonly DateTime DateFile;
        public readonly string OrderNumber;
        public readonly bool PieceMultiFile;
        public readonly bool DataValid;

        public readonly int PhaseNumberOfFile;
        public readonly int RepetitionNumberOfFile;
        public readonly bool PhaseOfFileHasRepetitions;


        public FileDataBasic(string fileName) {
            try
            {
                LanvotroFile F = new LanvotroFile(fileName);
                DataValid = F.DataValid && (F.Jobs.Count > 0) && (F.Curves.Count > 0);
                if (!DataValid) return;
                InstrumentName = F.InstrumentName;
                // Only the first job's name is kept, even when the file holds several jobs.
                JobName = F.Jobs[0].Name;
                JobWithRetpetitions = F.JobWithRepetitions;
                PhaseName = F.PhaseNames;

                PieceMultiFile = F.PieceMultiFile;

                PhaseNumberOfFile = F.PhaseNumberOfFile;
                RepetitionNumberOfFile = F.RepetitionNumberOfFile;
                PhaseOfFileHasRepetitions = F.PhaseOfFileHasRepetitions; 
                // A null serial becomes an empty string and double quotes become dashes, so a
                // serial A"12 becomes A-12.
                PieceCode = (F.SerialNumber ?? "").Replace("\"", "-");
                DateFile = F.Data;
                OrderNumber = F.OrderCode;
            }
            catch { DataValid = false; }
        }
    }
}
