/*
 * Code-behind for the main page. Its constructor only loads the layout defined in XAML.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using System.ComponentModel;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [DesignTimeVisible(false)]
    public partial class MainPage : ContentPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
