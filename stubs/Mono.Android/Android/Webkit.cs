// Stand-in for Android (Mono.Android), namespace Android.Webkit: the web views' cookie store. No web
// view here loads a page, so the store never holds a cookie and clearing it removes nothing.
namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(object value);
    }

    public sealed class CookieManager
    {
        CookieManager()
        {
        }

        public static CookieManager Instance { get; } = new CookieManager();

        public void RemoveAllCookies(IValueCallback callback) => callback?.OnReceiveValue(false);

        public void RemoveSessionCookies(IValueCallback callback) => callback?.OnReceiveValue(false);

        /// <summary>There is nothing to write out.</summary>
        public void Flush()
        {
        }
    }
}
