/*
 * A plain activity that only shows the NotificationLayout view; it declares an alert channel id
 * and a notification id but creates no channel or notification itself.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace LANNETRA.Droid
{
    public class NotificationActivity : Activity
    {
        internal static readonly string CHANNEL_ID_ALERT = "my_notification_channel_alert";

        internal static readonly int NOTIFICATION_ID_ALERT = 100;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.NotificationLayout);
        }

    }
}
