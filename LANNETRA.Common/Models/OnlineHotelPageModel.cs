/*
 * Pairs two lists for one page: per-hotel local rows and total local rows.
 */
using System.Collections.Generic;
using LANNETRA.Common.Models.Local;

namespace LANNETRA.Common.Models
{
    /// <summary>
    /// Classe contenitore delle altre classi
    /// </summary>
    public class OnlineHotelPageModel
    {
        /// <summary>
        /// Despite its name, this property holds OnlineHotelLocalModel items, not the
        /// OnlineHotelModel class.
        /// </summary>
        public List<OnlineHotelLocalModel> OnlineHotelModel { get; set; }
        public List<OnlineHotelTotalLocalModel> OnlineHotelTotaleModel { get; set; }
    }
}
