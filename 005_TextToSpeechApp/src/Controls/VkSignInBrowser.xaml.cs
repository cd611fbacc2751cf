/*
 * Hosts a web sign-in page with a loading indicator that runs from each WebView Navigating event
 * until the next Navigated event. The page binds to itself so XAML can read AuthSource and the
 * other properties. It listens to navigation only while shown, opens external links in the system
 * browser on the main thread, and closes by popping the modal page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VkSignInBrowser
    {
        public WebView WebView { get; set; }
        public string AuthSource { get; set; }
        public bool IsHowItWorksVisible { get; set; }

        public Command HowItWorksLink { get; set; }

        public VkSignInBrowser(string authSource, bool isAuthorization = false)
        {
            InitializeComponent();

            AuthSource = authSource;
            WebView = WV;
            IsHowItWorksVisible = isAuthorization;

            HowItWorksLink = new Command(async () =>
            {
            });

            // With the page as its own binding context, XAML bindings resolve against these public
            // properties.
            BindingContext = this;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Handlers are attached on appearing and removed on disappearing, so showing the page
            // repeatedly never stacks duplicate subscriptions.
            WebView.Navigating += WebView_Navigating;
            WebView.Navigated += WebView_Navigated;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            WebView.Navigating -= WebView_Navigating;
            WebView.Navigated -= WebView_Navigated;
        }

        private void WebView_Navigated(object sender, WebNavigatedEventArgs e)
        {
            LoadingIndicator.IsRunning = false;
        }

        private void WebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            LoadingIndicator.IsRunning = true;
        }

        public Task OpenLinkInBrowser(string url, BrowserLaunchOptions browserLaunchOptions = null)
        {
            return MainThread.InvokeOnMainThreadAsync(() =>
            {
                // When application resources exist, the caller's browserLaunchOptions is replaced,
                // so a passed argument only applies when Resources is null.
                if (Application.Current?.Resources != null)
                {
                    browserLaunchOptions = new BrowserLaunchOptions
                    {
                        PreferredControlColor = Color.Black,
                        PreferredToolbarColor = Color.White,
                        Flags = BrowserLaunchFlags.PresentAsFormSheet,
                    };
                }

                return Xamarin.Essentials.Browser.OpenAsync(url, browserLaunchOptions);
            });
        }

        private void OnCloseButtonTapped(object sender, EventArgs e)
        {
            CloseAllPopup();
        }

        private async void CloseAllPopup()
        {
            // Removes the topmost modal page from the main page's navigation stack.
            await Application.Current.MainPage.Navigation.PopModalAsync();
        }
    }
}
