// The start: plays the phone's part and no more. It starts the headless stand-in platform, makes the
// Android-side services known, turns on the app's test mode (its own simulated Bluetooth service),
// creates the real App and starts it, then runs until Enter or the end of the input, while the app
// writes its log and analytics lines.
using System;
using System.Threading;
using Android.App;
using Android.Content;
using Brarenix.Mobile.BTReader;
using Brarenix.Mobile.BTReader.ViewModels;
using Brarenix.Mobile.Core.Android.NFC;
using Brarenix.Mobile.Core.Helpers;
using Headless;

HeadlessPlatform.Init(typeof(App).Assembly, typeof(CoreServicesHelper).Assembly, typeof(NfcService).Assembly);
NfcService.ServiceComponentName = new ComponentName(Application.Context, typeof(NfcService).FullName);
Bootstrapper.IsTestEnvironment = true;

var app = new App();
HeadlessPlatform.Start(app);
var mainScreen = (MainPageViewModel)app.MainPage.BindingContext;
Console.WriteLine($"{app.MainPage.GetType().Name} is up; EULA prompt shown: {mainScreen.IsEULAVisible}. Enter stops.");

var input = new Thread(() => Console.In.ReadLine()) { IsBackground = true };
input.Start();
HeadlessPlatform.RunUntil(() => !input.IsAlive, int.MaxValue);
app.SendSleep();
