/*
 * Carries one hotel-and-date row of integer figures. Each figure is nullable, so a missing value
 * stays null instead of reading as zero.
 */
using System;

namespace LANNETRA.Common.Models
{
    public class DayFattModel
    {
        public string NomeHotel { get; set; }
        /// <summary>
        /// Data is a plain DateTime, so a row that never sets it holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime Data { get; set; }
        public int? Prod_TOT { get; set; }
        public int? Prod_HO { get; set; }
        public int? Prod_C { get; set; }
        public int? Prod_G { get; set; }
        public int? Prod_R { get; set; }
        public int? Prod_N { get; set; }
        public int? Prod_P { get; set; }
        public int? Prod_W { get; set; }
        public int? Prod_M { get; set; }
        public int? Alberghiera { get; set; }
        public int? Rist { get; set; }
        public int? Bar { get; set; }
        public int? Lav { get; set; }
        public int? Trasp { get; set; }
        public int? Meet { get; set; }
        public int? Varie { get; set; }
        public DateTime? Data_Update { get; set; }
    }
}
