/*
 * Bindable model for one attached-document entry, holding an image path, a save path, a display
 * name and an empty flag, each of which raises change notifications through Prism's SetProperty.
 * The parameterless constructor builds a placeholder: empty paths, a localized no-document message
 * as the name, and IsEmpty set to true. The three-argument constructor builds a real entry with
 * IsEmpty set to false. Both constructors wire tap and long-tap commands that pass the command
 * parameter as a string to TappedAction or LongTappedAction, which the owner assigns after
 * construction.
 */
using System;

using Prism.Commands;
using Prism.Mvvm;

using DriveWizard.Application;
using DriveWizard.Utils;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    public class AttachedDocumentData : BindableBase
    {
        /// <summary>
        /// 写真ファイルのパス
        /// </summary>
        private string imagePath;
        public string ImagePath
        {
            get
            {
                return imagePath;
            }
            set
            {
                SetProperty(ref imagePath, value);
            }
        }

        /// <summary>
        /// 保存先のURI
        /// </summary>
        private string savePath;
        public string SavePath
        {
            get
            {
                return savePath;
            }
            set
            {
                SetProperty(ref savePath, value);
            }
        }

        /// <summary>
        /// ファイル名
        /// </summary>
        private string fileName;
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                SetProperty(ref fileName, value);
            }
        }

        /// <summary>
        /// データが空かどうか
        /// </summary>
        private bool isEmpty;
        public bool IsEmpty
        {
            get
            {
                return isEmpty;
            }
            set
            {
                SetProperty(ref isEmpty, value);
            }
        }

        /// <summary>
        /// タップ時のコマンド
        /// </summary>
        public Action<string> TappedAction { get; set; }

        /// <summary>
        /// 長押し時のコマンド
        /// </summary>
        public Action<string> LongTappedAction { get; set; }

        /// <summary>
        /// Both commands are created in each constructor. Replacing them cuts the forwarding to the
        /// action delegates.
        /// </summary>
        public DelegateCommand<object> ItemTappedCommand { get; set; }
        public DelegateCommand<object> ItemLongTappedCommand { get; set; }

        public AttachedDocumentData()
        {
            ImagePath = string.Empty;
            SavePath = string.Empty;
            // The placeholder shows this localized text as its name, so a bound label shows a
            // message instead of a blank.
            FileName = ResourceUtil.GetString(ResourceDefine.Strings.parameter_detail_backup_attached_message_no_document);
            IsEmpty = true;

            // The lambda reads TappedAction when the tap happens, not when the command is built,
            // so the action can be set or swapped later. While it is null, a tap does nothing.
            ItemTappedCommand = new DelegateCommand<object>(p =>
            {
                if (TappedAction != null)
                {
                    // A null parameter becomes an empty string and any other value goes through
                    // ToString; for example, a boxed 5 arrives as "5".
                    string parameter = (p != null) ? p.ToString() : string.Empty;
                    TappedAction(parameter);
                }
            });

            // Mirrors the tap command but calls LongTappedAction, again doing nothing while that
            // delegate is null.
            ItemLongTappedCommand = new DelegateCommand<object>(p =>
            {
                if (LongTappedAction != null)
                {
                    string parameter = (p != null) ? p.ToString() : string.Empty;
                    LongTappedAction(parameter);
                }
            });
        }

        /// <summary>
        /// filePath is stored as SavePath, and fileName replaces the no-document message as the
        /// shown name.
        /// </summary>
        public AttachedDocumentData(string imagePath, string filePath, string fileName)
        {
            ImagePath = imagePath;
            SavePath = filePath;
            FileName = fileName;
            IsEmpty = false;

            ItemTappedCommand = new DelegateCommand<object>(p =>
            {
                if (TappedAction != null)
                {
                    string parameter = (p != null) ? p.ToString() : string.Empty;
                    TappedAction(parameter);
                }
            });

            ItemLongTappedCommand = new DelegateCommand<object>(p =>
            {
                if (LongTappedAction != null)
                {
                    string parameter = (p != null) ? p.ToString() : string.Empty;
                    LongTappedAction(parameter);
                }
            });
        }
    }
}
