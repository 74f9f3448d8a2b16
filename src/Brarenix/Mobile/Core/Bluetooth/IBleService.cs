using System;
using System.Threading.Tasks;

namespace Brarenix.Mobile.Core.Bluetooth
{
    public interface IBleService
    {
        /// <summary>
        /// Whether Bluetooth is on.
        /// </summary>
        bool IsEnabled { get; }

        /// <summary>
        /// Raised, on any thread, for each advertisement of a reader while scanning.
        /// </summary>
        event EventHandler<BleDeviceData> DeviceDiscovered;

        void Start();

        void Stop();

        /// <summary>
        /// Sends the command to the reader; true when the reader took it.
        /// </summary>
        Task<bool> SendCommandAsync(BleDeviceData device, string command);

        void OpenBluetoothSettings();
    }
}
