// Stand-in for the Xamarin.Essentials members that the app calls (the served package only throws on
// this runtime): AppInfo, taken from the app's assembly; Email, which writes out the composed draft as
// a mail app would show it; Preferences, kept by PhoneStorage; and the location permission, granted
// on the stand-in phone unless a test says otherwise.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Threading.Tasks;
using Headless;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static Assembly AppAssembly => Xamarin.Forms.Application.Current.GetType().Assembly;

        public static string Name => AppAssembly.GetCustomAttribute<AssemblyTitleAttribute>().Title;
        public static string VersionString => AppAssembly.GetName().Version.ToString();

        public static void ShowSettingsUI() => Console.WriteLine($"[Settings] application settings of {Name} opened");
    }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> To { get; set; }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            Console.WriteLine($"[Email draft] To: {string.Join("; ", message.To)}{Environment.NewLine}Subject: {message.Subject}{Environment.NewLine}{message.Body}");
            return Task.CompletedTask;
        }
    }

    public static class Preferences
    {
        const string Store = "preferences";

        public static string Get(string key, string defaultValue) => PhoneStorage.Get(Store, key) ?? defaultValue;
        public static bool Get(string key, bool defaultValue) => bool.Parse(Get(key, defaultValue.ToString()));
        public static int Get(string key, int defaultValue) => int.Parse(Get(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);

        public static void Set(string key, string value) => PhoneStorage.Set(Store, key, value);
        public static void Set(string key, bool value) => Set(key, value.ToString());
        public static void Set(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        const string Store = "permissions";

        public abstract class BasePermission { }

        public class LocationWhenInUse : BasePermission { }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult((PermissionStatus)Enum.Parse(typeof(PermissionStatus),
                PhoneStorage.Get(Store, typeof(TPermission).Name) ?? nameof(PermissionStatus.Granted)));

        /// <summary>Stand-in only: what the phone's user has granted or denied.</summary>
        public static void SetStandInStatus<TPermission>(PermissionStatus status) where TPermission : BasePermission =>
            PhoneStorage.Set(Store, typeof(TPermission).Name, status.ToString());
    }
}
