/*
 * Modal page that either closes itself or opens a Telegram bot link, passing the running platform
 * as the link's start parameter.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TelegramPopupPage : ContentPage
    {
        public TelegramPopupPage()
        {
            InitializeComponent();
        }

        async void BackButton_Clicked(object sender, EventArgs e)
        {
            // Any exception from closing the modal is caught and ignored, so a failed close leaves
            // the page open without an error.
            try 
            {
                await Application.Current.MainPage.Navigation.PopModalAsync();
            } 
            catch { }
        }

        async void GoToBotButton_Clicked(object sender, EventArgs e)
        {
            // Every platform other than Android gets the iOS start value, and the result of
            // TryOpenAsync is discarded.
            if(Device.RuntimePlatform == "Android")
                await Launcher.TryOpenAsync("https://t.me/JalsaRiaBot?start=Android");
            else
                await Launcher.TryOpenAsync("https://t.me/JalsaRiaBot?start=iOS");
        }
    }
}
