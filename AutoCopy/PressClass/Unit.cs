/*
 * Declares the unit enum that the part model uses for curve axes and phase settings. Conversions
 * match its members by name, and un_oz and un_Oz are separate members that differ only by case.
 */
namespace PressClass
{
    #region PressClass
    public enum Unit
    {
        un_none,
        un_N,
        un_daN,
        un_kN,
        un_lb,
        un_oz,
        un_gf,//gramforza
        un_kgf,//chilogrammoforza
        un_m,
        un_mm,
        un_microm,
        un_in,
        un_gradiC,
        un_gradiK,
        un_Bar,
        un_sec,
        un_W,
        un_V,
        un_mV,
        un_A,
        un_microA,
        un_mA,
        un_ohm,
        un_Oz,//onxia
        un_g,//grammi di massa
        un_kg,
        un_t,
        un_Yd,
        un_ft,
        un_l,
        un_gal,
        un_mm_s,
        un_m_s,
        un_mph,
        un_mm_sq,
        un_Nm,
        un_Nmm,
        un_Pa,
        un_CV,
        un_gradi,
        un_rad,
        un_Cd
    };
    #endregion
}
