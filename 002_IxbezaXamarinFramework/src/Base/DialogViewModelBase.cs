/*
 * Base view model for dialogs, holding the title, button texts and commands. It talks to the main
 * view model only through SendNotifyToMainViewModel. It closes itself with "DialogClose" and opens
 * nested dialogs with "SubDialogShow".
 */
using Prism.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Ixbeza.Xamarin.Framework.Base
{
    public class DialogViewModelBase : ViewModelBase
    {

        public string Title { get; set; } = string.Empty;
        public string PositiveButtonText { get; set; } = string.Empty;
        public string NegativeButtonText { get; set; } = string.Empty;

        public DelegateCommand PositiveCommand { get; set; }

        public DelegateCommand NegativeCommand { get; set; }

        public Action<object> CompletedAction { get; set; }

        /// <summary>
        /// ダイアログを終了し制御をメインのViewモデルに戻す
        /// </summary>
        protected void CloseDialog(object response = null)
        {
            SendNotifyToMainViewModel("DialogClose", response);
        }


        public virtual void ReciveNotifyFronContentViewModel(object param)
        {

        }

        /// <summary>
        /// Awaitable nested dialog. The completion lambda stores the result and sets the flag that
        /// the 1 ms polling loop waits on. Unlike the content version, it does not touch the flick
        /// menu, and it never completes if the callback is not invoked.
        /// </summary>
        public async Task<object> ShowDialogAsync(string dialogId, Dictionary<string, object> param = null)
        {
            object response = null;
            var isClosed = false;
            var dialogMessage = new DialogNotifyMessage
            {
                DialogId = dialogId,
                Parameter = param,
                CompletedAction = (res) =>
                {
                    response = res;
                    isClosed = true;
                },
            };
            SendNotifyToMainViewModel("SubDialogShow", dialogMessage);
            //閉じられるのを待つ
            while (!isClosed)
            {
                await Task.Delay(1);
            }

            return response;
        }

        public virtual void Active(object response){ }


        /// <summary>
        /// Drops the command and callback references before base disposal. Title and the button
        /// texts are left unchanged.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                CompletedAction = null;
                PositiveCommand = null;
                NegativeCommand = null;
            }
            base.Dispose(disposing);
        }
    }
}
