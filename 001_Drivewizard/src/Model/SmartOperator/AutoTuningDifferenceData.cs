using DriveWizard.Component.Database;
using DriveWizard.Model.Parameter;

namespace DriveWizard.Model.SmartOperator
{
    /// <summary>
    /// AutoTuningDifferenceDataサマリの説明です
    /// </summary>
    public class AutoTuningDifferenceData
    {
        /// <summary>
        /// パラメータ情報
        /// </summary>
        public DbParameterInfoModel ParameterInfo { get; set; }
        /// <summary>
        /// AT前データ
        /// </summary>
        public ParameterManagerData BeforData { get; set; }
        /// <summary>
        /// AT後データ
        /// </summary>
        public ParameterManagerData AfterData { get; set; }
    }
}
