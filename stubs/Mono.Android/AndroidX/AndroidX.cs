// Stand-in for AndroidX (AppCompat and Fragment): the activity bases, fragments and the toolbar view.
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public class Fragment
    {
        /// <summary>Whether the fragment is on screen now.</summary>
        public bool IsVisible { get; internal set; }
    }

    public class FragmentManager
    {
        public IList<Fragment> Fragments { get; } = new List<Fragment>();
    }

    public class FragmentActivity : Android.App.Activity
    {
        public FragmentManager SupportFragmentManager { get; } = new FragmentManager();
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class Toolbar : View
    {
        public Toolbar(Context context) : base(context)
        {
        }

        /// <summary>The toolbar's menu. Forms' toolbar items are not mirrored here: no page the app shows has any.</summary>
        public IMenu Menu { get; } = new Menu();
    }
}
