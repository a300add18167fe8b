using System.Collections.ObjectModel;

namespace LANNETRA.ViewModels
{
    /// <summary>
    /// One chart series: its legend label and its points.
    /// </summary>
    public class ChartDataViewModel
    {
        public string SerieLabel { get; set; }
        public ObservableCollection<ChartDataModel> Data { get; set; }
    }
}
