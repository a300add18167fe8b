// Stand-in for Google Play services (Android.Gms.Common: GoogleApiAvailability, ConnectionResult) and
// Firebase (FirebaseApp, FirebaseInstanceId, FirebaseMessaging, FirebaseMessagingService,
// RemoteMessage); push messages come from the phone (Phone.DeliverPush).
using System.Collections.Generic;
using Android;
using Android.App;
using Android.Content;

namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        static readonly Dictionary<int, string> errors = new Dictionary<int, string>
        {
            { 0, "SUCCESS" },
            { 1, "SERVICE_MISSING" },
            { 2, "SERVICE_VERSION_UPDATE_REQUIRED" },
            { 3, "SERVICE_DISABLED" },
            { 9, "SERVICE_INVALID" }
        };

        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>The phone's Play services state (Phone.PlayServicesStatus).</summary>
        public int IsGooglePlayServicesAvailable(Context context) => Phone.PlayServicesStatus;

        /// <summary>Missing, outdated, disabled or invalid Play services can be fixed by the user.</summary>
        public bool IsUserResolvableError(int errorCode) => errorCode != ConnectionResult.Success && errors.ContainsKey(errorCode);

        public string GetErrorString(int errorCode) => errors.TryGetValue(errorCode, out var name) ? name : "UNKNOWN_ERROR_CODE(" + errorCode + ")";
    }
}

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp instance;

        public static FirebaseApp InitializeApp(Context context)
        {
            return instance ?? (instance = new FirebaseApp());
        }
    }
}

namespace Firebase.Iid
{
    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>The installation's push token (Phone.PushToken).</summary>
        public string Token => Phone.PushToken;
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessaging : Java.Lang.Object
    {
        public static FirebaseMessaging Instance { get; } = new FirebaseMessaging();

        public void SubscribeToTopic(string topic)
        {
            Phone.SubscribeToTopic(topic);
        }
    }

    public class FirebaseMessagingService : Service
    {
        /// <summary>Called on a background thread for each data message (Phone.DeliverPush).</summary>
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        internal RemoteMessage(string from, IDictionary<string, string> data)
        {
            From = from;
            Data = data;
        }

        public string From { get; }

        public IDictionary<string, string> Data { get; }
    }
}
