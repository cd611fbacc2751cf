/*
 * Shows the store's top-up products as a pull-to-refresh list and buys the one the user taps.
 * Loading asks the user API for product ids, looks them up in the store through the billing
 * plugin, and fills the bound collection with the most expensive first. A purchase goes to the
 * store and is then reported to the server; on Android it is consumed only after the server
 * accepts it, and then the balance is refreshed. One semaphore lets only one load or purchase run
 * at a time, so their billing connect and disconnect calls never overlap.
 */
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using TextToSpeechApp.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopUpPage : ContentPage
    {
        XamarinUser Client { get; set; }
        public ObservableCollection<TopUpViewModel> TopUpList { get; set; }
        public Command RefreshCommand { get; set; }
        /// <summary>
        /// Count 1 makes loading and purchasing mutually exclusive; both methods release it in
        /// their finally blocks.
        /// </summary>
        SemaphoreSlim ss = new SemaphoreSlim(1, 1);
        public TopUpPage(XamarinUser client)
        {
            InitializeComponent();
            Client = client;
            TopUpList = new ObservableCollection<TopUpViewModel>();
            // This is async void, so the constructor does not wait for it; items appear later
            // through the ObservableCollection, which already exists by this point.
            LoadItemsAsync();
            // A refresh started while another operation runs waits on the semaphore instead of
            // running alongside it.
            RefreshCommand = new Command(() => LoadItemsAsync());
            BindingContext = this;
        }
        void StartLoadingIndicator()
        {
            // Runs on the main thread because it is called after awaits; turning pull-to-refresh
            // off stops a second gesture while the list is loading.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                IAPList.IsPullToRefreshEnabled = false;
                IAPList.IsRefreshing = true;
            });
        }
        void StopLoadingIndicator()
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                IAPList.IsRefreshing = false;
                IAPList.IsPullToRefreshEnabled = true;
            });
        }
        async void LoadItemsAsync()
        {
            await ss.WaitAsync();
            try
            {
                StartLoadingIndicator();
                // Clearing first makes a refresh replace the items rather than append to them.
                TopUpList.Clear();
                List<string> listOfPoducts = await Utils.GetListOfProductsRequest.GetListOfProductsAsync(Client.Id,AppShared.BASE_USERAPI_ADDRESS,Client.JwtToken);
                var billing = CrossInAppBilling.Current;
                bool connected = await billing.ConnectAsync(true);
                // Returning here still runs the finally block, so the empty list also brings up
                // the no-content alert after this popup.
                if (!connected)
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new Controls.DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.TopUpDepositReason, TextToSpeechApp.Resources.Resource.ErrorUnavailable, Client, false, false));
                    return;
                }

                var s = await billing.GetProductInfoAsync(ItemType.InAppPurchase, listOfPoducts.ToArray());
                // MicrosPrice is the price in millionths, so 4.99 (4990000) sorts ahead of 0.99
                // (990000).
                var items = s.OrderByDescending(price => price.MicrosPrice);
                var countOfItems = items.Count();

                await Device.InvokeOnMainThreadAsync(() =>
                {
                    foreach (var item in items)
                    {
                        TopUpList.Add(new TopUpViewModel
                        {
                            Discription = item.Description,
                            Name = item.Name,
                            Id = item.ProductId,
                            Price = item.LocalizedPrice,
                            Payload = item.LocalizedPrice,
                            CountOfCoins = item.ProductId +" " + TextToSpeechApp.Resources.Resource.Chars,
                        });
                        countOfItems--;
                    }
                });
            }
            catch(Exception)
            {
                // Waits 1.5 seconds before showing the unavailable popup.
                await Task.Delay(1500);
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new Controls.DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.TopUpDepositReason, TextToSpeechApp.Resources.Resource.ErrorUnavailable, Client, false, false));
            }
            finally
            {
                StopLoadingIndicator();
                // Covers every way a load can end with nothing, including failure, no connection
                // or no products.
                if (TopUpList.Count == 0)
                {
                    await DisplayAlert(TextToSpeechApp.Resources.Resource.TopUpDepositReason, TextToSpeechApp.Resources.Resource.NoContent, TextToSpeechApp.Resources.Resource.Ok);
                }
                // Disconnect runs on every path, even when connecting failed.
                await CrossInAppBilling.Current.DisconnectAsync();
                // Released last, so the next operation starts only after the disconnect has
                // finished.
                ss.Release();
            }
        }

        private async void IAPList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = (TopUpViewModel)e.SelectedItem;
            // Clearing SelectedItem in finally raises this event again with null, and this return
            // ignores that second call.
            if (item == null)
            {
                return;
            }
            await ss.WaitAsync();
            try
            {
                string productId = item.Id;
                bool connected = await CrossInAppBilling.Current.ConnectAsync(true);
                if (!connected)
                {
                    await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new Controls.DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.Error, TextToSpeechApp.Resources.Resource.ErrorUnavailable, Client, false, false));
                    return;
                }

                var purchase = await CrossInAppBilling.Current.PurchaseAsync(productId, ItemType.InAppPurchase, null, null, null);

                // A null purchase is neither reported nor confirmed.
                if (purchase != null)
                {
                    var successful = await Utils.SendInAppPurchToServer.TopUpPurchased(new Dto.PurchaseDto()
                    {
                        GoogleInternalPurchaseId = purchase.Id,
                        Payload = purchase.Payload,
                        PurchToken = purchase.PurchaseToken,
                        PurchasingState = purchase.State.ToString(),
                        DatePurchased = purchase.TransactionDateUtc,
                        UserId = Client.Id,
                        ProductId = purchase.ProductId,
                        FromStore = Device.RuntimePlatform == Device.iOS ? Contracts.FromStore.AppStore : Device.RuntimePlatform == Device.Android ? Contracts.FromStore.GooglePlay : Contracts.FromStore.Undefined,
                    }, AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken);

                    // If the server does not accept the purchase, it is left unconsumed.
                    if (successful && Device.RuntimePlatform == Device.Android)
                    {
                        await CrossInAppBilling.Current.ConsumePurchaseAsync(purchase.ProductId, purchase.PurchaseToken);
                    }

                    await Client.UpdateBalance();
                    await DisplayAlert(TextToSpeechApp.Resources.Resource.TopUpDepositReason, TextToSpeechApp.Resources.Resource.YourBalanceWillBeTopedUpSoon, TextToSpeechApp.Resources.Resource.Ok);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // The two-button DisplayAlert returns true when the contact-support button is
                // chosen.
                if (await DisplayAlert(TextToSpeechApp.Resources.Resource.Error, TextToSpeechApp.Resources.Resource.TopUpError, TextToSpeechApp.Resources.Resource.ContactSupportButton, TextToSpeechApp.Resources.Resource.Cancel))
                {
                    // Opens a mail draft with the user's UniqueId as the subject; if no handler
                    // exists, the address is shown in an alert instead.
                    if (await Launcher.CanOpenAsync(new Uri("mailto:support@tts-service.example?subject=" + Client.UniqueId)))
                    {
                        await Launcher.OpenAsync(new Uri("mailto:support@tts-service.example?subject=" + Client.UniqueId));
                    }
                    else
                    {
                        await DisplayAlert(TextToSpeechApp.Resources.Resource.ContactSupportButton, "support@tts-service.example", TextToSpeechApp.Resources.Resource.Ok);
                    }
                }
            }
            finally
            {
                // Clearing the selection lets the same item be tapped again.
                IAPList.SelectedItem = null;
                await CrossInAppBilling.Current.DisconnectAsync();
                ss.Release();
            }
        }

        private async void Button_Clicked(object sender, EventArgs e)
        {
            // Hands the premium offer to App with the current user.
            await App.OfferPremium(Client);
        }
    }
}
