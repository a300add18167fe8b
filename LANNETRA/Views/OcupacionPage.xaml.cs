/*
 * Builds an occupancy page entirely in code: a navigation bar, a zoomable line chart with one
 * series per area, a seven-column header row, a pull-to-refresh list, a footer showing the sync
 * time and a busy overlay on top. The page binds to "Main" of the "Locator" resource, and the root
 * layout narrows its context to that object's OcupacionPage member, so every inner binding path
 * such as "PercOcc" or "IsRunning" resolves against it. InitializeComponent must finish before the
 * refresh handler is attached, because it creates the RefreshView. Resource lookups prefer the
 * page's own dictionary and fall back to the application's.
 */
using System;
using LANNETRA.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;

namespace LANNETRA.Views
{
    /// <summary>  
    /// OcupacionPage Class  
    /// </summary>  
    /// <seealso cref="Xamarin.Forms.ContentPage" />  
    public partial class OcupacionPage : ContentPage
    {
        #region Fields

        /// <summary>
        /// Each field is assigned once in InitializeComponent; pullToRefresh is also used by the
        /// refresh handler after construction.
        /// </summary>
        private StackLayout customNav;
        private Button backChevron;
        private Label headerLabel;
        private Button menuLabel;
        private RowDefinition row0;
        private RowDefinition row1;
        private RowDefinition row2;
        private RowDefinition row3;
        /// <summary>
        /// The three series are added to this chart in Nord, Ovest, Stadio order, and that order is
        /// the order they take in the chart.
        /// </summary>
        private SfChart chartOcupacion;
        private LineSeries sNord;
        private LineSeries sOvest;
        private LineSeries sStadio;
        private Grid grid1;
        private Grid grid2;
        private RefreshView pullToRefresh;
        private SfListView listView;

        #endregion

        #region Public Constructors

        /// <summary>  
        /// Initializes a new instance of the <see cref="OcupacionPage"/> class.  
        /// </summary>  
        public OcupacionPage()
        {
            // This method builds the whole layout in code and sets the bindings, so everything the
            // page shows depends on it running first.
            InitializeComponent();
            // Subscribing here and not earlier matters: pullToRefresh is null until
            // InitializeComponent has created it.
            pullToRefresh.Refreshing += PullToRefresh_Refreshing;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// A pull fetches the occupancy data again, as the header's refresh button does.
        /// </summary>
        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            // The reload is reached through MainViewModel's singleton instead of the page's
            // BindingContext, which is the same path the header's refresh button does not take, as
            // that button uses a bound command.
            MainViewModel.GetInstance().OcupacionPage.ReloadDataOcupacion();
            // The spinner is cleared as soon as the call returns, so any longer work the reload
            // starts is shown by the busy overlay bound to IsRunning instead.
            pullToRefresh.IsRefreshing = false;
        }

        /// <summary>
        /// Builds the page layout.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();
            resources.MergedDictionaries.Add(new LANNETRA.Style.OcupacionPageStyle());
            resources.Add("ColorsNord", new ChartColorCollection { Color.FromRgb(80, 53, 34) });
            resources.Add("ColorsOvest", new ChartColorCollection { Color.FromRgb(187, 170, 105) });
            resources.Add("ColorsStadio", new ChartColorCollection { Color.FromRgb(54, 96, 146) });
            Resources = resources;

            SetBinding(BindingContextProperty, new Binding("Main", source: Resource("Locator")));

            var rootLayout = new AbsoluteLayout();
            rootLayout.SetBinding(BindingContextProperty, new Binding("OcupacionPage"));

            var mainLayout = new StackLayout
            {
                BackgroundColor = (Color)Resource("BackgroundColor")
            };
            AbsoluteLayout.SetLayoutBounds(mainLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainLayout, AbsoluteLayoutFlags.All);

            // Navigation bar
            customNav = new StackLayout { Spacing = 0 };
            var navBar = new StackLayout
            {
                BackgroundColor = (Color)Resource("BarColor"),
                Orientation = StackOrientation.Horizontal
            };

            backChevron = new Button
            {
                FontFamily = (string)Resource("FontAwesomeLightString"),
                Text = "\uF053",
                HeightRequest = 50,
                WidthRequest = 40,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 24,
                TextColor = Color.White
            };
            backChevron.SetBinding(Button.CommandProperty, new Binding("BackCommand"));
            navBar.Children.Add(backChevron);

            var headerImage = new Image
            {
                Source = ImageSource.FromFile("ic_action_precoccupazione"),
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.Center
            };
            navBar.Children.Add(headerImage);

            headerLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 50,
                HorizontalTextAlignment = TextAlignment.Center,
                FontSize = 16,
                Margin = new Thickness(10, 0, 0, 0),
                Text = "Occupazione IN %",
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center
            };
            navBar.Children.Add(headerLabel);

