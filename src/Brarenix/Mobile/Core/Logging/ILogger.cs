/*
 * Logging contract: debug lines with an optional tag, exceptions, and named analytics events with
 * string properties.
 */
using System;
using System.Collections.Generic;

namespace Brarenix.Mobile.Core.Logging
{
    public interface ILogger
    {
        void Debug(string message, string tag = null);

        void Error(Exception exception);

        void TrackAnalytics(string name, Dictionary<string, string> properties = null);
    }
}
