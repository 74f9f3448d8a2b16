// Stand-in for the phone's Xamarin.Forms platform: a headless one that draws nothing. It fills
// Device.PlatformServices and what Application needs (main-thread dispatch, timers, the ticker, the
// assemblies that DependencyService scans) and plays the renderer's part in a page's life: a page that
// becomes shown gets its Appearing, a page that is covered or popped its Disappearing.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Headless
{
    public static class HeadlessPlatform
    {
        static readonly ConcurrentQueue<Action> mainThreadQueue = new ConcurrentQueue<Action>();
        static Page shownPage;

        /// <summary>Must run before the Application is created; the assemblies are those DependencyService scans.</summary>
        public static void Init(params Assembly[] assemblies)
        {
            Device.PlatformServices = new PlatformServices(assemblies);
            Device.Info = new ScreenInfo();
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
        }

        /// <summary>Starts the app as the phone does and shows each main page that it sets.</summary>
        public static void Start(Application app)
        {
            shownPage = null;
            app.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName != nameof(Application.MainPage)) return;
                if (shownPage != null) SetShown(shownPage, false);
                SetShown(shownPage = app.MainPage, true);
            };
            app.SendStart();
        }

        /// <summary>Runs what was posted to the main thread, on the calling thread.</summary>
        public static void RunPending()
        {
            while (mainThreadQueue.TryDequeue(out var action))
                action();
        }

        /// <summary>Runs the main thread's work until the condition holds or the time is up.</summary>
        public static bool RunUntil(Func<bool> condition, int timeoutMs = 5000)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                RunPending();
                if (condition()) return true;
                if (watch.ElapsedMilliseconds > timeoutMs) return false;
                Thread.Sleep(10);
            }
        }

        static void SetShown(Page page, bool shown)
        {
            // A NavigationPage passes these on to its current page; a MasterDetailPage does not.
            if (shown) page.SendAppearing(); else page.SendDisappearing();
            if (page is MasterDetailPage masterDetail)
            {
                SetShown(masterDetail.Master, shown);
                SetShown(masterDetail.Detail, shown);
            }
            if (page is NavigationPage navigation)
            {
                navigation.Pushed -= OnPushed;
                navigation.Popped -= OnPopped;
                if (!shown) return;
                navigation.Pushed += OnPushed;
                navigation.Popped += OnPopped;
            }
        }

        static void OnPushed(object sender, NavigationEventArgs e)
        {
            var stack = ((NavigationPage)sender).Navigation.NavigationStack;
            stack[stack.Count - 2].SendDisappearing();
            e.Page.SendAppearing();
        }

        static void OnPopped(object sender, NavigationEventArgs e)
        {
            e.Page.SendDisappearing();
            ((NavigationPage)sender).CurrentPage.SendAppearing();
        }

        class PlatformServices : IPlatformServices
        {
            readonly Assembly[] assemblies;

            public PlatformServices(Assembly[] assemblies) => this.assemblies = assemblies;

            public bool IsInvokeRequired => false;
            public OSAppTheme RequestedTheme => OSAppTheme.Light;
            public string RuntimePlatform => Device.Android;

            public void BeginInvokeOnMainThread(Action action) => mainThreadQueue.Enqueue(action);
            public Ticker CreateTicker() => new NoAnimationTicker();
            public Assembly[] GetAssemblies() => assemblies;
            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;
            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest();

            public void StartTimer(TimeSpan interval, Func<bool> callback) =>
                Task.Delay(interval).ContinueWith(_ => mainThreadQueue.Enqueue(() =>
                {
                    if (callback()) StartTimer(interval, callback);
                }));

            public string GetHash(string input) => throw new NotSupportedException();
            public string GetMD5Hash(string input) => throw new NotSupportedException();
            public Color GetNamedColor(string name) => throw new NotSupportedException();
            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();
            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();
            public void OpenUriAction(Uri uri) => throw new NotSupportedException();
            public void QuitApplication() => throw new NotSupportedException();
        }

        /// <summary>Nothing is drawn, so animations are off and end at once.</summary>
        class NoAnimationTicker : Ticker
        {
            public override bool SystemEnabled => false;
            protected override void EnableTimer() { }
            protected override void DisableTimer() { }
        }

        class ScreenInfo : DeviceInfo
        {
            public override Size PixelScreenSize => new Size(1080, 1920);
            public override Size ScaledScreenSize => new Size(360, 640);
            public override double ScalingFactor => 3;
        }

        class SystemResourcesProvider : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }
    }
}
