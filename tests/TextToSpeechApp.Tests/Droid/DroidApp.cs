using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Droid;
using TextToSpeechApp.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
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

        /// <summary>Waits for a page of this type to be the one on top.</summary>
        public static Task<T> ShownAsync<T>() where T : Page => WaitForAsync(() => Screen.ShownPages.LastOrDefault() as T);

        /// <summary>Waits for the newest open dialog, or the newest that matches.</summary>
        public static Task<OpenDialog> DialogAsync(Func<OpenDialog, bool> which = null) =>
            WaitForAsync(() => Screen.Dialogs.LastOrDefault(which ?? (dialog => true)));

        /// <summary>Waits for the newest open dialog and answers it with the button or text given, else its first button.</summary>
        public static async Task<OpenDialog> AnswerAsync(string answer = null)
        {
            var dialog = await DialogAsync();
            dialog.Answer(answer ?? dialog.Buttons[0]);
            return dialog;
        }

        public static Task TapAsync(View view) =>
            OnMainAsync(() => { foreach (var tap in view.GestureRecognizers.OfType<TapGestureRecognizer>()) tap.SendTapped(view); });

        /// <summary>Waits for the tabbed page's title bar and gives its button: 0 the menu, 1 Telegram, 2 the diamond.</summary>
        public static Task<Button> TitleButtonAsync(int index) => WaitForAsync(() =>
            (NavigationPage.GetTitleView(Screen.ShownPages.OfType<TTSTabbedPage>().FirstOrDefault() ?? new Page()) as StackLayout)?.Children.OfType<Button>().ElementAt(index));

        public static async Task<PopUpMenuPage> OpenMenuAsync()
        {
            var button = await TitleButtonAsync(0);
            await OnMainAsync(() => button.SendClicked());
            return await ShownAsync<PopUpMenuPage>();
        }

        public static Task<MenuTile> TileAsync(PopUpMenuPage menu, Type type) =>
            WaitForAsync(() => menu.FindByName<FlexLayout>("MenuItemsFlexLayout").Children.Cast<MenuTile>().FirstOrDefault(t => t.Type == type));

        public static async Task<MenuTile> TapTileAsync(PopUpMenuPage menu, Type type)
        {
            var tile = await TileAsync(menu, type);
            await TapAsync(tile.Content);
            return tile;
        }

        /// <summary>Opens the menu, taps the page's tile and waits for the page.</summary>
        public static async Task<T> OpenFromMenuAsync<T>() where T : Page
        {
            await TapTileAsync(await OpenMenuAsync(), typeof(T));
            return await ShownAsync<T>();
        }
    }
}
