// Stand-in for the Android side of the plugins: Plugin.CurrentActivity (CrossCurrentActivity),
// Plugin.Permissions' PermissionsImplementation (asks Android for the permission and hands the answer
// to the Plugin.Permissions stand-in), PancakeView's renderer and Xamarin.Essentials' Platform.Init.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android;
using Android.App;
using Android.OS;
using Plugin.CurrentActivity;
using Plugin.Permissions.Abstractions;
using AndroidPermission = Android.Content.PM.Permission;

namespace Plugin.CurrentActivity
{
    public class CurrentActivityImplementation
    {
        bool initialized;

        /// <summary>The activity on top, once Init has been called.</summary>
        public Activity Activity => initialized ? Phone.CurrentActivity : null;

        public void Init(Activity activity, Bundle bundle)
        {
            initialized = true;
        }
    }

    public static class CrossCurrentActivity
    {
        public static CurrentActivityImplementation Current { get; } = new CurrentActivityImplementation();
    }
}

namespace Plugin.Permissions
{
    public class PermissionsImplementation
    {
        const int RequestCode = 25;

        static readonly Dictionary<Permission, string> manifestNames = new Dictionary<Permission, string>
        {
            { Permission.Phone, Manifest.Permission.ReadPhoneState }
        };

        readonly Dictionary<Permission, TaskCompletionSource<PermissionStatus>> pending = new Dictionary<Permission, TaskCompletionSource<PermissionStatus>>();

        public static PermissionsImplementation Current { get; } = new PermissionsImplementation();

        /// <summary>Makes CrossPermissions' requests go to Android's permission dialog.</summary>
        internal void Install()
        {
            CrossPermissions.Current.RequestHandler = Request;
        }

        Task<PermissionStatus> Request(Permission permission)
        {
            var activity = CrossCurrentActivity.Current.Activity;
            var name = manifestNames[permission];
            if (activity == null)
                return Task.FromResult(PermissionStatus.Unknown);
            if (activity.CheckSelfPermission(name) == AndroidPermission.Granted)
                return Task.FromResult(PermissionStatus.Granted);
            TaskCompletionSource<PermissionStatus> request;
            lock (pending)
            {
                if (!pending.TryGetValue(permission, out request))
                {
                    request = new TaskCompletionSource<PermissionStatus>();
                    pending[permission] = request;
                }
            }
            activity.RequestPermissions(new[] { name }, RequestCode);
            return request.Task;
        }

        /// <summary>The activity's permission result, forwarded to the plugin's waiting requests.</summary>
        public void OnRequestPermissionsResult(int requestCode, string[] permissions, AndroidPermission[] grantResults)
        {
            for (int i = 0; i < permissions.Length; i++)
            {
                var permission = manifestNames.FirstOrDefault(p => p.Value == permissions[i]);
                if (permission.Value == null)
                    continue;
                var status = grantResults[i] == AndroidPermission.Granted ? PermissionStatus.Granted : PermissionStatus.Denied;
                TaskCompletionSource<PermissionStatus> request;
                lock (pending)
                {
                    if (pending.TryGetValue(permission.Key, out request))
                        pending.Remove(permission.Key);
                }
                CrossPermissions.Current.SetStatus(permission.Key, status);
                request?.TrySetResult(status);
            }
        }
    }
}

namespace Xamarin.Forms.PancakeView.Droid
{
    public static class PancakeViewRenderer
    {
        /// <summary>Registers the renderer; the stand-in draws nothing, so there is none to register.</summary>
        public static void Init()
        {
        }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>Hands Essentials the activity; the Essentials stand-in (Email) needs none.</summary>
        public static void Init(Activity activity, Bundle bundle)
        {
        }
    }
}
