/*
 * Plain container of three chart series with no logic; each collection stays null until a caller
 * assigns it.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace LANNETRA.ViewModels
{
    public class OcupacionChartViewModel
    {
        public ObservableCollection<ChartDataModel> Nord { get; set; }
        public ObservableCollection<ChartDataModel> Ovest { get; set; }
        public ObservableCollection<ChartDataModel> Stadio { get; set; }
    }
}
