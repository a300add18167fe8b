/*
 * Repeats PercOccModel's date, six percentages and nullable Data_Update, and adds nullable MANIF
 * flags for the S_, N_ and O_ prefixes. Unlike in PercOccModel, Data here has no Display
 * attribute.
 */
using System;

namespace LANNETRA.Common.Models
{
    /// <summary>
    /// Rappresenta il modello dei dati relativi alla disponibilità + Manif
    /// </summary>
    public class PercOccPlusModel
    {
        public DateTime Data { get; set; }
        public bool? S_MANIF { get; set; }
        public bool? N_MANIF { get; set; }
        public bool? O_MANIF { get; set; }
        public double? N_OccPerc_HO { get; set; }
        public double? N_OccPerc_MO { get; set; }
        public double? N_OccPerc_AL { get; set; }
        public double? O_OccPerc_AL { get; set; }
        public double? S_OccPerc_AL { get; set; }
        public double? C_OccPerc_AL { get; set; }
        public DateTime? Data_Update { get; set; }
    }
}
