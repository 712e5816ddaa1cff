/*
 * Holds the token from a login response, bound by the property name tokenId.
 */
using System.Security.Cryptography.X509Certificates;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    class LoginResult 
    {
        public string tokenId { set; get; }
    }
}
