/*
 * Analytics event names, nested by area so each constant's path matches its dotted value; for
 * example, AnalyticsKeys.BLE.Device.Edit is "BLE.Device.Edit".
 */
namespace Brarenix.Mobile.Core.Util
{
    public static class AnalyticsKeys
    {
        public static class App
        {
            /// <summary>
            /// Being const, these strings are copied into calling assemblies at compile time, so a
            /// renamed event needs those assemblies rebuilt.
            /// </summary>
            public const string Start = "App.Start";
            public const string Sleep = "App.Sleep";
            public const string Resume = "App.Resume";
        }

        public static class BLE
        {
            public static class Device
            {
                public const string Hide = "BLE.Device.Hide";
                public const string Edit = "BLE.Device.Edit";
                public const string Tags = "BLE.Device.Tags";
            }
        }

        public static class NFC
        {
            public const string ProcessCommand = "NFC.ProcessCommand";
            public const string Start = "NFC.Start";
            public const string Stop = "NFC.Stop";
        }
    }
}
