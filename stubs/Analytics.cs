// Stand-in for the Mobile Center analytics SDK that MobileCenterHelper starts (not served): once
// started with an app secret, each event is written out; nothing is sent.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Azure.Mobile
{
    public static class MobileCenter
    {
        internal static bool Started { get; private set; }

        public static void Start(string appSecret, params Type[] services)
        {
            if (string.IsNullOrEmpty(appSecret)) throw new ArgumentException("An app secret is needed.", nameof(appSecret));
            Started = true;
            Console.WriteLine($"[Mobile Center] started: {string.Join(", ", services.Select(s => s.Name))}");
        }
    }
}

namespace Microsoft.Azure.Mobile.Analytics
{
    public static class Analytics
    {
        public static void TrackEvent(string name, IDictionary<string, string> properties = null)
        {
            if (!MobileCenter.Started) return;
            var details = properties == null ? "" : " " + string.Join(", ", properties.Select(p => $"{p.Key}={p.Value}"));
            Console.WriteLine($"[Analytics] {name}{details}");
        }
    }
}
