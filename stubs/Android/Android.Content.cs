// Stand-in for Mono.Android's Android.Content (Context, Intent, ActivityFlags, BroadcastReceiver),
// Android.Content.PM (ConfigChanges, Permission) and Android.Content.Res (Resources).
using System;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string NotificationService = "notification";

        static readonly Resources resources = new Resources();

        public Resources Resources => resources;

        /// <summary>The app's private files folder, made when first asked for.</summary>
        public Java.IO.File FilesDir => new Java.IO.File(Phone.FilesDirectory);

        public Java.Lang.Object GetSystemService(string name)
        {
            // Any name other than NotificationService gives null in this stub, unlike Android,
            // which returns the matching system service.
            return name == NotificationService ? NotificationManager.Instance : null;
        }

        public Permission CheckSelfPermission(string permission)
        {
            return Phone.IsGranted(permission) ? Permission.Granted : Permission.Denied;
        }

        public void StartActivity(Intent intent)
        {
            Phone.StartActivity(intent);
        }
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x04000000,
        NewTask = 0x10000000
    }

    public class Intent : Java.Lang.Object
    {
        Bundle extras;

        /// <summary>
        /// This stub ignores packageContext; Android takes the component's package from it.
        /// </summary>
        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        internal Intent(Intent other)
        {
            Component = other.Component;
            Flags = other.Flags;
            if (other.extras != null)
                extras = new Bundle(other.extras);
        }

        /// <summary>The activity, service or receiver class the intent is for.</summary>
        public Type Component { get; }

        public ActivityFlags Flags { get; private set; }

        /// <summary>A copy of the extras, or null when none were put.</summary>
        public Bundle Extras => extras == null ? null : new Bundle(extras);

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent PutExtra(string name, string value)
        {
            return Put(name, value);
        }

        public Intent PutExtra(string name, int value)
        {
            return Put(name, value);
        }

        public Intent PutExtras(Bundle bundle)
        {
            foreach (var key in bundle.KeySet())
                Put(key, bundle.Get(key));
            return this;
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras?.Get(name) is int value ? value : defaultValue;
        }

        Intent Put(string name, object value)
        {
            if (extras == null)
                extras = new Bundle();
            extras.Put(name, value);
            return this;
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's resources; the stand-in keeps no resource table, so a resource is known by its id.</summary>
    public class Resources : Java.Lang.Object
    {
    }
}
