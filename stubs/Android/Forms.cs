// Stand-in for Xamarin.Forms.Platform.Android (the Android build of Xamarin.Forms): Forms.Init/SetFlags (the
// platform services Forms runs on: the main looper, timers, sizes), FormsAppCompatActivity (LoadApplication shows
// the app and drives its life from the activity's), FormsDisplay (the pages showing, their alerts and action
// sheets), ExportRendererAttribute, the renderer bases that the Android head's renderers derive from, and the
// renderers of a plain WebView (it reports each page loaded) and TimePicker (focus opens a time dialog). A
// renderer is given its element with SetElement; it then raises OnElementChanged, creates its native control and
// follows the element's property changes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.WebView), typeof(WebViewRenderer))]
[assembly: Xamarin.Forms.ExportRenderer(typeof(Xamarin.Forms.TimePicker), typeof(TimePickerRenderer))]

namespace Xamarin.Forms
{
    public static class Forms
    {
        static string[] flags = new string[0];

        public static bool IsInitialized { get; private set; }

        /// <summary>The activity Forms was initialised with.</summary>
        public static Context Context { get; private set; }

        public static IReadOnlyList<string> Flags => flags;

        public static void SetFlags(params string[] flags)
        {
            if (IsInitialized)
                throw new InvalidOperationException("SetFlags must be called before Init");
            Forms.flags = flags;
        }

