/*
 * Backs the side menu: a fixed list of five entries, each naming a page type, and a command that
 * opens the tapped entry's page. The command resets the selection, closes the menu drawer when the
 * main page is a MasterDetailPage, and pushes a new instance of the page through the dialog
 * service.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Brarenix.Mobile.BTReader.Views;
using Brarenix.Mobile.Core.Model;
using Brarenix.Mobile.Core.Services;
using Xamarin.Forms;

namespace Brarenix.Mobile.BTReader.ViewModels
{
    public class MenuPageViewModel : BaseViewModel
    {
        private MainPageMenuItem selectedMenuItem;
        private ICommand menuSelectedCommand;

        /// <summary>
        /// Each TargetType must be a Page with a parameterless constructor, because
        /// MenuSelectedCommand creates it through Activator and casts it to Page.
        /// </summary>
        public IList<MainPageMenuItem> MenuItems { get; } = new List<MainPageMenuItem>
        {
            new MainPageMenuItem { Title = "Devices", TargetType = typeof(DevicesPage) },
            new MainPageMenuItem { Title = "Settings", TargetType = typeof(SettingsPage) },
            new MainPageMenuItem { Title = "Info", TargetType = typeof(InfoPage) },
            new MainPageMenuItem { Title = "Help", TargetType = typeof(HelpPage) },
            new MainPageMenuItem { Title = "About", TargetType = typeof(AboutPage) },
        };

        public MainPageMenuItem SelectedMenuItem { get => selectedMenuItem; set => SetValue(ref selectedMenuItem, value); }

        /// <summary>
        /// Closes the menu and opens the tapped item's page on the main navigation.
        /// </summary>
        public ICommand MenuSelectedCommand => menuSelectedCommand ?? (menuSelectedCommand = new Command<MainPageMenuItem>(async item =>
        {
            // Resetting the selection lets the same entry be tapped again later.
            SelectedMenuItem = null;
            if (Application.Current.MainPage is MasterDetailPage mainPage)
                mainPage.IsPresented = false;
            // A new page instance is created on every tap; pages are not reused.
            await DependencyService.Get<IDialogService>().PushAsync((Page)Activator.CreateInstance(item.TargetType));
        }));
    }
}
