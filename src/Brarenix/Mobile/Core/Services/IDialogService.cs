/*
 * Page navigation contract: push a page, or pop the top one.
 */
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Brarenix.Mobile.Core.Services
{
    public interface IDialogService
    {
        Task PushAsync(Page page);

        Task PopAsync();
    }
}
