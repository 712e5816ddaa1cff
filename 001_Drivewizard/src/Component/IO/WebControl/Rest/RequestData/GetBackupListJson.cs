/*
 * Request body for listing backups, written with the JSON keys self_flag and max_search_num.
 */
using System.Runtime.Serialization;

namespace DriveWizard.Component.IO.WebControl.Rest.RequestData
{
    [DataContract]
    public class GetBackupListJson
    {
        [DataMember(Name = "self_flag")]
        public bool SelfFlag { set; get; }

        [DataMember(Name = "max_search_num")]
        public int MaxSearchNum { set; get; }
    }
}
