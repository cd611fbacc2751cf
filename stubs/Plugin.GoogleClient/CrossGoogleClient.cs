// Stand-in for Google sign-in (Plugin.GoogleClient). LoginAsync signs in the device's account:
// a local stand-in account (DeviceAccount, which a test may replace, or set to null for a device
// with no account, when sign-in comes back Canceled). Nothing stays signed in here, so Logout has
// nothing to undo.
using System;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

namespace Plugin.GoogleClient
{
    public static class CrossGoogleClient
    {
        public static GoogleClientManager Current { get; } = new GoogleClientManager();

        /// <summary>The account on this device; a test may set another one, or null.</summary>
        public static GoogleUser DeviceAccount { get; set; } = LocalAccount();

        static GoogleUser LocalAccount()
        {
            string name = Environment.UserName;
            string email = name + "@localhost";
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(email));
            return new GoogleUser { Id = Convert.ToHexString(hash, 0, 10).ToLowerInvariant(), Name = name, Email = email };
        }
    }

    public class GoogleClientManager
    {
        public Task<GoogleResponse<GoogleUser>> LoginAsync()
        {
            GoogleUser account = CrossGoogleClient.DeviceAccount;
            if (account == null)
                return Task.FromResult(new GoogleResponse<GoogleUser>(GoogleActionStatus.Canceled, null));
            return Task.FromResult(new GoogleResponse<GoogleUser>(GoogleActionStatus.Completed, account));
        }

        public void Logout()
        {
        }
    }

    public class GoogleUser
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
    }

    public enum GoogleActionStatus
    {
        Completed,
        Canceled,
    }

    public class GoogleResponse<T>
    {
        public GoogleResponse(GoogleActionStatus status, T data)
        {
            Status = status;
            Data = data;
        }

        public GoogleActionStatus Status { get; }
        public T Data { get; }
    }
}
