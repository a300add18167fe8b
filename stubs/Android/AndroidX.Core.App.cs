// Stand-in for AndroidX.Core (Xamarin.AndroidX.Core): NotificationCompat.Builder, its Action and
// BigTextStyle, and NotificationManagerCompat, which posts to the phone's notification shade.
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;

namespace AndroidX.Core.App
{
    public class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetSmallIcon(int icon)
            {
                notification.SmallIcon = icon;
                return this;
            }

            public Builder SetContentTitle(string title)
            {
                notification.Title = title;
                return this;
            }

            public Builder SetContentText(string text)
            {
                notification.Text = text;
                return this;
            }

            public Builder SetAutoCancel(bool autoCancel)
            {
                notification.AutoCancel = autoCancel;
                return this;
            }

            public Builder SetContentIntent(PendingIntent intent)
            {
                notification.ContentIntent = intent;
                return this;
            }

            public Builder AddAction(Action action)
            {
                notification.Actions.Add(action);
                return this;
            }

            public Builder SetColor(int argb)
            {
                notification.Color = argb;
                return this;
            }

            public Builder SetOnlyAlertOnce(bool onlyAlertOnce)
            {
                notification.OnlyAlertOnce = onlyAlertOnce;
                return this;
            }

            public Builder SetLargeIcon(Bitmap icon)
            {
                notification.LargeIcon = icon;
                return this;
            }

            public Builder SetStyle(Style style)
            {
                notification.Style = style;
                return this;
            }

            public Builder SetLights(int argb, int onMs, int offMs)
            {
                notification.LightColor = argb;
                notification.LightOnMs = onMs;
                notification.LightOffMs = offMs;
                return this;
            }

            public Builder SetSound(Android.Net.Uri sound)
            {
                notification.Sound = sound;
                return this;
            }

            public Builder SetVibrate(long[] pattern)
            {
                notification.Vibrate = pattern;
                return this;
            }

            /// <summary>
            /// This stub hands back the same Notification on every call, so later setter calls
            /// change a notification already built or posted; AndroidX builds a new Notification
            /// each time.
            /// </summary>
            public Notification Build() => notification;
        }

        public class Action : Java.Lang.Object
        {
            public Action(int icon, string title, PendingIntent intent)
            {
                Icon = icon;
                Title = title;
                ActionIntent = intent;
            }

            public int Icon { get; }

            public string Title { get; }

            public PendingIntent ActionIntent { get; }
        }

        public abstract class Style : Java.Lang.Object
        {
        }

        /// <summary>Shows the whole content text when expanded.</summary>
        public class BigTextStyle : Style
        {
        }
    }

    public class NotificationManagerCompat
    {
        NotificationManagerCompat()
        {
        }

        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public void Notify(int id, Notification notification)
        {
            Phone.PostNotification(id, notification);
        }
    }
}
