// Stand-in for the Android API (Mono.Android) that the Android-side code calls: only those members.
// The stand-in phone has NFC and it is on, unless a test says otherwise; its card emulation keeps a real
// registry of AIDs per service and category; its preferences and settings are kept by PhoneStorage;
// a toast is written out.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Headless;

namespace Android.App
{
    public static class Application
    {
        public static Context Context { get; } = new Context();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
        public bool Exported { get; set; }
        public bool Enabled { get; set; }
        public string Permission { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) => Actions = actions;
        public string[] Actions { get; }
        public string[] Categories { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) => Name = name;
        public string Name { get; }
        public string Resource { get; set; }
    }
}

namespace Android.Content
{
    public class Context
    {
        public ContentResolver ContentResolver { get; } = new ContentResolver();
    }

    public class ContentResolver { }

    public class ComponentName
    {
        /// <summary>
        /// The context is ignored and no package is kept, unlike Android, where the context
        /// supplies the component's package.
        /// </summary>
        public ComponentName(Context context, string className) => ClassName = className;
        public string ClassName { get; }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        bool Commit();
    }
}

namespace Android.Content.PM
{
    public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context) => new SharedPreferences();

        class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
        {
            const string Store = "shared_prefs";
            readonly Dictionary<string, string> pending = new Dictionary<string, string>();

            public string GetString(string key, string defValue) => PhoneStorage.Get(Store, key) ?? defValue;
            /// <summary>
            /// Edit returns the preferences object itself, so all edits through one instance share
            /// one pending set, whereas Android gives a new Editor on each call.
            /// </summary>
            public ISharedPreferencesEditor Edit() => this;

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                pending[key] = value;
                return this;
            }

            public bool Commit()
            {
                foreach (var entry in pending)
                    PhoneStorage.Set(Store, entry.Key, entry.Value);
                pending.Clear();
                return true;
            }
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>The stand-in phone makes its Android id at its first use, as a phone does at its first boot.</summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                var value = PhoneStorage.Get("secure_settings", name);
                if (value == null && name == AndroidId)
                    PhoneStorage.Set("secure_settings", name, value = Guid.NewGuid().ToString("N").Substring(0, 16));
                return value;
            }
        }
    }
}

namespace Android.OS
{
    public class Bundle { }

    public static class Build
    {
        /// <summary>
        /// The model name is fixed here; on Android it is the device's own model.
        /// </summary>
        public static string Model => "Headless stand-in phone";

        public static class VERSION
        {
            public static string Release => "10";
        }
    }
}

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }
}

namespace Android.Widget
{
    public enum ToastLength { Short, Long }

    public class Toast
    {
        readonly string text;

        Toast(string text) => this.text = text;

        /// <summary>
        /// The duration is ignored and Show only writes the text, whereas Android displays the
        /// toast for a short or a long time.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Console.WriteLine($"[Toast] {text}");
    }
}

namespace Android.Nfc
{
    public class NfcAdapter
    {
        /// <summary>The stand-in phone's adapter; a test sets null for a phone without NFC.</summary>
        public static NfcAdapter StandInAdapter { get; set; } = new NfcAdapter();

        internal CardEmulators.CardEmulation CardEmulation { get; } = new CardEmulators.CardEmulation();

        /// <summary>
        /// Settable here; on Android it is read-only and follows the user's NFC setting.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        public static NfcAdapter GetDefaultAdapter(Context context) => StandInAdapter;
    }
}

namespace Android.Nfc.CardEmulators
{
    public enum DeactivationReason { LinkLoss = 0, Deselected = 1 }

    public abstract class HostApduService
    {
        public abstract byte[] ProcessCommandApdu(byte[] commandApdu, OS.Bundle extras);
        public abstract void OnDeactivated(DeactivationReason reason);
    }

    public class CardEmulation
    {
        readonly Dictionary<string, IList<string>> aids = new Dictionary<string, IList<string>>();

        public static CardEmulation GetInstance(NfcAdapter adapter) =>
            adapter?.CardEmulation ?? throw new ArgumentNullException(nameof(adapter));

        static string Key(ComponentName service, string category) => service.ClassName + "|" + category;

        public bool RegisterAidsForService(ComponentName service, string category, IList<string> aids)
        {
            // Any service, category and AID list is accepted and true is returned, without the
            // checks Android makes on them.
            lock (this.aids) this.aids[Key(service, category)] = aids.ToList();
            return true;
        }

        public bool RemoveAidsForService(ComponentName service, string category)
        {
            lock (aids) return aids.Remove(Key(service, category));
        }

        public IList<string> GetAidsForService(ComponentName service, string category)
        {
            lock (aids) return aids.TryGetValue(Key(service, category), out var list) ? list : null;
        }
    }
}
