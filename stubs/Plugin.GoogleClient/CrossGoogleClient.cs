// Stand-in for Google sign-in (Plugin.GoogleClient). LoginAsync signs in the device's account:
// a local stand-in account (DeviceAccount, which a test may replace, or set to null for a device
// with no account, when sign-in comes back Canceled). Logout signs it out.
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
        public GoogleUser CurrentUser { get; private set; }

        public Task<GoogleResponse<GoogleUser>> LoginAsync()
        {
            GoogleUser account = CrossGoogleClient.DeviceAccount;
            if (account == null)
                return Task.FromResult(new GoogleResponse<GoogleUser>(GoogleActionStatus.Canceled, null, "No Google account on this device."));
            CurrentUser = account;
            return Task.FromResult(new GoogleResponse<GoogleUser>(GoogleActionStatus.Completed, account, null));
        }

        public void Logout()
        {
            CurrentUser = null;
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
        public GoogleResponse(GoogleActionStatus status, T data, string message)
        {
            Status = status;
            Data = data;
            Message = message;
        }

        public GoogleActionStatus Status { get; }
        public T Data { get; }
        public string Message { get; }
    }
}