        /// <summary>Initialises Forms for the activity; the calling assembly holds the app's Resource ids.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            ResourceManager.Init(Assembly.GetCallingAssembly());
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            Device.SetIdiom(TargetIdiom.Phone);
            Device.SetFlags(flags);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }
    }

    /// <summary>
    /// What Forms asks of the device. The thread that initialised Forms is the main thread; work for it goes
    /// through the main looper, and timers and animation ticks are posted there too.
    /// </summary>
    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient http = new HttpClient();

        readonly Thread mainThread = Thread.CurrentThread;
        readonly Handler handler = new Handler(Looper.MainLooper);

        public bool IsInvokeRequired => Thread.CurrentThread != mainThread;

        public string RuntimePlatform => Device.Android;

        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => handler.Post(action);

        public Ticker CreateTicker() => new LooperTicker(handler);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>Android's text sizes in dp.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        /// <summary>Forms caches downloaded images here (UriImageSource takes it when first used).</summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => new ImageCacheFolder();

        public void OpenUriAction(Uri uri) =>
            Forms.Context.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(uri.ToString())));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            async void Tick()
            {
                await Task.Delay(interval).ConfigureAwait(false);
                handler.Post(() =>
                {
                    if (callback())
                        Tick();
                });
            }
            Tick();
        }

        /// <summary>An app's Application.Quit: nothing in this app calls it.</summary>
        public void QuitApplication() => throw new NotSupportedException("Application.Quit is not supported on this device.");

        /// <summary>Nothing is drawn, so every native view measures the same small size.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(40, 20));
    }

    /// <summary>Animation frames: a tick every 16 ms on the main looper while Forms has animations running.</summary>
    /// <summary>The app's storage for Forms' image cache: its data folder.</summary>
    sealed class ImageCacheFolder : IIsolatedStorageFile
    {
        static string Full(string path) => Path.Combine(global::Android.App.Application.Context.FilesDir.AbsolutePath, path);

        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(Full(path)));

        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));

        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));

        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => Task.FromResult<Stream>(File.Open(Full(path), mode, access));

        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(File.Open(Full(path), mode, access, share));
    }

    sealed class LooperTicker : Ticker
    {
        readonly Handler handler;
        Timer timer;

        public LooperTicker(Handler handler)
        {
            this.handler = handler;
        }

        protected override void EnableTimer()
        {
            timer = new Timer(_ => handler.Post(() =>
            {
                if (timer != null)
                    SendSignals();
            }), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }
    }

    /// <summary>The screen of the device (see Android.Util.DisplayMetrics): 1080x1920 pixels at density 3.</summary>
    sealed class AndroidDeviceInfo : DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);

        public override Size ScaledScreenSize => new Size(360, 640);

        public override double ScalingFactor => 3;
    }

    /// <summary>The device's own styles; the app names none of them, so there are none.</summary>
    sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target)
        {
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>
    /// Shows a Forms application and drives its life from the activity's: it starts when the activity first
    /// starts, sleeps when the activity pauses and resumes when it resumes after that; a VIEW intent (the one the
    /// activity was created with, or a new one) is an app link.
    /// </summary>
    public class FormsAppCompatActivity : global::AndroidX.AppCompat.App.AppCompatActivity
    {
        Xamarin.Forms.Application application;
        bool started;
        bool paused;

        public static int TabLayoutResource { get; set; }

        public static int ToolbarResource { get; set; }

        protected void LoadApplication(Xamarin.Forms.Application application)
        {
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            FormsDisplay.Show(application);
            OpenAppLink(Intent);
        }

        protected override void OnStart()
        {
            base.OnStart();
            if (application != null && !started)
            {
                started = true;
                application.SendStart();
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (application != null)
            {
                paused = true;
                application.SendSleep();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            if (application != null && paused)
            {
                paused = false;
                application.SendResume();
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            OpenAppLink(intent);
        }

        void OpenAppLink(Intent intent)
        {
            if (intent?.Action == Intent.ActionView && intent.Data != null)
                application?.SendOnAppLinkRequestReceived(new Uri(intent.DataString));
        }
    }

    /// <summary>
    /// What the device shows of the Forms app. The pages showing are the top modal page (else the main page) and,
    /// inside it, the current page of each navigation or tabbed page. As pages come and go they are told they
    /// disappear or appear; the app's pages are platform-enabled and each element gets the renderer the app
    /// registered for its type (ExportRenderer). Alerts and action sheets stay open until answered.
    /// </summary>
    public static class FormsDisplay
    {
        static readonly ConditionalWeakTable<VisualElement, object> rendered = new ConditionalWeakTable<VisualElement, object>();
        static readonly object none = new object();
        static readonly List<object> dialogs = new List<object>();
        static readonly ModalNavigation modals = new ModalNavigation();
        static List<Page> showing = new List<Page>();

        public static Xamarin.Forms.Application Application { get; private set; }

        /// <summary>The pages showing, outermost first.</summary>
        public static IReadOnlyList<Page> Pages => showing.ToList();

        /// <summary>The open alerts (AlertArguments) and action sheets (ActionSheetArguments), oldest first.</summary>
        public static IReadOnlyList<object> Dialogs
        {
            get
            {
                lock (dialogs)
                {
                    return dialogs.ToList();
                }
            }
        }

        internal static void Show(Xamarin.Forms.Application application)
        {
            Application = application;
            Xamarin.Forms.Application.Current = application;
            MessagingCenter.Subscribe<Page, AlertArguments>(application, Page.AlertSignalName, (page, alert) => Open(alert));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(application, Page.ActionSheetSignalName, (page, sheet) => Open(sheet));
            application.NavigationProxy.Inner = modals;
            application.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == nameof(Xamarin.Forms.Application.MainPage))
                {
                    modals.Clear();
                    Refresh();
                }
            };
            application.ModalPushed += (sender, e) => Refresh();
            application.ModalPopped += (sender, e) => Refresh();
            Refresh();
        }

        static void Open(object dialog)
        {
            lock (dialogs)
            {
                dialogs.Add(dialog);
            }
        }

        static void Close(object dialog)
        {
            lock (dialogs)
            {
                dialogs.Remove(dialog);
            }
        }

        /// <summary>
        /// Answers the newest open alert or action sheet with the button of that text (case aside); a null button
        /// is the back key, which cancels it: an alert answers false, an action sheet null. False when nothing is
        /// open or it has no such button.
        /// </summary>
        public static bool Answer(string button)
        {
            bool Is(string text) => text != null && string.Equals(text.Trim(), button?.Trim(), StringComparison.OrdinalIgnoreCase);
            switch (Dialogs.LastOrDefault())
            {
                case AlertArguments alert when button == null || Is(alert.Accept) || Is(alert.Cancel):
                    Close(alert);
                    alert.SetResult(button != null && Is(alert.Accept));
                    return true;
                case ActionSheetArguments sheet:
                    var chosen = button == null ? null : new[] { sheet.Cancel, sheet.Destruction }.Concat(sheet.Buttons).FirstOrDefault(Is);
                    if (button != null && chosen == null)
                        return false;
                    Close(sheet);
                    sheet.SetResult(chosen);
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Draws root and every element under it: each gets the renderer the app registered for its type (once),
        /// and the renderers are laid out.
        /// </summary>
        public static void Render(Element root)
        {
            foreach (var element in new[] { root }.Concat(root.Descendants()).OfType<VisualElement>())
            {
                if (!rendered.TryGetValue(element, out _))
                {
                    var type = Registrar.Registered.GetHandlerTypeForObject(element);
                    var renderer = type == null ? null : (IVisualElementRenderer)(type.GetConstructor(new[] { typeof(Context) }) != null
                        ? Activator.CreateInstance(type, Forms.Context) : Activator.CreateInstance(type));
                    rendered.Add(element, renderer ?? none);
                    renderer?.SetElement(element);
                }
                (GetRenderer(element)?.View as FormsViewGroup)?.AttachAndLayout();
            }
        }

        /// <summary>The renderer the element was given, or null.</summary>
        public static IVisualElementRenderer GetRenderer(VisualElement element) =>
            rendered.TryGetValue(element, out var renderer) ? renderer as IVisualElementRenderer : null;

        static void Refresh()
        {
            var now = new List<Page>();
            for (var page = Application.NavigationProxy.ModalStack.LastOrDefault() ?? Application.MainPage; page != null; page = (page as IPageContainer<Page>)?.CurrentPage)
                now.Add(page);
            var gone = showing.Except(now).Reverse().ToList();
            var appearing = now.Except(showing).ToList();
            showing = now;
            foreach (var page in gone)
            {
                page.PropertyChanged -= OnPageChanged;
                page.SendDisappearing();
            }
            foreach (var page in new[] { Application.MainPage }.Concat(Application.NavigationProxy.ModalStack).Where(p => p != null))
            {
                foreach (var each in new[] { page }.Concat(page.Descendants().OfType<Page>()))
                    each.IsPlatformEnabled = true;
            }
            foreach (var page in appearing)
            {
                page.PropertyChanged += OnPageChanged;
                Render(page);
            }
            // A page may navigate as it appears; one that has gone again meanwhile does not appear.
            foreach (var page in appearing.Where(showing.Contains))
                page.SendAppearing();
            if (showing.Count > 0)
                Render(showing[0]);
        }

        static void OnPageChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(NavigationPage.CurrentPage))
                Refresh();
        }

        /// <summary>
        /// The app's navigation at the top: the modal pages over the main page (a new main page replaces them).
        /// Pushing a page onto the app itself needs a navigation page, as on Android.
        /// </summary>
        sealed class ModalNavigation : List<Page>, INavigation
        {
            public IReadOnlyList<Page> ModalStack => this;

            public IReadOnlyList<Page> NavigationStack => new Page[0];

            public Task PushModalAsync(Page page) => PushModalAsync(page, true);

            public Task PushModalAsync(Page page, bool animated)
            {
                Add(page);
                return Task.CompletedTask;
            }

            public Task<Page> PopModalAsync() => PopModalAsync(true);

            public Task<Page> PopModalAsync(bool animated)
            {
                var page = this.LastOrDefault();
                if (page != null)
                    RemoveAt(Count - 1);
                return Task.FromResult(page);
            }

            public Task PushAsync(Page page) => throw NeedsNavigationPage();

            public Task PushAsync(Page page, bool animated) => throw NeedsNavigationPage();

            public Task<Page> PopAsync() => throw NeedsNavigationPage();

            public Task<Page> PopAsync(bool animated) => throw NeedsNavigationPage();

            public Task PopToRootAsync() => throw NeedsNavigationPage();

            public Task PopToRootAsync(bool animated) => throw NeedsNavigationPage();

            public void InsertPageBefore(Page page, Page before) => throw NeedsNavigationPage();

            public void RemovePage(Page page) => throw NeedsNavigationPage();

            static Exception NeedsNavigationPage() => new InvalidOperationException("Pages are pushed onto a NavigationPage on Android.");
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

    public interface IVisualElementRenderer
    {
        VisualElement Element { get; }

        global::Android.Views.View View { get; }

        void SetElement(VisualElement element);
    }

    public class FormsViewGroup : global::Android.Views.ViewGroup
    {
        bool attached;

        public FormsViewGroup(Context context) : base(context)
        {
        }

        /// <summary>A renderer's view joins the window: it is attached once, then laid out over the whole screen.</summary>
        internal void AttachAndLayout()
        {
            if (!attached)
            {
                attached = true;
                OnAttachedToWindow();
            }
            var metrics = Context.Resources.DisplayMetrics;
            Layout(0, 0, metrics.WidthPixels, metrics.HeightPixels);
        }
    }

    public abstract class VisualElementRenderer<TElement> : FormsViewGroup, IVisualElementRenderer where TElement : VisualElement
    {
        protected VisualElementRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use VisualElementRenderer(Context).")]
        protected VisualElementRenderer() : this(Xamarin.Forms.Forms.Context)
        {
        }

        public TElement Element { get; private set; }

        public global::Android.Views.ViewGroup ViewGroup => this;

        VisualElement IVisualElementRenderer.Element => Element;

        global::Android.Views.View IVisualElementRenderer.View => this;

        void IVisualElementRenderer.SetElement(VisualElement element) => SetElement((TElement)element);

        public void SetElement(TElement element)
        {
            var oldElement = Element;
            if (oldElement != null)
                oldElement.PropertyChanged -= OnElementPropertyChanged;
            Element = element;
            if (element != null)
                element.PropertyChanged += OnElementPropertyChanged;
            OnElementChanged(new ElementChangedEventArgs<TElement>(oldElement, element));
        }

        protected virtual void OnElementChanged(ElementChangedEventArgs<TElement> e)
        {
        }

        protected virtual void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && Element != null)
                Element.PropertyChanged -= OnElementPropertyChanged;
            base.Dispose(disposing);
        }
    }

    public abstract class ViewRenderer<TView, TNativeView> : VisualElementRenderer<TView>
        where TView : View where TNativeView : global::Android.Views.View
    {
        protected ViewRenderer(Context context) : base(context)
        {
        }

        [Obsolete("Use ViewRenderer(Context).")]
        protected ViewRenderer() : base(Xamarin.Forms.Forms.Context)
        {
        }

        public TNativeView Control { get; private set; }

        protected void SetNativeControl(TNativeView control)
        {
            if (Control != null)
                RemoveView(Control);
            Control = control;
            AddView(control);
        }

        protected virtual TNativeView CreateNativeControl() => null;

        /// <summary>What each platform renderer does first for a new element: make its native control.</summary>
        internal void EnsureControl(ElementChangedEventArgs<TView> e)
        {
            if (e.NewElement != null && Control == null)
                SetNativeControl(CreateNativeControl());
        }
    }

    public class ButtonRenderer : ViewRenderer<Button, global::Android.Widget.Button>
    {
        public ButtonRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.Button CreateNativeControl() => new global::Android.Widget.Button(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Button> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Text;
        }
    }

    public class DatePickerRenderer : ViewRenderer<DatePicker, global::Android.Widget.EditText>
    {
        public DatePickerRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<DatePicker> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
            if (e.NewElement != null)
                Control.Text = e.NewElement.Date.ToString(e.NewElement.Format);
        }
    }

    public class ImageRenderer : ViewRenderer<Image, global::Android.Widget.ImageView>
    {
        public ImageRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.ImageView CreateNativeControl() => new global::Android.Widget.ImageView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Image> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
        }
    }

    public class ListViewRenderer : ViewRenderer<ListView, global::Android.Widget.ListView>
    {
        public ListViewRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.ListView CreateNativeControl() => new global::Android.Widget.ListView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<ListView> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
            if (e.NewElement != null)
                Control.Adapter = new ListViewAdapter(e.NewElement);
        }

        /// <summary>The list's rows (group headers among them), as the native list is handed them.</summary>
        sealed class ListViewAdapter : Java.Lang.Object, global::Android.Widget.IListAdapter
        {
            readonly ListView list;

            public ListViewAdapter(ListView list)
            {
                this.list = list;
            }

            public int Count
            {
                get
                {
                    var items = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                    return list.IsGroupingEnabled ? Enumerable.Range(0, items.Count).Sum(g => items.GetGroup(g).Count + 1) : items.Count;
                }
            }
        }
    }

    public class ProgressBarRenderer : ViewRenderer<ProgressBar, global::Android.Widget.ProgressBar>
    {
        public ProgressBarRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.ProgressBar CreateNativeControl() => new global::Android.Widget.ProgressBar(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<ProgressBar> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
        }
    }

    public class WebViewRenderer : ViewRenderer<WebView, global::Android.Webkit.WebView>
    {
        public WebViewRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Webkit.WebView CreateNativeControl() => new global::Android.Webkit.WebView(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
            if (e.NewElement != null)
                Load();
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == WebView.SourceProperty.PropertyName)
                Load();
        }

        /// <summary>
        /// The page loads after the renderer is set up, as on Android: the element hears Navigating, then Navigated,
        /// and the native view's client that its page finished. Nothing is fetched (its hosts are outside).
        /// </summary>
        void Load()
        {
            var source = Element.Source;
            if (source == null)
                return;
            var url = (source as UrlWebViewSource)?.Url ?? "about:blank";
            new Handler(Looper.MainLooper).Post(() =>
            {
                if (Element?.Source != source)
                    return;
                ((IWebViewController)Element).SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, source, url));
                ((IWebViewController)Element).SendNavigated(new WebNavigatedEventArgs(WebNavigationEvent.NewPage, source, url, WebNavigationResult.Success));
                Control.WebViewClient?.OnPageFinished(Control, url);
            });
        }
    }

    /// <summary>Focus opens a time dialog, as on Android; the time picked goes to the element.</summary>
    public class TimePickerRenderer : ViewRenderer<TimePicker, global::Android.Widget.EditText>
    {
        public TimePickerRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<TimePicker> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
            if (e.OldElement != null)
                e.OldElement.FocusChangeRequested -= OnFocusChangeRequested;
            if (e.NewElement != null)
                e.NewElement.FocusChangeRequested += OnFocusChangeRequested;
        }

        void OnFocusChangeRequested(object sender, VisualElement.FocusRequestArgs e)
        {
            e.Result = true;
            ((IElementController)Element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, e.Focus);
            if (!e.Focus)
                return;
            var element = Element;
            new global::Android.App.TimePickerDialog(Context, (s, picked) =>
            {
                element.Time = new TimeSpan(picked.HourOfDay, picked.Minute, 0);
                ((IElementController)element).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, false);
            }, element.Time.Hours, element.Time.Minutes, true).Show();
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            int Byte(double v) => (int)Math.Round(Math.Max(0, Math.Min(1, v)) * 255);
            return new global::Android.Graphics.Color(Byte(self.R), Byte(self.G), Byte(self.B), Byte(self.A));
        }
    }

    public static class ContextExtensions
    {
        /// <summary>The device shows no soft keyboard, so there is none to hide.</summary>
        public static void HideKeyboard(this Context self, global::Android.Views.View view)
        {
        }
    }

    /// <summary>Finds the app's drawables by file name in its Resource.Drawable ids.</summary>
    public static class ResourceManager
    {
        public static Type DrawableClass { get; private set; }

        static Type idClass;

        internal static void Init(Assembly masterAssembly)
        {
            DrawableClass = masterAssembly.GetTypes().FirstOrDefault(t => t.Name == "Drawable" && t.DeclaringType?.Name == "Resource");
            idClass = masterAssembly.GetTypes().FirstOrDefault(t => t.Name == "Id" && t.DeclaringType?.Name == "Resource");
        }

        /// <summary>The app's view id of that name (Resource.Id), as its layouts declare it.</summary>
        internal static int GetIdByName(string name) => (int?)idClass?.GetField(name)?.GetValue(null) ?? 0;

        public static int GetDrawableByName(string name)
        {
            var field = DrawableClass?.GetField(System.IO.Path.GetFileNameWithoutExtension(name).ToLowerInvariant());
            return field == null ? 0 : (int)field.GetValue(null);
        }

        public static global::Android.Graphics.Drawables.Drawable GetDrawable(Context context, string name) =>
            GetDrawableByName(name) == 0 ? null : new global::Android.Graphics.Drawables.Drawable();

        /// <summary>Bitmaps of the app's resources are not packaged on this device.</summary>
        public static global::Android.Graphics.Bitmap GetBitmap(global::Android.Content.Res.Resources resource, string name) => null;
    }
}

