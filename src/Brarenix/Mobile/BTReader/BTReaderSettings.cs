namespace Brarenix.Mobile.BTReader
{
    public static class BTReaderSettings
    {
        /// <summary>
        /// The service UUIDs that each reader family advertises (DebugBleService's readers too).
        /// </summary>
        public static class ServiceUUIDs
        {
            public static class AxTrax
            {
                public const string Service = "F1230001-0000-1000-8000-00805F9B34FB";
            }

            public static class BioAdmin
            {
                public const string Service = "F1230002-0000-1000-8000-00805F9B34FB";
            }
        }
    }
}
