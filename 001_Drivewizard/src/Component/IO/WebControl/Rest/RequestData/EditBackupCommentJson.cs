/*
 * Request body that carries only the new backup comment, under the JSON key comment.
 */
using System.Runtime.Serialization;

namespace DriveWizard.Component.IO.WebControl.Rest.RequestData
{
    [DataContract]
    public class EditBackupCommentJson
    {
        [DataMember(Name = "comment")]
        public string Comment { set; get; }
    }
}
