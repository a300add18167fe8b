using Android.App;
using Android.Content;
using Android.OS;

namespace LANNETRA.Droid
{
    /// <summary>
    /// The launcher: starts MainActivity with the extras it was given (a tapped notification's data)
    /// and closes.
    /// </summary>
    [Activity(Label = "LANNETRA", Icon = "@drawable/ic_launcher_new", Theme = "@style/MainTheme", MainLauncher = true)]
    public class SplashScreenActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var intent = new Intent(this, typeof(MainActivity));
            if (Intent.Extras != null)
            {
                intent.PutExtras(Intent.Extras);
            }
            StartActivity(intent);
            Finish();
        }
    }
}
