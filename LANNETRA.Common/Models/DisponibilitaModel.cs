/*
 * Holds one date's availability figures in three prefixed groups, N_, O_ and S_, each with a
 * nullable MANIF flag and nullable int counts. Day-of-week and two color strings follow for
 * display.
 */
using System;

namespace LANNETRA.Common.Models
{
    /// <summary>
    /// Rappresenta il modello dei dati relativi alla disponibilità
    /// </summary>
    public class DisponibilitaModel
    {
        public DateTime Data { get; set; }

        // NEXT
        public bool? N_MANIF { get; set; }
        /// <summary>
        /// The N_ group lacks the CS and FAM counts that the O_ and S_ groups carry, so the three
        /// groups cannot be mapped one-to-one.
        /// </summary>
        public int? N_CD { get; set; }
        public int? N_CM { get; set; }
        public int? N_CSUI { get; set; }

        // OGGI
        public bool? O_MANIF { get; set; }
        public int? O_CD { get; set; }
        public int? O_CM { get; set; }
        public int? O_CS { get; set; }
        public int? O_CSUI { get; set; }
        public int? O_FAM { get; set; }

        // STORICO
        public bool? S_MANIF { get; set; }
        public int? S_CD { get; set; }
        public int? S_CM { get; set; }
        public int? S_CS { get; set; }
        public int? S_FAM { get; set; }
        public int? S_CSUI { get; set; }

        /// <summary>
        /// This is a plain int, not System.DayOfWeek, and inside this class the name DayOfWeek
        /// resolves to this property rather than to the enum.
        /// </summary>
        public int DayOfWeek { get; set; }
        public string DayName { get; set; }
        public string ColorDesde { get; set; }
        public string ColorHasta { get; set; }
    }
}
