// Stand-in for Xamarin.Forms' Android platform (Xamarin.Forms.Platform.Android): the headless screen of a
// Forms activity. It keeps the chain of pages now shown (the top modal page, or the MainPage, and each
// container's current page), makes shown pages platform-enabled, creates their renderers through Forms'
// registrar, sends Appearing and Disappearing whenever the chain changes (MainPage set, push, pop, modal
// push and pop, tab change), and holds the open alerts, action sheets and prompts until they are answered.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Android.OS;
using AndroidX.Fragment.App;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    public sealed class Screen
    {
        static readonly object subscriber = new object();
        static readonly List<OpenDialog> dialogs = new List<OpenDialog>();
        static bool listening;
        static volatile Screen current;

        readonly FormsAppCompatActivity activity;
        readonly Application application;
        readonly Dictionary<Page, Fragment> attached = new Dictionary<Page, Fragment>();
        volatile Page[] shown = new Page[0];

        internal Screen(FormsAppCompatActivity activity, Application application)
        {
            this.activity = activity;
            this.application = application;
            current = this;
            application.PropertyChanged += OnPropertyChanged;
            application.ModalPushed += OnModalChanged;
            application.ModalPopped += OnModalChanged;
            Refresh();
        }

        /// <summary>The pages now on screen, outermost first: the top modal page or the MainPage, then each container's current page.</summary>
        public static IReadOnlyList<Page> ShownPages => current?.shown ?? new Page[0];

        /// <summary>The alerts, action sheets and prompts that are open, oldest first.</summary>
        public static IReadOnlyList<OpenDialog> Dialogs
        {
            get { lock (dialogs) return dialogs.ToArray(); }
        }

        internal static void ListenForDialogs()
        {
            if (listening)
                return;
            listening = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(subscriber, Page.AlertSignalName, (page, args) =>
                Open(new OpenDialog(page, args.Title, args.Message, new[] { args.Accept, args.Cancel }, false,
                    answer => args.SetResult(answer == args.Accept))));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(subscriber, Page.ActionSheetSignalName, (page, args) =>
                Open(new OpenDialog(page, args.Title, null, new[] { args.Destruction }.Concat(args.Buttons ?? new string[0]).Concat(new[] { args.Cancel }), false,
                    args.SetResult)));
            MessagingCenter.Subscribe<Page, PromptArguments>(subscriber, Page.PromptSignalName, (page, args) =>
                Open(new OpenDialog(page, args.Title, args.Message, new[] { args.Accept, args.Cancel }, true,
                    args.SetResult)));
        }

        static void Open(OpenDialog dialog)
        {
            lock (dialogs)
                dialogs.Add(dialog);
        }

        internal static void Close(OpenDialog dialog)
        {
            lock (dialogs)
                dialogs.Remove(dialog);
        }

        void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new MainPage starts with no modal pages, as on a device.
            if (sender == application && e.PropertyName == nameof(Application.MainPage))
                for (int i = application.MainPage?.Navigation.ModalStack.Count ?? 0; i > 0; i--)
                    application.MainPage.Navigation.PopModalAsync(false);
            if (e.PropertyName == nameof(Application.MainPage) || e.PropertyName == nameof(NavigationPage.CurrentPage))
                Refresh();
        }

        void OnModalChanged(object sender, EventArgs e) => Refresh();

        void Refresh()
        {
            if (!Looper.MainLooper.IsCurrentThread)
            {
                Looper.MainLooper.Post(Refresh);
                return;
            }
            if (current != this)
                return;
            var now = new List<Page>();
            IReadOnlyList<Page> modals = application.MainPage?.Navigation.ModalStack;
            for (Page page = modals?.Count > 0 ? modals[modals.Count - 1] : application.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                now.Add(page);
            foreach (Page page in shown.Reverse().Where(p => !now.Contains(p)))
                ((IPageController)page).SendDisappearing();
            foreach (Page page in now)
                Attach(page);
            shown = now.ToArray();
            foreach (KeyValuePair<Page, Fragment> pair in attached)
                pair.Value.IsVisible = now.Contains(pair.Key);
            foreach (Page page in now)
                ((IPageController)page).SendAppearing();
        }

        // First showing of a page: platform-enabled, its renderer made by the registrar, a fragment of the activity.
        void Attach(Page page)
        {
            if (attached.ContainsKey(page))
                return;
            page.IsPlatformEnabled = true;
            if (page is IPageContainer<Page>)
                page.PropertyChanged += OnPropertyChanged;
            if (page is NavigationPage)
                activity.InflateToolbar();
            Registrar.Registered.GetHandlerForObject<IVisualElementRenderer>(page, activity).SetElement(page);
            var fragment = new Fragment();
            activity.SupportFragmentManager.Fragments.Add(fragment);
            attached.Add(page, fragment);
        }

        // The activity is gone: its pages disappear and its dialogs close unanswered.
        internal void Detach()
        {
            application.PropertyChanged -= OnPropertyChanged;
            application.ModalPushed -= OnModalChanged;
            application.ModalPopped -= OnModalChanged;
            foreach (Page page in attached.Keys)
                page.PropertyChanged -= OnPropertyChanged;
            foreach (Page page in shown.Reverse())
                ((IPageController)page).SendDisappearing();
            shown = new Page[0];
            if (current == this)
            {
                current = null;
                lock (dialogs)
                    dialogs.Clear();
            }
        }
    }

    /// <summary>An alert, action sheet or prompt a page has opened, waiting for its answer.</summary>
    public sealed class OpenDialog
    {
        readonly Action<string> setResult;

        internal OpenDialog(Page page, string title, string message, IEnumerable<string> buttons, bool isPrompt, Action<string> setResult)
        {
            Page = page;
            Title = title;
            Message = message;
            Buttons = buttons.Where(b => b != null).ToArray();
            IsPrompt = isPrompt;
            this.setResult = setResult;
        }

        public Page Page { get; }

        public string Title { get; }

        public string Message { get; }

        /// <summary>The buttons' texts: an alert's accept and cancel; an action sheet's destruction, buttons and cancel; a prompt's accept and cancel.</summary>
        public IReadOnlyList<string> Buttons { get; }

        /// <summary>A prompt takes text: answer it with the text entered, or null to cancel.</summary>
        public bool IsPrompt { get; }

        /// <summary>Closes the dialog with a button's text (or, for a prompt, the text entered); the page gets it on the main thread.</summary>
        public void Answer(string answer)
        {
            if (!IsPrompt && answer != null && !Buttons.Contains(answer))
                throw new ArgumentException("The dialog has no button \"" + answer + "\"; it has: " + string.Join(", ", Buttons));
            Screen.Close(this);
            Looper.MainLooper.Post(() => setResult(answer));
        }
    }
}
