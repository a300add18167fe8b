using LANNETRA.Common.Models.Erp;
using LANNETRA.Common.Services;
using LANNETRA.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using LANNETRA.Common;
using Syncfusion.XForms.TabView;
using Syncfusion.SfPicker.XForms;


namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisponibilidadPage : ContentPage
    {
        /// <summary>
        /// Any code that touches named controls from the XAML must come after InitializeComponent,
        /// since those fields are null before it runs.
        /// </summary>
        public DisponibilidadPage()
        {
            InitializeComponent();
        }
    }
}
