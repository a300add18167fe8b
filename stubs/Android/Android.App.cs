// Stand-in for Mono.Android's Android.App: the manifest attributes, Activity, Service, Application,
// NotificationManager, NotificationChannel, Notification and PendingIntent, working on the phone's
// state in Phone.cs.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public bool MainLauncher { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }

        public bool Exported { get; set; }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }

        public bool IsFinishing { get; private set; }

        /// <summary>The layout resource id given to SetContentView.</summary>
        public int ContentViewLayout { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public void Finish()
        {
            IsFinishing = true;
            Phone.FinishActivity(this);
        }

        /// <summary>
        /// This stub only records the id; Android inflates the layout and makes it the activity's
        /// content.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            ContentViewLayout = layoutResID;
        }

        public void RequestPermissions(string[] permissions, int requestCode)
        {
            Phone.RequestPermissions(this, permissions, requestCode);
        }

        /// <summary>Created and started by the phone on the UI thread; an activity finished in OnCreate is not started.</summary>
        internal void PerformCreate()
        {
            // This stub always passes a null bundle, where Android passes the saved state when it
            // re-creates an activity.
            OnCreate(null);
            if (!IsFinishing)
                OnStart();
        }
    }

    public class Service : Context
    {
    }

    public class Application : Context
    {
        /// <summary>The application context of the process.</summary>
        public static Context Context => Phone.AppContext;
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly NotificationManager Instance = new NotificationManager();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            Phone.CreateChannel(channel);
        }

        public void Cancel(int id)
        {
            Phone.CancelNotification(id);
        }

        public void CancelAll()
        {
            Phone.CancelAllNotifications();
        }
    }

    public enum NotificationImportance
    {
        Default = 3
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }

        public string Name { get; }

        public NotificationImportance Importance { get; }

        public string Description { get; set; }

        public int LightColor { get; set; }

        public bool LightsEnabled { get; private set; }

        public bool VibrationEnabled { get; private set; }

        public long[] VibrationPattern { get; private set; }

        public Android.Net.Uri Sound { get; private set; }

        public AudioAttributes AudioAttributes { get; private set; }

        public void EnableLights(bool lights)
        {
            LightsEnabled = lights;
        }

        public void EnableVibration(bool vibration)
        {
            VibrationEnabled = vibration;
        }

        public void SetVibrationPattern(long[] pattern)
        {
            VibrationPattern = pattern;
        }

        public void SetSound(Android.Net.Uri sound, AudioAttributes audioAttributes)
        {
            Sound = sound;
            AudioAttributes = audioAttributes;
        }
    }

    /// <summary>A notification as built by NotificationCompat.Builder; Id is set when it is posted.</summary>
    public class Notification : Java.Lang.Object
    {
        public int Id { get; internal set; }

        public string ChannelId { get; internal set; }

        public int SmallIcon { get; internal set; }

        public string Title { get; internal set; }

        public string Text { get; internal set; }

        public bool AutoCancel { get; internal set; }

        public PendingIntent ContentIntent { get; internal set; }

        public List<NotificationCompat.Action> Actions { get; } = new List<NotificationCompat.Action>();

        public int Color { get; internal set; }

        public bool OnlyAlertOnce { get; internal set; }

        public Bitmap LargeIcon { get; internal set; }

        public NotificationCompat.Style Style { get; internal set; }

        public int LightColor { get; internal set; }

        public int LightOnMs { get; internal set; }

        public int LightOffMs { get; internal set; }

        public Android.Net.Uri Sound { get; internal set; }

        public long[] Vibrate { get; internal set; }
    }

    [Flags]
    public enum PendingIntentFlags
    {
        Mutable = 0x02000000,
        UpdateCurrent = 0x08000000,
        OneShot = 0x40000000
    }

    public sealed class PendingIntent : Java.Lang.Object
    {
        readonly Intent intent;
        readonly bool broadcast;
        readonly PendingIntentFlags flags;
        bool cancelled;

        PendingIntent(Intent intent, bool broadcast, PendingIntentFlags flags)
        {
            this.intent = new Intent(intent);
            this.broadcast = broadcast;
            this.flags = flags;
        }

        /// <summary>
        /// This stub ignores the context and requestCode and makes a new pending intent on every
        /// call. Android reuses a matching one with the same intent and request code, and replaces
        /// its extras when UpdateCurrent is set. For apps targeting API level 31 or higher, Android
        /// also throws unless Mutable or Immutable is given.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent, false, flags);
        }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(intent, true, flags);
        }

        /// <summary>An activity intent starts its activity in a new task; a broadcast reaches its receiver.</summary>
        public void Send()
        {
            if (cancelled)
                throw new CanceledException();
            if ((flags & PendingIntentFlags.OneShot) != 0)
                cancelled = true;
            if (broadcast)
                Phone.SendBroadcast(intent);
            else
                Phone.StartActivity(new Intent(intent).AddFlags(ActivityFlags.NewTask));
        }

        public class CanceledException : Exception
        {
        }
    }
}
