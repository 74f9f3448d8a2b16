/*
 * Gives each caller its own logger, labelled with the name it passes; callers only see ILogger, as
 * the console-backed class is private.
 */
using System;
using System.Collections.Generic;
using Microsoft.Azure.Mobile.Analytics;

namespace Brarenix.Mobile.Core.Logging
{
    public static class LoggerFactory
    {
        public static ILogger CreateLogger(string name)
        {
            return new ConsoleLogger(name);
        }

        /// <summary>
        /// Writes log lines to the console and sends analytics events through the analytics SDK.
        /// </summary>
        private class ConsoleLogger : ILogger
        {
            private readonly string loggerName;

            public ConsoleLogger(string name)
            {
                loggerName = name;
            }

            public void Debug(string message, string tag = null)
            {
                // With logger "Main" and tag "Scan" this prints "[Main] Scan: message"; without a
                // tag, "[Main] message".
                Console.WriteLine(tag == null ? $"[{loggerName}] {message}" : $"[{loggerName}] {tag}: {message}");
            }

            public void Error(Exception exception)
            {
                // The exception's ToString carries its type, message and stack trace.
                Console.WriteLine($"[{loggerName}] ERROR {exception}");
            }

            public void TrackAnalytics(string name, Dictionary<string, string> properties = null)
            {
                Analytics.TrackEvent(name, properties);
            }
        }
    }
}
