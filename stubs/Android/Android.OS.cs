// Stand-in for Mono.Android's Android.OS (Bundle, Build.VERSION.SdkInt), Android.Manifest.Permission,
// Android.Media (AudioAttributes, RingtoneManager), Android.Net.Uri, Android.Util.Log and
// Android.Runtime (GeneratedEnumAttribute, ResourceIdManager).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values;

        public Bundle()
        {
            values = new Dictionary<string, object>();
        }

        public Bundle(Bundle other)
        {
            values = new Dictionary<string, object>(other.values);
        }

        public bool ContainsKey(string key) => values.ContainsKey(key);

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        public ICollection<string> KeySet() => values.Keys.ToList();

        internal void Put(string key, object value) => values[key] = value;
    }

    public enum BuildVersionCodes
    {
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>The phone's API level (Phone.ApiLevel).</summary>
            public static BuildVersionCodes SdkInt => (BuildVersionCodes)Phone.ApiLevel;
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";

            public const string ReadPhoneState = "android.permission.READ_PHONE_STATE";
        }
    }
}

namespace Android.Media
{
    public enum AudioContentType
    {
        Sonification = 4
    }

    public enum AudioUsageKind
    {
        Notification = 5
    }

    public enum RingtoneType
    {
        Notification = 2
    }

    public class AudioAttributes : Java.Lang.Object
    {
        public AudioContentType ContentType { get; private set; }

        public AudioUsageKind Usage { get; private set; }

        public class Builder : Java.Lang.Object
        {
            readonly AudioAttributes attributes = new AudioAttributes();

            public Builder SetContentType(AudioContentType contentType)
            {
                attributes.ContentType = contentType;
                return this;
            }

            public Builder SetUsage(AudioUsageKind usage)
            {
                attributes.Usage = usage;
                return this;
            }

            /// <summary>
            /// This stub returns the same object on every call, so setters used after Build change
            /// attributes already handed out; Android builds a new AudioAttributes each time.
            /// </summary>
            public AudioAttributes Build() => attributes;
        }
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            return new Android.Net.Uri("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        internal Uri(string text)
        {
            this.text = text;
        }

        public override string ToString() => text;
    }
}

namespace Android.Util
{
    public static class Log
    {
        /// <summary>The phone keeps no log.</summary>
        public static int Debug(string tag, string msg)
        {
            // Both methods always return 0 here; Android returns the number of bytes written.
            return 0;
        }

        public static int Error(string tag, string msg)
        {
            return 0;
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Merges the resource ids of referenced Android libraries into the app's Resource class; the
        /// app references none here, so its generated ids stand as they are.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Java.Lang
{
    public class Object
    {
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
