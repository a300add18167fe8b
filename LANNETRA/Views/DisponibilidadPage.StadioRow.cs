/*
 * Builds, in code, one table row of seven equal-width cells. Each cell is a PancakeView holding a
 * centred label bound to one property of the row's binding context. Column 0 shows DATA with a
 * gradient bound to ColorDesde and ColorHasta. Columns 1 to 5 show gray numeric cells, and column
 * 6 shows TOTAL. CreateValueCell wraps CreateCell, which sets the column, style, binding and
 * label.
 */
namespace LANNETRA.Views {
    public partial class DisponibilidadPage : Xamarin.Forms.ContentPage {

        private sealed partial class StadioRowTemplate {

            internal object LoadDataTemplate() {
                Xamarin.Forms.Grid grid = new Xamarin.Forms.Grid {
                    ColumnSpacing = 2d,
                    RowSpacing = 2d,
                    Margin = new Xamarin.Forms.Thickness(0d, 0d, 0d, 2d)
                };
                // Star width on all seven columns splits the row evenly, so cells line up across
                // rows.
                for (int column = 0; column < 7; column++) {
                    grid.ColumnDefinitions.Add(new Xamarin.Forms.ColumnDefinition { Width = Xamarin.Forms.GridLength.Star });
                }

                // The "dd" format renders only the day part of DATA.
                Xamarin.Forms.PancakeView.PancakeView dayCell = CreateCell(0, "StyleButtonYumiCons", "DATA", "{0:dd}");
                dayCell.SetBinding(Xamarin.Forms.PancakeView.PancakeView.BackgroundGradientStartColorProperty, new Xamarin.Forms.Binding("ColorDesde"));
                dayCell.SetBinding(Xamarin.Forms.PancakeView.PancakeView.BackgroundGradientEndColorProperty, new Xamarin.Forms.Binding("ColorHasta"));
                grid.Children.Add(dayCell);

                grid.Children.Add(CreateValueCell(1, "CD"));
                grid.Children.Add(CreateValueCell(2, "CM"));
                grid.Children.Add(CreateValueCell(3, "CD_CM"));
                grid.Children.Add(CreateValueCell(4, "CSUI"));
                grid.Children.Add(CreateValueCell(5, "FAM"));

                // N0 shows no decimals and uses culture group separators, so 1234.5 appears as
                // "1,235" in en-US.
                grid.Children.Add(CreateCell(6, "StyleButtonYumiStadio", "TOTAL", "{0:N0}"));
                return grid;
            }

            private static Xamarin.Forms.PancakeView.PancakeView CreateValueCell(int column, string path) {
                Xamarin.Forms.PancakeView.PancakeView cell = CreateCell(column, "StyleButtonYumiGray", path, "{0:N0}");
                cell.SetDynamicResource(Xamarin.Forms.PancakeView.PancakeView.BorderColorProperty, "GradienteColorStadioDesde");
                ((Xamarin.Forms.Label)cell.Content).TextColor = Xamarin.Forms.Color.Black;
                return cell;
            }

            private static Xamarin.Forms.PancakeView.PancakeView CreateCell(int column, string cellStyleKey, string path, string stringFormat) {
                Xamarin.Forms.PancakeView.PancakeView cell = new Xamarin.Forms.PancakeView.PancakeView();
                Xamarin.Forms.Grid.SetColumn(cell, column);
                // A dynamic resource resolves the style by key at runtime, so a replaced resource
                // restyles cells that already exist.
                cell.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, cellStyleKey);

                Xamarin.Forms.Label label = new Xamarin.Forms.Label();
                label.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding(path, stringFormat: stringFormat));
                label.SetDynamicResource(Xamarin.Forms.VisualElement.StyleProperty, "StyleLabelCenter");

                cell.Content = label;
                return cell;
            }
        }
    }
}
