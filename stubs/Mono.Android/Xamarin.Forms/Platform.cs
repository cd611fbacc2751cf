// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): the Forms activity, the
// page renderer base and the colour conversion. A renderer here is created and given its page, as on a
// device, but draws nothing.
using System;
using Android.Content;
using AndroidX.AppCompat.App;
using AColor = Android.Graphics.Color;
using LayoutInflater = Android.Views.LayoutInflater;

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : AppCompatActivity
    {
        Screen screen;
        bool toolbarInflated;

        /// <summary>The layout the navigation bar is inflated from; 0 for none.</summary>
        public static int ToolbarResource { get; set; }

        /// <summary>Makes the application current and shows its MainPage, and whatever it navigates to.</summary>
        protected void LoadApplication(Application application)
        {
            Application.Current = application;
            screen = new Screen(this, application);
        }

        // A navigation page's bar, as its renderer inflates it on a device.
        internal void InflateToolbar()
        {
            if (toolbarInflated || ToolbarResource == 0)
                return;
            toolbarInflated = true;
            Views.Add(LayoutInflater.Inflate(this, ToolbarResource));
        }

        internal override void OnDestroyed() => screen?.Detach();
    }

    public interface IVisualElementRenderer : IRegisterable
    {
        VisualElement Element { get; }

        void SetElement(VisualElement element);
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    public class PageRenderer : IVisualElementRenderer
    {
        public PageRenderer(Context context)
        {
        }

        public Page Element { get; private set; }

        VisualElement IVisualElementRenderer.Element => Element;

        public void SetElement(VisualElement element)
        {
            Page oldElement = Element;
            Element = (Page)element;
            OnElementChanged(new ElementChangedEventArgs<Page>(oldElement, Element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<Page> e)
        {
        }
    }

    public static class ColorExtensions
    {
        public static AColor ToAndroid(this Color self) =>
            new AColor((byte)(byte.MaxValue * self.R), (byte)(byte.MaxValue * self.G), (byte)(byte.MaxValue * self.B), (byte)(byte.MaxValue * self.A));
    }
}
