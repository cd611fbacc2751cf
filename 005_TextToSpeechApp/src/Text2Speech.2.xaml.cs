/*
 * Builds the page's controls in code: a tappable voice row, emotion and speed settings that start
 * hidden, a text editor with a length label, a rewarded-ad tile and a render button, all inside
 * one scroll view.
 */
using System;
using TextToSpeechApp.Resources;
using TranslateEx;
using Xamarin.Forms;

namespace TextToSpeechApp
{
    public partial class Text2Speech : ContentPage
    {
        // The named controls, as the XAML generator would declare them.
        private Label PickedVoiceLabel;
        private Frame SettingsFrame;
        private Picker EmotionPicker;
        private Label SpeedLabel;
        /// <summary>
        /// Ranges from 0.1 to 3 and starts at 1.
        /// </summary>
        private Slider SpeedSlider;
        private Label LearnMoreLabel;
        private Editor TextInput;
        private Label TextLengthLabel;
        private Controls.RewardedAdTile CoinsForWatchingButton;
        private Button RenderButton;
        private ActivityIndicator SendingIndicator;

        private void InitializeComponent()
        {
            Title = Resource.Vocalize;
            
            BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];

            this.SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            this.SetValue(Page.IconImageSourceProperty,new ImageSourceConverter().ConvertFromInvariantString("Text"));

            var clearTextItem = new ToolbarItem { IconImageSource = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("erase.png"),};
            clearTextItem.SetBinding(MenuItem.CommandProperty, new Binding("ClearTextCommand"));
            this.ToolbarItems.Add(clearTextItem);

            var pageLayout = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var contentGrid = new Grid
            {
                Margin = new Thickness(10, 5, 10, 0)
            };
            
