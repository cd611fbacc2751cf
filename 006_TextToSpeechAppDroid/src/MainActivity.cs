/*
 * The Android entry activity. It records itself in Instance and sets the toolbar layout before
 * base.OnCreate, which reads it. Then it starts Xamarin.Forms and loads the shared App.
 */
using Android.App;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

namespace TextToSpeechApp.Droid
{
    [Activity(Label = "TextToSpeechApp", MainLauncher = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        public static MainActivity Instance { get; private set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Instance = this;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(savedInstanceState);
            Forms.Init(this, savedInstanceState);
            LoadApplication(new App());
        }
    }
}
