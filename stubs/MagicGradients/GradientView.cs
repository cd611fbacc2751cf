// Stand-in for MagicGradients' GradientView and CssGradientSource: a plain Xamarin.Forms
// ContentView that holds the gradient it is given (nothing draws it here).
using Xamarin.Forms;

namespace MagicGradients
{
    public class GradientView : ContentView
    {
        public static readonly BindableProperty GradientSourceProperty =
            BindableProperty.Create(nameof(GradientSource), typeof(CssGradientSource), typeof(GradientView));

        public CssGradientSource GradientSource
        {
            get => (CssGradientSource)GetValue(GradientSourceProperty);
            set => SetValue(GradientSourceProperty, value);
        }
    }

    public class CssGradientSource : BindableObject
    {
        public static readonly BindableProperty StylesheetProperty =
            BindableProperty.Create(nameof(Stylesheet), typeof(string), typeof(CssGradientSource));

        public string Stylesheet
        {
            get => (string)GetValue(StylesheetProperty);
            set => SetValue(StylesheetProperty, value);
        }
    }
}
