/*
 * Shows a client's deposits in a pull-to-refresh list whose bindings point at the page itself. The
 * constructor and the refresh command both call InitializeDeposits, which runs on the main thread.
 * It empties the collection, puts the list into its refreshing state, fetches deposits with the
 * client's token and id, and adds them as DepositViewModels in one batch. An empty result shows an
 * alert, a failure opens an error popup after a short pause, and the finally block returns the
 * list to its idle state.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TextToSpeechApp.ViewModels;
using MvvmHelpers;
using Utils;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Resources;
using Dto;
using System.Collections.Specialized;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Deposits : ContentPage
    {
        public XamarinUser Client { get; set; }
        public ObservableRangeCollection<DepositViewModel> DepositsCollection { get; set; }
        public Command Refreshcommand { get; set; }
        public Deposits(XamarinUser client)
        {
            InitializeComponent();

            Client = client;

            DepositsCollection = new ObservableRangeCollection<DepositViewModel>();
            Refreshcommand = new Command(() =>
            {
                InitializeDeposits();
            });
            // The binding context is set only after DepositsCollection and Refreshcommand exist,
            // so the bindings find both when they first resolve.
            BindingContext = this;
          
            InitializeDeposits();
        }
        private async void InitializeDeposits()
        {
            await Device.InvokeOnMainThreadAsync(async () =>
            {
                DepositsCollection.Clear();

                // Pull-to-refresh stays disabled until the finally block, so a second pull cannot
                // start an overlapping request while this one runs.
                DepositsRefreshingIsStarted();

                try
                {
                    var response = await GetDepositsRequest.GetDeposits(AppShared.BASE_USERAPI_ADDRESS, Client.JwtToken, Client.Id);

                    // The items are gathered here first so that AddRange raises one Add
                    // notification rather than one per deposit.
                    var list = new List<DepositViewModel>();

                    foreach (var item in response)
                    {
                        list.Add(new DepositViewModel(item.DateCreated, item.DepositReason, item.Amount));
                    }

                    DepositsCollection.AddRange(list, System.Collections.Specialized.NotifyCollectionChangedAction.Add);

                    if (DepositsCollection.Count == 0)
                    {
                        await DisplayAlert(Resource.DepositsPageTitle, Resource.NoContent, Resource.Ok);
                    }
                }
                catch
                {
                    await Task.Delay(1500);
                    await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client, false, false));
                }
                finally
                {
                    DepositsRefreshingIsEnded();
                }
            });
        }
        private async void DepositsRefreshingIsStarted()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                DepositsListView.IsPullToRefreshEnabled = false;
                DepositsListView.IsRefreshing = true;
            });
        }
        private async void DepositsRefreshingIsEnded()
        {
            await Device.InvokeOnMainThreadAsync(() =>
            {
                DepositsListView.IsPullToRefreshEnabled = true;
                DepositsListView.IsRefreshing = false;
            });
        }
    }
}
