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

        /// <summary>Each permission's status; a test may set one to Denied, which a request keeps.</summary>
        public Dictionary<Permission, PermissionStatus> Statuses { get; } = new Dictionary<Permission, PermissionStatus>();

        public Task<PermissionStatus> CheckPermissionStatusAsync(Permission permission) =>
            Task.FromResult(Statuses.TryGetValue(permission, out var s) ? s : PermissionStatus.Unknown);

        public Task<Dictionary<Permission, PermissionStatus>> RequestPermissionsAsync(params Permission[] permissions)
        {
            var result = new Dictionary<Permission, PermissionStatus>();
            foreach (var p in permissions)
                result[p] = Statuses[p] = Statuses.TryGetValue(p, out var s) && s == PermissionStatus.Denied ? s : PermissionStatus.Granted;
            return Task.FromResult(result);
        }
    }
}