            contentGrid.RowDefinitions.Add(new RowDefinition {Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("Auto")});
            contentGrid.RowDefinitions.Add(new RowDefinition {Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50")});

            var titleLabelGestureRecognizer = new TapGestureRecognizer();
            titleLabelGestureRecognizer.Tapped += TapGestureRecognizer_Tapped;
            contentGrid.GestureRecognizers.Add(titleLabelGestureRecognizer);

            #region TitleBar
            var titleLabel = new Label
            {
                Margin = new Thickness(3, 0, 0, 0),
                BackgroundColor = Color.Transparent,
                FontSize = 16,
                TextColor = (Color)Application.Current.Resources["TextColor"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand,
                FormattedText = new FormattedString
                {
                    Spans =
                {
                    new Span{ Text = "\uF3C9", FontFamily = (OnPlatform<string>)Application.Current.Resources["FontAwesomeSolid"], FontSize = 18 },
                    new Span{ Text = "  "},
                    new Span{ Text = Resource.Voice},
                    new Span{ Text = ":"}
                }
                }
            };

            contentGrid.Children.Add(titleLabel);
            #endregion

            #region EntryPart

            var frame = new Frame
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                CornerRadius = 10,
                BackgroundColor = Color.White,
            };

            frame.SetValue(Grid.RowProperty, 1);
            frame.SetValue(Frame.CornerRadiusProperty, 10F);

            contentGrid.Children.Add(frame);
            #endregion

            #region VoiceLabel

            PickedVoiceLabel = new Label
            {
                Margin = new Thickness(10),
                BackgroundColor = Color.Transparent,
                FontSize = 18,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                TextColor = (Color)Application.Current.Resources["TextColor"],
            };
            
            PickedVoiceLabel.SetValue(Grid.RowProperty, 1);
            
            contentGrid.Children.Add(PickedVoiceLabel);

            var rightArrowImage = new FFImageLoading.Forms.CachedImage
            {
                Source = "chevron",
                Margin = new Thickness(10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            rightArrowImage.SetValue(Grid.RowProperty, 1);

            contentGrid.Children.Add(rightArrowImage);
            #endregion

            pageLayout.Children.Add(contentGrid);

            #region VoiceSettings

            SettingsFrame = new Frame();

            var settingsFrameGestureRecognizer = new TapGestureRecognizer();
            settingsFrameGestureRecognizer.Tapped += LearnMoreAboutVoiceClicked;

            if (Device.RuntimePlatform == Device.Android || Device.RuntimePlatform == Device.iOS)
            {
                SettingsFrame.Margin = new Thickness(15, 10, 15, 0);
                SettingsFrame.BackgroundColor = Color.FromHex("#C5CEDE");
            }
            SettingsFrame.CornerRadius = 10;
            SettingsFrame.InputTransparent = false;
            SettingsFrame.GestureRecognizers.Add(settingsFrameGestureRecognizer);

            var voiceSettingsFrameStackLayout = new StackLayout
            {
                Spacing = 0
            };

            var voiceSettingsTitle = new Label
            {
                Margin = new Thickness(-10, -10, 0, 0),
                FontSize = 12,
                TextColor = (Color)Application.Current.Resources["TextColor"],
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span{ Text = Resource.VoiceSupportSettings}
                    }
                }
            };

            voiceSettingsFrameStackLayout.Children.Add(voiceSettingsTitle);

            SettingsFrame.Content = voiceSettingsFrameStackLayout;

            #region EmotionPicker

            EmotionPicker = new Picker();
            EmotionPicker.Title = Resource.Emotion;
            EmotionPicker.BackgroundColor = Color.Transparent;
            EmotionPicker.FontSize = 18;
            EmotionPicker.HorizontalOptions = LayoutOptions.FillAndExpand;
            EmotionPicker.HorizontalTextAlignment = TextAlignment.Center;
            EmotionPicker.IsVisible = false;
            EmotionPicker.ItemDisplayBinding = new Binding("EmotionName");
            EmotionPicker.SetBinding(Picker.ItemsSourceProperty, new Binding("Emotions"));
            EmotionPicker.SelectedIndexChanged += EmotionPicker_SelectedIndexChanged;
            EmotionPicker.TextColor = (Color)Application.Current.Resources["TextColor"];
            EmotionPicker.TitleColor = (Color)Application.Current.Resources["TextColor"];

            voiceSettingsFrameStackLayout.Children.Add(EmotionPicker);

            SpeedLabel = new Label();
            SpeedLabel.FontSize = 12;
            SpeedLabel.HorizontalOptions = LayoutOptions.FillAndExpand;
            SpeedLabel.HorizontalTextAlignment = TextAlignment.Center;
            SpeedLabel.IsVisible = false;
            SpeedLabel.TextColor = (Color)Application.Current.Resources["TextColor"];
            SpeedLabel.VerticalOptions = LayoutOptions.Center;

            voiceSettingsFrameStackLayout.Children.Add(SpeedLabel);

            SpeedSlider = new Slider();
            SpeedSlider.Margin = new Thickness(0);
            SpeedSlider.BackgroundColor = Color.Transparent;
            SpeedSlider.HeightRequest = 35;
            SpeedSlider.HorizontalOptions = LayoutOptions.FillAndExpand;
            SpeedSlider.IsVisible = false;
            SpeedSlider.Maximum = 3;
            SpeedSlider.MaximumTrackColor = (Color)Application.Current.Resources["WhiteColor"];
            SpeedSlider.Minimum = 0.1;
            SpeedSlider.MinimumTrackColor = (Color)Application.Current.Resources["WhiteColor"];
            SpeedSlider.ThumbColor = (Color)Application.Current.Resources["ButtonColor"];
            SpeedSlider.ValueChanged += SpeedSlider_ValueChanged;
            SpeedSlider.VerticalOptions = LayoutOptions.FillAndExpand;
            SpeedSlider.Value = 1;

            voiceSettingsFrameStackLayout.Children.Add(SpeedSlider);

            #endregion

            LearnMoreLabel = new Label();
            LearnMoreLabel.Margin = new Thickness(0, -5, 0, -10);
            LearnMoreLabel.BackgroundColor = Color.Transparent;
            LearnMoreLabel.FontAttributes = FontAttributes.Italic;
            LearnMoreLabel.FontSize = 12;
            LearnMoreLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            LearnMoreLabel.TextColor = (Color)Application.Current.Resources["TextColor"];
            LearnMoreLabel.TextDecorations = TextDecorations.Underline;
            LearnMoreLabel.VerticalOptions = LayoutOptions.EndAndExpand;
            LearnMoreLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span{ Text = Resource.LearnMore }
                }
            };

