/*
 * Starts the app by registering the component license, creating the login view model, showing the
 * login page and storing the API base address in the shared main view model.
 */
using LANNETRA.ViewModels;
using LANNETRA.Views;
using Syncfusion.Licensing;
using Xamarin.Forms;

namespace LANNETRA
{
    public partial class App : Application
    {
        public App()
        {
              SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
              
            InitializeComponent();
            // Set before the login page is created, so the shared instance already holds it.
            MainViewModel.GetInstance().LoginPage = new LoginViewModel();
            MainPage = new LoginPage();
  
            // Read after InitializeComponent has loaded the application resources.
            MainViewModel.GetInstance().UrlAPIService = Application.Current.Resources["UrlAPIProduccion"].ToString();
        }

        protected override void OnStart()
        {
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
