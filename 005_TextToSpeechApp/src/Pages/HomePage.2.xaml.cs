/*
 * Builds the home page's visual tree in code: a header grid bound to the client's name and
 * balance, then a stack of action buttons and the referral code, all wrapped in a scroll view.
 * Colors and fonts come from page or application resources through GetResource, and visible text
 * comes from Translate. Named controls are registered in the page's name scope and copied into
 * fields, so those fields stay null until InitializeComponent has run.
 */
namespace TextToSpeechApp.Pages
{
	using global::System;
	using global::System.Collections.Generic;
	using Utils;
	using global::TranslateEx;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;
	using Xamarin.Forms.PlatformConfiguration;
	using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
	using Xamarin.Forms.Xaml;
	using Application = Xamarin.Forms.Application;
	using ScrollView = Xamarin.Forms.ScrollView;

	public partial class HomePage : ContentPage
	{
		// The named controls, as the XAML generator would declare them.
		private ActivityIndicator BalanceRefreshingIndicator;
		private Label BalanceLabel;
		private Button BuyCoinsButton;
		private Button EnterPromoCode;
		private Button DepositsButton;
		private Button ReferralsButton;
		private Button CopyReferalCode;
		private Button GetSupportButton;

		#region Methods

		/// <summary>
		/// Binding paths such as Client.Balance and RefreshCommand resolve against the page's
		/// BindingContext; the toolbar item and the restore button share one command.
		/// </summary>
		private void InitializeComponent()
		{
			INameScope nameScope = NameScope.GetNameScope(this) ?? new NameScope();
			NameScope.SetNameScope(this, nameScope);

			On<iOS>().SetUseSafeArea(true);
			BackgroundColor = (Color)GetResource("BackgroundColor");

			var refreshToolbarItem = new ToolbarItem { IconImageSource = "refresh512.png" };
			refreshToolbarItem.SetBinding(MenuItem.CommandProperty, "RefreshCommand");
			ToolbarItems.Add(refreshToolbarItem);

			// Header card with name, balance and purchase button
			var headerGrid = new Grid { Margin = new Thickness(0) };
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(75) });
			headerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(55) });
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition());
			headerGrid.ColumnDefinitions.Add(new ColumnDefinition());

			var headerBackground = new BoxView
			{
				BackgroundColor = (Color)GetResource("WhiteColor"),
				CornerRadius = new CornerRadius(10)
			};
			AddToGrid(headerGrid, headerBackground, 0, 0, 3, 3);

			var clientNameLabel = new Label
			{
				Margin = new Thickness(10, 5, 0, 0),
				FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
				HorizontalOptions = LayoutOptions.StartAndExpand,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = (Color)GetResource("TextColor"),
				VerticalOptions = LayoutOptions.Start,
				VerticalTextAlignment = TextAlignment.Start
			};
			clientNameLabel.SetBinding(Label.TextProperty, "Client.Name");
			AddToGrid(headerGrid, clientNameLabel, 0, 0);

			var balanceRefreshingIndicator = new ActivityIndicator
			{
				Margin = new Thickness(2),
				HorizontalOptions = LayoutOptions.End,
				IsRunning = false,
				IsVisible = false,
				Scale = 1d,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Color = (Color)GetResource("ButtonColor")
			};
			AddToGrid(headerGrid, balanceRefreshingIndicator, 0, 2);

			var balanceLabel = new Label
			{
				Margin = new Thickness(10, 5, 0, 0),
				FontSize = 30d,
				HorizontalOptions = LayoutOptions.Start,
				HorizontalTextAlignment = TextAlignment.Start,
				TextColor = (Color)GetResource("TextColor"),
				VerticalOptions = LayoutOptions.StartAndExpand
			};
			balanceLabel.SetBinding(Label.TextProperty, "Client.Balance");
			var balanceText = new FormattedString();
			balanceText.Spans.Add(new Span
			{
				FontSize = 12d,
				Text = Translate("BalanceDiscription"),
				TextColor = (Color)GetResource("HintTextColor")
			});
			balanceText.Spans.Add(new Span { Text = Environment.NewLine });
			var balanceValueSpan = new Span();
			balanceValueSpan.SetBinding(Span.TextProperty, "Client.Balance");
			balanceText.Spans.Add(balanceValueSpan);
			balanceText.Spans.Add(new Span { Text = " " });
			balanceText.Spans.Add(new Span
			{
				FontFamily = (OnPlatform<string>)GetResource("FontAwesomeSolid"),
				FontSize = 25d,
				Text = "\uF51E"
			});
			balanceLabel.FormattedText = balanceText;
			AddToGrid(headerGrid, balanceLabel, 1, 0, 1, 3);

			var buyCoinsButton = new Button
			{
				Margin = new Thickness(5),
				BackgroundColor = (Color)GetResource("ButtonColor"),
				CornerRadius = 10,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = Translate("BuyChars"),
				TextColor = (Color)GetResource("WhiteColor"),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
			buyCoinsButton.Clicked += BuyCoinsButton_Clicked;
			AddToGrid(headerGrid, buyCoinsButton, 2, 0, 1, 3);

			var enterPromoCodeButton = new Button
			{
				Margin = new Thickness(3),
				BackgroundColor = (Color)GetResource("BackgroundColor"),
				BorderColor = (Color)GetResource("HintTextColor"),
				CornerRadius = 20,
				FontSize = Device.GetNamedSize(NamedSize.Micro, typeof(Button)),
				HorizontalOptions = LayoutOptions.EndAndExpand,
				IsVisible = false,
				Text = Translate("EnterReferralCode"),
				TextColor = (Color)GetResource("TextColor"),
				VerticalOptions = LayoutOptions.Start
			};
			enterPromoCodeButton.Clicked += EnterPromoCode_Clicked;
			AddToGrid(headerGrid, enterPromoCodeButton, 0, 1, 2, 2);

			// Actions below the header
			var actionsLayout = new StackLayout
			{
				Margin = new Thickness(20),
				Spacing = 5d
			};

			var restorePurchaseButton = CreateOutlinedButton(Translate("RestorePurchase"));
			restorePurchaseButton.SetBinding(Button.CommandProperty, "RefreshCommand");
			actionsLayout.Children.Add(restorePurchaseButton);

			var depositsButton = CreateOutlinedButton(Translate("DepositsPageTitle"));
			depositsButton.Clicked += DepositsButton_Clicked;
			actionsLayout.Children.Add(depositsButton);

			var referralsButton = CreateOutlinedButton(Translate("Referrals"));
			referralsButton.Clicked += ReferralsButton_Clicked;
			actionsLayout.Children.Add(referralsButton);

			var referralCodeLabel = new Label
			{
				Margin = new Thickness(5),
				FontSize = 15d,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				HorizontalTextAlignment = TextAlignment.Center,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};
			var referralCodeText = new FormattedString();
			referralCodeText.Spans.Add(new Span
			{
				Text = Translate("YourReferralCode"),
				TextColor = (Color)GetResource("TextColor")
			});
			referralCodeText.Spans.Add(new Span
			{
				Text = ": ",
				TextColor = (Color)GetResource("PrimaryTextColor")
			});
			referralCodeText.Spans.Add(new Span { Text = Environment.NewLine });
			var referralCodeSpan = new Span
			{
				FontAttributes = FontAttributes.Bold,
				FontSize = 20d,
				TextColor = (Color)GetResource("TextColor")
			};
			referralCodeSpan.SetBinding(Span.TextProperty, "Client.UniqueId");
			referralCodeText.Spans.Add(referralCodeSpan);
			referralCodeLabel.FormattedText = referralCodeText;
			actionsLayout.Children.Add(referralCodeLabel);

			var referralCodeButtons = new StackLayout
			{
				HorizontalOptions = LayoutOptions.Center,
				Orientation = StackOrientation.Horizontal
			};

			var shareReferralCodeButton = CreateRoundIconButton("\uF304");
			shareReferralCodeButton.Clicked += Button_Clicked;
			referralCodeButtons.Children.Add(shareReferralCodeButton);

			var copyReferalCodeButton = CreateRoundIconButton("\uF0C5");
			copyReferalCodeButton.Clicked += CopyReferalCode_Clicked;
			referralCodeButtons.Children.Add(copyReferalCodeButton);

			actionsLayout.Children.Add(referralCodeButtons);

			var getSupportButton = new Button
			{
				Margin = new Thickness(5),
				BackgroundColor = (Color)GetResource("ButtonColor"),
				CornerRadius = 20,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = Translate("ContactSupportButton"),
				TextColor = (Color)GetResource("WhiteColor"),
				VerticalOptions = LayoutOptions.EndAndExpand
			};
			Grid.SetRow(getSupportButton, 8);
			Grid.SetColumn(getSupportButton, 0);
			Grid.SetColumnSpan(getSupportButton, 3);
			getSupportButton.Clicked += GetSupportButton_Clicked;
			actionsLayout.Children.Add(getSupportButton);

			var rootLayout = new StackLayout();
			rootLayout.Children.Add(headerGrid);
			rootLayout.Children.Add(actionsLayout);

			Content = new ScrollView { Content = rootLayout };

			RegisterNamedElement(nameScope, "BalanceRefreshingIndicator", balanceRefreshingIndicator);
			RegisterNamedElement(nameScope, "BalanceLabel", balanceLabel);
			RegisterNamedElement(nameScope, "BuyCoinsButton", buyCoinsButton);
			RegisterNamedElement(nameScope, "EnterPromoCode", enterPromoCodeButton);
			RegisterNamedElement(nameScope, "DepositsButton", depositsButton);
			RegisterNamedElement(nameScope, "ReferralsButton", referralsButton);
			RegisterNamedElement(nameScope, "CopyReferalCode", copyReferalCodeButton);
			RegisterNamedElement(nameScope, "GetSupportButton", getSupportButton);

			BalanceRefreshingIndicator = balanceRefreshingIndicator;
			BalanceLabel = balanceLabel;
			BuyCoinsButton = buyCoinsButton;
			EnterPromoCode = enterPromoCodeButton;
			DepositsButton = depositsButton;
			ReferralsButton = referralsButton;
			CopyReferalCode = copyReferalCodeButton;
			GetSupportButton = getSupportButton;
		}

		private Button CreateOutlinedButton(string text)
		{
			return new Button
			{
				Margin = new Thickness(5),
				BackgroundColor = Color.Transparent,
				BorderColor = (Color)GetResource("HintTextColor"),
				BorderWidth = 2d,
				CornerRadius = 20,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Text = text,
				TextColor = (Color)GetResource("TextColor"),
				VerticalOptions = LayoutOptions.FillAndExpand
			};
		}

		private Button CreateRoundIconButton(string icon)
		{
			return new Button
			{
				Margin = new Thickness(5),
				BackgroundColor = (Color)GetResource("WhiteColor"),
				BorderColor = (Color)GetResource("HintTextColor"),
				BorderWidth = 2d,
				CornerRadius = 35,
				FontFamily = (OnPlatform<string>)GetResource("FontAwesomeSolid"),
				FontSize = 25d,
				HeightRequest = 70d,
				HorizontalOptions = LayoutOptions.Center,
				Text = icon,
				TextColor = (Color)GetResource("TextColor"),
				VerticalOptions = LayoutOptions.FillAndExpand,
				WidthRequest = 70d
			};
		}

		private static void AddToGrid(Grid grid, View view, int row, int column, int rowSpan = 1, int columnSpan = 1)
		{
			Grid.SetRow(view, row);
			Grid.SetColumn(view, column);
			// A span of 1 is the grid default, so it is only set when wider.
			if (rowSpan != 1)
				Grid.SetRowSpan(view, rowSpan);
			if (columnSpan != 1)
				Grid.SetColumnSpan(view, columnSpan);
			grid.Children.Add(view);
		}

		private static void RegisterNamedElement(INameScope nameScope, string name, Element element)
		{
			nameScope.RegisterName(name, element);
			// StyleId is filled only when empty, so an existing value is kept.
			if (element.StyleId == null)
				element.StyleId = name;
		}

		private object GetResource(string key)
		{
			// Page resources win over application ones for the same key; a key read as Color must
			// exist somewhere, since a null result cannot be cast to a value type.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private static string Translate(string key)
		{
			var extension = new TranslateExtension { Text = key };
			// ProvideValue gets a null service provider, because no XAML parsing context exists
			// here.
			return (string)((IMarkupExtension)extension).ProvideValue(null);
		}

		#endregion
	}
}
