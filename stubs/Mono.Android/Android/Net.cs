// Stand-in for Android (Mono.Android), namespace Android.Net: an address as Android parses it.
namespace Android.Net
{
    public sealed class Uri
    {
        readonly string text;

        Uri(string text) => this.text = text;

        /// <summary>Like Android's, this never rejects the text; users of the address check it.</summary>
        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => text;
    }
}
