/*
 * Plain data classes for a measurement record: a Root holds curves of X/Y points and jobs, each
 * job has phases, and each phase has parameters, check points and a band. They hold no logic, and
 * none of the lists is created by default, so each stays null until assigned.
 */
using System;
using System.Collections.Generic;

namespace VelraTia
{
    public class Band
    {
        /// <summary>
        /// The element type of the band limits is not fixed here. Items stay untyped objects.
        /// </summary>
        public List<object> Lower { get; set; }
        public List<object> Upper { get; set; }
    }

    public class CheckPointList
    {
        public List<double> Parameters { get; set; }
        public int Options { get; set; }
        public int Type { get; set; }
    }

    public class Curve
    {
        /// <summary>
        /// The points are in the order the list holds them. UnitX, UnitY, DecimalsX and DecimalsY
        /// are stored as plain integers beside them.
        /// </summary>
        public List<Point> Points { get; set; }
        public int Phase { get; set; }
        public int Station { get; set; }
        public double Microseconds { get; set; }
        public int UnitX { get; set; }
        public int UnitY { get; set; }
        public int DecimalsX { get; set; }
        public int DecimalsY { get; set; }
    }

    public class Job
    {
        public List<Phase> Phases { get; set; }
        public string Name { get; set; }
        public int Id { get; set; }
        public string InstrumentName { get; set; }
    }

    public class Phase
    {
        public List<double> Parameter { get; set; }
        public List<CheckPointList> CheckPointList { get; set; }
        public bool Enabled { get; set; }
        public Band Band { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public int UnitPosition { get; set; }
        public int UnitForce { get; set; }
    }

    public class Point
    {
        public double X { get; set; }
        public double Y { get; set; }
    }

    public class Root
    {
        public List<Curve> Curves { get; set; }
        public List<Job> Jobs { get; set; }
        public string Name { get; set; }
        public string FileName { get; set; }
        public int Key { get; set; }
        public bool DataValid { get; set; }
        public string InstrumentName { get; set; }
        public string SerialNumber { get; set; }
        public string OrderCode { get; set; }
        public string UserCode { get; set; }
        public DateTime Data { get; set; }
    }

}
