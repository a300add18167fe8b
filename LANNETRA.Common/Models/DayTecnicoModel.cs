/*
 * Carries one hotel-and-date row with the same Prod_ set and extras as DayFattModel, except that
 * it adds NumCam and drops Alberghiera and Varie.
 */
using System;

namespace LANNETRA.Common.Models
{
    public class DayTecnicoModel
    {
        public string NomeHotel { get; set; }
        public DateTime Data { get; set; }
        public int? NumCam { get; set; }
        public int? Prod_TOT { get; set; }
        public int? Prod_HO { get; set; }
        public int? Prod_C { get; set; }
        public int? Prod_N { get; set; }
        public int? Prod_P { get; set; }
        public int? Prod_W { get; set; }
        public int? Prod_G { get; set; }
        public int? Prod_R { get; set; }
        public int? Prod_M { get; set; }
        public int? Rist { get; set; }
        public int? Bar { get; set; }
        public int? Lav { get; set; }
        public int? Trasp { get; set; }
        public int? Meet { get; set; }
        /// <summary>
        /// Unlike in DayFattModel, Data_Update here is not nullable, so an unset value reads as
        /// DateTime.MinValue instead of null.
        /// </summary>
        public DateTime Data_Update { get; set; }
    }
}
