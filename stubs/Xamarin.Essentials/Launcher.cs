// Stand-in for Xamarin.Essentials' Launcher and Browser: there is no browser or other app here,
// so each address asked to be opened is recorded in a public list and printed.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static readonly List<string> OpenedAddresses = new List<string>();

        internal static void Open(List<string> list, string kind, string uri)
        {
            lock (list)
                list.Add(uri);
            Console.WriteLine($"[{kind}] open {uri}");
        }

        public static Task<bool> CanOpenAsync(string uri) => CanOpenAsync(new Uri(uri));

        /// <summary>
        /// Any absolute address counts as openable here, and TryOpenAsync likewise succeeds for
        /// every one; the real Launcher asks the platform whether some app handles it.
        /// </summary>
        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(uri.IsAbsoluteUri);

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            if (!uri.IsAbsoluteUri)
                throw new ArgumentException("Not an absolute address: " + uri, nameof(uri));
            Open(OpenedAddresses, "Launcher", uri.OriginalString);
            return Task.CompletedTask;
        }

        public static Task<bool> TryOpenAsync(string uri)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed))
                return Task.FromResult(false);
            Open(OpenedAddresses, "Launcher", parsed.OriginalString);
            return Task.FromResult(true);
        }
    }

    public static class Browser
    {
        public static readonly List<string> OpenedAddresses = new List<string>();

        /// <summary>
        /// The options are ignored and nothing is shown.
        /// </summary>
        public static Task<bool> OpenAsync(string uri, BrowserLaunchOptions options)
        {
            if (!Uri.TryCreate(uri, UriKind.Absolute, out Uri parsed))
                throw new ArgumentException("Not an absolute address: " + uri, nameof(uri));
            Launcher.Open(OpenedAddresses, "Browser", parsed.OriginalString);
            return Task.FromResult(true);
        }
    }

    public class BrowserLaunchOptions
    {
        public Color PreferredControlColor { get; set; }
        public Color PreferredToolbarColor { get; set; }
        public BrowserLaunchFlags Flags { get; set; }
    }

    [Flags]
    public enum BrowserLaunchFlags
    {
        None = 0,
        PresentAsFormSheet = 1,
    }
}
