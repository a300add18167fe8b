/*
 * Hosts the Xamarin.Forms application on Android and prepares notifications before the shared App
 * is loaded. OnCreate sets the tab and toolbar layouts, initializes the plugins, and clears
 * notifications already on screen. It then checks for Google Play Services, creates the
 * notification channel, starts Firebase and subscribes to the "global" topic. On each start,
 * OnStart asks for the notification permission on Android 13 and later, and the answer is passed
 * to the Permissions plugin.
 */
using Android.App;
using Android.Content.PM;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Firebase;
using Firebase.Iid;
using Firebase.Messaging;
using Plugin.CurrentActivity;
using Plugin.Permissions;
using Xamarin.Forms.PancakeView.Droid;

namespace LANNETRA.Droid
{
    /// <summary>
    /// Handling ScreenSize and Orientation changes here means a rotation does not recreate the
    /// activity, so the setup in OnCreate is not rerun on rotate.
    /// </summary>
    [Activity(Label = "LANNETRA", Icon = "@drawable/ic_launcher_new", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class MainActivity : global::Xamarin.Forms.Platform.Android.FormsAppCompatActivity
    {
        /// <summary>
        /// Id of the channel built in CreateNotificationChannel; on API 26+ notifications posted
        /// with this id take that channel's sound, lights and vibration.
        /// </summary>
        internal static readonly string CHANNEL_ID = "my_notification_channel";

        internal static readonly int NOTIFICATION_ID = 100;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // The layout resources are assigned before base.OnCreate so the Forms activity can use
            // them when it builds its tab bar and toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            CrossCurrentActivity.Current.Init(this, savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            // Init the NuGet package
            Xamarin.Essentials.Platform.Init(this, savedInstanceState);

            // Clean Notifications
            CleanNotification();
            // Only logs the Play Services state, except that an error the user cannot resolve
            // calls Finish on this activity.
            IsPlayServicesAvailable();
            CreateNotificationChannel();
            // Firebase must be initialized before the token is read and the topic subscription
            // below is made.
            FirebaseApp.InitializeApp(this);
            string token = FirebaseInstanceId.Instance.Token;
            // Subscribing to the "global" topic lets this device receive messages sent to that
            // topic.
            FirebaseMessaging.Instance.SubscribeToTopic("global");

            PancakeViewRenderer.Init();
            // Runs last so that every plugin and renderer is initialized before the shared App
            // starts.
            LoadApplication(new App());
        }
        protected override void OnStart()
        {
            base.OnStart();

            string[] PermissionsNotification =
            {
                Android.Manifest.Permission.PostNotifications,
            };

            int requestNotificationId = 0;

            // POST_NOTIFICATIONS is a runtime permission only from API 33; on earlier versions
            // notifications need no request, so the method returns.
            if ((int)global::Android.OS.Build.VERSION.SdkInt < 33)
                return;
            if (this.CheckSelfPermission(Android.Manifest.Permission.PostNotifications) != Android.Content.PM.Permission.Granted)
            {
                // Uses request code 0, and the result arrives in OnRequestPermissionsResult; the
                // request repeats on every start while the permission stays denied.
                this.RequestPermissions(PermissionsNotification, requestNotificationId);

            }
        }

        void CleanNotification()
        {
            NotificationManager notificationManager = (NotificationManager)Android.App.Application.Context.GetSystemService(Android.Content.Context.NotificationService);
            // Removes every notification this app has posted, so old ones are cleared each time
            // the activity is created.
            notificationManager.CancelAll();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // The plugin gets the result before the base class, so any request it is waiting on
            // can complete.
            PermissionsImplementation.Current.OnRequestPermissionsResult(requestCode, permissions, grantResults);

            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }

        /// <summary>
        /// Returns true only for ConnectionResult.Success; a resolvable error logs the platform's
        /// error text, while any other error logs and finishes the activity, and both return false.
        /// </summary>
        public bool IsPlayServicesAvailable()
        {
            int resultCode = Android.Gms.Common.GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(this);
            if (resultCode != Android.Gms.Common.ConnectionResult.Success)
            {
                if (Android.Gms.Common.GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                {
                    Android.Util.Log.Debug(string.Empty, Android.Gms.Common.GoogleApiAvailability.Instance.GetErrorString(resultCode));
                }
                else
                {
                    Android.Util.Log.Debug(string.Empty, "This device is not supported");
                    Finish();
                }

                return false;
            }
            else
            {
                Android.Util.Log.Debug(string.Empty, "Google Play Services is available.");
                return true;
            }
        }

        void CreateNotificationChannel()
        {

            // Notification channels exist only from API 26, so older devices skip this.
            if ((int)Android.OS.Build.VERSION.SdkInt < 26)
                return;

            NotificationChannel channel = new NotificationChannel(CHANNEL_ID, "LANNETRA Notifications", NotificationImportance.Default)
            {
                Description = "LANNETRA Notifications appear in this channel"
            };
            channel.EnableLights(true);
            channel.EnableVibration(true);
            // In an Android vibration pattern the first value is the wait and the second is the
            // vibration, both in milliseconds: 2000 ms of pause, then 2000 ms of vibration.
            channel.SetVibrationPattern(new[] { 2000L, 2000L });
            // ToArgb packs the color into the ARGB int that LightColor expects.
            channel.LightColor = System.Drawing.Color.Yellow.ToArgb();

            var attributes = new AudioAttributes.Builder()
             .SetContentType(AudioContentType.Sonification)
             .SetUsage(AudioUsageKind.Notification).Build();

            var ringtoneUri = global::Android.Media.RingtoneManager.GetDefaultUri(global::Android.Media.RingtoneType.Notification);
            channel.SetSound(ringtoneUri, attributes);

            NotificationManager notificationManager = (NotificationManager)GetSystemService(Android.Content.Context.NotificationService);
            // Re-creating a channel with an existing id does not add a second channel, so calling
            // this on every OnCreate is harmless.
            notificationManager.CreateNotificationChannel(channel);
        }
    }
}
