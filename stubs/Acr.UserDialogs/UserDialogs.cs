// Stand-in for Acr.UserDialogs (not served here). Alert and ConfirmAsync hand on to the current
// page's DisplayAlert; ShowLoading/HideLoading keep a flag.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);
        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null);
        void ShowLoading(string title = null);
        void HideLoading();
    }

    public class UserDialogs : IUserDialogs
    {
        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        public bool IsLoading { get; private set; }

        // The page on top: the last modal page, else the main page.
        static Page CurrentPage
        {
            get
            {
                Page main = Application.Current?.MainPage;
                return main?.Navigation.ModalStack.LastOrDefault() ?? main;
            }
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            CurrentPage?.DisplayAlert(title, message, okText ?? "OK");
            return null;
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null)
            => CurrentPage?.DisplayAlert(title, message, okText ?? "OK", cancelText ?? "Cancel") ?? Task.FromResult(false);

        public void ShowLoading(string title = null) => IsLoading = true;

        public void HideLoading() => IsLoading = false;
    }
}
