/*
 * Builds the premium popup's view tree in code: a translucent page holding a rounded frame whose
 * grid stacks a gradient, a spinner, a list bound to "TopUpList" with a benefits header and a
 * subscription footer, and a back button.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Contracts;
using Dto;
using MvvmHelpers;
using Xamarin.Essentials;
using Plugin.GoogleClient;
using MagicGradients;
using FFImageLoading.Forms;
using Utils;
using Plugin.InAppBilling;
using TranslateEx;

namespace TextToSpeechApp.Pages
{
    public partial class PopupGetPremiumPage : ContentPage
    {
        // The named controls, as the XAML generator would declare them.
        private Xamarin.Forms.ActivityIndicator ActivityIndicator;
        private Label Benefits;
        private Button ManageSubscriptionsButton;
        private Label SubscriptionDiscr1;
        private Label SubscriptionDiscr2;
        private ListView IAPList;

        /// <summary>
        /// StaticResource checks the page's resources first and falls back to the application's
        /// resources, so a page-level key overrides an app-wide one.
        /// </summary>
        private void InitializeComponent()
        {
            T StaticResource<T>(string key)
            {
                if (Resources != null && Resources.TryGetValue(key, out object value))
                    return (T)value;
                return (T)Application.Current.Resources[key];
            }

            string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

            Span Glyph(string glyph, double size) => new Span
            {
                FontFamily = StaticResource<OnPlatform<string>>("FontAwesomeSolid"),
                FontSize = size,
                Text = glyph
            };

            Padding = new Thickness(0, 50, 0, 0);
            BackgroundColor = new Color(0.15294118225574493, 0.2235294133424759, 0.2666666805744171, 0.6000000238418579);

            var rootLayout = new StackLayout();
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    rootLayout.Padding = new Thickness(0, 25, 0, -10);
                    break;
                case Device.iOS:
                    rootLayout.Padding = new Thickness(0, 50, 0, -10);
                    break;
            }

            var frame = new Frame
            {
                Padding = new Thickness(0),
                BackgroundColor = StaticResource<Color>("BackgroundColor"),
                CornerRadius = 20,
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(frame, 0);

            var grid = new Grid();

            var gradientView = new GradientView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                GradientSource = new CssGradientSource
                {
                    Stylesheet = "linear-gradient(52deg, rgba(163, 163, 163, 0.09) 0%, rgba(163, 163, 163, 0.09) 33.3%,rgba(100, 100, 100, 0.09) 33.3%, rgba(100, 100, 100, 0.09) 66.6%,rgba(162, 162, 162, 0.09) 66.6%, rgba(162, 162, 162, 0.09) 99%),linear-gradient(258deg, rgba(193, 193, 193, 0.06) 0%, rgba(193, 193, 193, 0.06) 33.3%,rgba(169, 169, 169, 0.06) 33.3%, rgba(169, 169, 169, 0.06) 66.6%,rgba(92, 92, 92, 0.06) 66.6%, rgba(92, 92, 92, 0.06) 99%),linear-gradient(129deg, rgba(45, 45, 45, 0.03) 0%, rgba(45, 45, 45, 0.03) 33.3%,rgba(223, 223, 223, 0.03) 33.3%, rgba(223, 223, 223, 0.03) 66.6%,rgba(173, 173, 173, 0.03) 66.6%, rgba(173, 173, 173, 0.03) 99%),linear-gradient(280deg, rgba(226, 226, 226, 0.06) 0%, rgba(226, 226, 226, 0.06) 33.3%,rgba(81, 81, 81, 0.06) 33.3%, rgba(81, 81, 81, 0.06) 66.6%,rgba(186, 186, 186, 0.06) 66.6%, rgba(186, 186, 186, 0.06) 99%),linear-gradient(85deg, rgba(225, 225, 225, 0.04) 0%, rgba(225, 225, 225, 0.04) 33.3%,rgba(95, 95, 95, 0.04) 33.3%, rgba(95, 95, 95, 0.04) 66.6%,rgba(39, 39, 39, 0.04) 66.6%, rgba(39, 39, 39, 0.04) 99%),linear-gradient(128deg, rgba(184, 184, 184, 0.06) 0%, rgba(184, 184, 184, 0.06) 33.3%,rgba(0, 0, 0, 0.06) 33.3%, rgba(0, 0, 0, 0.06) 66.6%,rgba(140, 140, 140, 0.06) 66.6%, rgba(140, 140, 140, 0.06) 99.89999999999999%),linear-gradient(323deg, rgba(40, 40, 40, 0.07) 0%, rgba(40, 40, 40, 0.07) 33.3%,rgba(214, 214, 214, 0.07) 33.3%, rgba(214, 214, 214, 0.07) 66.6%,rgba(190, 190, 190, 0.07) 66.6%, rgba(190, 190, 190, 0.07) 99.89999999999999%),linear-gradient(61deg, rgba(230, 230, 230, 0) 0%, rgba(230, 230, 230, 0) 33.3%,rgba(241, 241, 241, 0) 33.3%, rgba(241, 241, 241, 0) 66.6%,rgba(55, 55, 55, 0) 66.6%, rgba(55, 55, 55, 0) 99%),linear-gradient(0deg, #2625e3,#0bbaef)"
                }
            };
            grid.Children.Add(gradientView);

            ActivityIndicator = new Xamarin.Forms.ActivityIndicator
            {
                Margin = new Thickness(0, 5, 10, 10),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Color = StaticResource<Color>("WhiteColor")
            };
            Grid.SetRow(ActivityIndicator, 0);
            grid.Children.Add(ActivityIndicator);

            var header = new StackLayout();

            var titleLabel = new Label
            {
                Margin = new Thickness(10),
                FontAttributes = FontAttributes.Bold,
                FontSize = 32,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = StaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        Glyph("\uF521", 34),
                        new Span { Text = Environment.NewLine },
                        Glyph("\uF005", 20),
                        new Span { Text = "  " },
                        new Span { Text = "PREMIUM" },
                        new Span { Text = "  " },
                        Glyph("\uF005", 20)
                    }
                }
            };
            header.Children.Add(titleLabel);

            Benefits = new Label
            {
                Margin = new Thickness(10),
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                IsVisible = true,
                TextColor = StaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.EndAndExpand,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = Environment.NewLine },
                        Glyph("\uF164", 20),
                        new Span { Text = "  " },
                        new Span { FontSize = 22, Text = Translate("UnlimitedTTSBenefitDescr") },
                        new Span { Text = Environment.NewLine },
                        Glyph("\uF164", 20),
                        new Span { Text = "  " },
                        new Span { FontSize = 22, Text = "10000" },
                        Glyph("\uF51E", 14),
                        new Span { FontSize = 22, Text = Translate("DailyBonusBenefitDescr") },
                        new Span { Text = Environment.NewLine },
                        Glyph("\uF164", 20),
                        new Span { Text = "  " },
                        new Span { FontSize = 22, Text = Translate("TopAudioQialityBenefitDescr") },
                        new Span { Text = Environment.NewLine },
                        Glyph("\uF164", 20),
                        new Span { Text = "  " },
                        new Span { FontSize = 22, Text = Translate("TurnOfAdsInSettingsBenefit") }
                    }
                }
            };
            header.Children.Add(Benefits);

            var footer = new StackLayout();

            var subscriptionDetailsLabel = new Label
            {
                Margin = new Thickness(10),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = Translate("SubscriptionDetails"),
                TextColor = StaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center
            };
            footer.Children.Add(subscriptionDetailsLabel);

            var restorePurchaseButton = new Button
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StaticResource<Color>("WhiteColor"),
                CornerRadius = 10,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("RestorePurchase"),
                TextColor = StaticResource<Color>("TextColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 200
            };
            restorePurchaseButton.Clicked += Button_Clicked_1;
            footer.Children.Add(restorePurchaseButton);

            ManageSubscriptionsButton = new Button
            {
                Margin = new Thickness(0, 10, 0, 0),
                BackgroundColor = StaticResource<Color>("WhiteColor"),
                CornerRadius = 10,
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                Text = Translate("ManageYourSubscriptions"),
                TextColor = StaticResource<Color>("TextColor"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 200
            };
            ManageSubscriptionsButton.Clicked += ManageSubscriptionsButton_Clicked;
            footer.Children.Add(ManageSubscriptionsButton);

            SubscriptionDiscr1 = new Label
            {
                Margin = new Thickness(10),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Cancel your subscription anytime in your Apple account settings.",
                TextColor = StaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center
            };
            footer.Children.Add(SubscriptionDiscr1);

            SubscriptionDiscr2 = new Label
            {
                Margin = new Thickness(10),
                FontSize = 14,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = "Payment will be charged to your Apple ID account at the confirmation of purchase. Subscription automatically renews unless it is canceled at least 24 hours before the end of the current period. Your account will be charged for renewal within 24 hours prior to the end of the current period. You can manage and cancel your subscriptions by going to your account settings on the App Store after purchase. Any unused portion of a free trial period, if offered, will be forfeited.",
                TextColor = StaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Center
            };
            footer.Children.Add(SubscriptionDiscr2);

            IAPList = new ListView
            {
                BackgroundColor = Color.Transparent,
                HasUnevenRows = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Header = header,
                ItemTemplate = new DataTemplate(new ca { parentValues = new object[] { this } }.LoadDataTemplate),
                Footer = footer
            };
            IAPList.ItemSelected += IAPList_ItemSelected;
            IAPList.SetBinding(ListView.ItemsSourceProperty, "TopUpList");
            Grid.SetRow(IAPList, 0);
            grid.Children.Add(IAPList);

            var backButton = new Button
            {
                Margin = new Thickness(10, 5, 0, 10),
                BackgroundColor = Color.Transparent,
                FontFamily = StaticResource<OnPlatform<string>>("FontAwesomeSolid"),
                FontSize = 28,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Text = "\uF30A",
                TextColor = StaticResource<Color>("WhiteColor"),
                VerticalOptions = LayoutOptions.Start
            };
            backButton.Clicked += Button_Clicked;
            Grid.SetRow(backButton, 0);
            grid.Children.Add(backButton);

            frame.Content = grid;
            rootLayout.Children.Add(frame);
            Content = rootLayout;
        }
    }
}