            voiceSettingsFrameStackLayout.Children.Add(LearnMoreLabel);

            #endregion

            pageLayout.Children.Add(SettingsFrame);

            #region TextInput

            var textInputFrame = new Frame
            {
                Margin = new Thickness(10, 10, 10, 5),
                BackgroundColor = (Color)Application.Current.Resources["WhiteColor"],
                CornerRadius = 10
            };

            TextInput = new Editor();
            TextInput.Margin = new Thickness(-15);
            TextInput.AutoSize = EditorAutoSizeOption.TextChanges;
            TextInput.Focused += TextInput_Focused;
            TextInput.BackgroundColor = Color.Transparent;
            TextInput.FontSize = 20;
            TextInput.IsSpellCheckEnabled = true;
            TextInput.Placeholder = Resource.YourText;
            TextInput.PlaceholderColor = (Color)Application.Current.Resources["HintTextColor"];
            TextInput.TextChanged += Editor_TextChanged;
            TextInput.TextColor = (Color)Application.Current.Resources["TextColor"];
            TextInput.Unfocused += TextInput_Unfocused;

            textInputFrame.Content = TextInput;

            pageLayout.Children.Add(textInputFrame);

            TextLengthLabel = new Label();
            TextLengthLabel.Margin = new Thickness(0,0,10,0);
            TextLengthLabel.BackgroundColor = Color.Transparent;
            TextLengthLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            TextLengthLabel.TextColor = (Color)Application.Current.Resources["HintTextColor"];
            TextLengthLabel.VerticalOptions = LayoutOptions.StartAndExpand;

            pageLayout.Children.Add(TextLengthLabel);

            CoinsForWatchingButton = new Controls.RewardedAdTile();
            CoinsForWatchingButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            CoinsForWatchingButton.VerticalOptions = LayoutOptions.CenterAndExpand;

            var watchAddButtonGestureRecognizer = new TapGestureRecognizer();
            watchAddButtonGestureRecognizer.Tapped += WatchAddButton_Clicked;
            CoinsForWatchingButton.GestureRecognizers.Add(watchAddButtonGestureRecognizer);

            pageLayout.Children.Add(CoinsForWatchingButton);

            #endregion

            var renderGrid = new Grid();

            renderGrid.RowDefinitions.Add(new RowDefinition {Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")});

            #region RenderButton

            RenderButton = new Button();
            RenderButton.SetValue(Grid.RowProperty, 0);
            RenderButton.Margin = new Thickness(5);
            RenderButton.BackgroundColor = (Color)Application.Current.Resources["Yellow"];
            RenderButton.Clicked += RenderButton_Clicked;
            RenderButton.CornerRadius = 10;
            RenderButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
            RenderButton.Text = Resource.Confirm;
            RenderButton.TextColor = (Color)Application.Current.Resources["TextColor"];
            RenderButton.WidthRequest = 200;

            renderGrid.Children.Add(RenderButton);
            #endregion

            SendingIndicator = new ActivityIndicator();
            SendingIndicator.HorizontalOptions = LayoutOptions.CenterAndExpand;
            SendingIndicator.IsRunning = false;
            SendingIndicator.Scale = 1;
            SendingIndicator.VerticalOptions = LayoutOptions.CenterAndExpand;
            SendingIndicator.Color = (Color)Application.Current.Resources["WhiteColor"];

            renderGrid.Children.Add(SendingIndicator);

            pageLayout.Children.Add(renderGrid);

            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Content = pageLayout
            };

            Content = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children = {scrollView}
            };
        }
    }
}
