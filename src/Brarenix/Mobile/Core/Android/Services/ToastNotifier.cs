using Android.App;
using Android.Widget;
using Brarenix.Mobile.Core.Services;

[assembly: Xamarin.Forms.Dependency(typeof(Brarenix.Mobile.Core.Android.Services.ToastNotifier))]

namespace Brarenix.Mobile.Core.Android.Services
{
    /// <summary>
    /// An Android toast: the title is not shown, and a duration over 2 s gives a long toast.
    /// </summary>
    public class ToastNotifier : IToastNotifier
    {
        public void Notify(ToastNotificationType type, string title, string message, int durationMs)
        {
            Toast.MakeText(Application.Context, message, durationMs > 2000 ? ToastLength.Long : ToastLength.Short).Show();
        }
    }
}
