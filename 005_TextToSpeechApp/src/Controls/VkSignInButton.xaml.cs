/*
 * Code-behind for a reusable Xamarin.Forms view whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VkSignInButton : ContentView
    {
        public VkSignInButton()
        {
            // Builds the XAML-defined content; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
