/*
 * Shows a modal page that lists subscription products, buys the one the user taps and reports the
 * purchase to a backend, or restores earlier purchases. The constructor fills the bound product
 * list, sets platform-specific terms text and, on Android only, shows a manage-subscriptions
 * button. A purchase the backend accepts marks premium as active on the shared request class,
 * turns off the client's ads and closes the modal. The client's JWT is needed for the backend
 * call. The purchase and restore handlers share one activity indicator, which they switch on at
 * the start and off in their finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using Contracts;

using Plugin.InAppBilling;

using Utils;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupGetPremiumPage : ContentPage
    {

        /// <summary>
        /// The list bound by the XAML. The constructor creates it empty and fills it once from the
        /// products passed in.
        /// </summary>
        public ObservableCollection<InAppBillingProduct> TopUpList { get; set; }

        /// <summary>
        /// Supplies the JWT for the backend call and is passed to restore. Its ads are switched off
        /// after a purchase.
        /// </summary>
        private XamarinUser Client { get; set; }

        public PopupGetPremiumPage(IEnumerable<InAppBillingProduct> products, XamarinUser client)
        {
            InitializeComponent();
            

            TopUpList = new ObservableCollection<InAppBillingProduct>();
            Client = client;

            // Binding to the page itself lets the XAML reach TopUpList. Because the collection is
            // observable, the view is told about each item FillProducts adds afterwards.
            BindingContext = this;

            SetDiscriptions();

            FillProducts(products);
            if (Device.RuntimePlatform == "Android")
            {
                ManageSubscriptionsButton.IsVisible = true;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Taptic.SendHapticLongPress();
        }

        private void FillProducts(IEnumerable<InAppBillingProduct> products)
        {
            // products must not be null, or this foreach throws inside the constructor.
            foreach (var product in products)
            {
                TopUpList.Add(product);
            }
        }

        private void Button_Clicked(object sender, EventArgs e)
        {
            Close();
        }

        #region Top up purchase

        /// <summary>
        /// Runs on every selection change, including the reset to null in the finally block below.
        /// </summary>
        private async void IAPList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                ActivityIndicator.IsRunning = true;

                var selectedProduct = (InAppBillingProduct)e.SelectedItem;

                // The finally block sets SelectedItem to null, which raises this handler again.
                // This check ends that second call, and its finally still stops the indicator.
                if (selectedProduct == null)
                {
                    return;
                }

                // A null purchase skips the backend step and leaves the page open.
                var purchase = await InAppPurchaseProcessor.PurchaseSubscription(selectedProduct.ProductId, selectedProduct.Description ?? "");

                if (purchase != null)
                {
                    try
                    {
                        // The platform sent is iOS only when the runtime reports iOS. Any other
                        // platform is sent as Android.
                        var result = await SendSubscriptionDetailsAndGetUpdateRequest.SendSubscriptionToBackend(AppShared.BASE_USERAPI_ADDRESS,
                                                                                                                Client.JwtToken,
                                                                                                                purchase.ProductId,
                                                                                                                purchase.Id,
                                                                                                                purchase.PurchaseToken,
                                                                                                                Device.RuntimePlatform == "iOS" ? Contracts.Platform.iOS : Contracts.Platform.Android);

                        SendSubscriptionDetailsAndGetUpdateRequest.IsPremiumActive = true;
                        // Reset to the earliest time a DateTimeOffset can hold, just after premium
                        // is marked active.
                        SendSubscriptionDetailsAndGetUpdateRequest.LastTimeIsPremiumActiveChecked = DateTimeOffset.MinValue;
                        Client.SwitchAdsEnabled(false);

                        await Application.Current.MainPage.DisplayAlert("PREMIUM", Contracts.Enums2Names.SubscriptionStatusReponseToName(result.SubscriptionStatusResponse), "Ok");
                        Close();
                    }
                    catch (Exception)
                    {
                        // Shown when a store purchase exists but the backend call or a later step
                        // fails. The page stays open so the user can try restore.
                        await DisplayAlert("Error", $"Something went wrong. Please check your Internet connection then click \"Restore purchase\" or contact our support", "Close");
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Clearing the selection lets the user tap the same product again.
                IAPList.SelectedItem = null;
                ActivityIndicator.IsRunning = false;
            }
        }

        private async void Close()
        {
            try
            {
                // Pops the top modal page of the main page's navigation, which is taken to be this
                // popup. Any exception, such as an empty modal stack, is ignored.
                await Application.Current.MainPage.Navigation.PopModalAsync();
            }
            catch
            {
            }
        }
        #endregion
        #region RESTORE

        private async void Button_Clicked_1(object sender, EventArgs e)
        {
            try
            {
                ActivityIndicator.IsRunning = true;

                // The message returned by restore is shown as it is. A thrown exception leads to
                // the generic error alert instead.
                var result = await App.RestorePurchase(Client);

                await Application.Current.MainPage.DisplayAlert("PREMIUM", result, "Ok");

            }
            catch
            {
                await DisplayAlert("Error", $"Something went wrong. Please check your Internet connection", "Close");
            }
            finally
            {
                ActivityIndicator.IsRunning = false;
            }
        }
        #endregion



        private void SetDiscriptions()
        {
            if (Device.RuntimePlatform == "Android")
            {
                SubscriptionDiscr1.Text = "You can cancel your subscription anytime in your Google Play account settings.";
                SubscriptionDiscr2.Text = "Payment will be charged to your Google account at the confirmation of purchase. Subscription automatically renews unless it is canceled at least 24 hours before the end of the current period. Your account will be charged for renewal within 24 hours prior to the end of the current period." +
                                          "You can manage and cancel your subscriptions by going to your account settings on the Google Play after purchase. Any unused portion of a free trial period, if offered, will be forfeited.";
            }
            // On a platform other than Android or iOS, neither branch runs and the labels keep
            // their XAML text.
            if (Device.RuntimePlatform == "iOS")
            {
                SubscriptionDiscr1.Text = "You can cancel your subscription anytime in your Apple account settings.";
                SubscriptionDiscr2.Text = "Payment will be charged to your Apple ID account at the confirmation of purchase. Subscription automatically renews unless it is canceled at least 24 hours before the end of the current period. Your account will be charged for renewal within 24 hours prior to the end of the current period." +
                                          "You can manage and cancel your subscriptions by going to your account settings on the AppStore after purchase. Any unused portion of a free trial period, if offered, will be forfeited.";
            }

        }

        private async void ManageSubscriptionsButton_Clicked(object sender, EventArgs e)
        {
            // If the link cannot be opened, the user is shown instructions in an alert instead.
            if (await Launcher.CanOpenAsync("https://play.google.com/store/account/subscriptions"))
            {
                await Launcher.OpenAsync("https://play.google.com/store/account/subscriptions");
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert("Subscriptions", "Go to Google Play app or your google account settings to manage your subscriptions", "I will!");
            }
        }
    }
}
