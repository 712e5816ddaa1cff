/*
 * Nests a list of ParameterInfo rows under the JSON key parameter_info inside backup requests.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace DriveWizard.Component.IO.WebControl.Rest.RequestData
{
    [DataContract]
    public class ListDetailInfo
    {
        [DataMember(Name = "parameter_info")]
        public List<ParameterInfo> ParameterDetailInfo { set; get; }
    }
}
