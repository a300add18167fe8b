/*
 * Holds one hotel-and-date row of room counts split into regions, one per suffix: C, G, R, N, P, W
 * and HO. Every region has the same seven counts (Ferm, Pren, Arr, Rim, Walk, Occ and Tot), so a
 * region is read by swapping the suffix. Only the HO region adds a percentage.
 */
using System;

namespace LANNETRA.Common.Models
{
    public class OnlineHotelModel
    {
        public string NomeHotel { get; set; }
        /// <summary>
        /// Data is not nullable, so an unset row carries DateTime.MinValue while all its counts
        /// stay null.
        /// </summary>
        public DateTime Data { get; set; }
        #region CLASSICO
        /// <summary>
        /// Each count is a nullable int, so a category with no data stays null. Summing counts
        /// across regions with the lifted + operator gives null if any operand is null, for example
        /// 3 + null + 5 yields null rather than 8.
        /// </summary>
        public int? CamFerm_C { get; set; }
        public int? CamPren_C { get; set; }
        public int? CamArr_C { get; set; }
        public int? CamRim_C { get; set; }
        public int? CamWalk_C { get; set; }
        public int? CamOcc_C { get; set; }
        public int? CamTot_C { get; set; }
        #endregion

        #region GOLDEN
        public int? CamFerm_G { get; set; }
        public int? CamPren_G { get; set; }
        public int? CamArr_G { get; set; }
        public int? CamRim_G { get; set; }
        public int? CamWalk_G { get; set; }
        public int? CamOcc_G { get; set; }
        public int? CamTot_G { get; set; }
        #endregion

        #region ROCK
        public int? CamFerm_R { get; set; }
        public int? CamPren_R { get; set; }
        public int? CamArr_R { get; set; }
        public int? CamRim_R { get; set; }
        public int? CamWalk_R { get; set; }
        public int? CamOcc_R { get; set; }
        public int? CamTot_R { get; set; }
        #endregion

        #region NATURAL
        public int? CamFerm_N { get; set; }
        public int? CamPren_N { get; set; }
        public int? CamArr_N { get; set; }
        public int? CamRim_N { get; set; }
        public int? CamWalk_N { get; set; }
        public int? CamOcc_N { get; set; }
        public int? CamTot_N { get; set; }
        #endregion

        #region OPEN SPACE - PRIVATE
        public int? CamFerm_P { get; set; }
        public int? CamPren_P { get; set; }
        public int? CamArr_P { get; set; }
        public int? CamRim_P { get; set; }
        public int? CamWalk_P { get; set; }
        public int? CamOcc_P { get; set; }
        public int? CamTot_P { get; set; }
        #endregion

        #region WELLNESS
        public int? CamFerm_W { get; set; }
        public int? CamPren_W { get; set; }
        public int? CamArr_W { get; set; }
        public int? CamRim_W { get; set; }
        public int? CamWalk_W { get; set; }
        public int? CamOcc_W { get; set; }
        public int? CamTot_W { get; set; }
        #endregion

        #region COMPLESSIVI H-O
        /// <summary>
        /// The HO region repeats the seven names with the HO suffix. No property here derives these
        /// values from the six regions above; they are stored as given.
        /// </summary>
        public int? CamFerm_HO { get; set; }
        public int? CamPren_HO { get; set; }
        public int? CamArr_HO { get; set; }
        public int? CamRim_HO { get; set; }
        public int? CamWalk_HO { get; set; }
        public int? CamOcc_HO { get; set; }
        public int? CamTot_HO { get; set; }
        /// <summary>
        /// This is the only non-integer value in the class, and nothing here computes it from
        /// CamOcc_HO or CamTot_HO.
        /// </summary>
        public double? OccPerc_HO { get; set; }
        #endregion
    }
}
