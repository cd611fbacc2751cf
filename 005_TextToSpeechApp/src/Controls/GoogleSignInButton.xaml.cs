/*
 * Code-behind for a ContentView whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GoogleSignInButton : ContentView
    {
        public GoogleSignInButton()
        {
            // Builds the XAML-declared children; they are unavailable before this call.
            InitializeComponent();
        }
    }
}
