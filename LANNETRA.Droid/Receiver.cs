/*
 * A receiver that is not exported, so only this app can send to it; it dismisses the single
 * notification whose id arrives in the intent's "notificationId" extra.
 */
using Android.App;
using Android.Content;
using Android.OS;

namespace LANNETRA.Droid
{
    [BroadcastReceiver(Enabled = true, Exported = false)]
    public class Receiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            // Intents without that key are ignored; because the key is checked first, the default
            // of 0 passed to GetIntExtra does not come into play.
            if (intent.Extras.ContainsKey("notificationId"))
            {
                int CurrentNotificationID = intent.GetIntExtra("notificationId", 0);
                NotificationManager notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                notificationManager.Cancel(CurrentNotificationID);
            }
        }
    }
}
