/*
 * Shows a titled toast for durationMs milliseconds; Info is the only type.
 */
namespace Brarenix.Mobile.Core.Services
{
    public enum ToastNotificationType
    {
        Info
    }

    public interface IToastNotifier
    {
        void Notify(ToastNotificationType type, string title, string message, int durationMs);
    }
}
