using System;
using System.IO;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using TextToSpeechApp.Droid;
using Xamarin.Essentials;
using AndroidApplication = Android.App.Application;

namespace TextToSpeechApp.Tests.Droid
{
    /// <summary>
    /// Launches the phone app on the Android stand-in as the launcher does, and runs work on its main
    /// thread. Screen.ShownPages and Screen.Dialogs (Xamarin.Forms.Platform.Android) show what is on screen.
    /// </summary>
    public static class DroidApp
    {
        /// <summary>
        /// Closes the app a previous test left open, points HOME at a new temp folder, sets the
        /// ServiceAddress setting, runs <paramref name="prepare"/> (to save settings before the start),
        /// starts MainActivity and returns the new home folder once the first screen is shown.
        /// </summary>
        public static async Task<string> LaunchAsync(string serviceAddress, Action prepare = null)
        {
            await OnMainAsync(() => MainActivity.Instance?.Finish());
            string home = Directory.CreateTempSubdirectory("droid-home-").FullName;
            System.Environment.SetEnvironmentVariable("HOME", home);
            Preferences.Set(AppShared.SERVICE_ADDRESS_KEY, serviceAddress);
            prepare?.Invoke();
            AndroidApplication.Context.StartActivity(new Intent(AndroidApplication.Context, typeof(MainActivity)));
            await OnMainAsync(() => { });
            return home;
        }

        /// <summary>
        /// Launches the app with an account that signed in on the service moments ago saved, as a
        /// restart after signing in would; returns that account.
        /// </summary>
        public static async Task<Dto.AspNetUserDto> LaunchSignedInAsync(Service.TtsServiceFixture service)
        {
            var account = await service.SignIn();
            await LaunchAsync(service.BaseAddress, () => Preferences.Set(App.LoggedInKey, Newtonsoft.Json.JsonConvert.SerializeObject(account)));
            return account;
        }

        /// <summary>Runs the work on the main thread after everything queued there before it.</summary>
        public static Task<T> OnMainAsync<T>(Func<T> work)
        {
            var result = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            new Handler(Looper.MainLooper).Post(() =>
            {
                try { result.SetResult(work()); }
                catch (Exception e) { result.SetException(e); }
            });
            return result.Task;
        }

        public static Task OnMainAsync(Action work) => OnMainAsync(() => { work(); return true; });

        /// <summary>Checks on the main thread until the probe gives a value other than null or false, for up to 30 s.</summary>
        public static async Task<T> WaitForAsync<T>(Func<T> probe, double seconds = 30)
        {
            DateTime end = DateTime.UtcNow.AddSeconds(seconds);
            while (true)
            {
                T value = await OnMainAsync(probe);
                if (value != null && !Equals(value, false))
                    return value;
                if (DateTime.UtcNow > end)
                    throw new TimeoutException("Still waiting after " + seconds + " s.");
                await Task.Delay(100);
            }
        }
    }
}
