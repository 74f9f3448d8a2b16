/*
 * Offers a command that opens the email composer addressed to AppSettings.EmailAddress with a
 * subject naming the app and version.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Helpers;
using Brarenix.Mobile.Core.Helpers;
using Brarenix.Mobile.Core.Localization;
using Brarenix.Mobile.Core.Services;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class HelpAndFeedbackPageViewModel : BaseViewModel
    {
        public ICommand SendFeedbackCommand { get; } = new Command(() =>
        {          
            var recipients = new List<string> { AppSettings.EmailAddress };
            // Built from AppInfo; an app named X at version 1.2 gives "Feedback for X V 1.2".
            var subject = $"Feedback for {AppInfo.Name} V {AppInfo.VersionString}";
            Email.ComposeAsync(new EmailMessage {
                Subject = subject,
                To = recipients
            });

        });
    }
}
