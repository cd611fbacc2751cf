/*
 * Static helpers shared across the app: they build the web service's endpoint addresses from a
 * stored setting, ask the service whether the daily bonus or promo-code entry is open to a user,
 * and log the user out. Both availability checks turn every failure, including a thrown exception,
 * into false, so callers only ever get a yes or no.
 */
using System;
using Contracts;
using System.Collections.Concurrent;
using Newtonsoft.Json.Linq;
using TextToSpeechApp.Dependencies;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Net;
using Utils;
using System.Threading.Tasks;
using TextToSpeechApp.Pages;
using Plugin.GoogleClient;

namespace TextToSpeechApp
{
    public static class AppShared
    {
        // The web service's address is the setting ServiceAddress; every call to the service goes
        // through these three.
        public const string SERVICE_ADDRESS_KEY = "ServiceAddress";
        /// <summary>
        /// This is read on every access, so a changed setting applies to the next call. Trailing
        /// slashes are trimmed so the paths joined below get exactly one slash before "/api".
        /// </summary>
        static string ServiceAddress => Preferences.Get(SERVICE_ADDRESS_KEY, "https://tts-service.example").TrimEnd('/');

        public static string BASE_ACCOUNT_ADDRESS => ServiceAddress + "/api/account/";

        public static string BASE_USERAPI_ADDRESS => ServiceAddress + "/api/UserApi/";
        public static string BASE_AUDIO_ADDRESS => ServiceAddress + "/api/Audio/";

        /// <summary>
        /// Static and concurrent, so it can be shared and changed from several threads without
        /// extra locking.
        /// </summary>
        public static ConcurrentDictionary<string, WebClient> DownloadClients = new ConcurrentDictionary<string, WebClient>();

        public static async void PushTo(Type type, XamarinUser client, bool closePopups)
        {
            // The topmost modal page is popped only when asked. Because the method is async void,
            // callers can't await it or see its failure.
            if (closePopups)
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
           
        }
        public static async Task<bool> CheckIfDailyBonusAvailable(XamarinUser Client)
        {
            try
            {
                // Without a token no request is sent at all.
                if (string.IsNullOrWhiteSpace(Client.JwtToken))
                {
                    return false;
                }

                bool isAvailable = await IsDailyBonusAvailableRequest.IsDailyBonusAvailable(BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id);
                if (isAvailable)
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
            catch
            {
                return false;
            }

        }
        /// <summary>
        /// Google sign-out and cookie clearing always run. The root page is replaced with a sign-in
        /// page for a fresh user only when the user's own Logout reports success.
        /// </summary>
        public static void LogOut(XamarinUser Client)
        {
            CrossGoogleClient.Current.Logout();

            DependencyService.Get<ICookieCleaner>().ClearCookies();
            if (Client.Logout())
            {
                Application.Current.MainPage = new NavigationPage(new SignInPage(new XamarinUser()));
               
            }

        }

        public static async Task<bool> CheckIfEnterPromoIsAvailable(XamarinUser Client)
        {
            try
            {
                if (Client.DateRegistered == null)
                {
                    return false;
                }

                // For example, a user registered 30 hours ago gets 30h, which is over the 24h
                // limit, so false comes back without a request. At exactly 24h the check still
                // goes on to ask the server.
                var util = DateTimeOffset.UtcNow - (DateTimeOffset)Client.DateRegistered;

                TimeSpan targetTime = TimeSpan.FromHours(24);

                if(util > targetTime)
                {
                    return false;
                }

                return await IsEnterPromocodeAvailableRequest.IsEnterPromocodeAvailable(BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id);
            }
            catch
            {
                return false;
            }
        }

       

    }
}
