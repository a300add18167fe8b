/*
 * Names hotels as fixed strings and numbers hotels and app pages with enums.
 */
namespace LANNETRA.Common.Helpers
{
    public static class NombreHotel
    {
        public static string Nord
        {
            get
            {
                return "Nord";
            }
        }
        public static string Ovest
        {
            get
            {
                return "Ovest";
            }
        }
        public static string Stadio
        {
            get
            {
                return "Stadio";
            }
        }
        public static string Cons
        {
            get
            {
                return "Cons";
            }
        }
    }
    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no hotel; there is no Cons member,
    /// unlike NombreHotel.
    /// </summary>
    public enum PosibleHotel
    {
        Nord = 1,
        Ovest = 2,
        Stadio = 3
    }
    /// <summary>
    /// Values start at 1, so 0 is never a named page.
    /// </summary>
    public enum PosiblePage
    {
        FacturadoPage = 1,
        DatoTecnicoPage = 2,
        DisponibilidadPage = 3,
        OnlinePage = 4,
        OcupacionPage = 5,
        ComparacionPage=6,
    }
}
