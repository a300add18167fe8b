/*
 * Bundles several lists of local models into one object, one property per model type, each
 * property named after its element type. No property is initialized here, so each one stays null
 * until assigned.
 */
using LANNETRA.Common.Models.Local;
using System.Collections.Generic;

namespace LANNETRA.Common.Models
{
    /// <summary>
    /// Tutte le pagine con lavoro locale
    /// </summary>
    public class LANNETRAAllData
    {

        public List<CompAnnoPrecLocalModel> CompAnnoPrecLocalModel { get; set; }
        public List<DayFattLocalModel> DayFattLocalModel { get; set; }
        public List<DayTecnicoLocalModel> DayTecnicoLocalModel { get; set; }
        public List<PercOccLocalModel> PercOccLocalModel { get; set; }
        public List<DisponibilitaLocalModel> DisponibilitaLocalModel { get; set; }
        public List<OnlineHotelLocalModel> OnlineHotelLocalModel { get; set; }
        public List<OnlineHotelTotalLocalModel> OnlineHotelTotalLocalModel { get; set; }
        /// <summary>
        /// OnlineHotelPageModel holds its own lists of OnlineHotelLocalModel and
        /// OnlineHotelTotalLocalModel, the same element types as the two lists above. Nothing in
        /// this class keeps the two copies in step.
        /// </summary>
        public OnlineHotelPageModel OnlineHotelPageModel { get; set; }
        public List<PercOccPlusLocalModel> PercOccPlusLocalModel { get; set; }
    }
}
