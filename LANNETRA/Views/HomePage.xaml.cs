/*
 * Builds the home screen in code. It shows six bound tiles in two rows of three, a footer with the
 * sync label, a pull-to-refresh wrapper and a busy overlay on top. The constructor runs
 * InitializeComponent first, which creates every view and assigns pullToRefresh, and then attaches
 * the refresh handler. CreateTile builds each tile from binding paths and colours alone, so
 * changing a tile means changing its call's arguments, not the tile code.
 */
using System;
using System.Linq;
using LANNETRA.ViewModels;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using PancakeView = Xamarin.Forms.PancakeView.PancakeView;

namespace LANNETRA.Views
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The gold fill is passed to the first and last tiles only; the other four get TileGrey.
        /// </summary>
        private static readonly Color TileGold = Color.FromHex("#B89748");
        private static readonly Color TileGrey = Color.FromHex("#C6C6C6");
        /// <summary>
        /// Fill of the circle glyph behind the white "N" in each tile's news badge.
        /// </summary>
        private static readonly Color BadgeColor = Color.FromHex("#E66000");

        /// <summary>
        /// Assigned only inside InitializeComponent and read by the refresh handler, so it is null
        /// until the layout is built.
        /// </summary>
        private RefreshView pullToRefresh;

        public HomePage()
        {
            InitializeComponent();
            // This must follow InitializeComponent; before it, pullToRefresh is still null and the
            // subscription would throw.
            pullToRefresh.Refreshing += PullToRefresh_Refreshing;
        }

        /// <summary>
        /// A pull reloads every data set, as "Aggiorna" in the settings list does.
        /// </summary>
        private void PullToRefresh_Refreshing(object sender, EventArgs args)
        {
            MainViewModel.GetInstance().ReloadDataLANNETRA();
            // Clears the spinner as soon as the reload call returns; without this the RefreshView
            // stays in its refreshing state.
            pullToRefresh.IsRefreshing = false;
        }

        /// <summary>
        /// Built in code instead of XAML. The page context is "Main" from the "Locator" resource.
        /// Everything under homeStack rebinds to its "HomePage" property, so the tile paths and
        /// "FSincronizacion" resolve there. "IsEnabledLayout" and "IsRunning" still resolve against
        /// "Main".
        /// </summary>
        private void InitializeComponent()
        {
            var resources = Application.Current.Resources;

            SetBinding(BindingContextProperty, new Binding("Main", source: resources["Locator"]));

            var tilesGrid = new Grid
            {
                ColumnSpacing = 5,
                Padding = new Thickness(10),
                RowSpacing = 5
            };
            Grid.SetRow(tilesGrid, 0);
            tilesGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tilesGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tilesGrid.ColumnDefinitions.Add(new ColumnDefinition());
            tilesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(125) });
            tilesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(125) });
            tilesGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(125) });

            tilesGrid.Children.Add(CreateTile(0, 0, "BorderColorNewsFacturado", TileGold, "IsEnabledDiaFacturado",
                "CargaFacturacionCommand", "DayFatturato", 60, "DayFatturatoTitulo", "IsVisibleNewsFacturado", resources));
            tilesGrid.Children.Add(CreateTile(0, 1, "BorderColorNewsDatoTecnico", TileGrey, "IsEnabledDiaTecnico",
                "CargaDatoTecnicoCommand", "DayTecnico", 60, "DayTecnicoTitulo", "IsVisibleNewsDatoTecnico", resources));
            tilesGrid.Children.Add(CreateTile(0, 2, "BorderColorNewsDisponibilidad", TileGrey, "IsEnabledDisponibilidad",
                "CargaDisponibilidadCommand", "Disponibilita", 60, "DisponibilitaTitulo", "IsVisibleNewsDisponibilidad", resources));
            tilesGrid.Children.Add(CreateTile(1, 0, "BorderColorNewsOnline", TileGrey, "IsEnabledOnline",
                "CargaOnlineCommand", "Online", 70, "OnlineTitulo", "IsVisibleNewsOnline", resources));
            tilesGrid.Children.Add(CreateTile(1, 1, "BorderColorNewsOcupacion", TileGrey, "IsEnabledPorcentajeOcupacion",
                "CargaOcupacionCommand", "PrecOccupazione", 70, "PrecOccupazioneTitulo", "IsVisibleNewsOcupacion", resources));
            tilesGrid.Children.Add(CreateTile(1, 2, "BorderColorNewsComparacion", TileGold, "IsEnabledComparacionAnoAnterio",
                "CargaComparacionCommand", "ComparacionAnoAnterior", 60, "ComparacionAnoAnteriorTitulo", "IsVisibleNewsComparacion", resources));

            var footerGrid = new Grid
            {
                Margin = new Thickness(5, 0, 0, 0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            Grid.SetRow(footerGrid, 2);
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            footerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            footerGrid.Children.Add(new BoxView
            {
                HeightRequest = 3,
                BackgroundColor = Color.FromHex("#C4AB62"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            });

            var syncLabel = new Label
            {
                TextColor = Color.White,
                FontSize = 14,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(syncLabel, 1);
            syncLabel.SetBinding(Label.TextProperty, "FSincronizacion");
            footerGrid.Children.Add(syncLabel);

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.Children.Add(tilesGrid);
            mainGrid.Children.Add(footerGrid);

            var homeStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            homeStack.SetBinding(BindingContextProperty, "HomePage");
            homeStack.Children.Add(mainGrid);

            var layoutStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            layoutStack.SetBinding(IsEnabledProperty, "IsEnabledLayout");
            layoutStack.Children.Add(homeStack);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = layoutStack
            };

            pullToRefresh = new RefreshView
            {
                IsRefreshing = false,
                Content = scrollView
            };

            var backgroundStack = new StackLayout
            {
                BackgroundColor = (Color)resources["BackgroundColor"]
            };
            AbsoluteLayout.SetLayoutBounds(backgroundStack, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(backgroundStack, AbsoluteLayoutFlags.All);
            backgroundStack.Children.Add(pullToRefresh);

            var busyIndicator = new SfBusyIndicator
            {
                AnimationType = AnimationTypes.Box,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Opacity = 0.8,
                TextColor = (Color)resources["TextColorActivityIndicator"],
                Title = (string)resources["TextoEsperar"],
                VerticalOptions = LayoutOptions.FillAndExpand,
                ViewBoxWidth = 80,
                ViewBoxHeight = 80
            };
            AbsoluteLayout.SetLayoutBounds(busyIndicator, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(busyIndicator, AbsoluteLayoutFlags.All);
            busyIndicator.SetBinding(IsVisibleProperty, new Binding("IsRunning", BindingMode.OneWay));

            var rootLayout = new AbsoluteLayout();
            rootLayout.Children.Add(backgroundStack);
            rootLayout.Children.Add(busyIndicator);

            Content = rootLayout;
        }

        /// <summary>
        /// Every string parameter except iconSource and titleSource is a binding path. They resolve
        /// against the inherited context, so a misspelt path fails silently instead of throwing.
        /// </summary>
        private static View CreateTile(int row, int column, string borderColorPath, Color backgroundColor,
            string isEnabledPath, string commandPath, string iconSource, double iconSize, string titleSource,
            string isVisibleNewsPath, ResourceDictionary resources)
        {
            var contentGrid = new Grid
            {
                BackgroundColor = backgroundColor,
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            // Proportional bounds (0, 0, 1, 1) with all flags make the grid fill the tile's
            // AbsoluteLayout inside its 2-unit padding.
            AbsoluteLayout.SetLayoutBounds(contentGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(contentGrid, AbsoluteLayoutFlags.All);
            // The tap recognizer sits on this same grid, so the tile's enabled binding is on the
            // element that takes the gesture.
            contentGrid.SetBinding(VisualElement.IsEnabledProperty, isEnabledPath);

            var tap = new TapGestureRecognizer();
            // A command path that does not resolve leaves the tap with no command, so the tile
            // does nothing when tapped.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            contentGrid.GestureRecognizers.Add(tap);

            // Splits the tile three to one between icon and title, for example 90 and 30 of 120
            // units.
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(3, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Icons are 60 units, except the Online and occupation tiles at 70, and are centred in
            // the three-star top row.
            var icon = new Image
            {
                HeightRequest = iconSize,
                WidthRequest = iconSize,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = iconSource
            };
            Grid.SetColumn(icon, 0);
            Grid.SetRow(icon, 0);
            contentGrid.Children.Add(icon);

            // The title is an image, not text, so titleSource names a picture and is converted
            // implicitly from string, as iconSource is.
            var title = new Image
            {
                HeightRequest = 50,
                WidthRequest = 300,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Source = titleSource
            };
            Grid.SetColumn(title, 0);
            Grid.SetRow(title, 1);
            contentGrid.Children.Add(title);

            var badgeGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(5)
            };
            // The badge covers the whole tile but aligns to the top right, so it does not cover
            // the icon.
            AbsoluteLayout.SetLayoutBounds(badgeGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(badgeGrid, AbsoluteLayoutFlags.All);
            // The badge shows only while this path is true, so each tile's news flag on the view
            // model controls its own badge.
            badgeGrid.SetBinding(VisualElement.IsVisibleProperty, isVisibleNewsPath);

            // The circle glyph needs the Font Awesome family from resources, or it renders as a
            // missing character.
            badgeGrid.Children.Add(new Label
            {
                FontFamily = (string)resources["FontAwesomeSolidString"],
                FontSize = 18,
                HorizontalOptions = LayoutOptions.Center,
                Text = "\uF111",
                TextColor = BadgeColor,
                VerticalOptions = LayoutOptions.Center
            });
            // Shares the cell with the circle and is added after it, so the "N" draws on top.
            badgeGrid.Children.Add(new Label
            {
                FontSize = 10,
                HorizontalOptions = LayoutOptions.Center,
                Text = "N",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.Center
            });

            var tileLayout = new AbsoluteLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(2)
            };
            // Content goes first and the badge second, so the badge is drawn above the tile.
            tileLayout.Children.Add(contentGrid);
            tileLayout.Children.Add(badgeGrid);

            // The rounded container draws the 2-unit border that carries the bound colour.
            var tile = new PancakeView
            {
                BorderThickness = 2,
                Margin = new Thickness(0),
                Content = tileLayout
            };
            // Row and column go on the outermost view because that is what the caller adds to
            // tilesGrid; on inner views they would have no effect.
            Grid.SetRow(tile, row);
            Grid.SetColumn(tile, column);
            // The border colour is bound per tile so a tile with news can be highlighted.
            tile.SetBinding(PancakeView.BorderColorProperty, borderColorPath);

            // The caller adds the tile to tilesGrid, and the tile inherits that grid's binding
            // context, the "HomePage" object.
            return tile;
        }
    }
}
