/*
 * Holds one hotel-and-date row of totals in three regions: MISTO, HOTELS and ALLOTMENT. Each
 * region has a nullable room total and a nullable double percentage, and MISTO also carries two
 * extra counts.
 */
using System;

namespace LANNETRA.Common.Models
{
    public class OnlineHotelTotalModel
    {
        public string NomeHotel { get; set; }
        public DateTime Data { get; set; }
        #region MISTO
        public int? CamOcc_M { get; set; }
        public int? CamPass_M { get; set; }
        /// <summary>
        /// In MISTO, the total and the percentage use the MO suffix, while the two counts above use
        /// M.
        /// </summary>
        public int? CamTot_MO { get; set; }
        public double? OccPerc_MO { get; set; }
        #endregion
        #region HOTELS
        public int? CamTot_HO { get; set; }
        public double? OccPerc_HO { get; set; }
        #endregion
        #region ALLOTMENT
        public int? CamTot_AL { get; set; }
        public double? OccPerc_AL { get; set; }
        #endregion
    }
}
