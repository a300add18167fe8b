// Stand-in for Syncfusion.SfPicker.XForms (SfPicker): a popup picker that keeps its columns
// (ItemsSource), its selection (SelectedItem, two-way) and whether it is open (IsOpen). Nothing is
// drawn: the phone prints it while open, sets SelectedItem, then presses OK or Cancel through
// PressOkButton / PressCancelButton; Cancel puts back the selection the picker had when it opened.
using System;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace Syncfusion.SfPicker.XForms
{
    public class SelectionChangedEventArgs : EventArgs
    {
        public object OldValue { get; set; }

        public object NewValue { get; set; }
    }

    public class SfPicker : View
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(object), typeof(SfPicker), null);

        public static readonly BindableProperty SelectedItemProperty =
            BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SfPicker), null, BindingMode.TwoWay);

        public static readonly BindableProperty HeaderBackgroundColorProperty =
            BindableProperty.Create(nameof(HeaderBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty CancelButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(CancelButtonBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty OKButtonBackgroundColorProperty =
            BindableProperty.Create(nameof(OKButtonBackgroundColor), typeof(Color), typeof(SfPicker), Color.Default);

        public static readonly BindableProperty IsOpenProperty =
            BindableProperty.Create(nameof(IsOpen), typeof(bool), typeof(SfPicker), false, BindingMode.TwoWay, propertyChanged: OnIsOpenChanged);

        private object selectionWhenOpened;

        public SfPicker()
        {
            SyncfusionLicenseProvider.ValidateLicense();
        }

        public event EventHandler<SelectionChangedEventArgs> OkButtonClicked;

        public event EventHandler<SelectionChangedEventArgs> CancelButtonClicked;

        public object ItemsSource
        {
            get { return GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public Color HeaderBackgroundColor
        {
            get { return (Color)GetValue(HeaderBackgroundColorProperty); }
            set { SetValue(HeaderBackgroundColorProperty, value); }
        }

        public Color CancelButtonBackgroundColor
        {
            get { return (Color)GetValue(CancelButtonBackgroundColorProperty); }
            set { SetValue(CancelButtonBackgroundColorProperty, value); }
        }

        public Color OKButtonBackgroundColor
        {
            get { return (Color)GetValue(OKButtonBackgroundColorProperty); }
            set { SetValue(OKButtonBackgroundColorProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        /// <summary>
        /// The phone's user presses OK: the current selection is kept and the picker closes.
        /// </summary>
        public void PressOkButton()
        {
            if (!IsOpen)
            {
                return;
            }
            var args = new SelectionChangedEventArgs { OldValue = selectionWhenOpened, NewValue = SelectedItem };
            IsOpen = false;
            OkButtonClicked?.Invoke(this, args);
        }

        /// <summary>
        /// The phone's user presses Cancel: the selection goes back to what it was when the picker
        /// opened and the picker closes.
        /// </summary>
        public void PressCancelButton()
        {
            if (!IsOpen)
            {
                return;
            }
            var args = new SelectionChangedEventArgs { OldValue = SelectedItem, NewValue = selectionWhenOpened };
            if (SelectedItem != selectionWhenOpened)
            {
                SelectedItem = selectionWhenOpened;
            }
            IsOpen = false;
            CancelButtonClicked?.Invoke(this, args);
        }

        private static void OnIsOpenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var picker = (SfPicker)bindable;
            if ((bool)newValue)
            {
                picker.selectionWhenOpened = picker.SelectedItem;
            }
        }
    }
}
