/*
 * Holds one measured workpiece: its identity and result flags, the curves recorded for it and the
 * jobs those curves refer to. A curve points to a job through its Station value and to a phase
 * inside that job through its Phase value. The lookup methods follow that chain by scanning the
 * lists in order, so Curves and Jobs must be filled before the lookups are used.
 */
using System.Collections.Generic;

namespace PressClass {
    public class Piece {
        public string Name { get; protected set; }
        public string FileName { get; protected set; }
        public int Key { get; protected set; }
        public bool DataValid { get; protected set; }
        public bool ResultOK { get; protected set; }
        public int ResultCode { get; protected set; }
        public string InstrumentName { get; protected set; }
        public string SerialNumber { get; protected set; }
        public string OrderCode { get; protected set; }
        public string UserCode { get; protected set; }
        public System.DateTime Data { get; protected set; }
        public readonly List<Curve> Curves = new List<Curve>();
        public readonly List<Job> Jobs = new List<Job>();

        /// <summary>
        /// Returns the position of the first curve whose phase id matches, or -1 when none does.
        /// Station is not compared, so if two jobs reuse a phase id the earlier curve in the list
        /// is returned.
        /// </summary>
        public int IndiceCurvaDellaFase (int idFase) {
            for (int x = 0; x < Curves.Count; x++) {
                if (Curves[x].Phase == idFase) {
                    return x;
                }
            }
            return -1;
        }

        /// <summary>
        /// An index outside Curves throws. A station or phase with no match yields null through the
        /// null-conditional chain.
        /// </summary>
        public Phase FaseCurva (int curva) {
            return Job(Curves[curva].Station)?.Phase(Curves[curva].Phase);
        }

        public Job LavoroCurva (int curva) {
            // A negative station means the curve has no job, so null is returned without
            // searching.
            if (Curves[curva].Station >= 0)
                return Job(Curves[curva].Station);
            else
                return null;
        }

        public int IndiceFaseCurva (int curva) {
            return Curves[curva].Phase;
        }

        public int CurveCount () {
            return Curves.Count;
        }

        public int CurveSize (int curva) {
            return Curves[curva].Points.Count;
        }

        /// <summary>
        /// Linear scan that returns null when no job matches. With duplicate ids the earliest job
        /// in the list wins.
        /// </summary>
        public Job Job (int id) {
            foreach (Job item in Jobs) {
                if (item.Id == id) {
                    return item;
                }

            }

            return null;
        }
    }
}
