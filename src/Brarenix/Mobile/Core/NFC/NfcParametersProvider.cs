/*
 * Holds the NFC exchange for a reader family: NfcParameters pairs one APDU command with the
 * responses meaning OK and unknown command, and NfcParametersProvider keeps one fixed AxTrax set,
 * created once and shared by all callers.
 */
namespace Brarenix.Mobile.Core.NFC
{
    public class NfcParameters
    {
        /// <summary>
        /// The arrays are stored as given, not copied, so changing one changes the shared AxTrax
        /// set.
        /// </summary>
        public NfcParameters(byte[] apduCommand, byte[] apduResponseOk, byte[] apduResponseUnknown)
        {
            ApduCommand = apduCommand;
            ApduResponseOk = apduResponseOk;
            ApduResponseUnknown = apduResponseUnknown;
        }

        public byte[] ApduCommand { get; }

        public byte[] ApduResponseOk { get; }

        public byte[] ApduResponseUnknown { get; }
    }

    public static class NfcParametersProvider
    {
        /// <summary>
        /// SELECT by AID (00 A4 04 00, length 05) of AID F123344556; status 90 00 for OK, 00 00 for
        /// an unknown command.
        /// </summary>
        public static NfcParameters AxTrax { get; } = new NfcParameters(
            new byte[] { 0x00, 0xA4, 0x04, 0x00, 0x05, 0xF1, 0x23, 0x34, 0x45, 0x56 },
            new byte[] { 0x90, 0x00 },
            new byte[] { 0x00, 0x00 });
    }
}
