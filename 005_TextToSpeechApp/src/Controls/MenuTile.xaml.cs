/*
 * Builds a tappable menu tile that binds to its own properties and, when tapped, routes a Type
 * parameter to the account website or to its popup menu page. The command compares the tapped type
 * with marker types. The web-version type opens the browser, the daily-bonus and referral-code
 * types call their own page handlers, and any other type goes to the page's navigation. The tile
 * fades in when attached to a parent.
 */
using System;
using System.Windows.Input;
using TextToSpeechApp.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuTile : ContentView
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public Type Type { get; set; }
        public XamarinUser Client { get; set; }
        public ICommand TappedCommand { get; set; }

        PopUpMenuPage _parentPage { get; set; }
        bool _isAnimated { get; set; }

        public MenuTile()
        {
        }

        public MenuTile(string title, string faicone, Type targetType, XamarinUser client, PopUpMenuPage parentPage, bool isAnimated)
        {
            InitializeComponent();
            Title = title;
            Icon = faicone;
            Type = targetType;
            Client = client;
            _parentPage = parentPage;
            _isAnimated = isAnimated;

            // The web check runs before the activity indicator starts and before the null page
            // check, so with no parent page only the indicator starts.
            TappedCommand = new Command<Type>(type =>
            {
                if (type == typeof(WebVersionType))
                {
                    OpenWebSite();
                    return;
                }
                ActivityIndicator.IsRunning = true;
                if (parentPage != null)
                {
                    if (type == typeof(DailyBonusTileType))
                    {
                        parentPage.DailyBonusRequested(this);
                        return;
                    }
                    if (type == typeof(EnterReferralCodeTileType))
                    {
                        parentPage.EnterReferralCodeRequested(this);
                        return;
                    }

                    _parentPage.PerformNavigation(type);
                }
            });

            // Binding to itself lets the XAML read Title, Icon and TappedCommand directly.
            BindingContext = this;
        }

        private async void OpenWebSite()
        {
            try
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    // The link embeds the client's id and the device platform, so Client must be
                    // non-null here; any launch exception is caught below.
                    await Xamarin.Essentials.Launcher.OpenAsync($"https://app.example/account/{Client.Id}/manage?channel={Xamarin.Essentials.DeviceInfo.Platform}");
                });
            }
            catch (Exception) { }
        }
        protected override async void OnParentSet()
        {
            base.OnParentSet();

            // Animates opacity to 1 over 550 ms each time the parent changes.
            await this.FadeTo(1, 550);
        }
    }
}
