/*
 * Service lookup response holding a result code and a URL, both as strings.
 */
using System.Security.Cryptography.X509Certificates;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    class ServiceUrlResult
    {
        public string result { set; get; }

        public string url { set; get; }
    }
}
