/*
 * Holds one date's counts and display fields for a grid row, plus a total computed from some of
 * the counts.
 */
using System;

namespace LANNETRA.ViewModels
{
	public class DisponibilitaGridViewModel
	{
		public DateTime DATA { get; set; }
		public bool? MANIF { get; set; }
		public int CD { get; set; }
		public int? CS { get; set; }
		public int CM { get; set; }
		public int CD_CM { get; set; }
		public int CSUI { get; set; }
		public int FAM { get; set; }
		public int DayOfWeek { get; set; }
		public string DayName { get; set; }
		public string ColorDesde { get; set; }
		public string ColorHasta { get; set; }
		/// <summary>
		/// Recomputed on each read, with a null CS counted as 0 and CD and CM left out: CSUI 2,
		/// CD_CM 3, CS null and FAM 1 give 6.
		/// </summary>
		public int TOTAL { get { return CSUI + CD_CM + (CS ?? 0) + FAM; } }
		public DisponibilitaGridViewModel() { }
	}
}
