using System.Runtime.Serialization;

namespace DriveWizard.Component.IO.WebControl.Rest.RequestData
{
    /// <summary>
    /// One parameter row sent with a backup; the DataMember names are the JSON keys, so changing
    /// one changes what is sent.
    /// </summary>
    [DataContract]
    public class ParameterInfo
    {
        /// <summary>
        /// パラメータroNo
        /// </summary>
        [DataMember(Name = "param_no")]
        public string ParamNo { set; get; }
        /// <summary>
        /// パラメータ名
        /// </summary>
        [DataMember(Name = "param_name")]
        public string ParamName { set; get; }
        /// <summary>
        /// 設定値
        /// </summary>
        [DataMember(Name = "value")]
        public string Value { set; get; }
        /// <summary>
        /// 単位
        /// </summary>
        [DataMember(Name = "unit")]
        public string Unit { set; get; }
        /// <summary>
        /// 選択肢表示(0or1) 
        /// </summary>
        [DataMember(Name = "select_setting")]
        public int SelectSetting { set; get; }
        /// <summary>
        /// 種別 
        /// "P" or "B"
        /// </summary>
        [DataMember(Name = "kind")]
        public string Kind { set; get; }
    }
}
