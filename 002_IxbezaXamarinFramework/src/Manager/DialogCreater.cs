/*
 * Builds dialogs from a registry of DialogInfo entries. DialogCreator finds the entry by id,
 * creates its view and view model by reflection, hands the view model the parameters and
 * completion callback, and binds it to the view. DialogManager is a lazily created shared instance
 * that wraps one DialogCreator. Initalize must run before CreateDialog or Dispose, which otherwise
 * throw NullReferenceException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ixbeza.Xamarin.Framework.Base;
using Ixbeza.Xamarin.Framework.Di;

namespace Ixbeza.Xamarin.Framework.Manager
{
    internal class DialogCreator : IDisposable
    {
        List<DialogInfo> dialogInfoList = new List<DialogInfo>();

        public DialogCreator(List<DialogInfo> dialogList)
        {
            // Keeps the caller's list itself rather than a copy, so Dispose clears that list for
            // the caller too.
            dialogInfoList = dialogList;
        }

        /// <summary>
        /// ダイアログを生成する
        /// </summary>
        public DialogBase Create(string dialogId, Dictionary<string, object> param, Action<object> completedAction)
        {
            DialogBase ret = null;
            try
            {
                var dialogInfo = dialogInfoList.FirstOrDefault(x => x.Id == dialogId);
                if (dialogInfo == null)
                {
                    // This is thrown only to reach the catch below, so an unknown id makes Create
                    // return null.
                    throw new NotSupportedException($"{dialogId}はサポートしていません。");
                }

                // An entry without a Dialog type also yields null.
                if (dialogInfo.Dialog != null)
                {
                    ret = Activator.CreateInstance(dialogInfo.Dialog) as DialogBase;
                    var viewModel = Activator.CreateInstance(dialogInfo.DialogViewModel) as DialogViewModelBase;
                    viewModel.Initialize(param);
                    // The callback is assigned after Initialize, so it is still unset while
                    // Initialize runs.
                    viewModel.CompletedAction = completedAction;
                    ret.BindingContext = viewModel;
                }
            }
            catch
            {
            }

            return ret;
        }

        public void Dispose()
        {
            dialogInfoList.Clear();
            dialogInfoList = null;
        }
    }

    /// <summary>
    /// ダイアログの生成の管理をするクラス<br />
    /// 本クラスはシングルトンで設計する
    /// </summary>
    internal class DialogManager
    {
        // Instance
        private static DialogManager instance = null;

        // Creator
        private DialogCreator dialogCreator;

        /// <summary>
        /// GetInstanceで取得する必要があるため、
        /// 呼び出し禁止とする
        /// </summary>
        private DialogManager()
        {

        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static DialogManager GetInstance()
        {
            if (instance == null)
            {
                instance = new DialogManager();
            }

            return instance;
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initalize(List<DialogInfo> dialogList)
        {
            // Calling this again replaces the creator without disposing the previous one.
            dialogCreator = new DialogCreator(dialogList);
        }

        /// <summary>
        /// ダイアログを生成する
        /// </summary>
        public DialogBase CreateDialog(string dialogId, Dictionary<string, object> param, Action<object> completedAction)
        {
            return dialogCreator.Create(dialogId, param, completedAction);
        }

        /// <summary>
        /// リリース
        /// </summary>
        public void Dispose()
        {
            dialogCreator.Dispose();
        }
    }
}
