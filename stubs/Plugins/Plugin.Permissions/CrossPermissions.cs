// Stand-in for Plugin.Permissions (CrossPermissions, PhonePermission, Permission, PermissionStatus):
// the phone's runtime permissions. The state of each permission is remembered; a request is
// answered by the phone's user through RequestHandler (set by the phone), or completed from the
// Android side through SetStatus; with no handler the request is denied.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Phone
    }

    public enum PermissionStatus
    {
        Unknown,
        Denied,
        Granted
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        protected BasePermission(Permission permission)
        {
            Permission = permission;
        }

        public Permission Permission { get; }
    }

    public class PhonePermission : BasePermission
    {
        public PhonePermission() : base(Permission.Phone)
        {
        }
    }

    public class DevicePermissions
    {
        private readonly object gate = new object();
        private readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();
        private readonly Dictionary<Permission, TaskCompletionSource<PermissionStatus>> pending = new Dictionary<Permission, TaskCompletionSource<PermissionStatus>>();

        /// <summary>
        /// The phone's user answering a permission request; null answers Denied.
        /// </summary>
        public Func<Permission, Task<PermissionStatus>> RequestHandler { get; set; }

        public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(GetStatus(new T().Permission));
        }

        /// <summary>
        /// True once the user has denied the permission, so the app explains before asking again.
        /// </summary>
        public Task<bool> ShouldShowRequestPermissionRationaleAsync(Permission permission)
        {
            return Task.FromResult(GetStatus(permission) == PermissionStatus.Denied);
        }

        public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new()
        {
            var permission = new T().Permission;
            TaskCompletionSource<PermissionStatus> request;
            lock (gate)
            {
                if (GetStatus(permission) == PermissionStatus.Granted)
                {
                    return Task.FromResult(PermissionStatus.Granted);
                }
                if (!pending.TryGetValue(permission, out request))
                {
                    request = new TaskCompletionSource<PermissionStatus>(TaskCreationOptions.RunContinuationsAsynchronously);
                    pending[permission] = request;
                }
            }
            var handler = RequestHandler;
            if (handler == null)
            {
                SetStatus(permission, PermissionStatus.Denied);
            }
            else
            {
                handler(permission).ContinueWith(answer => SetStatus(permission,
                    answer.Status == TaskStatus.RanToCompletion ? answer.Result : PermissionStatus.Denied), TaskScheduler.Default);
            }
            return request.Task;
        }

        /// <summary>
        /// Records the phone's answer for a permission and completes a pending request for it.
        /// </summary>
        public void SetStatus(Permission permission, PermissionStatus status)
        {
            TaskCompletionSource<PermissionStatus> request;
            lock (gate)
            {
                statuses[permission] = status;
                if (pending.TryGetValue(permission, out request))
                {
                    pending.Remove(permission);
                }
            }
            request?.TrySetResult(status);
        }

        private PermissionStatus GetStatus(Permission permission)
        {
            lock (gate)
            {
                return statuses.TryGetValue(permission, out var status) ? status : PermissionStatus.Unknown;
            }
        }
    }

    public static class CrossPermissions
    {
        public static DevicePermissions Current { get; } = new DevicePermissions();
    }
}
