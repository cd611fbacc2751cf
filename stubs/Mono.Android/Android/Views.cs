// Stand-in for Android (Mono.Android), namespace Android.Views: views with ids, menus, and inflating a
// layout file (Resources/layout/NAME.xml beside the app's assembly) into the view its root element names.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View
    {
        public View(Context context)
        {
        }

        public int Id { get; set; }
    }

    public interface IMenu
    {
        bool HasVisibleItems { get; }

        IMenuItem GetItem(int index);
    }

    public interface IMenuItem
    {
        Drawable Icon { get; }
    }

    /// <summary>A toolbar's menu: nothing is drawn here, so it holds no items.</summary>
    sealed class Menu : IMenu
    {
        public bool HasVisibleItems => false;

        public IMenuItem GetItem(int index)
            => throw new Java.Lang.IndexOutOfBoundsException("Invalid index " + index + ", size is 0");
    }

    static class LayoutInflater
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";

        /// <summary>
        /// Creates the root view of the layout whose id is given, as the app's Resource class names it.
        /// Only the root element is inflated: the app's layouts have no children.
        /// </summary>
        internal static View Inflate(Context context, int layoutId)
        {
            Assembly app = context.GetType().Assembly;
            string name = ResourceName(app, "Layout", field => (int)field.GetValue(null) == layoutId);
            XElement root = XDocument.Load(Path.Combine(Path.GetDirectoryName(app.Location), "Resources", "layout", name + ".xml")).Root;
            Type type = typeof(View).Assembly.GetTypes().First(t => string.Equals(t.FullName, root.Name.LocalName, StringComparison.OrdinalIgnoreCase));
            var view = (View)Activator.CreateInstance(type, context);
            string id = (string)root.Attribute(android + "id");
            if (id != null)
            {
                string idName = id.Substring(id.IndexOf('/') + 1);
                view.Id = (int)app.GetTypes().First(t => t.Name == "Id" && t.DeclaringType?.Name == "Resource").GetField(idName).GetValue(null);
            }
            return view;
        }

        static string ResourceName(Assembly app, string kind, Func<FieldInfo, bool> match) =>
            app.GetTypes().First(t => t.Name == kind && t.DeclaringType?.Name == "Resource").GetFields().First(match).Name;
    }
}
