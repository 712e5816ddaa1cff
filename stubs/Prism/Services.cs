// Stand-in for Prism.Services (Prism.Forms 6): the page dialog service and the DependencyService wrapper.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Prism.Services
{
    public interface IActionSheetButton
    {
        string Text { get; }
        bool IsCancel { get; }
        bool IsDestroy { get; }
        Action Action { get; }
    }

    public class ActionSheetButton : IActionSheetButton
    {
        public string Text { get; private set; }
        public bool IsCancel { get; private set; }
        public bool IsDestroy { get; private set; }
        public Action Action { get; private set; }

        public static IActionSheetButton CreateButton(string text, Action action) =>
            new ActionSheetButton { Text = text, Action = action };

        public static IActionSheetButton CreateCancelButton(string text, Action action) =>
            new ActionSheetButton { Text = text, Action = action, IsCancel = true };
    }

    public interface IPageDialogService
    {
        Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton);
        Task DisplayAlertAsync(string title, string message, string cancelButton);
        Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons);
        Task DisplayActionSheetAsync(string title, params IActionSheetButton[] buttons);
    }

    /// <summary>Hands alerts and action sheets to the current application's main page.</summary>
    public class PageDialogService : IPageDialogService
    {
        private static Page CurrentPage => Application.Current.MainPage;

        public Task<bool> DisplayAlertAsync(string title, string message, string acceptButton, string cancelButton) =>
            CurrentPage.DisplayAlert(title, message, acceptButton, cancelButton);

        public Task DisplayAlertAsync(string title, string message, string cancelButton) =>
            CurrentPage.DisplayAlert(title, message, cancelButton);

        public Task<string> DisplayActionSheetAsync(string title, string cancelButton, string destroyButton, params string[] otherButtons) =>
            CurrentPage.DisplayActionSheet(title, cancelButton, destroyButton, otherButtons);

        /// <summary>
        /// Nothing is checked before the buttons are used, unlike Prism, which throws
        /// ArgumentException for a null, empty or all-null array; here null fails in FirstOrDefault
        /// and an empty array shows a sheet with no buttons.
        /// </summary>
        public async Task DisplayActionSheetAsync(string title, params IActionSheetButton[] buttons)
        {
            var cancel = buttons.FirstOrDefault(b => b.IsCancel);
            var destroy = buttons.FirstOrDefault(b => b.IsDestroy);
            var others = buttons.Where(b => !b.IsCancel && !b.IsDestroy).Select(b => b.Text).ToArray();
            var pressed = await DisplayActionSheetAsync(title, cancel?.Text, destroy?.Text, others);
            buttons.FirstOrDefault(b => b.Text == pressed)?.Action?.Invoke();
        }
    }

    public interface IDependencyService
    {
        T Get<T>() where T : class;
    }

    public class DependencyService : IDependencyService
    {
        public T Get<T>() where T : class => Xamarin.Forms.DependencyService.Get<T>();
    }
}
