/*
 * Launches the app with a saved account pointed at an address where nothing listens, then checks
 * the screen stack: the tabbed page holds the text tab and then the audio tab, and its selected
 * tab is the page on top.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Dto;
using Newtonsoft.Json;
using TextToSpeechApp.Pages;
using Xamarin.Essentials;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TextToSpeechApp.Tests.Droid
{
    public class LaunchTests
    {
        // No service answers at this address, so the app's background calls fail without signing out.
        static string ClosedAddress()
        {
            // Port 0 lets the OS pick a free loopback port; the listener stops at once, so nothing
            // listens on the returned address.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return "http://127.0.0.1:" + port;
        }

        [Fact]
        public async Task WithASavedAccountTheTabbedMainPageIsShownWithItsTwoTabs()
        {
            await DroidApp.LaunchAsync(ClosedAddress(), () => Preferences.Set(App.LoggedInKey,
                JsonConvert.SerializeObject(new AspNetUserDto { Id = "u1", Name = "Tester", JwtToken = "token" })));

            // The tabbed page is expected at index 1 of the shown pages, not at index 0.
            var tabs = Assert.IsType<TTSTabbedPage>(Screen.ShownPages[1]);
            Assert.Collection(tabs.Children, tab => Assert.IsType<Text2Speech>(tab), tab => Assert.IsType<SelectedAudio>(tab));
            Assert.Same(tabs.CurrentPage, Screen.ShownPages.Last());
        }
    }
}
