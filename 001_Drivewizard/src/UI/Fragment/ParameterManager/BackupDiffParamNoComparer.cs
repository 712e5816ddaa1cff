using System.Collections.Generic;

namespace DriveWizard.UI.Fragment.ParameterManager
{
    /// <summary>
    /// 比較結果をパラメータNo順に並べる
    /// </summary>
    /// <remarks>
    /// Same order as the backup detail lists, which sort by ParameterNo with the default string
    /// comparer (for example "A1-02" before "b1-01" before "C1-01").
    /// </remarks>
    public class BackupDiffParamNoComparer : IComparer<BackupDifferenceData>
    {
        public int Compare(BackupDifferenceData x, BackupDifferenceData y)
        {
            return Comparer<string>.Default.Compare(x?.ParameterNo, y?.ParameterNo);
        }
    }
}
