/*
 * Groups a job's phases under an id. Phase scans the list and returns the first phase with the
 * given id, or null. Exist reports whether that same search found one.
 */
using System.Collections.Generic;

namespace PressClass
{
    public class Job
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public string InstrumentName { get; set; }
        public Phase Phase(int id) {
            foreach (Phase item in Phases) {
                if (item.Id == id) {
                    return item;
                }

            }

            return null;
        }

        public List<Phase> Phases = new List<Phase>();

        public bool Exist (int id) {
            return Phase(id) != null;
        }
    }
}
