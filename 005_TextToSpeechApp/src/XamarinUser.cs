using System;
using System.ComponentModel;
using System.Net.Http;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Contracts;
using Dto;
using MarcTron.Plugin;
using Newtonsoft.Json;
using Plugin.GoogleClient;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TextToSpeechApp
{
    /// <summary>
    /// The signed-in account. It is saved as JSON under App.LoggedInKey, so the next start skips
    /// sign-in; the pages bind to Name, Balance and UniqueId.
    /// </summary>
    public class XamarinUser : AspNetUserDto, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The signed-in account's id, for code that has no XamarinUser at hand; null when signed
        /// out.
        /// </summary>
        public static string IdStatic { get; private set; }

        public new int Balance
        {
            get => base.Balance;
            set { base.Balance = value; OnPropertyChanged(); }
        }

        public new string UniqueId
        {
            get => base.UniqueId;
            set { base.UniqueId = value; OnPropertyChanged(); }
        }

        void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Reads the saved account; false when there is none.
        /// </summary>
        public bool InitializeFromDisk()
        {
            string saved = Preferences.Get(App.LoggedInKey, null);
            if (string.IsNullOrWhiteSpace(saved))
                return false;

            AspNetUserDto account = JsonConvert.DeserializeObject<AspNetUserDto>(saved);
            if (account == null || string.IsNullOrWhiteSpace(account.JwtToken))
                return false;

            Take(account);
            return true;
        }

        /// <summary>
        /// Signs in the device's Google account, then with the service. False when the user
        /// cancels; throws when the service cannot be reached or refuses.
        /// </summary>
        public async Task<bool> SignInWithGoogle()
        {
            var login = await CrossGoogleClient.Current.LoginAsync();
            if (login.Status != GoogleActionStatus.Completed || login.Data == null)
                return false;

            await SignIn("GoogleSignIn", new AspNetUserDto
            {
                Email = login.Data.Email,
                Name = login.Data.Name,
                LoginProvider = LoginProvider.Google,
                LoginIdentifier = login.Data.Id
            });
            return true;
        }

        /// <summary>
        /// Signs in with the token VK handed back; throws when the service cannot be reached or
        /// refuses.
        /// </summary>
        public Task SignInWithVk(VkSignInDto vk)
        {
            return SignIn("VkSignIn", vk);
        }

        async Task SignIn(string endpoint, object request)
        {
            using HttpClient client = new();

            var result = await client.PostAsJsonAsync(AppShared.BASE_ACCOUNT_ADDRESS + endpoint, request);
            result.EnsureSuccessStatusCode();

            var account = JsonConvert.DeserializeObject<AspNetUserDto>(await result.Content.ReadAsStringAsync());
            if (account == null || string.IsNullOrWhiteSpace(account.JwtToken))
                throw new InvalidOperationException("The service answered no account.");

            Take(account);
            Save();
        }

        /// <summary>
        /// Forgets the saved account; true when one was signed in.
        /// </summary>
        public bool Logout()
        {
            bool wasSignedIn = Preferences.ContainsKey(App.LoggedInKey);
            Preferences.Remove(App.LoggedInKey);

            Take(new AspNetUserDto());
            return wasSignedIn;
        }

        /// <summary>
        /// Reads the balance from the service. A token the service no longer accepts signs the
        /// user out; other failures leave the balance as it was.
        /// </summary>
        public async Task UpdateBalance()
        {
            if (string.IsNullOrWhiteSpace(JwtToken))
                return;

            try
            {
                Balance = await GetBalanceRequest.GetBalance(AppShared.BASE_USERAPI_ADDRESS, JwtToken, Id);
            }
            catch (UnauthorizedAccessException)
            {
                Device.BeginInvokeOnMainThread(() => AppShared.LogOut(this));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Asks the service for a custom referral code; returns the service's answer to show.
        /// </summary>
        public async Task<string> SetUniqueId(string newUniqueId)
        {
            var result = await SetCustomReferralCodeReques.SetCustomReferralCode(AppShared.BASE_USERAPI_ADDRESS, JwtToken, Id, newUniqueId);

            if (result.Key)
            {
                UniqueId = newUniqueId;
                Save();
            }

            return result.Value;
        }

        /// <summary>
        /// Asks the service to delete the account; returns its answer, empty when it refused.
        /// </summary>
        public Task<string> DeleteAccount(string reason)
        {
            return DeleteAccountRequest.DeleteAccount(AppShared.BASE_USERAPI_ADDRESS, JwtToken, reason);
        }

        /// <summary>
        /// Premium accounts see no ads.
        /// </summary>
        public void SwitchAdsEnabled(bool enabled)
        {
            CrossMTAdmob.Current.AdsEnabled = enabled;
        }

        void Take(AspNetUserDto account)
        {
            Id = account.Id;
            UniqueId = account.UniqueId;
            Name = account.Name;
            Email = account.Email;
            LoginProvider = account.LoginProvider;
            Balance = account.Balance;
            JwtToken = account.JwtToken;
            DateRegistered = account.DateRegistered;
            IsExisted = account.IsExisted;

            IdStatic = account.Id;
        }

        void Save()
        {
            Preferences.Set(App.LoggedInKey, JsonConvert.SerializeObject(new AspNetUserDto
            {
                Id = Id,
                UniqueId = UniqueId,
                Name = Name,
                Email = Email,
                LoginProvider = LoginProvider,
                Balance = Balance,
                JwtToken = JwtToken,
                DateRegistered = DateRegistered,
                IsExisted = IsExisted
            }));
        }
    }
}
