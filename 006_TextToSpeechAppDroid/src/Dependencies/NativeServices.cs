/*
 * Android helpers that act on the main activity. A theme change restarts that activity so its
 * views are rebuilt under the new theme. GetVisibleFragment walks the support fragment manager's
 * list and returns the first fragment that is currently visible, or null if none is.
 */
using AndroidX.AppCompat.App;
using AndroidX.Fragment.App;
using AndroidX.AppCompat.Widget;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using Android.Views;
using Android.Widget;
using TextToSpeechApp.Dependencies;
using Button = Android.Widget.Button;
using View = Android.Views.View;
using Android.Content;
using System.Linq;

[assembly: Xamarin.Forms.Dependency(typeof(TextToSpeechApp.Droid.Dependencies.NativeServices))]

namespace TextToSpeechApp.Droid.Dependencies
{
    public class NativeServices : INativeServices
    {
        public void OnThemeChanged(ThemeManager.Themes theme)
        {
            var act = MainActivity.Instance;
            var intent = ((AppCompatActivity)MainActivity.Instance).Intent;
            // Reusing the activity's own launching intent makes the new instance open the same way
            // as the one being finished.
            act.Finish();
            act.StartActivity(intent);
        }

        public Fragment GetVisibleFragment()
        {
            var fragments = (((FragmentActivity)MainActivity.Instance).SupportFragmentManager.Fragments).ToList();
            if (fragments != null)
            {
                foreach (Fragment fragment in fragments)
                {
                    if (fragment != null && fragment.IsVisible)
                        return fragment;
                }
            }
            return null;
        }
    }
}
