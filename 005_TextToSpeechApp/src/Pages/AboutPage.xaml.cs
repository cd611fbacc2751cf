/*
 * Builds the About screen's menu list and version label, then responds to a tapped row by opening
 * a web page, a store review, a store listing or a support mail. The constructor fills MenuItems,
 * adding a Terms Of Use row everywhere except Android, and binds the page to itself. The selection
 * handler reads the row's Type, branches on it with per-platform checks, and clears the selection
 * afterwards. Client is kept only so its Id can go into the support mail subject.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace TextToSpeechApp.Pages
{
    public partial class AboutPage : ContentPage
    {
        public ObservableCollection<AboutPageViewModel> MenuItems { get; set; }
        public string VersionName { get; set; }

        XamarinUser Client { get; set; }
        public AboutPage(XamarinUser client)
        {
            InitializeComponent();
            Client = client;
            MenuItems = new ObservableCollection<AboutPageViewModel>();
            VersionName = TextToSpeechApp.Resources.Resource.AppVersion + ": " + AppInfo.VersionString;
            MenuItems.Add(new AboutPageViewModel
            {
                IconSource = "\xF005",
                Title = TextToSpeechApp.Resources.Resource.RateUs,
                Type = AboutPageViewModel.AboutType.Rate
            });
            MenuItems.Add(new AboutPageViewModel
            {
                IconSource =  "\xF505",
                Title = TextToSpeechApp.Resources.Resource.PrivacyPolicy,
                Type = AboutPageViewModel.AboutType.PrivacyPolicy
            });
            MenuItems.Add(new AboutPageViewModel
            {
                IconSource = "\xF590",
                Title = TextToSpeechApp.Resources.Resource.ContactSupportButton,
                Type = AboutPageViewModel.AboutType.Support
            });
            MenuItems.Add(new AboutPageViewModel
            {
                IconSource = "\xF121",
                Title = TextToSpeechApp.Resources.Resource.MoreBy,
                Type = AboutPageViewModel.AboutType.AppsFromDev
            });

            // Because this row is skipped on Android, the TermsOfUse case in the handler is never
            // reached from this list on Android.
            if(Device.RuntimePlatform != "Android")
            MenuItems.Add(new AboutPageViewModel
            {
                IconSource = "\xF573",
                Title = "Terms Of Use",
                Type = AboutPageViewModel.AboutType.TermsOfUse
            });

            // This is set after every property is filled. VersionName is a plain property that
            // raises no change notification, so assigning it after binding would leave the label
            // showing the old value.
            BindingContext = this;
        }
        async void MenuItemsListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // This check also catches a null SelectedItem. That happens when the finally block
            // below clears the selection and the event fires again, so the handler returns at once
            // instead of running a second time.
            if (!(e.SelectedItem is AboutPageViewModel))
            {
                return;
            }
            var Type = (e.SelectedItem as AboutPageViewModel).Type;
            // Any exception from the launcher, review or alert calls ends the switch early, but
            // the finally block still runs, so the row is deselected in every outcome.
            try
            {
                switch (Type)
                {
                    case AboutPageViewModel.AboutType.PrivacyPolicy:
                        await Launcher.OpenAsync(new Uri("https://JalsaRia.example/api/account/PrivacyPolicy"));
                        break;
                    case AboutPageViewModel.AboutType.Rate:
                        // On iOS the in-app review is requested when supported, otherwise an alert
                        // says it is not available. On Android the store page opens only if the
                        // launcher reports it can. Other platforms do nothing.
                        if(Device.RuntimePlatform == "iOS")
                        {
                            if (Plugin.StoreReview.CrossStoreReview.IsSupported) await Plugin.StoreReview.CrossStoreReview.Current.RequestReview(false);
                            else await DisplayAlert(TextToSpeechApp.Resources.Resource.NotAvailableTitle, TextToSpeechApp.Resources.Resource.NotAvailableDiscr, TextToSpeechApp.Resources.Resource.Ok);
                        }
                        if (Device.RuntimePlatform == "Android")
                        {
                            if (await Launcher.CanOpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.texttospeech")))
                            {
                                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=com.example.texttospeech"));
                            }
                        }
                        break;

                    case AboutPageViewModel.AboutType.TermsOfUse:
                        await Launcher.OpenAsync(new Uri("https://JalsaRia.example/api/account/termsofuse"));
                        break;

                    case AboutPageViewModel.AboutType.Support:
                        // The subject is Client.Id and the platform name joined by an underscore.
                        // For example, Id 42 on iOS gives "42_iOS". If no app can handle the mail
                        // URI, nothing happens.
                        if (await Launcher.CanOpenAsync(new Uri("mailto:support@JalsaRia.example?subject="+Client.Id+"_"+ Device.RuntimePlatform)))
                        {
                            await Launcher.OpenAsync(new Uri("mailto:support@JalsaRia.example?subject=" + Client.Id + "_" + Device.RuntimePlatform));
                        }
                        break;
                    case AboutPageViewModel.AboutType.AppsFromDev:
                        // This uses the same platform split as Rate: an Android or iOS store
                        // listing, each opened only if the launcher can open it, and nothing on
                        // any other platform.
                        if (Device.RuntimePlatform == "Android")
                        {
                            if (await Launcher.CanOpenAsync(new Uri("https://play.google.com/store/apps/developer?id=ExampleDeveloper")))
                            {
                                await Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/developer?id=ExampleDeveloper"));
                            }
                        }
                        if (Device.RuntimePlatform == "iOS")
                        {
                            if (await Launcher.CanOpenAsync(new Uri("https://apps.apple.com/ru/developer/example-developer/id0000000000")))
                            {
                                await Launcher.OpenAsync(new Uri("https://apps.apple.com/ru/developer/example-developer/id0000000000"));
                            }
                        }
                        break;
                    // This branch handles any Type that has no case above.
                    default:
                        await DisplayAlert("Oops", "This is not supported by your device", "Ok");
                        break;
                }
            }
            catch
            {

            }
            finally
            {
                // Manually deselect item.
                MenuItemsListView.SelectedItem = null;
            }
        }
    }
}
