/*
 * Wraps one run of the app for a test: the real App on the headless platform, its own storage
 * directory and the captured console output, with helpers that find views and act on them as a
 * user would. The static constructor sets the platform up once. Each instance sets the storage
 * variable and redirects Console before Start, and Dispose undoes both. Tests must not run in
 * parallel, since the console and the storage variable are shared across the whole process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Brarenix.Mobile.BTReader;
using Brarenix.Mobile.BTReader.ViewModels;
using Brarenix.Mobile.Core.Android.NFC;
using Brarenix.Mobile.Core.Bluetooth;
using Brarenix.Mobile.Core.Helpers;
using Headless;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BTReader.Tests
{
    /// <summary>
    /// A person with the stand-in phone: the real App started as the example starts it, on a phone
    /// storage of the test's own that is gone afterwards; what the app writes is kept in Output.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// The GUID in the name keeps each Phone's directory apart from the others; Dispose deletes
        /// it.
        /// </summary>
        private readonly string storage = Path.Combine(Path.GetTempPath(), "btreader-test-" + Guid.NewGuid().ToString("N"));
        private readonly StringWriter output = new StringWriter();
        /// <summary>
        /// The writer that was in place before this Phone; Dispose restores it.
        /// </summary>
        private readonly TextWriter console = Console.Out;

        static Phone()
        {
            HeadlessPlatform.Init(typeof(App).Assembly, typeof(CoreServicesHelper).Assembly, typeof(NfcService).Assembly);
            NfcService.ServiceComponentName = new ComponentName(Android.App.Application.Context, typeof(NfcService).FullName);
            Bootstrapper.IsTestEnvironment = true;
        }

        public Phone()
        {
            // The process-wide variable names this Phone's directory and is set before any Start.
            Environment.SetEnvironmentVariable("BTREADER_PHONE_DIR", storage);
            Console.SetOut(output);
        }

        public App App { get; private set; }

        public string Output => output.ToString();

        public MasterDetailPage MainPage => (MasterDetailPage)App.MainPage;

        public NavigationPage Navigation => (NavigationPage)MainPage.Detail;

        public Page Shown => Navigation.CurrentPage;

        public MainPageViewModel MainScreen => (MainPageViewModel)MainPage.BindingContext;

        public DebugBleService Bluetooth => (DebugBleService)DependencyService.Get<IBleService>();

        /// <summary>Starts the app; a running one is sent to sleep first, as when it is closed.</summary>
        public void Start()
        {
            // Sending the old App to sleep first lets it react as it would when closed, before a
            // new App is started on the same storage.
            App?.SendSleep();
            App = new App();
            HeadlessPlatform.Start(App);
        }

        /// <summary>
        /// Searches all descendants and returns the first match; First throws when nothing matches,
        /// so the test fails at that point.
        /// </summary>
        public static T Find<T>(Element root, Func<T, bool> match = null) where T : Element =>
            root.Descendants().OfType<T>().First(e => match == null || match(e));

        /// <summary>
        /// Only enabled buttons match, so clicking a disabled one fails in Find rather than doing
        /// nothing.
        /// </summary>
        public void Click(string text) => Find<Button>(Shown, b => b.Text == text && b.IsEnabled).SendClicked();

        /// <summary>
        /// Taps by position in ItemsSource; an item that is not in the list gives index -1.
        /// </summary>
        public static void Tap(ListView list, object item) =>
            list.NotifyRowTapped(list.ItemsSource.Cast<object>().ToList().IndexOf(item), null);

        public void AcceptEula()
        {
            Click("Show EULA");
            Find<Switch>(Shown).IsToggled = true;
            Click("Agree");
        }

        /// <summary>Taps the menu item whose text is the given one.</summary>
        public void Open(string menuText)
        {
            var menu = Find<ListView>(MainPage.Master);
            Tap(menu, menu.TemplatedItems.Cast<TextCell>().Single(c => c.Text == menuText).BindingContext);
        }

        /// <summary>
        /// Pops the main navigation without waiting for the returned task.
        /// </summary>
        public void Back() => Navigation.PopAsync();

        public List<BLEDeviceDataViewModel> WaitForReaders(int count)
        {
            // Fails unless RunUntil sees exactly this count within its default wait; the returned
            // list is a snapshot taken at that moment.
            Assert.True(HeadlessPlatform.RunUntil(() => MainScreen.FoundDevices.Count == count));
            return MainScreen.FoundDevices.ToList();
        }

        public void Dispose()
        {
            App?.SendSleep();
            // RunPending lets the work queued by sleep finish before the console is restored and
            // the storage is removed.
            HeadlessPlatform.RunPending();
            Console.SetOut(console);
            if (Directory.Exists(storage)) Directory.Delete(storage, true);
        }
    }
}
