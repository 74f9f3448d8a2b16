/*
 * Lets the device answer NFC readers through Android host card emulation, using an ID stored in
 * the app's default shared preferences. SetNfcId writes that ID. Start registers the service's AID
 * group under the "other" category, Stop removes it, and IsRegistered checks for it. When a reader
 * sends an APDU, ProcessCommandApdu compares it with the configured command and replies with the
 * stored ID's UTF-8 bytes followed by the OK status. ServiceComponentName must be set before
 * Start, Stop or IsRegistered are used, since each passes it to the card emulation calls.
 */
using Android.App;
using Android.Content;
using Android.Nfc;
using Android.Nfc.CardEmulators;
using Android.OS;
using Android.Runtime;
using Android.Content.PM;
using Brarenix.Mobile.Core.Logging;
using Brarenix.Mobile.Core.NFC;
using Brarenix.Mobile.Core.Services;
using Brarenix.Mobile.Core.Util;
using Brarenix.Mobile.Core.Helpers;
using System;

using System.Linq;
using System.Text;

using Android.Preferences;

[assembly: Xamarin.Forms.Dependency(typeof(Brarenix.Mobile.Core.Android.NFC.NfcService))]

namespace Brarenix.Mobile.Core.Android.NFC
{
    /// <summary>
    /// The service is exported and guarded by BIND_NFC_SERVICE so the system NFC stack can bind it,
    /// and the metadata points to the XML resource that lists its AIDs.
    /// </summary>
    [Service(Exported = true, Enabled = true, Permission = "android.permission.BIND_NFC_SERVICE"), 
     IntentFilter(new string[] { "android.nfc.cardemulation.action.HOST_APDU_SERVICE" }, Categories = new string[] { "android.intent.category.DEFAULT" }),
     MetaData("android.nfc.cardemulation.host_apdu_service", Resource = "@xml/apduservice")]
    public class NfcService : HostApduService, INfcService
    {
        #region const and props
        const string NFC_ID_PREFERENCE_KEY = "NFC_ID_PREFRENCE_KEY";
        const string AID_GROUP = "F123344556";

        // Static, so every instance serializes its reads and writes of the ID preference on the
        // same lock.
        static readonly object lockPreferences = new object();

        static Context DefaultContext => Application.Context;
        static ILogger Logger => LoggerFactory.CreateLogger("Logger");
        // Looked up again on each access and null on devices without NFC, which IsSupported and
        // IsEnabled rely on.
        NfcAdapter NfcAdapter => NfcAdapter.GetDefaultAdapter(DefaultContext);

        string NfcId
        {
            get
            {
                lock (lockPreferences)
                {
                    var prefs = PreferenceManager.GetDefaultSharedPreferences(DefaultContext);
                    // Returns null until an ID has been stored.
                    return prefs.GetString(NFC_ID_PREFERENCE_KEY, null);
                }
            }
            set
            {
                lock (lockPreferences)
                {
                    var prefs = PreferenceManager.GetDefaultSharedPreferences(DefaultContext);
                    // Commit writes synchronously, so the value is saved before the lock is
                    // released.
                    prefs.Edit().PutString(NFC_ID_PREFERENCE_KEY, value).Commit();
                }
            }
        }
        #endregion

        // False both when NFC is switched off and when there is no adapter at all.
        public bool IsEnabled => NfcAdapter?.IsEnabled ?? false;
        public bool IsSupported => NfcAdapter != null;
        public bool IsRegistered
        {
            get
            {
                if (NfcAdapter != null)
                {
                    var nfc_CardEmulation = CardEmulation.GetInstance(NfcAdapter);
                    // Only registrations in the "other" category count, and a null list or one
                    // without AID_GROUP gives false.
                    var AidCheckResult = nfc_CardEmulation.GetAidsForService(ServiceComponentName, "other");
                    return (AidCheckResult != null && AidCheckResult.Contains(AID_GROUP));
                }
                return false;

            }
        }

        public NfcService()
        {
        }

        public void SetNfcId(string Id)
        {
            NfcId = Id;
        }

        // No per-session state is kept, so there is nothing to reset when the reader link ends.
        public override void OnDeactivated([GeneratedEnum] DeactivationReason reason)
        {
        }

        public override byte[] ProcessCommandApdu(byte[] commandApdu, Bundle extras)
        {
            Logger.Debug($"Received APDU: {ByteStringHelper.FromAsciiBytes(commandApdu)}");
            var nfcParams = NfcParametersProvider.AxTrax;
            // With no stored ID (null, empty or whitespace), any command gets the bare OK status
            // before the command itself is checked.
            if (string.IsNullOrWhiteSpace(NfcId))
            {
                return nfcParams.ApduResponseOk;
            }
            // The command must match the configured bytes exactly, including length, or the
            // unknown-command status is returned.
            if (!nfcParams.ApduCommand.SequenceEqual(commandApdu))
            {
                return nfcParams.ApduResponseUnknown;
            }
            var bytes = Encoding.UTF8.GetBytes(NfcId);
            Logger.Debug("Sending NFC ID");
            Logger.TrackAnalytics(AnalyticsKeys.NFC.ProcessCommand);
            // For example, a stored ID "AB" gives the bytes 0x41 0x42 followed by the OK status
            // bytes.
            return bytes.Concat(nfcParams.ApduResponseOk).ToArray();

        }
        // Static, so every instance uses the same component, and it is null until assigned.
        public static ComponentName ServiceComponentName { get; set; }
        public void Start()
        {
            // Any exception is logged and swallowed, so callers get no failure signal.
            try
            {
                Logger.TrackAnalytics(AnalyticsKeys.NFC.Start);
                var nfc_CardEmulation = CardEmulation.GetInstance(NfcAdapter);
                // The registration result only decides the debug log, and the toast below appears
                // even when it returns false.
                if (nfc_CardEmulation.RegisterAidsForService(ServiceComponentName, "other", new string[] { AID_GROUP }))
                {
                    Logger.Debug("Register NFC AID group");
                }

                var toast = CoreServicesHelper.Get<IToastNotifier>();
                toast.Notify(ToastNotificationType.Info, "", "NFC service started", 3000);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }
        public void Stop()
        {
            try
            {
                Logger.TrackAnalytics(AnalyticsKeys.NFC.Stop);
                var nfc_CardEmulation = CardEmulation.GetInstance(NfcAdapter);
                // Removes every AID this component registered in the "other" category, and as in
                // Start, the toast appears whether or not removal succeeded.
                if (nfc_CardEmulation.RemoveAidsForService(ServiceComponentName, "other"))
                {
                    Logger.Debug("Remove NFC AID group");
                }


                var toast = CoreServicesHelper.Get<IToastNotifier>();
                toast.Notify(ToastNotificationType.Info, "", "NFC service stopped", 3000);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
            }

        }

    }
}
