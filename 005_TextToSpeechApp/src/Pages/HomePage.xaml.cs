/*
 * Home screen for a signed-in user. It binds to itself so the XAML can read the user object and
 * the refresh command, and its buttons open the deposit, referral and top-up pages. A refresh
 * shows a busy indicator, first consumes in-app purchases on Android, then reloads the balance. On
 * construction it checks in the background whether to offer promo-code entry to users registered
 * within the last day. The other handlers prompt for input or confirmation and show the server's
 * reply in an alert.
 */
using System;
using TextToSpeechApp.Resources;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// The same instance is handed to every page pushed from here.
        /// </summary>
        public XamarinUser Client { get; set; }
        public Command RefreshCommand { get; set; }

        public HomePage(XamarinUser client)
        {
            Client = client;

            InitializeComponent();

            // The steps run in order: indicator on, purchase consumption on Android, balance
            // reload, indicator off.
            RefreshCommand = new Command(async () =>
                {
                    StartRefreshingIndicator();

                    if (Device.RuntimePlatform == "Android")
                    {
                        InAppPurchaseProcessor.FindAndConsume(client);
                    }
                    await Client.UpdateBalance();

                    StopRefreshingIndicator();
                });
            // Set after RefreshCommand is assigned, since these properties raise no change
            // notification and the binding reads them once here.
            BindingContext = this;

            // Async void, so the constructor does not wait for it; the promo button may appear
            // after the page is shown.
            CheckIfEnterPromoIsAvailable();
        }

        private void StartRefreshingIndicator()
        {
            // Posted to the main thread because the command may resume on another thread after its
            // await.
            Device.BeginInvokeOnMainThread(() =>
            {
                BalanceRefreshingIndicator.IsVisible = true;
                BalanceRefreshingIndicator.IsRunning = true;
            });
        }

        private void StopRefreshingIndicator()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BalanceRefreshingIndicator.IsVisible = false;
                BalanceRefreshingIndicator.IsRunning = false;
            });
        }

        /// <summary>
        /// Any exception, network failures included, is swallowed and leaves the promo button
        /// hidden.
        /// </summary>
        private async void CheckIfEnterPromoIsAvailable()
        {
            try
            {
                if (Client.DateRegistered == null)
                    return;

                // For example, a user registered 23 hours ago passes the check below, while one
                // registered 25 hours ago returns early.
                var lifetime = DateTimeOffset.UtcNow - Client.DateRegistered;

                var fixedTime = TimeSpan.FromHours(24);

                if (lifetime > fixedTime)
                    return;

                // Even inside the 24-hour window, the server decides whether entry is allowed.
                if (!await IsEnterPromocodeAvailableRequest.IsEnterPromocodeAvailable(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id))
                    return;

                EnterPromoCode.IsVisible = true;
            }
            catch { }
        }

        private async void DepositsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Deposits(Client));
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // The arguments after the placeholder set a maximum length of 11, the default keyboard
            // and an empty starting value.
            string result = await DisplayPromptAsync(
                Resource.SetcustomUniqueIdTitle,
                Resource.CreateCodeDiscription,
                Resource.Ok,
                Resource.Cancel,
                Resource.TypeHere,
                11, null, "");

            // Cancel returns null, so cancelling and blank input both end here without a request.
            if (string.IsNullOrWhiteSpace(result))
                return;

            // The returned message is shown to the user as it is.
            var resultMessage = await Client.SetUniqueId(result);

            await DisplayAlert(Resource.TitleOfResultAlert, resultMessage, Resource.Ok);
        }

        private async void CopyReferalCode_Clicked(object sender, EventArgs e)
        {
            await Clipboard.SetTextAsync(Client.UniqueId);

            await DisplayAlert(Resource.TitleOfResultAlert, Resource.ReferralCodeHasBeenCopied, Resource.Ok);
        }

        private async void ReferralsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Referrals(Client));
        }

        private async void EnterPromoCode_Clicked(object sender, EventArgs e)
        {
            try
            {
                string enteredCode = await DisplayPromptAsync(
                    Resource.ReferralCode,
                    Resource.PromptReferralCodeText,
                    Resource.Ok,
                    Resource.Cancel,
                    Resource.TypeHere,
                    11, null, "");

                if (string.IsNullOrWhiteSpace(enteredCode))
                    return;

                var resultMessage = await EnterPromoCodeRequest.EnterPromoCode(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id, enteredCode);

                await DisplayAlert(Resource.TitleOfResultAlert, resultMessage, Resource.Ok);
            }
            catch { }
            finally
            {
                // Runs after success, cancel or error alike, so the code can be entered only once
                // per page instance.
                EnterPromoCode.IsVisible = false;
            }
        }

        private async void GetSupportButton_Clicked(object sender, EventArgs e)
        {
            if (await DisplayAlert(Resource.ContactSupportButton, Resource.PromptContactSupport, Resource.Ok, Resource.Cancel))
            {
                // The user's unique id becomes the mail subject. If no handler can open the link,
                // the address is shown in an alert instead.
                if (await Launcher.CanOpenAsync(new Uri("mailto:support@tts.example?subject="+ Client.UniqueId)))
                {
                    await Launcher.OpenAsync(new Uri("mailto:support@tts.example?subject=" + Client.UniqueId));
                }
                else
                {
                    await DisplayAlert(Resource.ContactSupportButton, "support@tts.example", Resource.Ok);
                }
            }
        }

        private async void BuyCoinsButton_Clicked(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new TopUpPage(Client));
        }
    }
}
