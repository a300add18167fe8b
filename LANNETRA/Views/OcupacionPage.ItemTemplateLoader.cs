/*
 * Builds, in code, the view for one row of a list on OcupacionPage: a seven-column grid of styled
 * PancakeView cells, each holding one label bound to a property of the row's data. Every style and
 * colour is looked up by key, first in the page's resources and then in the application's. If any
 * key is missing, building the row fails. `root` must be set before `LoadDataTemplate` runs,
 * because the resource lookup reads it on each call.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace LANNETRA.Views
{
    public partial class OcupacionPage : ContentPage
    {
        private sealed partial class ItemTemplateLoader
        {
            /// <summary>
            /// Must be assigned before `LoadDataTemplate` is called. If it is null, the lookup
            /// finds no page resources and falls straight through to the application's resources.
            /// </summary>
            internal OcupacionPage root;

            /// <summary>
            /// The parents a row looks in before the application: the page, whose resources merge
            /// OcupacionPageStyle.
            /// </summary>
            private object[] parentValues => new object[] { root };

            /// <summary>
            /// Builds a new grid on each call, so rows never share controls. The bindings name no
            /// source, so they read from whatever BindingContext the row receives. Each cell's
            /// column index matches its place in this method, from 0 to 6.
            /// </summary>
            internal object LoadDataTemplate()
            {
				Grid grid = new Grid();
				// Zero spacing makes the cell backgrounds touch, with no gaps between them.
				grid.ColumnSpacing = 0;
				grid.RowSpacing = 0;
				ColumnDefinition dataColumn = new ColumnDefinition();
				// All seven columns are Star, so they split the width equally. For example, a row
				// 350 units wide gives each column 50.
				dataColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(dataColumn);
				ColumnDefinition hotelColumn = new ColumnDefinition();
				hotelColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(hotelColumn);
				ColumnDefinition motelColumn = new ColumnDefinition();
				motelColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(motelColumn);
				ColumnDefinition nordColumn = new ColumnDefinition();
				nordColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(nordColumn);
				ColumnDefinition ovestColumn = new ColumnDefinition();
				ovestColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(ovestColumn);
				ColumnDefinition stadioColumn = new ColumnDefinition();
				stadioColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(stadioColumn);
				ColumnDefinition consColumn = new ColumnDefinition();
				consColumn.Width = GridLength.Star;
				grid.ColumnDefinitions.Add(consColumn);
				{
					Xamarin.Forms.PancakeView.PancakeView dataCell = new Xamarin.Forms.PancakeView.PancakeView();
					dataCell.SetValue(Grid.ColumnProperty, 0);
					// The cast throws if the key holds something other than a Style.
					dataCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiCons");
					{
						Label dataLabel = new Label();
						// Shows day then month, two digits each, joined by a dash. The format is
						// applied only if Data is a date value.
						dataLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:dd-MM}", Path = "Data"});
						dataLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelCenter");
						dataCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, dataLabel);
					}
					grid.Children.Add(dataCell);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView hotelCell = new Xamarin.Forms.PancakeView.PancakeView();
					hotelCell.SetValue(Grid.ColumnProperty, 1);
					hotelCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiNordDett");
					{
						Label hotelLabel = new Label();
						// With "#.0", 12.34 shows as "12.3". A value of 0.5 shows as ".5", because
						// "#" drops a leading zero, and 0 shows as ".0".
						hotelLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "N_OccPerc_HO"});
						hotelLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						// A local value outranks a style setter, so this label stays end-aligned
						// whatever StyleLabelRight sets.
						hotelLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
						hotelCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, hotelLabel);
					}
					grid.Children.Add(hotelCell);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView motelCell = new Xamarin.Forms.PancakeView.PancakeView();
					motelCell.SetValue(Grid.ColumnProperty, 2);
					motelCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiNordDett");
					{
						Label motelLabel = new Label();
						motelLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "N_OccPerc_MO"});
						motelLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						motelLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
						motelCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, motelLabel);
					}
					grid.Children.Add(motelCell);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView nordCell = new Xamarin.Forms.PancakeView.PancakeView();
					nordCell.SetValue(Grid.ColumnProperty, 3);
					nordCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiNord");
					{
						Label nordLabel = new Label();
						nordLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "N_OccPerc_AL"});
						nordLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						nordLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
						nordCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, nordLabel);
					}
					grid.Children.Add(nordCell);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView ovestCell = new Xamarin.Forms.PancakeView.PancakeView();
					ovestCell.SetValue(Grid.ColumnProperty, 4);
					ovestCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiOvest");
					{
						Label ovestLabel = new Label();
						ovestLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "O_OccPerc_AL"});
						ovestLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						ovestLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
						// Only this column's label gets its own text colour. The cast throws if
						// the resource is not a Color.
						ovestLabel.TextColor = (Color)FindStaticResource("ColorTextOvest");
						ovestCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, ovestLabel);
					}
					grid.Children.Add(ovestCell);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView stadioCell = new Xamarin.Forms.PancakeView.PancakeView();
					stadioCell.SetValue(Grid.ColumnProperty, 5);
					stadioCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiStadio");
					{
						Label stadioLabel = new Label();
						stadioLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "S_OccPerc_AL"});
						stadioLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						stadioLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
						stadioCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, stadioLabel);
					}
					grid.Children.Add(stadioCell);
				}
				{
					Xamarin.Forms.PancakeView.PancakeView consCell = new Xamarin.Forms.PancakeView.PancakeView();
					consCell.SetValue(Grid.ColumnProperty, 6);
					consCell.Style = (Xamarin.Forms.Style)FindStaticResource("StyleButtonYumiCons");
					{
						Label consLabel = new Label();
						consLabel.SetBinding(Label.TextProperty, new Binding {StringFormat = "{0:#.0}", Path = "C_OccPerc_AL"});
						consLabel.Style = (Xamarin.Forms.Style)FindStaticResource("StyleLabelRight");
						consLabel.SetValue(Label.HorizontalTextAlignmentProperty, TextAlignment.End);
						consCell.SetValue(Xamarin.Forms.ContentView.ContentProperty, consLabel);
					}
					grid.Children.Add(consCell);
				}
				return grid;
            }

            /// <summary>
            /// Resolves a resource key in a fixed order: each entry of `parentValues`, then
            /// `Application.Current`, and it throws if none has the key. The first match wins, so a
            /// page resource hides an application resource with the same key.
            /// </summary>
            private object FindStaticResource(string key)
            {
				foreach (object parent in parentValues)
				{
					// Each parent can be a VisualElement, an Application or a bare
					// ResourceDictionary. Any other type, or null, yields no dictionary and is
					// skipped.
					ResourceDictionary resources = (parent as VisualElement)?.Resources ?? (parent as Application)?.Resources ?? parent as ResourceDictionary;
					if (resources != null && resources.TryGetValue(key, out object value))
						return value;
				}
				// Each part is checked for null, so a missing application or dictionary leads to
				// the exception below instead of a null dereference.
				if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out object applicationValue))
					return applicationValue;
				// Nothing catches this here, so one missing key aborts the whole row build.
				throw new KeyNotFoundException("StaticResource not found for key " + key);
            }
        }
    }
}
