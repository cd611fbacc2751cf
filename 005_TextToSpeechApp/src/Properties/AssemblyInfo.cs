using Xamarin.Forms.Xaml;

// Every XAML file is compiled (XamlC), so a missing handler or name fails the build.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
