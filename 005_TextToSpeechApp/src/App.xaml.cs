/*
 * Sets up the application and keeps its subscription state. The constructor seeds a stored
 * subscription end date, applies theme, culture and the Android keyboard mode, and then picks the
 * first page from the saved login. It also chooses the store product ids for the platform and
 * starts loading products in the background into the shared static list. OfferPremium waits on
 * that list before showing the premium popup. Premium status comes only from the stored end date
 * compared with the current UTC time, and RestorePurchase reports the newest completed store
 * purchase to the backend.
 */
using Contracts;
using Dto;
using Plugin.InAppBilling;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TextToSpeechApp.Pages;
using TextToSpeechApp.Resources;
using TranslateEx;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using Application = Xamarin.Forms.Application;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp
{
    public partial class App : Application
    {
        public const string LoggedInKey = "LoggedIn";
        public const string AppleUserIdKey = "AppleUserIdKey";
        /// <summary>
        /// The end date is stored with DateTimeOffset.ToString() and read back with
        /// DateTimeOffset.Parse, so both use the current culture's format.
        /// </summary>
        public const string SUBSCRIPTION_END_DATE_KEY = "SubscriptionEndDate";

        public XamarinUser Client { get; set; }

        /// <summary>
        /// Shared by the background preload and OfferPremium, and filled without duplicate
        /// ProductIds.
        /// </summary>
        public static List<InAppBillingProduct> products { get; set; } = new List<InAppBillingProduct>();
        /// <summary>
        /// Set only when the platform is Android or iOS; on any other platform it stays null.
        /// </summary>
        private static List<string> _subsIds { get; set; }


        public App()
        {
            InitializeComponent();

            // Seeds MinValue on first run so that IsSubscriptionActive reports no subscription
            // until a real end date is stored.
            if (!Preferences.ContainsKey(SUBSCRIPTION_END_DATE_KEY))
            {
                Preferences.Set(SUBSCRIPTION_END_DATE_KEY, DateTimeOffset.MinValue.ToString());
            }

            ThemeManager.LoadTheme();

            // The culture and theme are applied before InitializeJalsaRia builds the first page, so
            // that page starts with them.
            if (TranslateExtension.ForcedCulture != null)
            {
                Resource.Culture = TranslateExtension.ForcedCulture;
            }
            // On Android the window resizes when the soft keyboard opens, so the page layout
            // shrinks instead of being covered.
            On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
            InitializeJalsaRia();
        }

        private void InitializeJalsaRia()
        {
            Client = new XamarinUser();
            // Sets MainPage, so the first page exists before the product loading starts.
            CheckIfLogedIn();
            if ((Device.RuntimePlatform == "Android"))
            {
                App._subsIds = new List<string>()
                {
                    "1_month",
                    "1_week"
                };
            }
            if ((Device.RuntimePlatform == "iOS"))
            {
                App._subsIds = new List<string>()
                {
                    "1_month_jalsaria",
                    "1_week_jalsaria"
                };
            }
            // Not awaited, so the constructor returns while products keep loading.
            PreloadSubscriptionCaches();
        }

        private async void PreloadSubscriptionCaches()
        {
            // Any exception ends loading silently, leaving products with whatever was added so
            // far.
            try
            {
                do
                {
                    // Each pass adds only new ProductIds; if the list is still empty, it waits 30
                    // seconds and asks the store again, repeating until at least one product
                    // arrives.
                    IEnumerable<InAppBillingProduct> newproducts = await InAppPurchaseProcessor.GetSubscriptionDetails(_subsIds);
                    foreach (InAppBillingProduct product in newproducts)
                    {
                        if (!products.Any((p) => (p.ProductId == product.ProductId)))
                            products.Add(product);
                    }
                    if (!products.Any())
                    {
                        await Task.Delay(TimeSpan.FromSeconds(30));
                    }
                } while (!products.Any());
                IsPremium();
            }
            catch { }
        }

        public static async Task OfferPremium(XamarinUser client)
        {
            try
            {
                // Polls every 2 seconds, and the alert comes on the fifth check, so the user waits
                // about 10 seconds before hearing that no plans are available.
                int retryCount = 0;
                while (!products.Any())
                {
                    retryCount++;
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    if(retryCount == 5)
                    {
                        await Application.Current.MainPage.DisplayAlert("PREMIUM", "Premium plans are not available", "Ок");
                        return;
                    }
                }
                // The popup receives the shared static list itself.
                await Application.Current.MainPage.Navigation.PushModalAsync(new PopupGetPremiumPage(products, client));
            }
            catch (Exception ex)
            {
                // Covers failures both while waiting and while navigating.
                await Application.Current.MainPage.DisplayAlert("Error", "Unable to connect to the store services, please, check your netwrok and try again or contact our support", "Close");
            }
        }

        public static bool IsPremium()
        {
            // Reads only the locally stored date, with no store or backend call.
            return App.IsSubscriptionActive();
        }

        public static async Task<string> RestorePurchase(XamarinUser client)
        {
            IEnumerable<Plugin.InAppBilling.InAppBillingPurchase> purchases = await InAppPurchaseProcessor.WasSubscriptionPurchased();

            if (purchases != null && purchases.Any())
            {
                // Newest first, and only purchases in the Purchased state are kept.
                List<Plugin.InAppBilling.InAppBillingPurchase> validPurchases = purchases.OrderByDescending(p => p.TransactionDateUtc).Where(p => p.State == Plugin.InAppBilling.PurchaseState.Purchased).ToList();

                if (validPurchases.Any())
                {
                    Plugin.InAppBilling.InAppBillingPurchase lastPurchase = validPurchases.FirstOrDefault();
                    SubscriptionResponseDto subStatus = await SendSubscriptionDetailsAndGetUpdateRequest.SendSubscriptionToBackend(AppShared.BASE_USERAPI_ADDRESS, client.JwtToken, lastPurchase.ProductId, lastPurchase.Id, lastPurchase.PurchaseToken, Device.RuntimePlatform == "iOS" ? Contracts.Platform.iOS : Contracts.Platform.Android);
                    // Resets the last premium check time to MinValue after the backend call.
                    SendSubscriptionDetailsAndGetUpdateRequest.LastTimeIsPremiumActiveChecked = DateTimeOffset.MinValue;
                    return Enums2Names.SubscriptionStatusReponseToName(subStatus.SubscriptionStatusResponse);
                }
            }

            // Returned when the store gives null, nothing, or no purchase in the Purchased state.
            return "You have no active subscriptions";

        }

        public static bool IsSubscriptionActive()
        {
            DateTimeOffset endDate = DateTimeOffset.Parse(Preferences.Get(SUBSCRIPTION_END_DATE_KEY, DateTimeOffset.MinValue.ToString()));
            // A stored MinValue gives false, and an end date of tomorrow gives true; an end date
            // exactly equal to now still counts as active.
            return DateTimeOffset.UtcNow <= endDate;
        }

        public static void SetSubscriptionEndDate(DateTimeOffset endDate)
        {
            // Overwrites the stored date that IsSubscriptionActive parses back.
            Preferences.Set(SUBSCRIPTION_END_DATE_KEY, endDate.ToString());
        }

        private void CheckIfLogedIn()
        {
            if (Client.InitializeFromDisk())
            {
                // Both pages are wrapped in a NavigationPage so they can push further pages; a
                // user restored from disk goes straight to the tabbed pages.
                MainPage = new NavigationPage(new TTSTabbedPage(Client));
            }
            else
            {
                MainPage = new NavigationPage(new SignInPage(Client));
            }
        }

        private async void App_BalanceChanged()
        {
            // Refreshes the client's balance through UpdateBalance.
            await Client.UpdateBalance();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }



        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        /// <summary>
        /// The lifecycle hooks do nothing, so the subscription state is not rechecked on start or
        /// resume.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
