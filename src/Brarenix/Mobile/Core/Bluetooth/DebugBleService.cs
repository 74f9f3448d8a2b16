/*
 * Simulates Bluetooth for the test mode with four fixed readers. Start creates a timer that, every
 * 500 ms, raises DeviceDiscovered once per reader with a fresh copy carrying a jittered RSSI. Stop
 * and Start coordinate through a token object, so a stopped timer ends on its next tick and only
 * one scan reports at a time. IsEnabled can be set to mimic Bluetooth being off: ticks then report
 * nothing, and commands fail. Commands succeed only for one of these readers, matched by address,
 * and are just logged.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Brarenix.Mobile.Core.Logging;
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Bluetooth
{
    /// <summary>
    /// The simulated Bluetooth service of the test mode: while started, it reports its readers of
    /// both families twice a second, each with a signal strength that varies a little around its
    /// own, and takes commands for them. It can be switched off and on.
    /// </summary>
    public class DebugBleService : IBleService
    {
        private const string AxTraxService = "F1230001-0000-1000-8000-00805F9B34FB";
        private const string BioAdminService = "F1230002-0000-1000-8000-00805F9B34FB";
        private static readonly ILogger Logger = LoggerFactory.CreateLogger("Logger");

        private readonly BleDeviceData[] readers =
        {
            new BleDeviceData { Name = "Bio Server Room", Address = "00:1A:7D:DA:71:04", RSSI = -85, ServiceUUID = BioAdminService },
            new BleDeviceData { Name = "AxTrax Parking", Address = "00:1A:7D:DA:71:02", RSSI = -70, ServiceUUID = AxTraxService },
            new BleDeviceData { Name = "Bio Entrance", Address = "00:1A:7D:DA:71:03", RSSI = -55, ServiceUUID = BioAdminService },
            new BleDeviceData { Name = "AxTrax Main Door", Address = "00:1A:7D:DA:71:01", RSSI = -50, ServiceUUID = AxTraxService },
        };
        private readonly Random random = new Random();
        /// <summary>
        /// The token of the current scan, or null when stopped; each timer captures its own token
        /// to detect that it has been replaced.
        /// </summary>
        private object scan;

        public bool IsEnabled { get; set; } = true;

        public event EventHandler<BleDeviceData> DeviceDiscovered;

        public void Start()
        {
            // Calling Start again while scanning is ignored, so there is never a second timer.
            if (scan != null) return;
            var thisScan = scan = new object();
            Device.StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                // Returning false ends the timer once Stop has cleared the token or a later Start
                // has replaced it.
                if (thisScan != scan) return false;
                // Returning true keeps the timer alive while Bluetooth is "off", so scanning
                // resumes by itself when IsEnabled is set back to true.
                if (!IsEnabled) return true;
                foreach (var reader in readers)
                {
                    // Sends a new object on each tick, so listeners never hold the stored reader.
                    // Next(-3, 4) gives -3 to 3; for example, the Main Door's -50 becomes -53 to
                    // -47.
                    DeviceDiscovered?.Invoke(this, new BleDeviceData
                    {
                        Name = reader.Name,
                        Address = reader.Address,
                        RSSI = reader.RSSI + random.Next(-3, 4),
                        UpdatedAt = DateTime.Now,
                        ServiceUUID = reader.ServiceUUID
                    });
                }
                return true;
            });
        }

        public void Stop()
        {
            scan = null;
        }

        public Task<bool> SendCommandAsync(BleDeviceData device, string command)
        {
            // Equals compares addresses, so any object with a simulated reader's address matches.
            var reader = readers.FirstOrDefault(r => r.Equals(device));
            if (!IsEnabled || reader == null) return Task.FromResult(false);

            Logger.Debug($"{reader.Name} received {command}", nameof(DebugBleService));
            return Task.FromResult(true);
        }

        public void OpenBluetoothSettings()
        {
            Logger.Debug("Bluetooth settings opened", nameof(DebugBleService));
        }
    }
}
