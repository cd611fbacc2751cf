using System;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Resources;
using Utils;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    /// <summary>
    /// Shown while no account is saved: sign in with Google or with VK, then the tabbed main page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SignInPage : ContentPage
    {
        // VK's sign-in for apps sends the browser back to its blank page with the token in the
        // address (access_token, user_id, expires_in), or with an error when the user refuses.
        const string VkRedirectLink = "https://oauth.vk.com/blank.html";
        const string VkAuthLink = "https://oauth.vk.com/authorize?client_id=YOUR_VK_APP_ID&display=mobile&redirect_uri=" + VkRedirectLink + "&response_type=token&v=5.131";

        XamarinUser Client { get; set; }

        VkSignInBrowser _vkBrowser;

        public SignInPage(XamarinUser client)
        {
            InitializeComponent();
            Client = client;
        }

        async void GoogleButton_Tapped(object sender, EventArgs e)
        {
            if (SigningInIndicator.IsRunning)
                return;

            SetSigningIn(true);
            try
            {
                if (await Client.SignInWithGoogle())
                    ShowMainPage();
            }
            catch
            {
                await DisplayAlert(Resource.Error, Resource.ErrorUnavailable, Resource.Ok);
            }
            finally
            {
                SetSigningIn(false);
            }
        }

        async void VkButton_Tapped(object sender, EventArgs e)
        {
            if (SigningInIndicator.IsRunning || _vkBrowser != null)
                return;

            _vkBrowser = new VkSignInBrowser(VkAuthLink, true);
            _vkBrowser.WebView.Navigating += VkBrowser_Navigating;
            _vkBrowser.Disappearing += VkBrowser_Disappearing;
            await Navigation.PushModalAsync(_vkBrowser);
        }

        void VkBrowser_Disappearing(object sender, EventArgs e)
        {
            // Closed by its own button, or by the redirect below.
            _vkBrowser.WebView.Navigating -= VkBrowser_Navigating;
            _vkBrowser.Disappearing -= VkBrowser_Disappearing;
            _vkBrowser = null;
        }

        async void VkBrowser_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url == null || !e.Url.StartsWith(VkRedirectLink, StringComparison.OrdinalIgnoreCase))
                return;

            e.Cancel = true;
            await Navigation.PopModalAsync();

            // Refused on VK's page: there is no token to sign in with.
            if (!e.Url.Contains("access_token="))
                return;

            SetSigningIn(true);
            try
            {
                await Client.SignInWithVk(AuthTools.ResolveVkAuthLink(e.Url));
                ShowMainPage();
            }
            catch
            {
                await DisplayAlert(Resource.Error, Resource.ErrorUnavailable, Resource.Ok);
            }
            finally
            {
                SetSigningIn(false);
            }
        }

        void SetSigningIn(bool signingIn)
        {
            SigningInIndicator.IsVisible = signingIn;
            SigningInIndicator.IsRunning = signingIn;
        }

        void ShowMainPage()
        {
            Application.Current.MainPage = new NavigationPage(new TTSTabbedPage(Client));
        }
    }
}
