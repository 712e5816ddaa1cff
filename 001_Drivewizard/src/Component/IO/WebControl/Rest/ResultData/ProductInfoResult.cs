/*
 * Product info response that adds product_info and a text result code to the isLogin flag from its
 * base.
 */
using DriveWizard.Component.IO.WebControl.Rest.ResultData.Base;

namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    public class ProductInfoResult : ProductInfoResultBase
    {
        public ProductInfo product_info { set; get; }
        public string result { set; get; }
    }
}
