/*
 * Shows a warning web page before auto-tuning and closes with a yes or no answer. The constructor
 * sets the title, the button texts, the visibility flags and two commands. Positive closes with
 * true and negative with false. Initialize maps the parameter number and mode from its argument to
 * one of seven warning patterns. It then maps that pattern to an HTML file name from
 * ApplicationDefine and puts the platform's base HTML URL in front of it to build Url. Url stays
 * unset until Initialize gets both required keys, and Dispose clears it.
 */
using System.Collections.Generic;
using DriveWizard.Application;
using static DriveWizard.Application.ApplicationDefine;
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;
using Prism.Commands;
using Xamarin.Forms;
using Ixbeza.Xamarin.Framework.Base;
using Strings = DriveWizard.Application.ResourceDefine.Strings;

namespace DriveWizard.UI.Dialog
{
    /// <summary>
    /// 自動調整に関する警告モーダルViewModel
    /// </summary>
    public class WarningAutoTuningDialogViewModel : DialogViewModelBase
    {
        /// <summary>
        /// 自動調整に関する警告ID
        /// </summary>
        private enum AutoTuningWarningId
        {
            /// <summary>
            /// These values only pick an HTML page. Several parameter and mode pairs share the same
            /// pattern.
            /// </summary>
            PatternA = 0,
            PatternB = 1,
            PatternC = 2,
            PatternD = 3,
            PatternE = 4,
            PatternF = 5,
            PatternG = 6
        }


        /// <summary>
        /// 画面に反映する場合のアドレスを保持
        /// </summary>
        public UrlWebViewSource Url
        {
            get;
            set;
        }

        /// <summary>
        /// 警告(ドライブが回る)の表示有無
        /// </summary>
        public bool IsVisibleWarningDriveButton
        {
            get;
            set;
        }

        /// <summary>
        /// ボタンの表示有無
        /// </summary>
        public bool IsVisiblePositiveButton
        {
            get;
            set;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public WarningAutoTuningDialogViewModel()
        {
            Title = ResourceUtil.GetString(Strings.dialog_warning_drive_title);
            
            PositiveButtonText = ResourceUtil.GetString(Strings.policy_ok);
            NegativeButtonText = ResourceUtil.GetString(Strings.policy_ng);

            IsVisibleWarningDriveButton = true;
            // The drive warning starts visible and the positive button starts hidden. Nothing in
            // this class changes either flag afterwards.
            IsVisiblePositiveButton = false;

            PositiveCommand = new DelegateCommand(() =>
            {
                CloseDialog(true);
            });

            NegativeCommand = new DelegateCommand(() =>
            {
                CloseDialog(false);
            });
        }        

        /// <summary>
        /// 初期処理
        /// </summary>
        public override void Initialize(Dictionary<string, object> param)
        {
            // Both keys must be present, or nothing is set and Url keeps its earlier value. "Mode"
            // is unboxed with a direct cast, so it must hold a boxed int. Any other type throws
            // InvalidCastException. "ParameterNo" goes through ToString, so any non-null object
            // works.
            if (param.ContainsKey("ParameterNo") && param.ContainsKey("Mode"))
            {
                string paramNo = param["ParameterNo"].ToString();

                int paramMode = (int)param["Mode"];

                // This starting value is what an unknown parameter number gets. For example,
                // "T5-00" falls through the switch and ends up showing WarningA.
                AutoTuningWarningId Id = AutoTuningWarningId.PatternA;

                switch (paramNo)
                {
                    // For T1-01, mode 1 gives B and mode 2 gives C. Mode 0 and any unlisted mode
                    // give A.
                    case "T1-01":
                        switch (paramMode)
                        {
                            case 0:
                                Id = AutoTuningWarningId.PatternA;
                                break;
                            case 1:
                                Id = AutoTuningWarningId.PatternB;
                                break;
                            case 2:
                                Id = AutoTuningWarningId.PatternC;
                                break;
                            default:
                                Id = AutoTuningWarningId.PatternA;
                                break;
                        }
                        break;
                    // For T2-01, modes 1 and 2 both give B, 3 gives F, 4 gives A and 5 gives G.
                    // Mode 0 and any unlisted mode give E, so mode 7 shows WarningE.
                    case "T2-01":
                        switch (paramMode)
                        {
                            case 0:
                                Id = AutoTuningWarningId.PatternE;
                                break;
                            case 1:
                                Id = AutoTuningWarningId.PatternB;
                                break;
                            case 2:
                                Id = AutoTuningWarningId.PatternB;
                                break;
                            case 3:
                                Id = AutoTuningWarningId.PatternF;
                                break;
                            case 4:
                                Id = AutoTuningWarningId.PatternA;
                                break;
                            case 5:
                                Id = AutoTuningWarningId.PatternG;
                                break;
                            default:
                                Id = AutoTuningWarningId.PatternE;
                                break;
                        }
                        break;
                    // T3-00 ignores the mode completely and always gives D.
                    case "T3-00":
                        Id = AutoTuningWarningId.PatternD;
                        break;
                    // For T4-01, only mode 1 gives C. Every other mode gives E.
                    case "T4-01":
                        switch (paramMode)
                        {
                            case 0:
                                Id = AutoTuningWarningId.PatternE;
                                break;
                            case 1:
                                Id = AutoTuningWarningId.PatternC;
                                break;
                            default:
                                Id = AutoTuningWarningId.PatternE;
                                break;
                        }
                        break;
                }

                // The chain below covers all seven patterns, and the switch never produces any
                // other value, so this empty default is always overwritten.
                string htmlName = string.Empty;

                if (Id == AutoTuningWarningId.PatternA)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningA;
                }
                else if (Id == AutoTuningWarningId.PatternB)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningB;
                }
                else if (Id == AutoTuningWarningId.PatternC)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningC;
                }
                else if (Id == AutoTuningWarningId.PatternD)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningD;
                }
                else if (Id == AutoTuningWarningId.PatternE)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningE;
                }
                else if (Id == AutoTuningWarningId.PatternF)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningF;
                }
                else if (Id == AutoTuningWarningId.PatternG)
                {
                    htmlName = ApplicationDefine.AutoTuningWarningHtml.WarningG;
                }

                // The file name is appended directly to the base URL with no separator in between.
                // Any separator must therefore already be part of the base URL.
                string autoTuningHtmlUrl = string.Format(DependencyService.Get<IWebBaseUrl>().GetHtmlUrl() + htmlName);

                // Each call builds a new web view source and replaces the previous one.
                Url = new UrlWebViewSource
                {
                    Url = autoTuningHtmlUrl
                };
            }
        }

        /// <summary>
        /// 破棄処理
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Url is cleared only on an explicit dispose, before the base class runs its own
            // cleanup.
            if (disposing)
            {
                Url = null;
            }

            base.Dispose(disposing);
        }
    }
}
