/*
 * Hosts a tabbed page with a text-to-speech tab and a selected-audio tab, both given the same
 * user. Each time the audio tab becomes current, it receives the file name and extension held in
 * two page properties, resets its share and copy buttons and reloads its info. A diamond button
 * shows premium status: the page plays an animation for users not yet marked premium, then queries
 * the subscription service, recolors the button and switches ads. Other buttons push modal pages.
 */
using System;
using System.Threading.Tasks;
using TextToSpeechApp.Controls;
using Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TTSTabbedPage : TabbedPage
    {
        /// <summary>
        /// Starts empty, so the audio tab gets an empty name until something assigns this.
        /// </summary>
        public string TabbedSharedFileName { get; set; } = string.Empty;
        public string TabbedSharedExtension { get; set; } = "mp3";

        public XamarinUser Client { get; set; }

        public TTSTabbedPage (XamarinUser client)
        {
            InitializeComponent();

            Client = client;

            Children.Add(new Text2Speech(client));
            // Created with empty name and extension; the real values are set in
            // OnCurrentPageChanged.
            Children.Add(new SelectedAudio(client, string.Empty, string.Empty));

            // XAML bindings resolve against the page itself.
            BindingContext = this;

            // Async void, so the constructor does not wait; it also runs on every tab change,
            // re-querying status each time.
            ColorDiamond();
        }
        protected override void OnCurrentPageChanged()
        {
            base.OnCurrentPageChanged();

            if (CurrentPage is SelectedAudio selectedAudio && selectedAudio != null)
            {
                selectedAudio.FileName = TabbedSharedFileName;
                selectedAudio.Extension = TabbedSharedExtension;

                // Name and extension are set before LoadInfo so it loads the current values.
                selectedAudio.DisableShareCopyButtons();

                selectedAudio.LoadInfo();
            }

            ColorDiamond();
        }
        async void Button_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new PopUpMenuPage(Client));
        }
        async void DiamondButton_Clicked(object sender, EventArgs e)
        {
            // Users not marked premium get the offer instead of the status popup.
            if (!SendSubscriptionDetailsAndGetUpdateRequest.IsPremiumActive)
            {
                await App.OfferPremium(Client);

                return;
            }

            await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage("PREMIUM", TextToSpeechApp.Resources.Resource.Active, Client, false, false));
        }
        private async void ColorDiamond()
        {
            // Any failure in the animation, the status call or the update is swallowed, leaving
            // the button as it was.
            try
            {
                if (!SendSubscriptionDetailsAndGetUpdateRequest.IsPremiumActive)
                {
                    // Grows to 1.4x and spins over 750 ms, then returns over another 750 ms, about
                    // 1.5 s before the status query.
                    await Task.WhenAll(
                            DiamondButton.ScaleXTo(1.4, 750, Easing.CubicIn),
                            DiamondButton.ScaleYTo(1.4, 750, Easing.CubicIn),
                            DiamondButton.RotateYTo(360, 750, Easing.SinIn)
                        );
                    await Task.WhenAll(
                        DiamondButton.ScaleXTo(1, 750, Easing.CubicOut),
                        DiamondButton.ScaleYTo(1, 750, Easing.CubicOut),
                        DiamondButton.RotateYTo(0, 750, Easing.SinOut)
                        );
                }

                // A null result leaves color and ads unchanged; true means premium and turns ads
                // off, false turns them on.
                var response = await SendSubscriptionDetailsAndGetUpdateRequest.GetSubscriptionStatus(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken);

                try
                {
                    if (response.HasValue)
                    {
                        if (response.Value == true)
                        {
                            DiamondButton.TextColor = Color.FromHex("#3EA0EE");

                            Client.SwitchAdsEnabled(false);
                        }
                        else
                        {
                            DiamondButton.TextColor = Color.White;

                            Client.SwitchAdsEnabled(true);
                        }
                    }
                }
                catch { }
            }
            catch { }
        }
        async void TelegramButton_Clicked(object sender, EventArgs e)
        {
            await Application.Current.MainPage.Navigation.PushModalAsync(new TelegramPopupPage());
        }
    }
}
