// Stand-in for Xamarin.Forms.Platform.Android: Forms.Init, the activity that loads the app, the
// renderers that the app's own renderers derive from, and the platform that shows pages and alerts.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Widget;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }

    public static class Forms
    {
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new AndroidPlatformServices();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        public void LoadApplication(Application application)
        {
            Platform.Current = new Platform(application);
        }
    }

    public class ElementChangedEventArgs<TElement> : EventArgs where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }
        public TElement NewElement { get; }
    }

    interface INativeRenderer : IRegisterable
    {
        TextView SetElement(VisualElement element);
    }

    public abstract class ViewRenderer<TView, TNativeView> : INativeRenderer where TView : View where TNativeView : TextView
    {
        public TView Element { get; private set; }
        public TNativeView Control { get; private set; }

        protected abstract TNativeView CreateNativeControl();

        TextView INativeRenderer.SetElement(VisualElement element)
        {
            Element = (TView)element;
            Element.PropertyChanged += (sender, e) => OnElementPropertyChanged(sender, e);
            OnElementChanged(new ElementChangedEventArgs<TView>(null, Element));
            return Control;
        }

        /// <summary>
        /// Xamarin.Forms' own Label and Button renderers create their native controls and keep many
        /// properties in step; this stub base creates the control on the first element change and
        /// copies only Text.
        /// </summary>
        protected virtual void OnElementChanged(ElementChangedEventArgs<TView> e)
        {
            Control = Control ?? CreateNativeControl();
            Control.Text = TextOf(e.NewElement);
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Text")
            {
                Control.Text = TextOf(Element);
            }
        }

        static string TextOf(View view) => (view as Label)?.Text ?? (view as Xamarin.Forms.Button)?.Text;
    }

    public class ButtonRenderer : ViewRenderer<Xamarin.Forms.Button, global::Android.Widget.Button>
    {
        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Forms.Context);
    }

    public class LabelRenderer : ViewRenderer<Label, TextView>
    {
        protected override TextView CreateNativeControl() => new TextView(Forms.Context);
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class AndroidPlatformServices : IPlatformServices
    {
        class NoTicker : Ticker
        {
            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        public bool IsInvokeRequired => SynchronizationContext.Current != Looper.Main;
        /// <summary>
        /// Always Light in this stub, whereas Android reports the light or dark theme the system is
        /// set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => Looper.Main.Post(_ => action(), null);
        /// <summary>
        /// This ticker's timer hooks do nothing, so it never ticks, unlike Android's, which ticks
        /// while enabled.
        /// </summary>
        public Ticker CreateTicker() => new NoTicker();
        public System.Reflection.Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);
        public string GetMD5Hash(string input) => string.Concat(MD5.HashData(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        /// <summary>
        /// Micro, Small and Default all give 14 in this stub, while on Android Micro is smaller
        /// than Small.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size == NamedSize.Large ? 22 : size == NamedSize.Medium ? 18 : 14;
        public Color GetNamedColor(string name) => Color.Default;
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri, cancellationToken);
        public IIsolatedStorageFile GetUserStoreForApplication() => new AppStorage();
        /// <summary>
        /// Prints the address, where Android starts an activity to open it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("open: " + uri);
        public void QuitApplication() => Environment.Exit(0);
        /// <summary>
        /// Every view measures 0 by 0 in this stub, unlike Android, which measures the native view.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() =>
            {
                if (callback())
                {
                    StartTimer(interval, callback);
                }
            }));
        }
    }

    // The app's private storage, where Forms keeps its image cache.
    class AppStorage : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult((DateTimeOffset)File.GetLastWriteTimeUtc(Full(path)));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
    }

    // The phone's platform: it brings each page on top to life, keeps the modal stack and shows alerts.
    class Platform : INavigation
    {
        internal static Platform Current;
        internal readonly Application Application;
        internal readonly Dictionary<Element, TextView> NativeViews = new Dictionary<Element, TextView>();
        readonly List<Page> modals = new List<Page>();
        readonly HashSet<NavigationPage> navigations = new HashSet<NavigationPage>();
        Page shown;

        public Platform(Application application)
        {
            Application = application;
            application.NavigationProxy.Inner = this;
            // Alerts are printed and answered at once, true when there is an accept button and
            // false otherwise, where Android shows a dialog and waits for the user's choice.
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) =>
            {
                Console.WriteLine("alert: " + alert.Title + " | " + alert.Message);
                alert.SetResult(alert.Accept != null);
            });
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Application.MainPage))
                {
                    Appear(application.MainPage);
                }
            };
            Appear(application.MainPage);
        }

        internal Page Top
        {
            get
            {
                var page = modals.LastOrDefault() ?? Application.MainPage;
                return page is NavigationPage navigation ? navigation.CurrentPage : page;
            }
        }

        void Appear(Page page)
        {
            if (page is NavigationPage navigation)
            {
                if (navigations.Add(navigation))
                {
                    navigation.IsPlatformEnabled = true;
                    navigation.Pushed += (sender, e) => Appear(e.Page);
                    navigation.Popped += (sender, e) => Appear(navigation.CurrentPage);
                    navigation.PoppedToRoot += (sender, e) => Appear(navigation.CurrentPage);
                }
                page = navigation.CurrentPage;
            }
            shown?.SendDisappearing();
            shown = page;
            page.IsPlatformEnabled = true;
            AddRenderers(page);
            page.SendAppearing();
        }

        void AddRenderers(Element element)
        {
            if ((element is Label || element is Xamarin.Forms.Button) && !NativeViews.ContainsKey(element))
            {
                var renderer = Registrar.Registered.GetHandlerForObject<INativeRenderer>(element);
                NativeViews[element] = renderer?.SetElement((VisualElement)element);
            }
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                AddRenderers(child);
            }
        }

        public IReadOnlyList<Page> ModalStack => modals;
        public IReadOnlyList<Page> NavigationStack => new Page[0];

        public Task PushModalAsync(Page page) => PushModalAsync(page, true);
        public Task<Page> PopModalAsync() => PopModalAsync(true);

        public Task PushModalAsync(Page page, bool animated)
        {
            modals.Add(page);
            Appear(page);
            return Task.CompletedTask;
        }

        public Task<Page> PopModalAsync(bool animated)
        {
            if (modals.Count == 0)
            {
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            }
            var page = modals[modals.Count - 1];
            modals.Remove(page);
            Appear(modals.LastOrDefault() ?? Application.MainPage);
            return Task.FromResult(page);
        }

        internal void Back()
        {
            // With no modal open and a page that does not handle back, nothing happens here, while
            // Android finishes the activity.
            if (!(modals.LastOrDefault() ?? Application.MainPage).SendBackButtonPressed() && modals.Count > 0)
            {
                Application.NavigationProxy.PopModalAsync();
            }
        }

        public void InsertPageBefore(Page page, Page before) => throw new NotSupportedException();
        public void RemovePage(Page page) => throw new NotSupportedException();
        public Task PushAsync(Page page) => throw new NotSupportedException();
        public Task PushAsync(Page page, bool animated) => throw new NotSupportedException();
        public Task<Page> PopAsync() => throw new NotSupportedException();
        public Task<Page> PopAsync(bool animated) => throw new NotSupportedException();
        public Task PopToRootAsync() => throw new NotSupportedException();
        public Task PopToRootAsync(bool animated) => throw new NotSupportedException();
    }
}
