/*
 * Builds, in code, one table row as a six-column grid: a day-of-month cell, four gray numeric
 * cells and a total cell. Each cell is a rounded PancakeView wrapping a centered Label. Each label
 * is bound by property name to whatever object becomes the row's binding context. Styles are
 * looked up by key, in the page's resources first and then in the application's.
 */
using LANNETRA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PancakeView;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    public partial class DisponibilidadPage : ContentPage
    {
        
        /// <summary>
        /// Returns the grid as a plain object. It builds a fresh set of views on each call, so no
        /// view is shared between rows.
        /// </summary>
        private object LoadDataTemplateNord() 
        {
            // The page's own dictionary wins over the application one, so the page can override a
            // shared style under the same key.
            Xamarin.Forms.Style FindStyle(string key) =>
                Resources != null && Resources.TryGetValue(key, out var value)
                    ? (Xamarin.Forms.Style)value
                    : (Xamarin.Forms.Style)Application.Current.Resources[key];

            // Six star columns split the width equally. With 2-unit spacing, columns 0 to 5 map in
            // order to DATA, CD, CM, CD_CM, CSUI and TOTAL.
            var grid = new Grid
            {
                ColumnSpacing = 2,
                RowSpacing = 2,
                Margin = new Thickness(0, 0, 0, 2),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var dateLabel = new Label
            {
                Style = FindStyle("StyleLabelCenter")
            };
            // "dd" shows only the day of month, padded to two digits, so the 5th appears as "05".
            dateLabel.SetBinding(Label.TextProperty, new Binding("DATA", stringFormat: "{0:dd}"));
            var dateView = new PancakeView
            {
                Style = FindStyle("StyleButtonYumiCons"),
                Content = dateLabel
            };
            // This is the only cell whose colors come from the data, via the start and end colors
            // of the bound gradient.
            dateView.SetBinding(PancakeView.BackgroundGradientStartColorProperty, new Binding("ColorDesde"));
            dateView.SetBinding(PancakeView.BackgroundGradientEndColorProperty, new Binding("ColorHasta"));
            Grid.SetColumn(dateView, 0);
            grid.Children.Add(dateView);

            var cdLabel = new Label
            {
                Style = FindStyle("StyleLabelCenter"),
                TextColor = Color.Black
            };
            // "N0" rounds to a whole number with culture group separators, so 1234.6 shows as
            // "1,235" under en-US.
            cdLabel.SetBinding(Label.TextProperty, new Binding("CD", stringFormat: "{0:N0}"));
            // The gray style, brown border and black text set on the label are repeated
            // identically for the CD, CM, CD_CM and CSUI cells.
            var cdView = new PancakeView
            {
                Style = FindStyle("StyleButtonYumiGray"),
                BorderColor = Color.FromHex("#985D31"),
                Content = cdLabel
            };
            Grid.SetColumn(cdView, 1);
            grid.Children.Add(cdView);

            var cmLabel = new Label
            {
                Style = FindStyle("StyleLabelCenter"),
                TextColor = Color.Black
            };
            cmLabel.SetBinding(Label.TextProperty, new Binding("CM", stringFormat: "{0:N0}"));
            var cmView = new PancakeView
            {
                Style = FindStyle("StyleButtonYumiGray"),
                BorderColor = Color.FromHex("#985D31"),
                Content = cmLabel
            };
            Grid.SetColumn(cmView, 2);
            grid.Children.Add(cmView);

            var cdCmLabel = new Label
            {
                Style = FindStyle("StyleLabelCenter"),
                TextColor = Color.Black
            };
            cdCmLabel.SetBinding(Label.TextProperty, new Binding("CD_CM", stringFormat: "{0:N0}"));
            var cdCmView = new PancakeView
            {
                Style = FindStyle("StyleButtonYumiGray"),
                BorderColor = Color.FromHex("#985D31"),
                Content = cdCmLabel
            };
            Grid.SetColumn(cdCmView, 3);
            grid.Children.Add(cdCmView);

            var csuiLabel = new Label
            {
                Style = FindStyle("StyleLabelCenter"),
                TextColor = Color.Black
            };
            csuiLabel.SetBinding(Label.TextProperty, new Binding("CSUI", stringFormat: "{0:N0}"));
            var csuiView = new PancakeView
            {
                Style = FindStyle("StyleButtonYumiGray"),
                BorderColor = Color.FromHex("#985D31"),
                Content = csuiLabel
            };
            Grid.SetColumn(csuiView, 4);
            grid.Children.Add(csuiView);

            // Unlike the four cells before it, the total sets no text color, so its look comes
            // only from the "StyleButtonYumiNord" style and the label style.
            var totalLabel = new Label
            {
                Style = FindStyle("StyleLabelCenter")
            };
            totalLabel.SetBinding(Label.TextProperty, new Binding("TOTAL", stringFormat: "{0:N0}"));
            var totalView = new PancakeView
            {
                Style = FindStyle("StyleButtonYumiNord"),
                Content = totalLabel
            };
            Grid.SetColumn(totalView, 5);
            grid.Children.Add(totalView);

            // No binding names a source, so every value resolves against the binding context that
            // this grid receives or inherits.
            return grid;
        }
        
    }
}
