// Stand-in for the Android launcher: launches the app's activity marked MainLauncher on the Android
// stand-in, with the web service's address from --service put into the app's ServiceAddress setting,
// and prints the pages now shown (outermost first).
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;

static class Program
{
    static async Task<int> Main(string[] args)
    {
        int at = Array.IndexOf(args, "--service");
        if (at < 0 || at + 1 >= args.Length)
        {
            Console.Error.WriteLine("usage: AndroidHost --service <address>");
            return 2;
        }
        Preferences.Set(TextToSpeechApp.AppShared.SERVICE_ADDRESS_KEY, args[at + 1]);

        Type launcher = Assembly.Load("TextToSpeechApp.Droid").GetTypes()
            .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        Application.Context.StartActivity(new Intent(Application.Context, launcher));

        // Runs on the main thread after the launch queued before it.
        var shown = new TaskCompletionSource<string>();
        new Handler(Looper.MainLooper).Post(() =>
            shown.SetResult(string.Join(" > ", Screen.ShownPages.Select(page => page.GetType().Name))));
        Console.WriteLine("Shown: " + await shown.Task);
        return 0;
    }
}
