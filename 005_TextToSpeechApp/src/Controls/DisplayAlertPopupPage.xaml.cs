/*
 * Shows a modal alert with a title and text, whose buttons can open the platform's app store page,
 * push a top-up page for the given user, or start a premium offer. The OK and top-up handlers
 * close the popup by popping the modal from the main page's navigation.
 */
using System;
using TextToSpeechApp.Pages;
using TextToSpeechApp;
using TranslateEx;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DisplayAlertPopupPage : ContentPage
    {
        public string PlainText { get; }

        private XamarinUser _client { get; }

        public bool IsRequestTopUpRequired { get; }

        private bool _updateRequired = false;

        public DisplayAlertPopupPage(string title, string text, XamarinUser client, bool updateRequired = false, bool isRequestTopUpRequired = false)
        {
            InitializeComponent();

            PopupTitle.Text = title;
            PlainText = text;
            IsRequestTopUpRequired = isRequestTopUpRequired;
            _client = client;

            // Only when an update is required does the OK button get the update label, and the OK
            // handler then opens a store page.
            if (updateRequired)
            {
                OkButton.Text = TextToSpeechApp.Resources.Resource.Update;
                _updateRequired = updateRequired;
            }

            // Binding to itself lets the XAML read PlainText and IsRequestTopUpRequired.
            BindingContext = this;
        }

        private async void OkButton_Clicked(object sender, EventArgs e)
        {
            if(_updateRequired)
            {
                var url = string.Empty;

                if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.macOS)
                {
                    url = "https://apps.apple.com/us/app/idYOUR_APP_STORE_ID";
                }

                if (Device.RuntimePlatform == Device.Android)
                {
                    url = "https://play.google.com/store/apps/details?id=YOUR_PLAY_STORE_PACKAGE_ID";
                }

                await Launcher.TryOpenAsync(url);
            }

            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private async void TopUpButton_Clicked(object sender, EventArgs e)
        {
            // The top-up page is pushed before the modal is popped, both on the main page's
            // navigation.
            await Application.Current.MainPage.Navigation.PushAsync(new TopUpPage(_client));
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }

        private async void GetPremiumButton_Clicked(object sender, EventArgs e)
        {
            // Unlike the other handlers, this one leaves the popup open.
            await App.OfferPremium(_client);
        }
    }
}