namespace Xamarin.Forms.Platform.Android.AppCompat
{
    /// <summary>
    /// The navigation bar: a Toolbar (the layout FormsAppCompatActivity.ToolbarResource, whose Toolbar has the id
    /// action_bar). It shows the up arrow when the current page can go back, which pops the page.
    /// </summary>
    public class NavigationPageRenderer : VisualElementRenderer<NavigationPage>
    {
        readonly global::AndroidX.AppCompat.Widget.Toolbar toolbar;

        public NavigationPageRenderer(Context context) : base(context)
        {
            toolbar = new global::AndroidX.AppCompat.Widget.Toolbar(context) { Id = ResourceManager.GetIdByName("action_bar") };
            AddView(toolbar);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            base.OnLayout(changed, l, t, r, b);
            var page = Element?.CurrentPage;
            toolbar.NavigationIcon = page != null && Element.StackDepth > 1 && NavigationPage.GetHasBackButton(page)
                ? new global::Android.Graphics.Drawables.Drawable() : null;
            toolbar.SetNavigationOnClickListener(new UpListener(this));
        }

        sealed class UpListener : Java.Lang.Object, global::Android.Views.View.IOnClickListener
        {
            readonly NavigationPageRenderer renderer;

            public UpListener(NavigationPageRenderer renderer)
            {
                this.renderer = renderer;
            }

            public void OnClick(global::Android.Views.View v) => renderer.Element?.PopAsync();
        }
    }

    public class TabbedPageRenderer : VisualElementRenderer<TabbedPage>
    {
        public TabbedPageRenderer(Context context) : base(context)
        {
        }

        /// <summary>Tabs placed at the bottom are shown in a bottom navigation view.</summary>
        protected override void OnElementChanged(ElementChangedEventArgs<TabbedPage> e)
        {
            base.OnElementChanged(e);
            if (e.NewElement != null && ChildCount == 0 && PlatformConfiguration.AndroidSpecific.TabbedPage.GetToolbarPlacement(e.NewElement)
                == PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom)
                AddView(new global::Google.Android.Material.BottomNavigation.BottomNavigationView(Context));
        }
    }

    public class PickerRenderer : ViewRenderer<Picker, global::Android.Widget.EditText>
    {
        public PickerRenderer(Context context) : base(context)
        {
        }

        protected override global::Android.Widget.EditText CreateNativeControl() => new global::Android.Widget.EditText(Context);

        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);
            EnsureControl(e);
        }
    }
}
