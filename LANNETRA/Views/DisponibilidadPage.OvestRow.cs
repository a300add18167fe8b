/*
 * Builds in code a one-row grid template whose cells are bound to properties of whatever object
 * the row receives as its BindingContext. LoadDataTemplateOvest creates eight equal columns, fills
 * column 0 with the day, columns 1 to 6 through CreateCountCell, and column 7 with TOTAL. Every
 * style and color comes through FindResource.
 */
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LANNETRA.Common.Helpers;
using LANNETRA.Services;
using Syncfusion.SfChart.XForms;
using System.Net.Http;
using System.Net.Http.Headers;
using Xamarin.Forms.PancakeView;

namespace LANNETRA.Views
{
    public partial class DisponibilidadPage : ContentPage
    {

        private object LoadDataTemplateOvest()
        {
            var grid = new Grid
            {
                ColumnSpacing = 2,
                RowSpacing = 2,
                Margin = new Thickness(0, 0, 0, 2)
            };
            // Eight star columns share the width equally. If cells are added or removed, the
            // column indexes 0 to 7 used below must change with them.
            for (int i = 0; i < 8; i++)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            }

            var dayCell = new PancakeView { Style = (Xamarin.Forms.Style)FindResource("StyleButtonYumiCons") };
            // The gradient's start and end colors are bound from the row item rather than set from
            // resources.
            dayCell.SetBinding(PancakeView.BackgroundGradientStartColorProperty, "ColorDesde");
            dayCell.SetBinding(PancakeView.BackgroundGradientEndColorProperty, "ColorHasta");
            var dayLabel = new Label();
            // The "dd" format keeps only the two-digit day of a date, so the 5th shows "05".
            dayLabel.SetBinding(Label.TextProperty, "DATA", stringFormat: "{0:dd}");
            dayLabel.Style = (Xamarin.Forms.Style)FindResource("StyleLabelCenter");
            dayCell.Content = dayLabel;
            Grid.SetColumn(dayCell, 0);
            grid.Children.Add(dayCell);

            // Each call passes a column index and a property path, and the cell adds itself to
            // that column.
            grid.Children.Add(CreateCountCell(1, "CS"));
            grid.Children.Add(CreateCountCell(2, "CD"));
            grid.Children.Add(CreateCountCell(3, "CM"));
            grid.Children.Add(CreateCountCell(4, "CD_CM"));
            grid.Children.Add(CreateCountCell(5, "CSUI"));
            grid.Children.Add(CreateCountCell(6, "FAM"));

            var totalCell = new PancakeView { Style = (Xamarin.Forms.Style)FindResource("StyleButtonYumiOvest") };
            var totalLabel = new Label();
            totalLabel.SetBinding(Label.TextProperty, "TOTAL", stringFormat: "{0:N0}");
            totalLabel.Style = (Xamarin.Forms.Style)FindResource("StyleLabelCenter");
            totalLabel.TextColor = (Color)FindResource("ColorTextOvest");
            totalCell.Content = totalLabel;
            Grid.SetColumn(totalCell, 7);
            grid.Children.Add(totalCell);

            return grid;
        }

        private PancakeView CreateCountCell(int column, string path)
        {
            var cell = new PancakeView
            {
                Style = (Xamarin.Forms.Style)FindResource("StyleButtonYumiGray"),
                BorderColor = (Color)FindResource("ColorOvest")
            };
            var label = new Label();
            // N0 adds group separators and drops decimals, so 1234.6 shows as "1,235" under an
            // English culture.
            label.SetBinding(Label.TextProperty, path, stringFormat: "{0:N0}");
            label.Style = (Xamarin.Forms.Style)FindResource("StyleLabelCenter");
            label.TextColor = Color.Black;
            cell.Content = label;
            Grid.SetColumn(cell, column);
            return cell;
        }

        /// <summary>
        /// Page resources are checked before application resources. A missing key returns null,
        /// which leaves a Style cast null but makes a Color cast throw.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
