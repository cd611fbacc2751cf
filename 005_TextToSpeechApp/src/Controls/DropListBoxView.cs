/*
 * Shows a centred bold 22-point label whose text follows the bindable Text property: setting Text
 * stores the value in TextProperty, and that property's change callback copies it into the private
 * label.
 */
using Xamarin.Forms;

namespace TextToSpeechApp.Controls
{
    /// <summary>
    /// The title box of a popup: its Text shown large and centred.
    /// </summary>
    public class DropListBoxView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(DropListBoxView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((DropListBoxView)bindable)._label.Text = (string)newValue);

        readonly Label _label;

        public DropListBoxView()
        {
            _label = new Label
            {
                Margin = new Thickness(5),
                FontAttributes = FontAttributes.Bold,
                FontSize = 22,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center
            };
            // The colour is looked up once, when the view is built. A colour merged into the
            // resources later does not reach this label, and without a TextColor entry the label
            // keeps its default colour.
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue("TextColor", out object color))
                _label.TextColor = (Color)color;

            Content = _label;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
