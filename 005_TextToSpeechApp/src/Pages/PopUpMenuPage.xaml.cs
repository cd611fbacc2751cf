/*
 * Shows a modal menu of tiles for a signed-in client and handles the actions some tiles lead to:
 * claiming a daily bonus, entering a referral code, refreshing the balance and opening other
 * pages. The constructor builds a fixed set of tiles, each given the shared Client and this page.
 * Each appearance starts a balance refresh and may add a referral-code tile. Tiles are found and
 * removed by the Type they carry. Navigation always pops this modal first and then pushes the new
 * page onto the main page's stack.
 */
using FontAwesome;
using System;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Resources;
using Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Dto;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PopUpMenuPage : ContentPage
    {
        private const int ParallaxSpeed = 5;

        public XamarinUser Client { get; set; }

        public PopUpMenuPage(XamarinUser client)
        {
            InitializeComponent();

            Client = client;

            // Tiles appear in the order they are added. Each gets a label, an icon glyph, a Type
            // that identifies it in HasTile and RemoveTile, the client and this page; page types
            // here also match PerformNavigation, which builds them with the client as their only
            // constructor argument.
            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.GrabDailyBonus,
                FontAwesomeIcons.Gift,
                typeof(DailyBonusTileType),
                Client,
                this,
                true));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.MyRecords,
                "\uF001",
                typeof(MyAudio),
                Client,
                this,
                false));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.TopUpDepositReason,
                "\uF07A",
                typeof(TopUpPage),
                Client,
                this,
                false));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.Referrals,
                FontAwesomeIcons.Users,
                typeof(Referrals),
                Client,
                this,
                false));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.DepositsPageTitle,
                "\uF53C",
                typeof(Deposits),
                Client,
                this,
                false));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.Settings,
                FontAwesomeIcons.Cog,
                typeof(SettingsPage),
                Client,
                this,
                false));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.WebVersion,
                "\uF121",
                typeof(WebVersionType),
                Client,
                this,
                false));

            MenuItemsFlexLayout.Children.Add(new MenuTile(
                TextToSpeechApp.Resources.Resource.About,
                FontAwesomeIcons.InfoCircle,
                typeof(AboutPage),
                Client,
                this,
                false));

            // Lets the XAML bindings resolve against this page's own properties, such as Client.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // LazyLoading is async void and is not awaited, so the haptic call and the page
            // display go ahead while the balance request is still running.
            LazyLoading();

            Taptic.SendHapticLongPress(1);
        }

        public async void EnterReferralCodeRequested(MenuTile tile)
        {
            try
            {
                // The prompt limits input to 11 characters; Cancel or blank input ends the method
                // here, and the finally block still stops the tile's spinner.
                var promoTxt = await DisplayPromptAsync(TextToSpeechApp.Resources.Resource.ReferralCode,
                    TextToSpeechApp.Resources.Resource.PromptReferralCodeText,
                    TextToSpeechApp.Resources.Resource.Ok,
                    TextToSpeechApp.Resources.Resource.Cancel,
                    TextToSpeechApp.Resources.Resource.TypeHere, 11);
                if (string.IsNullOrWhiteSpace(promoTxt)) return;

                // The tile is removed before the request is sent, so it stays gone even if the
                // request throws and the catch below swallows the error.
                RemoveTile(typeof(EnterReferralCodeTileType));

                var res = await EnterPromoCodeRequest.EnterPromoCode(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id, promoTxt);
                // The server's reply string is shown to the user as it is, so success and
                // rejection both end in this alert.
                await DisplayAlert(TextToSpeechApp.Resources.Resource.TitleOfResultAlert, res, TextToSpeechApp.Resources.Resource.Ok);

                return;
            }
            catch
            {
                return;
            }
            finally
            {
                // Runs on every exit path (blank input, success or exception), so the tile's
                // spinner always stops.
                tile.ActivityIndicator.IsRunning = false;
            }
        }

        void RemoveTile(Type type)
        {
            // Scans children in order and stops at the first tile whose Type matches; q then holds
            // that tile. Every child is cast to MenuTile, so any other kind of child makes the
            // cast throw.
            MenuTile q = new MenuTile();
            foreach (var w in MenuItemsFlexLayout.Children)
            {
                q = (MenuTile)w;
                if (q.Type == type)
                    break;
            }
            MenuItemsFlexLayout.Children.Remove(q);
        }

        public async void DailyBonusRequested(MenuTile tile)
        {
            try
            {
                // The status drives three cases: not yet available, available for a non-premium
                // client, and available for a premium client.
                var res = await GetDailyBonusRequest.GetDailyBonusStatus(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken);

                //следующий бонус еще НЕ доступен
                if(res.IsAvailable == false && string.IsNullOrWhiteSpace(res.StringTimeNextBonusAvailable) == false)
                {
                    if(res.IsPremium == false)
                    {
                        // DisplayAlert returns true only for the accept button, here the
                        // increase-bonus text, which leads to the premium offer.
                        if (await DisplayAlert(TextToSpeechApp.Resources.Resource.DailyBonus,
                        TextToSpeechApp.Resources.Resource.NextBonusWillBeAvailable + " " + res.StringTimeNextBonusAvailable + " (" + TextToSpeechApp.Resources.Resource.HhMmSs + ")",
                        TextToSpeechApp.Resources.Resource.IncreaseNextBonus ?? "",
                        TextToSpeechApp.Resources.Resource.Ok))
                        {
                            await App.OfferPremium(Client);
                        }
                    }
                    else
                    {
                        await DisplayAlert(TextToSpeechApp.Resources.Resource.DailyBonus ?? "",
                        TextToSpeechApp.Resources.Resource.NextBonusWillBeAvailable + " " + res.StringTimeNextBonusAvailable + " (" + TextToSpeechApp.Resources.Resource.HhMmSs + ")",
                        TextToSpeechApp.Resources.Resource.Ok);
                    }

                    return;
                }

                //следующий бонус ДОСТУПЕН
                if (res.IsAvailable && res.IsPremium == false)
                {
                    // The action sheet returns the text of the chosen button, so the choice is
                    // found by comparing it against the same resource expressions passed in here.
                    // Cancel matches neither branch and falls through to return.
                    var actionSheet = await DisplayActionSheet(TextToSpeechApp.Resources.Resource.DailyBonusAvailableIncreaseOrCollect ?? "",
                        TextToSpeechApp.Resources.Resource.Cancel,
                        null,
                        TextToSpeechApp.Resources.Resource.CollectDailyBonus ?? "",
                        TextToSpeechApp.Resources.Resource.IncreaseNextBonus ?? "");

                    if (actionSheet == (TextToSpeechApp.Resources.Resource.IncreaseNextBonus ?? ""))
                    {
                        await App.OfferPremium(Client);
                        return;
                    }
                    if (actionSheet == (TextToSpeechApp.Resources.Resource.CollectDailyBonus ?? ""))
                    {
                        var resBonus = await GetDailyBonusRequest.GetDailyBonusV2(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id, AppInfo.VersionString);
                        // A negative amount skips the balance refresh and the alert. For example,
                        // a reply of 50 refreshes the balance and then shows the bonus message
                        // with "+50" on a second line.
                        if (resBonus.AmountReceived < 0) return;
                        
                        await Client.UpdateBalance();
                        await DisplayAlert(TextToSpeechApp.Resources.Resource.BonusDepositReason,
                            TextToSpeechApp.Resources.Resource.YouGotYourBonus + "\n" + string.Format("+{0}", resBonus.AmountReceived),
                            TextToSpeechApp.Resources.Resource.Ok);
                    }

                    return;
                }
                // Premium clients collect at once, with no action sheet.
                if(res.IsAvailable && res.IsPremium)
                {
                    var resBonus = await GetDailyBonusRequest.GetDailyBonusV2(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id, AppInfo.VersionString);
                    if (resBonus.AmountReceived < 0) return;

                    await Client.UpdateBalance();
                    await DisplayAlert(TextToSpeechApp.Resources.Resource.BonusDepositReason,
                        TextToSpeechApp.Resources.Resource.YouGotYourBonus + "\n" + string.Format("+{0}", resBonus.AmountReceived),
                        TextToSpeechApp.Resources.Resource.Ok);
                }

                return;
            }
            catch
            {
                // Any failure in the status or collect requests, or in the dialogs, opens an error
                // popup over the main page instead of an alert on this page.
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(
                    TextToSpeechApp.Resources.Resource.Error,
                    TextToSpeechApp.Resources.Resource.ErrorUnavailable,
                    Client,
                    false,
                    false
                    ));
            }
            finally
            {
                // Stops the tile's spinner on every exit, including each early return above.
                tile.ActivityIndicator.IsRunning = false;
            }
        }

        /// <summary>
        /// Runs on every OnAppearing without awaiting, so the page is visible before the balance
        /// arrives. An appearance where the promo check passes adds the referral-code tile, once.
        /// </summary>
        private async void LazyLoading()
        {
            await Client.UpdateBalance();

            // The promo check runs only after the balance update has finished.
            if (await AppShared.CheckIfEnterPromoIsAvailable(Client) && !HasTile(typeof(EnterReferralCodeTileType)))
            {
                MenuItemsFlexLayout.Children.Add(new MenuTile(
                    TextToSpeechApp.Resources.Resource.EnterReferralCode,
                    "\uF2B5",
                    typeof(EnterReferralCodeTileType),
                    Client,
                    this,
                    true));
            }
        }

        bool HasTile(Type type)
        {
            // Unlike RemoveTile, this uses a pattern match, so children that are not MenuTile are
            // skipped rather than cast.
            foreach (var w in MenuItemsFlexLayout.Children)
                if (w is MenuTile tile && tile.Type == type)
                    return true;
            return false;
        }

        void Button_Clicked(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        /// <summary>
        /// Pops the top modal, which closes this menu; any exception from the pop is discarded.
        /// </summary>
        async void CloseAllPopup()
        {
            try
            {
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
            }
            catch
            {
            }
        }

        async void Button_Clicked_1(object sender, EventArgs e)
        {
            StartRefreshingIndicator();

            // On Android, FindAndConsume is called for the client before the refresh; it is not
            // awaited here.
            if (Device.RuntimePlatform == Device.Android)
            {
                InAppPurchaseProcessor.FindAndConsume(Client);
            }

            await Client.UpdateBalance();

            // The indicator is hidden only after the balance update completes; if UpdateBalance
            // throws, this line is not reached.
            StopRefreshingIndicator();
        }

        /// <summary>
        /// Both indicator helpers marshal onto the main thread, so they can be called from any
        /// thread.
        /// </summary>
        void StartRefreshingIndicator()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BalanceRefreshingIndicator.IsVisible = true;
                BalanceRefreshingIndicator.IsRunning = true;
            });
        }

        void StopRefreshingIndicator()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                BalanceRefreshingIndicator.IsVisible = false;
                BalanceRefreshingIndicator.IsRunning = false;
            });
        }

        async void ClickGestureRecognizer_Clicked(object sender, EventArgs e)
        {
            // Accepting with the buy button opens TopUpPage through the same path that the tiles
            // use.
            if (await DisplayAlert(
                TextToSpeechApp.Resources.Resource.BalanceDiscription,
                TextToSpeechApp.Resources.Resource.CoinsQuestion,
                TextToSpeechApp.Resources.Resource.BuyChars,
                TextToSpeechApp.Resources.Resource.Ok))
                PerformNavigation(typeof(TopUpPage));
        }

        /// <summary>
        /// The page is hidden first, then the target page is built with the client as its single
        /// constructor argument. Then the menu modal is popped and the new page is pushed onto the
        /// main navigation stack. A type with no matching constructor throws before the pop, and
        /// the exception is caught and ignored.
        /// </summary>
        public async void PerformNavigation(Type type)
        {
            try
            {
                IsVisible = false;

                Page p = (Page)Activator.CreateInstance(type, Client);
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PopModalAsync();
                await Xamarin.Forms.Application.Current.MainPage.Navigation.PushAsync(p);
            }
            catch(Exception ex)
            {
                ex.ToString();
            }
        }
    }
}
