/*
 * Builds, in code, the visual cell for one list item: a ViewCell wrapping a rounded, padless frame
 * whose grid shows a fixed title, a bound "name / price" line and a colored band carrying the
 * bound description. Every color comes from FindResource, which searches the objects in
 * parentValues in array order and then the application's resources. Set parentValues before
 * calling LoadDataTemplate if keys defined on the page should apply; while it is null, only
 * application-level resources are found.
 */
using System;
using Xamarin.Forms;

namespace TextToSpeechApp.Pages
{
    public partial class PopupGetPremiumPage : ContentPage
    {
        private sealed partial class ca
        {
            // The elements whose resources the cells look up first (the page).
            internal object[] parentValues;

            /// <summary>
            /// Returns a new cell tree on each call, so every row gets its own views. The bindings
            /// have no source here; they resolve against the BindingContext the list gives the
            /// cell, which the frame, grid, labels and spans inherit.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var viewCell = new ViewCell();

                var frames = new Frame();
                frames.Margin = new Thickness(10.0);
                frames.Padding = new Thickness(0.0);
                // The result is unboxed straight to Color, so "WhiteColor", "TextColor" and
                // "ButtonColor" must each resolve somewhere. A missing key returns null, which
                // this cast cannot unbox.
                frames.BackgroundColor = (Color) FindResource("WhiteColor");
                frames.SetValue(Frame.CornerRadiusProperty, 10f);

                var grids = new Grid();
                grids.Margin = new Thickness(10.0);
                // Rows are auto height for the title, then fixed 40 and 50 units; the two columns
                // split the width equally, and every child spans both.
                grids.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grids.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
                grids.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
                grids.ColumnDefinitions.Add(new ColumnDefinition());
                grids.ColumnDefinitions.Add(new ColumnDefinition());

                var titleLabel = new Label();
                titleLabel.SetValue(Grid.RowProperty, 0);
                titleLabel.SetValue(Grid.ColumnProperty, 0);
                titleLabel.SetValue(Grid.ColumnSpanProperty, 2);
                titleLabel.Margin = new Thickness(1.0);
                titleLabel.FontSize = 22;
                titleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                titleLabel.HorizontalTextAlignment = TextAlignment.Center;
                titleLabel.Text = "JalsaRia PREMIUM";
                titleLabel.TextColor = (Color) FindResource("TextColor");
                titleLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                grids.Children.Add(titleLabel);

                var priceLabel = new Label();
                priceLabel.SetValue(Grid.RowProperty, 1);
                priceLabel.SetValue(Grid.ColumnProperty, 0);
                priceLabel.SetValue(Grid.ColumnSpanProperty, 2);
                priceLabel.Margin = new Thickness(1.0);
                priceLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                priceLabel.HorizontalTextAlignment = TextAlignment.Center;
                priceLabel.TextColor = (Color) FindResource("TextColor");
                priceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The five spans join into "Name / LocalizedPrice". For example, Name "Monthly"
                // and LocalizedPrice "$1.99" render as "Monthly / $1.99".
                var priceText = new FormattedString();
                var spans = new Span();
                spans.SetBinding(Span.TextProperty, new Binding("Name"));
                priceText.Spans.Add(spans);
                spans = new Span();
                spans.SetValue(Span.TextProperty, " ");
                priceText.Spans.Add(spans);
                spans = new Span();
                spans.SetValue(Span.TextProperty, "/");
                priceText.Spans.Add(spans);
                spans = new Span();
                spans.SetValue(Span.TextProperty, " ");
                priceText.Spans.Add(spans);
                spans = new Span();
                spans.SetBinding(Span.TextProperty, new Binding("LocalizedPrice"));
                priceText.Spans.Add(spans);
                priceLabel.FormattedText = priceText;
                grids.Children.Add(priceLabel);

                // Shares row 2 with descriptionLabel. It is added first so the label draws on top
                // of it, giving a colored band with white text.
                var boxViews = new BoxView();
                boxViews.SetValue(Grid.RowProperty, 2);
                boxViews.SetValue(Grid.ColumnProperty, 0);
                boxViews.SetValue(Grid.ColumnSpanProperty, 2);
                boxViews.Margin = new Thickness(1.0);
                boxViews.BackgroundColor = (Color) FindResource("ButtonColor");
                boxViews.CornerRadius = new CornerRadius(10);
                grids.Children.Add(boxViews);

                var descriptionLabel = new Label();
                descriptionLabel.SetValue(Grid.RowProperty, 2);
                descriptionLabel.SetValue(Grid.ColumnProperty, 0);
                descriptionLabel.SetValue(Grid.ColumnSpanProperty, 2);
                descriptionLabel.Margin = new Thickness(1.0);
                // Uses the platform's Body text size instead of a fixed number like the title's
                // 22.
                descriptionLabel.FontSize = Device.GetNamedSize(NamedSize.Body, typeof(Label));
                descriptionLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
                descriptionLabel.HorizontalTextAlignment = TextAlignment.Center;
                descriptionLabel.TextColor = (Color) FindResource("WhiteColor");
                descriptionLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                descriptionLabel.VerticalTextAlignment = TextAlignment.Center;
                var descriptionText = new FormattedString();
                spans = new Span();
                spans.SetBinding(Span.TextProperty, new Binding("Description"));
                descriptionText.Spans.Add(spans);
                descriptionLabel.FormattedText = descriptionText;
                grids.Children.Add(descriptionLabel);

                frames.Content = grids;
                viewCell.View = frames;
                return viewCell;
            }

            private object FindResource(string key)
            {
                // A null array skips straight to the application-level lookup.
                if (parentValues != null)
                {
                    foreach (var parent in parentValues)
                    {
                        // Non-VisualElement entries and elements without a Resources dictionary
                        // are passed over. The first match in array order wins, so earlier entries
                        // shadow later ones and the application's resources.
                        if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                            return value;
                    }
                }

                // Consulted only when no parent defines the key, and skipped if no Application is
                // current.
                if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
                    return appValue;

                // A key found nowhere returns null rather than throwing.
                return null;
            }
        }
    }
}