            menuLabel = new Button
            {
                BackgroundColor = Color.Transparent,
                FontFamily = (string)Resource("FontAwesomeSolidString"),
                FontSize = 16,
                HeightRequest = 50,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = "\uF01E",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50
            };
            menuLabel.SetBinding(Button.CommandProperty, new Binding("CargaOcupacionCommand"));
            navBar.Children.Add(menuLabel);

            customNav.Children.Add(navBar);
            mainLayout.Children.Add(customNav);

            // Content grid
            var contentGrid = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(5, 0, 5, 0),
                BackgroundColor = Color.Black
            };
            row0 = new RowDefinition { Height = new GridLength(170) };
            row1 = new RowDefinition { Height = GridLength.Auto };
            row2 = new RowDefinition { Height = GridLength.Star };
            row3 = new RowDefinition { Height = GridLength.Auto };
            contentGrid.RowDefinitions.Add(row0);
            contentGrid.RowDefinitions.Add(row1);
            contentGrid.RowDefinitions.Add(row2);
            contentGrid.RowDefinitions.Add(row3);

            // Chart
            chartOcupacion = new SfChart
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(chartOcupacion, 0);
            chartOcupacion.ChartBehaviors.Add(new ChartZoomPanBehavior { EnableSelectionZooming = true });
            chartOcupacion.PrimaryAxis = new CategoryAxis
            {
                Title = new ChartAxisTitle { Text = "" }
            };
            chartOcupacion.SecondaryAxis = new NumericalAxis
            {
                Interval = 20,
                Title = new ChartAxisTitle { Text = "" },
                LabelStyle = new ChartAxisLabelStyle { LabelFormat = "#'%'" }
            };
            chartOcupacion.Legend = new ChartLegend
            {
                ToggleSeriesVisibility = true,
                IconWidth = 14,
                IconHeight = 14,
                LabelStyle = new ChartLegendLabelStyle
                {
                    Margin = new Thickness(0),
                    Font = (Font)new FontTypeConverter().ConvertFromInvariantString("Normal,10")
                }
            };

            sNord = CreateSeries("NordOcupacionData", "IsVisibleLegendNord", "ColorsNord");
            chartOcupacion.Series.Add(sNord);
            sOvest = CreateSeries("OvestOcupacionData", "IsVisibleLegendOvest", "ColorsOvest");
            chartOcupacion.Series.Add(sOvest);
            sStadio = CreateSeries("StadioOcupacionData", "IsVisibleLegendStadio", "ColorsStadio");
            chartOcupacion.Series.Add(sStadio);

            contentGrid.Children.Add(chartOcupacion);

            // Column headers
            grid1 = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0, 0, 0, 0),
                RowSpacing = 0
            };
            Grid.SetRow(grid1, 1);
            for (int i = 0; i < 7; i++)
            {
                grid1.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }
            grid1.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

            var dataLabel = new Label
            {
                Text = "DATA",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                FontSize = 14
            };
            grid1.Children.Add(CreateHeaderCell(0, "StyleButtonYumiCons", dataLabel));

            var hotelLabel = new Label
            {
                Text = "Hotel",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                HorizontalTextAlignment = TextAlignment.End
            };
            grid1.Children.Add(CreateHeaderCell(1, "StyleButtonYumiNordDett", hotelLabel));

            var motelLabel = new Label
            {
                Text = "Motel",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                HorizontalTextAlignment = TextAlignment.End
            };
            grid1.Children.Add(CreateHeaderCell(2, "StyleButtonYumiNordDett", motelLabel));

            var nordLabel = new Label
            {
                Text = "NORD",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 14
            };
            grid1.Children.Add(CreateHeaderCell(3, "StyleButtonYumiNord", nordLabel));

            var ovestLabel = new Label
            {
                Text = "OVEST",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                HorizontalTextAlignment = TextAlignment.End,
                TextColor = (Color)Resource("ColorTextOvest"),
                FontSize = 14
            };
            grid1.Children.Add(CreateHeaderCell(4, "StyleButtonYumiOvest", ovestLabel));

            var stadioLabel = new Label
            {
                Text = "STADIO",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 13
            };
            grid1.Children.Add(CreateHeaderCell(5, "StyleButtonYumiStadio", stadioLabel));

            var consLabel = new Label
            {
                Text = "CONS",
                Style = (Xamarin.Forms.Style)Resource("StyleLabelCenter"),
                HorizontalTextAlignment = TextAlignment.End,
                FontSize = 14
            };
            grid1.Children.Add(CreateHeaderCell(6, "StyleButtonYumiCons", consLabel));

            contentGrid.Children.Add(grid1);

            // List
            pullToRefresh = new RefreshView { IsRefreshing = false };
            Grid.SetRow(pullToRefresh, 2);

            listView = new SfListView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 0),
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.None,
                SelectionGesture = TouchGesture.Tap,
                SelectionBackgroundColor = (Color)Resource("ColorOvest"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            listView.SetBinding(SfListView.ItemsSourceProperty, new Binding("PercOcc"));
            listView.ItemTemplate = new DataTemplate(new ItemTemplateLoader { root = this }.LoadDataTemplate);

            pullToRefresh.Content = listView;
            contentGrid.Children.Add(pullToRefresh);

            // Footer
            grid2 = new Grid
            {
                ColumnSpacing = 0,
                Margin = new Thickness(0),
                RowSpacing = 0
            };
            Grid.SetRow(grid2, 3);
            grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid2.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var separator = new BoxView
            {
                HeightRequest = 3,
                BackgroundColor = Color.FromRgb(196, 171, 98),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            grid2.Children.Add(separator);

            var syncLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 14,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(syncLabel, 1);
            syncLabel.SetBinding(Label.TextProperty, new Binding("FechaSincronizacion"));
            grid2.Children.Add(syncLabel);

            contentGrid.Children.Add(grid2);

            mainLayout.Children.Add(contentGrid);
            rootLayout.Children.Add(mainLayout);

            // Busy indicator
            var busyIndicator = new SfBusyIndicator
            {
                AnimationType = AnimationTypes.Box,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.8,
                TextColor = (Color)Resource("TextColorActivityIndicator"),
                Title = (string)Resource("TextoEsperar"),
                VerticalOptions = LayoutOptions.FillAndExpand,
                ViewBoxWidth = 80,
                ViewBoxHeight = 80
            };
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.All);
            busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsRunning", BindingMode.TwoWay));
            rootLayout.Children.Add(busyIndicator);

            Content = rootLayout;
        }

        /// <summary>
        /// Creates a line series bound to an area's occupancy data.
        /// </summary>
        private LineSeries CreateSeries(string dataPath, string legendVisibilityPath, string colorsKey)
        {
            // Points are read by name, so items in Data need Name and Value members; Name is the
            // category on the X axis.
            var series = new LineSeries
            {
                XBindingPath = "Name",
                YBindingPath = "Value",
                LegendIcon = ChartLegendIcon.Circle,
                EnableTooltip = true,
                EnableAnimation = true,
                ColorModel = new ChartColorModel
                {
                    Palette = ChartColorPalette.Custom,
                    CustomBrushes = (ChartColorCollection)Resource(colorsKey)
                },
                DataMarker = new ChartDataMarker
                {
                    ShowLabel = false,
                    LabelStyle = new DataMarkerLabelStyle
                    {
                        LabelPosition = DataMarkerLabelPosition.Inner,
                        LabelFormat = "#,##0",
                        Font = IOSFont(12)
                    }
                }
            };
            // Each series binds to the Data and SerieLabel members of one area's object, so that
            // object supplies both the points and the legend text.
            series.SetBinding(ChartSeries.ItemsSourceProperty, new Binding(dataPath + ".Data"));
            series.SetBinding(ChartSeries.LabelProperty, new Binding(dataPath + ".SerieLabel"));
            // Legend visibility is bound per area, so an area can be hidden from the legend
            // independently of the others.
            series.SetBinding(ChartSeries.IsVisibleOnLegendProperty, new Binding(legendVisibilityPath));
            // The series is returned unattached; the caller adds it to the chart so that the order
            // of the legend follows the calls.
            return series;
        }

        /// <summary>
        /// Creates a styled header cell for the given column.
        /// </summary>
        private PancakeView CreateHeaderCell(int column, string styleKey, Label label)
        {
            // For example, CreateHeaderCell(3, "StyleButtonYumiNord", nordLabel) puts the NORD
            // label in the fourth column, framed by the page style of that key.
            var cell = new PancakeView
            {
                Style = (Xamarin.Forms.Style)Resource(styleKey),
                Content = label
            };
            // The column index must stay within 0 to 6, matching the seven star-width columns of
            // the header grid.
            Grid.SetColumn(cell, column);
            return cell;
        }

        /// <summary>
        /// Returns a system font of the given size on iOS only.
        /// </summary>
        private static Font IOSFont(double size)
        {
            // On other platforms the default Font is returned, leaving the data-marker label at
            // the chart's own font.
            return Device.RuntimePlatform == Device.iOS ? Font.SystemFontOfSize(size) : default(Font);
        }

        /// <summary>
        /// Looks up a resource in the page, then in the application.
        /// </summary>
        private object Resource(string key)
        {
            // Page resources come first so the per-area chart palettes and merged page styles
            // shadow same-named application resources; a key found in neither dictionary makes the
            // application indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // Reached only when the page dictionary lacks the key, as for "Locator",
            // "BackgroundColor" or "BarColor" if OcupacionPageStyle does not define them.
            return Application.Current.Resources[key];
        }

        #endregion
    }
}
