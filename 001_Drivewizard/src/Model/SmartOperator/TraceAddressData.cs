using System.Collections.Generic;

namespace DriveWizard.Model.SmartOperator
{
    /// <summary>
    /// TraceAddressDataサマリの説明です
    /// </summary>
    public class TraceAddressData
    {
        /// <summary>
        /// 取得アドレスリスト
        /// </summary>
        public List<int> addressList { get; set; }
        /// <summary>
        /// オーバーフラグ
        /// </summary>
        public bool isOnverFlow { get; set; }
    }
}
