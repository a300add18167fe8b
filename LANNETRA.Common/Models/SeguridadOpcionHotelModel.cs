/*
 * Records whether user SOH_USUARIO has access to option SOH_OPCION at hotel SOH_HOTEL.
 */
namespace LANNETRA.Common.Models
{
    public class SeguridadOpcionHotelModel
    {
        public string SOH_USUARIO { get; set; }
        public int SOH_OPCION { get; set; }
        public int SOH_HOTEL { get; set; }
        public bool SOH_ACCESO { get; set; }
    }
}
