// Stand-in for Plugin.Permissions (not served by any registry): a request grants, as the
// device's user would; a test may set a status to denied.
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum Permission { Camera, Microphone, Storage, Photos }

    public enum PermissionStatus { Denied, Granted, Unknown }
}

namespace Plugin.Permissions
{
    public class CrossPermissions
    {
        public static CrossPermissions Current { get; } = new CrossPermissions();

        /// <summary>What the device's user answers to a request; a test may deny one.</summary>
        public Dictionary<Permission, PermissionStatus> Answers { get; } = new Dictionary<Permission, PermissionStatus>();

        readonly Dictionary<Permission, PermissionStatus> statuses = new Dictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(statuses.TryGetValue(permission, out var s) ? s : PermissionStatus.Unknown);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var p in permissions)
                result[p] = statuses[p] = Answers.TryGetValue(p, out var a) ? a : PermissionStatus.Granted;
            return Task.FromResult(result);
        }
    }
}
