/*
 * Renders every Xamarin.Forms ContentPage. On creation it tints the icons in the main activity's
 * toolbar menu with PrimaryTintColor from the first merged resource dictionary, using the main
 * activity when no context is passed.
 */
using View = Android.Views.View;
using AndroidX.AppCompat.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using System.Linq;
using Android.Graphics;
using Android.Views;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.ContentPage), typeof(TextToSpeechApp.Droid.Renderer.DroidContentPageRenderer))]

namespace TextToSpeechApp.Droid.Renderer
{
    public class DroidContentPageRenderer : PageRenderer
    {
        public DroidContentPageRenderer(Android.Content.Context context) : base(context)
        {
            if (context == null)
                context = MainActivity.Instance;

            var toolbar = ((Android.App.Activity)(context as MainActivity)).FindViewById<Toolbar>(
                Resource.Id.toolbar);

            if (toolbar != null)
            {
                // Multiply scales each icon pixel by the tint, so white icons take the tint color
                // and transparent areas stay clear.
                PorterDuffColorFilter colorFilter = new PorterDuffColorFilter(
                    ((Xamarin.Forms.Color)Xamarin.Forms.Application.Current.Resources.MergedDictionaries.ToList()[0]["PrimaryTintColor"]).ToAndroid(),
                    PorterDuff.Mode.Multiply);

                IMenu menu = toolbar.Menu;
                if (menu != null && menu.HasVisibleItems)
                {                     
                        int i = 0;
                        // Items are read by index until GetItem throws IndexOutOfBounds, which
                        // ends the loop. Items without an icon are skipped by the null check.
                        while (true)
                        {
                            IMenuItem item = null;
                            try
                            {
                                item = menu.GetItem(i++);
                            }
                            catch (Java.Lang.IndexOutOfBoundsException)
                            {
                                break;
                            }
                            
                            item.Icon?.SetColorFilter(colorFilter);
                        }
                }
            }
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null || Element == null)
                return;
        }
    }
}
