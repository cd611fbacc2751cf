/*
 * A compiled XAML view that binds to itself and exposes a Visible flag with change notification.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RewardedAdTile : ContentView, INotifyPropertyChanged
    {
        private bool _visible;

        public RewardedAdTile()
        {
            InitializeComponent();
            // Binding to itself lets the tile's XAML bind directly to Visible.
            BindingContext = this;
        }
        
        /// <summary>
        /// Notifies under the caller name "Visible" on every set, even when the value is unchanged.
        /// </summary>
        public bool Visible { get => _visible; set { _visible = value; OnPropertyChanged(); } }
    }
}
