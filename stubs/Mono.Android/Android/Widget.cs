// Stand-in for Android (Mono.Android), namespace Android.Widget: the Android head names Button (in a using alias) only.
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public class Button : View
    {
        public Button(Context context) : base(context)
        {
        }
    }
}
