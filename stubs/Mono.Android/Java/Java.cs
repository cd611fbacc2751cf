// Stand-in for Android (Mono.Android), namespaces Java.Lang and Java.Util: the Java types the Android head uses.
using System;
using System.Globalization;

namespace Java.Lang
{
    public class IndexOutOfBoundsException : Exception
    {
        public IndexOutOfBoundsException(string message) : base(message)
        {
        }
    }
}

namespace Java.Util
{
    public sealed class Locale
    {
        readonly string tag;

        Locale(string tag) => this.tag = tag;

        /// <summary>The device's locale: here the process's culture, which comes from LANG.</summary>
        public static Locale Default => new Locale(CultureInfo.CurrentCulture.Name);

        /// <summary>Java's form: language and country joined by an underscore, as "en_US".</summary>
        public override string ToString() => tag.Replace('-', '_');
    }
}
