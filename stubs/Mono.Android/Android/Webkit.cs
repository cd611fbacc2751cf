// Stand-in for Android (Mono.Android), namespace Android.Webkit: the web views' cookie store, in memory.
using System.Collections.Generic;
using System.Linq;

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(object value);
    }

    public sealed class CookieManager
    {
        // One entry per cookie: the site's host, the cookie's name=value, and whether it ends with the session.
        readonly List<(string Host, string Cookie, bool Session)> cookies = new List<(string, string, bool)>();

        CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>Stores a Set-Cookie value for the site; one with no Expires or Max-Age ends with the session.</summary>
        public void SetCookie(string url, string value)
        {
            string host = new System.Uri(url).Host;
            string[] parts = value.Split(';');
            string cookie = parts[0].Trim();
            string name = cookie.Split('=')[0];
            bool session = !parts.Skip(1).Any(p => p.Trim().StartsWith("expires", System.StringComparison.OrdinalIgnoreCase) || p.Trim().StartsWith("max-age", System.StringComparison.OrdinalIgnoreCase));
            lock (cookies)
            {
                cookies.RemoveAll(c => c.Host == host && c.Cookie.Split('=')[0] == name);
                cookies.Add((host, cookie, session));
            }
        }

        /// <summary>The site's cookies as a Cookie header ("a=1; b=2"), or null when it has none.</summary>
        public string GetCookie(string url)
        {
            string host = new System.Uri(url).Host;
            lock (cookies)
            {
                string[] found = cookies.Where(c => c.Host == host).Select(c => c.Cookie).ToArray();
                return found.Length == 0 ? null : string.Join("; ", found);
            }
        }

        public void RemoveAllCookies(IValueCallback callback)
        {
            bool removed;
            lock (cookies)
            {
                removed = cookies.Count > 0;
                cookies.Clear();
            }
            callback?.OnReceiveValue(removed);
        }

        public void RemoveSessionCookies(IValueCallback callback)
        {
            bool removed;
            lock (cookies)
                removed = cookies.RemoveAll(c => c.Session) > 0;
            callback?.OnReceiveValue(removed);
        }

        /// <summary>The store lives in memory only: there is nothing to write out.</summary>
        public void Flush()
        {
        }
    }
}
