/*
 * The running device's id, model, OS version and which of three platforms it runs.
 */
namespace Brarenix.Mobile.Core.Services
{
    public enum DevicePlatform
    {
        Android,
        iOS,
        UWP
    }

    public interface IDeviceInfo
    {
        string Id { get; }

        string Model { get; }

        string Version { get; }

        DevicePlatform Platform { get; }
    }
}
