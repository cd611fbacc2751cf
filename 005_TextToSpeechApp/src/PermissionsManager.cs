using System.Threading.Tasks;
using Xamarin.Essentials;

namespace TextToSpeechApp
{
    public static class PermissionsManager
    {
        /// <summary>
        /// True when writing to shared storage is allowed, asking the user first if it is not yet.
        /// </summary>
        public static async Task<bool> CheckWriteExternalStoragePermission()
        {
            var status = await Permissions.CheckStatusAsync<Permissions.StorageWrite>();

            if (status != PermissionStatus.Granted)
                status = await Permissions.RequestAsync<Permissions.StorageWrite>();

            return status == PermissionStatus.Granted;
        }
    }
}
