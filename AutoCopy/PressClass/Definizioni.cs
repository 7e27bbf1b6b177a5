/*
 * Converts the Unit enumeration into the short symbol shown next to a measured value. A single
 * stateless switch does all the work, so it can be called from anywhere in any order.
 */
namespace PressClass
{
    /// <summary>
    /// Static holder only: there is nothing to construct or initialise before calling it.
    /// </summary>
    public static class Definizioni
    {
        /// <summary>
        /// Each member maps to one fixed symbol. Members that differ only by letter case, such as
        /// un_oz and un_Oz, get distinct strings, so callers that compare labels must keep case.
        /// </summary>
        public static string UnitToString(Unit unit)
        {
            switch (unit)
            {
                case Unit.un_N:
                    return "N";
                case Unit.un_daN:
                    return "daN";
                case Unit.un_kN:
                    return "kN";
                case Unit.un_lb:
                    return "lb";
                case Unit.un_oz:
                    return "oz";
                case Unit.un_gf:
                    return "gf";
                case Unit.un_kgf:
                    return "kgf";
                case Unit.un_m:
                    return "m";
                case Unit.un_mm:
                    return "mm";
                case Unit.un_microm:
                    return "µm";
                case Unit.un_in:
                    return "in";
                case Unit.un_gradiC:
                    return "°C";
                case Unit.un_gradiK:
                    return "°K";
                case Unit.un_Bar:
                    return "Bar";
                case Unit.un_sec:
                    return "sec";
                case Unit.un_W:
                    return "W";
                case Unit.un_V:
                    return "V";
                case Unit.un_mV:
                    return "mV";
                case Unit.un_A:
                    return "A";
                case Unit.un_microA:
                    return "µA";
                case Unit.un_mA:
                    return "mA";
                case Unit.un_ohm:
                    return "ohm";
                // Kept apart from un_oz above: both are valid members and each returns its own
                // spelling.
                case Unit.un_Oz:
                    return "Oz";
                case Unit.un_g:
                    return "g";
                case Unit.un_kg:
                    return "kg";
                case Unit.un_t:
                    return "t";
                case Unit.un_Yd:
                    return "Yd";
                case Unit.un_ft:
                    return "ft";
                case Unit.un_l:
                    return "l";
                case Unit.un_gal:
                    return "gal";
                case Unit.un_mm_s:
                    return "mm/s";
                case Unit.un_m_s:
                    return "m/s";
                case Unit.un_mph:
                    return "mph";
                case Unit.un_mm_sq:
                    return "mm/s²";
                case Unit.un_Nm:
                    return "Nm";
                case Unit.un_Nmm:
                    return "Nmm";
                case Unit.un_Pa:
                    return "Pa";
                case Unit.un_CV:
                    return "CV";
                case Unit.un_gradi:
                    return "°";
                case Unit.un_rad:
                    return "rad";
                case Unit.un_Cd:
                    return "Cd";
                // Any value without a case, including an integer cast to Unit outside the listed
                // members, yields an empty string rather than an exception, so the result can be
                // concatenated unchecked.
                default:
                    return "";
            }
        }
    }
}
