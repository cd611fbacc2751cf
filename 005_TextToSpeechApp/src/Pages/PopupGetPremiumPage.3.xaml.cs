/*
 * Offers premium subscriptions in a popup page. On construction it fills the benefits view, hides
 * the navigation bar and polls once per second until store products exist, keeping a loading
 * overlay up through MessagingCenter meanwhile. It then binds the products to the list and picks
 * the description text by whether a subscription plan is already recorded. Buttons start a
 * purchase for the tapped product, open a subscription link from the view model, or open
 * subscription management.
 */
using System;

using MagicGradients;
using Newtonsoft.Json;
using Plugin.Settings;
using TextToSpeechApp.Components;
using TextToSpeechApp.Data;
using TextToSpeechApp.Shop;
using TextToSpeechApp.Utils;
using TextToSpeechApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopupGetPremiumPage : ContentPage
    {
        public PopupGetPremiumPage()
        {
            InitializeComponent();

            Benefits.SetBenefits();

            NavigationPage.SetHasNavigationBar(this, false);

            GetStoteProducts();
        }

        public void GetStoteProducts()
        {
            MessagingCenter.Send(this, MessageTypes.ShowLoadingContent, "");

            // The timer runs on a background thread and stops only once products are available.
            var timerCheckStoteProducts = new System.Timers.Timer();
            timerCheckStoteProducts.Interval = 1000;
            timerCheckStoteProducts.Enabled = true;
            timerCheckStoteProducts.Start();

            timerCheckStoteProducts.Elapsed += (sender, e) =>
            {
                if (InAppBillingProducts.HasProducts() == false)
                {
                    return;
                }

                // Stopping here keeps later ticks from rebinding the list and resending the hide
                // message.
                timerCheckStoteProducts.Stop();

                // Elapsed fires off the UI thread, so every view change is marshalled to the main
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    MessagingCenter.Send(this, MessageTypes.HideLoadingContent, "");
                    IAPList.ItemsSource = InAppBillingProducts.SubscriptionProducts;
                    // Each row gets 42 units, so three products give a height of 126.
                    IAPList.HeightRequest = 42 * InAppBillingProducts.SubscriptionProducts.Count;

                    // A null plan is treated as never having subscribed, so the one-time trial
                    // text is shown.
                    if (SettingsHelper.SubscriptionPlans == null)
                    {
                        SubscriptionDiscr1.Text = "Subscribe to get two free weeks! No hidden charges. Cancel anytime!";
                        SubscriptionDiscr2.Text = "Two weeks trial offer is available only once.";
                    }
                    else
                    {
                        SubscriptionDiscr1.Text = "Change subscription type. No hidden charges. Cancel anytime!";
                        SubscriptionDiscr2.Text = "";
                    }
                });
            };
        }


        private void Close_Tapped(System.Object sender, System.EventArgs e)
        {
            Navigation.PopAsync();
        }

        private void SubscribeMonth_Clicked(object sender, EventArgs e)
        {
            // The button's BindingContext is the product of its list row, because the list is
            // bound to SubscriptionProducts.
            var product = (Plugin.InAppBilling.InAppBillingProduct)((Button)sender).BindingContext;
            StoreService.RequestPurchase(product.ProductId);
        }

        private void SubscriptionButton_Clicked(object sender, EventArgs e)
        {
            var viewModel = (ViewModelUserMenu)BindingContext;
            // The page BindingContext must be a ViewModelUserMenu, or the cast throws.
            Device.OpenUri(new Uri(viewModel.GetPremiumPageState.PreminumSubscriptionLink));
        }

        private void ManageSubscriptionsButton_Clicked(object sender, EventArgs e)
        {
            StoreService.ManageSubscription();
        }

    }
}
