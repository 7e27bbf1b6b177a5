/*
 * STAND-IN for the instrument maker's .prv reader (CallaNo.PressRightFile), which no package
 * registry serves. It reads the stand-in .prv format described in README.md: one JSON document
 * with the header, the job of each station and the curves. Only the members that the program
 * calls are here.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PressDataModel;

namespace CallaNo
{
    public class PressRightFile
    {
        public PressRightFileInfo FileInfo { get; set; }
        /// <summary>The job of each station, station 1 first.</summary>
        public List<PressRightJob> Stations { get; set; } = new List<PressRightJob>();
        public List<PressRightCurveSingleChanel> Curves { get; set; }
        /// <summary>True when the file holds one phase of a piece that spans several files.</summary>
        public bool SinglePhase { get; set; }

        public PressRightJob Job => Stations.Count > 0 ? Stations[0] : null;
        public int StationCount => Stations.Count;

        public PressRightJob JobOfMachine(int station) => station < Stations.Count ? Stations[station] : null;

        /// <summary>Throws when the file is missing or is not stand-in .prv data.</summary>
        public void CaricaSingoloFile(string fileName)
        {
            JsonConvert.PopulateObject(File.ReadAllText(fileName), this);
        }
    }
}
