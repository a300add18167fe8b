// Stand-in for Syncfusion.SfListView.XForms (SfListView): a list that builds one view per item of
// ItemsSource from ItemTemplate (bound to the item) and keeps them in a StackLayout as its Content,
// rebuilt whenever the source or its items change; nothing is drawn, the phone prints the rows.
using System.Collections;
using System.Collections.Specialized;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    /// <summary>
    /// Only None exists here; Syncfusion's SelectionMode also has Single, Multiple and
    /// SingleDeselect.
    /// </summary>
    public enum SelectionMode
    {
        None
    }

    /// <summary>
    /// Syncfusion's TouchGesture also has DoubleTap and Hold; here only Tap exists.
    /// </summary>
    public enum TouchGesture
    {
        Tap
    }

    /// <summary>
    /// The selection properties are only stored and nothing ever selects a row, unlike Syncfusion's
    /// SfListView, which selects and highlights items.
    /// </summary>
    public class SfListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (bindable, oldValue, newValue) => ((SfListView)bindable).BuildItems());

        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfListView), SelectionMode.None);

        public static readonly BindableProperty SelectionGestureProperty =
            BindableProperty.Create(nameof(SelectionGesture), typeof(TouchGesture), typeof(SfListView), TouchGesture.Tap);

        public static readonly BindableProperty SelectionBackgroundColorProperty =
            BindableProperty.Create(nameof(SelectionBackgroundColor), typeof(Color), typeof(SfListView), Color.Default);

        private readonly StackLayout itemsLayout = new StackLayout { Spacing = 0 };

        public SfListView()
        {
            SyncfusionLicenseProvider.ValidateLicense();
            Content = itemsLayout;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public SelectionMode SelectionMode
        {
            get { return (SelectionMode)GetValue(SelectionModeProperty); }
            set { SetValue(SelectionModeProperty, value); }
        }

        public TouchGesture SelectionGesture
        {
            get { return (TouchGesture)GetValue(SelectionGestureProperty); }
            set { SetValue(SelectionGestureProperty, value); }
        }

        public Color SelectionBackgroundColor
        {
            get { return (Color)GetValue(SelectionBackgroundColorProperty); }
            set { SetValue(SelectionBackgroundColorProperty, value); }
        }

        private static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var listView = (SfListView)bindable;
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= listView.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += listView.OnItemsChanged;
            }
            listView.BuildItems();
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildItems();
        }

        private void BuildItems()
        {
            itemsLayout.Children.Clear();
            if (ItemsSource == null || ItemTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                var template = ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemTemplate;
                var content = template.CreateContent();
                var view = content is ViewCell cell ? cell.View : (View)content;
                view.BindingContext = item;
                itemsLayout.Children.Add(view);
            }
        }
    }
}
