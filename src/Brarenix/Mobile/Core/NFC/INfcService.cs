/*
 * Platform NFC service: state checks, an id to set, and start and stop.
 */
namespace Brarenix.Mobile.Core.NFC
{
    public interface INfcService
    {
        bool IsSupported { get; }

        bool IsEnabled { get; }

        bool IsRegistered { get; }

        void SetNfcId(string Id);

        void Start();

        void Stop();
    }
}
