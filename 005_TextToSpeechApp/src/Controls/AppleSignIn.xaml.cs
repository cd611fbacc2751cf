/*
 * Defines a content view, compiled from XAML, whose constructor only loads its markup-defined
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppleSignIn : ContentView
    {
        public AppleSignIn()
        {
            InitializeComponent();
        }
    }
}
