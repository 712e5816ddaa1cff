/*
 * Base for product info results that holds only the isLogin flag.
 */
using System.Security.Cryptography.X509Certificates;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData.Base
{
    public class ProductInfoResultBase
    {
        public bool isLogin;
    }
}
