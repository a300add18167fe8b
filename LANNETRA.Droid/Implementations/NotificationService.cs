using Firebase.Iid;
using LANNETRA.Droid.Implementations;
using LANNETRA.Interfaces;
using Xamarin.Forms;

[assembly: Dependency(typeof(NotificationService))]
namespace LANNETRA.Droid.Implementations
{
    /// <summary>
    /// The Firebase push token the server sends this phone's notifications to.
    /// </summary>
    public class NotificationService : INotificationService
    {
        public string GetTokenNotification()
        {
            return FirebaseInstanceId.Instance.Token;
        }
    }
}
