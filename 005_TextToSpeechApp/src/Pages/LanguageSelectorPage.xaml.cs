/*
 * Lists language items bound to the page itself; tapping one reads the item's "Lang" string by
 * reflection, stores the matching Language enum value in VoiceOption.SelectedLanguage, clears the
 * selection and navigates back.
 */
using Contracts;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LanguageSelectorPage : ContentPage
    {
        public ObservableCollection<object> Languages { get; set; }

        public LanguageSelectorPage(ObservableCollection<object> languages)
        {
            Languages = languages;
            
            this.InitializeComponent();
            BindingContext = this;
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing LanguageListView.SelectedItem below raises this event again with a null
            // item, which returns here.
            if(e.SelectedItem == null)
            {
                return;
            }
            var type = e.SelectedItem.GetType();
            // Items of any type work if they expose a string property "Lang" naming a Language
            // member; otherwise this line throws.
            VoiceOption.SelectedLanguage = (Language) Enum.Parse(typeof(Language), (string) type.GetProperty("Lang").GetValue(e.SelectedItem));
            LanguageListView.SelectedItem = null;
            await Navigation.PopAsync();
        }
    }
}
