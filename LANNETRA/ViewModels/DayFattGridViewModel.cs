/*
 * Holds one row for a grid: a name and four text totals, one each for Nord, Ovest, Stadio and
 * consolidated.
 */
namespace LANNETRA.ViewModels
{
    public class DayFattGridViewModel
    {
        public string Nombre { get; set; }
        public string TotalNord { get; set; }
        public string TotalOvest { get; set; }
        public string TotalStadio { get; set; }
        public string TotalConsolidado { get; set; }

        public DayFattGridViewModel()
        {
        }
    }
}
