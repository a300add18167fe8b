/*
 * Holds one hotel-and-date record of paired figures. Each measure is a group of four properties
 * that share a prefix and end in AnnoNow, AnnoPrec, Diff and DiffPerc. Nothing here computes Diff
 * or DiffPerc; both are stored exactly as set.
 */
using System;

namespace LANNETRA.Common.Models
{
    public class CompAnnoPrecModel
    {
        public string NomeHotel { get; set; }
        public DateTime Data { get; set; }
        public int ProdTot_AnnoNow { get; set; }
        public int ProdTot_AnnoPrec { get; set; }
        public int ProdTot_Diff { get; set; }
        public double ProdTot_DiffPerc { get; set; }
        public int ProdAlbCol_AnnoNow { get; set; }
        public int ProdAlbCol_AnnoPrec { get; set; }
        public int ProdAlbCol_Diff { get; set; }
        public double ProdAlbCol_DiffPerc { get; set; }
        public int NumCam_AnnoNow { get; set; }
        public int NumCam_AnnoPrec { get; set; }
        public int NumCam_Diff { get; set; }
        public double NumCam_DiffPerc { get; set; }
        /// <summary>
        /// In the other groups only DiffPerc is a double, but all four PrMed values are doubles, so
        /// this measure keeps fractional parts in every value.
        /// </summary>
        public double PrMed_AnnoNow { get; set; }
        public double PrMed_AnnoPrec { get; set; }
        public double PrMed_Diff { get; set; }
        public double PrMed_DiffPerc { get; set; }
        public DateTime Data_Update { get; set; }
    }
}
