using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;

namespace PrivoLin
{
    public class PermissionChecker
    {
        /// <summary>
        /// Requests the permission when it is not granted yet; true only when it ends granted.
        /// </summary>
        public static async Task<bool> CheckPermissionAsync(Permission permission)
        {
            var status = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);
            if (status != PermissionStatus.Granted)
            {
                var results = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                results.TryGetValue(permission, out status);
            }
            return status == PermissionStatus.Granted;
        }
    }
}
