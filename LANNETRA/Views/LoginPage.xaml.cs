using LANNETRA.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LANNETRA.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The device check starts when the page appears, so its alerts have a page to show on.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MainViewModel.GetInstance().LoginPage.IsRunning = true;
            MainViewModel.GetInstance().LoginPage.ChekStatusDevice();
        }
    }
}
