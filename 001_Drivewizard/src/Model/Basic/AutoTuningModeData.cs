/*
 *
 *  オートチューニング
 *
 *  画面名：M060_AutoTuningFrameGroup.axml
 *
 */
using System.Collections.Generic;

namespace DriveWizard.Model.Basic
{
    /// <summary>
    /// Holds the auto-tuning mode choices shown for one parameter, plus the value on screen and the
    /// result code.
    /// </summary>
    public class AutoTuningModeData
    {
        /// <summary>リストview「o1-20」</summary>
        public List<AutoTuningModeItem> AutoTuningModeList;

        /// <summary>パラメータ番号</summary>
        public string TargetParameterNo;
        /// <summary>パラメータ番号</summary>
        public string ParameterNo;
        /// <summary>パラメータ名</summary>
        public string ParameterName;

        // リクエスト値
        /// <summary>画面で表示されたの対象値</summary>
        public int currentValue;
        /// <summary>初期値</summary>
        public int Result = Component.Memobus.Constants.Result.Success;

        /// <summary>
        /// コンストラクター
        /// </summary>
        public AutoTuningModeData()
        {
            // The list starts empty rather than null, so callers can add modes or iterate without
            // a null check.
            AutoTuningModeList = new List<AutoTuningModeItem>();
        }
    }
    /// <summary>
    /// One selectable auto-tuning mode: the number sent to the drive and the name shown for it.
    /// </summary>
    public class AutoTuningModeItem
    {
        // 回転型 モードNo.
        // 非回転型 モードNo.
        // 停止型　モード
        // 停止型+ タンデム停止 モードNo.
        /// <summary>モード番号</summary>
        public int Mode;
        /// <summary>モード名</summary>
        public string ModeName;
    }
}
