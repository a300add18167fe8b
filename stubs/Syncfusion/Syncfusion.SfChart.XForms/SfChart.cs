// Stand-in for Syncfusion.SfChart.XForms (SfChart, LineSeries, axes, legend, colour model, data
// markers, zoom behaviour): a chart view that keeps its axes, legend and series; a series' points
// are the items of its ItemsSource, read through XBindingPath (category) and YBindingPath (value).
// The chart passes its binding context on to its series. Nothing is drawn, the phone prints them.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfChart.XForms
{
    /// <summary>
    /// Imitates Syncfusion's chart as a Xamarin.Forms view that only stores its axes, legend,
    /// behaviours and series, and draws nothing. Each series added, and each later binding-context
    /// change on the chart, passes the chart's binding context on to the series. The enums hold a
    /// single member each (Circle, Custom, Inner), unlike Syncfusion's, which offer several legend
    /// icons, palettes and label positions.
    /// </summary>
    public enum ChartLegendIcon
    {
        Circle
    }

    public enum ChartColorPalette
    {
        Custom
    }

    public enum DataMarkerLabelPosition
    {
        Inner
    }

    public class ChartBehavior
    {
    }

    public class ChartZoomPanBehavior : ChartBehavior
    {
        public bool EnableSelectionZooming { get; set; }
    }

    public class ChartAxisTitle
    {
        public string Text { get; set; }
    }

    public class ChartAxisLabelStyle
    {
        public string LabelFormat { get; set; }
    }

    public class ChartAxis
    {
        public ChartAxisTitle Title { get; set; }

        public ChartAxisLabelStyle LabelStyle { get; set; }
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
        public double Interval { get; set; }
    }

    public class ChartLegendLabelStyle
    {
        public Thickness Margin { get; set; }

        public Font Font { get; set; }
    }

    public class ChartLegend
    {
        public bool ToggleSeriesVisibility { get; set; }

        public double IconWidth { get; set; }

        public double IconHeight { get; set; }

        public ChartLegendLabelStyle LabelStyle { get; set; }
    }

    public class ChartColorCollection : List<Color>
    {
    }

    public class ChartColorModel
    {
        public ChartColorPalette Palette { get; set; }

        public ChartColorCollection CustomBrushes { get; set; }
    }

    public class DataMarkerLabelStyle
    {
        public DataMarkerLabelPosition LabelPosition { get; set; }

        public string LabelFormat { get; set; }

        public Font Font { get; set; }
    }

    public class ChartDataMarker
    {
        public bool ShowLabel { get; set; }

        public DataMarkerLabelStyle LabelStyle { get; set; }
    }

    public abstract class ChartSeries : BindableObject
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ChartSeries), null);

        public static readonly BindableProperty XBindingPathProperty =
            BindableProperty.Create(nameof(XBindingPath), typeof(string), typeof(ChartSeries), null);

        public static readonly BindableProperty YBindingPathProperty =
            BindableProperty.Create(nameof(YBindingPath), typeof(string), typeof(ChartSeries), null);

        public static readonly BindableProperty LabelProperty =
            BindableProperty.Create(nameof(Label), typeof(string), typeof(ChartSeries), null);

        public static readonly BindableProperty IsVisibleOnLegendProperty =
            BindableProperty.Create(nameof(IsVisibleOnLegend), typeof(bool), typeof(ChartSeries), true);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public string XBindingPath
        {
            get { return (string)GetValue(XBindingPathProperty); }
            set { SetValue(XBindingPathProperty, value); }
        }

        public string YBindingPath
        {
            get { return (string)GetValue(YBindingPathProperty); }
            set { SetValue(YBindingPathProperty, value); }
        }

        public string Label
        {
            get { return (string)GetValue(LabelProperty); }
            set { SetValue(LabelProperty, value); }
        }

        public bool IsVisibleOnLegend
        {
            get { return (bool)GetValue(IsVisibleOnLegendProperty); }
            set { SetValue(IsVisibleOnLegendProperty, value); }
        }

        public ChartLegendIcon LegendIcon { get; set; }

        public bool EnableTooltip { get; set; }

        public bool EnableAnimation { get; set; }

        public ChartColorModel ColorModel { get; set; }

        public ChartDataMarker DataMarker { get; set; }
    }

    public class LineSeries : ChartSeries
    {
    }

    public class ChartSeriesCollection : ObservableCollection<ChartSeries>
    {
    }

    public class SfChart : View
    {
        public SfChart()
        {
            SyncfusionLicenseProvider.ValidateLicense();
            Series.CollectionChanged += OnSeriesChanged;
        }

        public ObservableCollection<ChartBehavior> ChartBehaviors { get; } = new ObservableCollection<ChartBehavior>();

        public ChartAxis PrimaryAxis { get; set; }

        public ChartAxis SecondaryAxis { get; set; }

        public ChartLegend Legend { get; set; }

        public ChartSeriesCollection Series { get; } = new ChartSeriesCollection();

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var series in Series)
            {
                SetInheritedBindingContext(series, BindingContext);
            }
        }

        private void OnSeriesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (ChartSeries series in e.NewItems)
                {
                    SetInheritedBindingContext(series, BindingContext);
                }
            }
        }
    }
}
