/*
 * Validation response that carries only a result code as text.
 */
using System.Security.Cryptography.X509Certificates;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    class ValidationResult 
    {
        public string result { set; get; }
    }
}
