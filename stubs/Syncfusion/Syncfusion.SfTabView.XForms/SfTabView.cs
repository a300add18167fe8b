// Stand-in for Syncfusion.SfTabView.XForms (SfTabView, SfTabItem): a tab view whose Items keep each
// tab's Title and Content; only the selected item's Content is on screen (as this view's Content),
// and changing SelectedIndex raises SelectionChanged. Nothing is drawn, the phone prints the tabs.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public int Index { get; set; }

        public string Name { get; set; }
    }

    [ContentProperty(nameof(Content))]
    public class SfTabItem : BindableObject
    {
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(SfTabItem), null);

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfTabItem), null);

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public View Content
        {
            get { return (View)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (Content != null)
            {
                SetInheritedBindingContext(Content, BindingContext);
            }
        }
    }

    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : ContentView
    {
        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        public SfTabView()
        {
            SyncfusionLicenseProvider.ValidateLicense();
            Items = new TabItemCollection();
            Items.CollectionChanged += OnItemsChanged;
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public TabItemCollection Items { get; }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var item in Items)
            {
                SetInheritedBindingContext(item, BindingContext);
            }
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabView = (SfTabView)bindable;
            var index = (int)newValue;
            tabView.ShowSelectedItem();
            var name = index >= 0 && index < tabView.Items.Count ? tabView.Items[index].Title : null;
            tabView.SelectionChanged?.Invoke(tabView, new SelectionChangedEventArgs { Index = index, Name = name });
        }

        private void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (SfTabItem item in e.OldItems)
                {
                    item.PropertyChanged -= OnItemPropertyChanged;
                }
            }
            if (e.NewItems != null)
            {
                foreach (SfTabItem item in e.NewItems)
                {
                    SetInheritedBindingContext(item, BindingContext);
                    item.PropertyChanged += OnItemPropertyChanged;
                }
            }
            ShowSelectedItem();
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SfTabItem.ContentProperty.PropertyName)
            {
                ShowSelectedItem();
            }
        }

        /// <summary>
        /// Only the selected item's Content is put on screen, and Title is just kept; Syncfusion's
        /// SfTabView also shows a header bar with each item's Title.
        /// </summary>
        private void ShowSelectedItem()
        {
            var index = SelectedIndex;
            var content = index >= 0 && index < Items.Count ? Items[index].Content : null;
            if (Content != content)
            {
                Content = content;
            }
        }
    }
}
