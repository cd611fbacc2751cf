/*
 * Shows the client's referrals in a pull-to-refresh list and lets the client copy their referral
 * code or set a custom one. The constructor binds the page to itself and starts a load, and the
 * refresh command reruns that same load. Each load clears the collection and shows the refreshing
 * indicator. It then fetches referral records with the client's token and id, maps each one to a
 * name and income string, and inserts them all at once. On failure it waits briefly and pushes a
 * modal error page, and the finally block resets the indicator.
 */
using System;
using System.Collections.Generic;
using TextToSpeechApp.Resources;
using Utils;
using Dto;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Threading.Tasks;
using MvvmHelpers;
using System.Collections.Specialized;
using TextToSpeechApp.ViewModels;
using Xamarin.Essentials;
using TextToSpeechApp.Controls;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Referrals : ContentPage
    {
        /// <summary>
        /// Supplies the token and id for the referral request and the unique id that the copy
        /// button puts on the clipboard.
        /// </summary>
        public XamarinUser Client { get; set; }

        public ObservableRangeCollection<ReferralViewModel> ReferralsCollection { get; set; }

        public Command Refreshcommand { get; set; }

        public Referrals(XamarinUser client)
        {
            Client = client;
            ReferralsCollection = new ObservableRangeCollection<ReferralViewModel>();
            Refreshcommand = new Command(() =>
            {
                InitializeReferrals();
            });
            InitializeComponent();
            // Binding to the page itself lets the XAML bind directly to ReferralsCollection and
            // Refreshcommand.
            BindingContext = this;
            // This runs after InitializeComponent because the load touches ReferralsListView,
            // which that call creates.
            InitializeReferrals();
        }

        private async void InitializeReferrals()
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                // Clearing before the request means a failed load leaves the list empty instead of
                // showing stale entries.
                ReferralsCollection.Clear();
                ReferralsRefreshingIsStarted();
                try
                {
                    IEnumerable<ReferralDto> referralsResponse =
                        await GetReferralsRequest
                        .GetReferrals(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id);
                    List<ReferralViewModel> referrals = new List<ReferralViewModel>();

                    foreach (ReferralDto r in referralsResponse)
                    {
                        referrals.Add(new ReferralViewModel(r.Name, r.Income.ToString()));
                    }
                    // A single range insert raises one Add notification for the whole batch
                    // instead of one per item.
                    ReferralsCollection.AddRange(referrals, NotifyCollectionChangedAction.Add);
                }
                catch
                {
                    await Task.Delay(1500);

                    await Application.Current.MainPage.Navigation.PushModalAsync(
                        new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client, false, false));
                }
                finally
                {
                    ReferralsRefreshingIsEnded();
                }
            });
        }

        private async void ReferralsRefreshingIsStarted()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                // Pull-to-refresh stays off until ReferralsRefreshingIsEnded turns it back on, so
                // the gesture cannot start a second overlapping load.
                ReferralsListView.IsPullToRefreshEnabled = false;
                ReferralsListView.IsRefreshing = true;
            });
        }

        private async void ReferralsRefreshingIsEnded()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                ReferralsListView.IsPullToRefreshEnabled = true;
                ReferralsListView.IsRefreshing = false;
            });
        }

        async private void CopyReferalCode_Clicked(object sender, EventArgs e) 
        {
            await Clipboard.SetTextAsync(Client.UniqueId);
            await DisplayAlert(Resource.TitleOfResultAlert, Resource.ReferralCodeHasBeenCopied, Resource.Ok);
        }

        async private void Button_Clicked(object sender, EventArgs e)
        {
            // The prompt limits input to 11 characters, and a cancelled prompt or blank input
            // returns without sending a request.
            string result = await DisplayPromptAsync(
                Resource.SetcustomUniqueIdTitle, Resource.CreateCodeDiscription, Resource.Ok, Resource.Cancel, Resource.TypeHere, 11);

            if (string.IsNullOrWhiteSpace(result))
            {
                return;
            }

            string response = await Client.SetUniqueId(result);
            // Whatever text SetUniqueId returns is shown to the user as is.
            await DisplayAlert(Resource.TitleOfResultAlert, response, Resource.Ok);
        }
    }
}
