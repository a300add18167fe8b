using System.Collections.Generic;
using Xamarin.Forms;

namespace LANNETRA.Views
{
    public partial class OcupacionPage : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            internal OcupacionPage root;

            /// <summary>
            /// The parents a row looks in before the application: the page, whose resources merge
            /// OcupacionPageStyle.
            /// </summary>
            private object[] parentValues => new object[] { root };

            /// <summary>
            /// Builds one row: a seven-column grid with the date in column 0 and one occupancy
            /// percentage in each of columns 1 to 6. Every cell is a styled PancakeView holding a
            /// single bound Label. Each call returns a new grid, so rows never share views.
            /// </summary>
            internal object LoadDataTemplate()
            {
				// Zero spacing lets the cell backgrounds touch, so the styled cells form a
				// continuous band.
				Grid _Grid = new Grid();
				_Grid.ColumnSpacing = 0;
				_Grid.RowSpacing = 0;
				// All seven columns are one star wide, so the row width is split evenly (a
				// 350-unit row gives 50 per cell). Adding a cell means adding a column here too,
				// or the cell will not get a column of its own.
				ColumnDefinition _ColumnDefinition = new ColumnDefinition();
				_ColumnDefinition.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition);
				ColumnDefinition _ColumnDefinition1 = new ColumnDefinition();
				_ColumnDefinition1.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition1);
				ColumnDefinition _ColumnDefinition2 = new ColumnDefinition();
				_ColumnDefinition2.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition2);
				ColumnDefinition _ColumnDefinition3 = new ColumnDefinition();
				_ColumnDefinition3.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition3);
				ColumnDefinition _ColumnDefinition4 = new ColumnDefinition();
				_ColumnDefinition4.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition4);
				ColumnDefinition _ColumnDefinition5 = new ColumnDefinition();
				_ColumnDefinition5.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition5);
				ColumnDefinition _ColumnDefinition6 = new ColumnDefinition();
				_ColumnDefinition6.Width = GridLength.Star;
				_Grid.ColumnDefinitions.Add(_ColumnDefinition6);
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView.SetValue(Grid.ColumnProperty, 0);
					_PancakeView.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiCons");
					{
						Label _Label = new Label();
						// "dd-MM" shows day and month only, for example 05-03. If the bound value
						// is not a date, the format does not apply.
						_Label.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:dd-MM}", Path = "Data"});
						_Label.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelCenter");
						_PancakeView.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label);
					}
					_Grid.Children.Add(_PancakeView);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView1 = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView1.SetValue(Grid.ColumnProperty, 1);
					_PancakeView1.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiNordDett");
					{
						Label _Label1 = new Label();
						// "#.0" keeps one decimal and drops a leading zero: 72.46 shows as 72.5,
						// 0.5 as .5, and 0 as .0. The decimal separator follows the current
						// culture.
						_Label1.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "N_OccPerc_HO"});
						_Label1.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						// Setting the alignment after the style overrides any alignment the style
						// gives for this label.
						_Label1.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
						_PancakeView1.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label1);
					}
					_Grid.Children.Add(_PancakeView1);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView2 = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView2.SetValue(Grid.ColumnProperty, 2);
					_PancakeView2.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiNordDett");
					{
						Label _Label2 = new Label();
						_Label2.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "N_OccPerc_MO"});
						_Label2.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						_Label2.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
						_PancakeView2.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label2);
					}
					_Grid.Children.Add(_PancakeView2);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView3 = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView3.SetValue(Grid.ColumnProperty, 3);
					_PancakeView3.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiNord");
					{
						Label _Label3 = new Label();
						_Label3.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "N_OccPerc_AL"});
						_Label3.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						_Label3.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
						_PancakeView3.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label3);
					}
					_Grid.Children.Add(_PancakeView3);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView4 = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView4.SetValue(Grid.ColumnProperty, 4);
					_PancakeView4.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiOvest");
					{
						Label _Label4 = new Label();
						_Label4.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "O_OccPerc_AL"});
						_Label4.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						_Label4.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
						// Only this area's value gets its own text colour. Because it is set after
						// the style, it takes precedence over the style's colour. The cast needs
						// the resource to be a Color, or it throws InvalidCastException.
						_Label4.TextColor = (Color)FindStaticResource("ColorTextOvest");
						_PancakeView4.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label4);
					}
					_Grid.Children.Add(_PancakeView4);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView5 = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView5.SetValue(Grid.ColumnProperty, 5);
					_PancakeView5.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiStadio");
					{
						Label _Label5 = new Label();
						_Label5.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "S_OccPerc_AL"});
						_Label5.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						_Label5.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
						_PancakeView5.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label5);
					}
					_Grid.Children.Add(_PancakeView5);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView _PancakeView6 = new Xamarin.Forms.PancakeView.PancakeView();
					_PancakeView6.SetValue(Grid.ColumnProperty, 6);
					// The last area reuses the style of the date cell.
					_PancakeView6.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiCons");
					{
						Label _Label6 = new Label();
						_Label6.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "C_OccPerc_AL"});
						_Label6.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						_Label6.SetValue(Label.HorizontalTextAlignmentProperty, new TextAlignmentConverter().ConvertFromInvariantString("End"));
						_PancakeView6.SetValue(Xamarin.Forms.ContentView.ContentProperty, _Label6);
					}
					_Grid.Children.Add(_PancakeView6);
				}
				return _Grid;
            }

            /// <summary>
            /// Looks the key up in each parent in order and returns the first match, so a nearer
            /// parent overrides a farther one. After that it falls back to the application
            /// resources. A missing key throws KeyNotFoundException while the template is built,
            /// not when it is displayed.
            /// </summary>
            private object FindStaticResource(string key)
            {
				foreach (object parent in parentValues)
				{
					// A parent may be a visual element, the application or a bare dictionary.
					// Anything else gives null and is skipped.
					ResourceDictionary resources = (parent as VisualElement)?.Resources ?? (parent as Application)?.Resources ?? parent as ResourceDictionary;
					if (resources != null && resources.TryGetValue(key, out object value))
						return value;
				}
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
					return applicationValue;
				throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
