/*
 * Holds one date's nullable percentages under the prefixes N_, O_, S_ and C_. Only the N_ prefix
 * has HO and MO values in addition to AL.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace LANNETRA.Common.Models
{
    /// <summary>
    /// Rappresenta il modello dei dati relativi alla disponibilità
    /// </summary>
    public class PercOccModel
    {
        /// <summary>
        /// The Display attribute gives Data the label "DATA" for components that read
        /// DataAnnotations metadata. No other property carries a label.
        /// </summary>
        [Display(Name = "DATA")]
        public DateTime Data { get; set; }
        public double? N_OccPerc_HO { get; set; }
        public double? N_OccPerc_MO { get; set; }
        public double? N_OccPerc_AL { get; set; }
        public double? O_OccPerc_AL { get; set; }
        public double? S_OccPerc_AL { get; set; }
        public double? C_OccPerc_AL { get; set; }
        public DateTime? Data_Update { get; set; }
    }
}
