/*
 * Product details from a web response, one string property per field. The property names match the
 * response keys exactly, which lets a name-matching deserializer fill them. Versions, capacity,
 * voltage class and update time are all kept as text, so callers parse them when they need numbers
 * or dates.
 */
namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    public class ProductInfo
    {
        public string application_code { set; get; }

        public string application_name { set; get; }

        public string capacity { set; get; }

        public string comment { set; get; }

        public string current_firmver { set; get; }

        public string product_id { set; get; }

        public string product_model { set; get; }

        public string product_name { set; get; }

        public string product_series { set; get; }

        public string registered_product_id { set; get; }

        public string serial_no { set; get; }

        public string shipped_firmver { set; get; }

        public string update_time { set; get; }

        public string update_user { set; get; }

        public string voltage_class { set; get; }
    }
}
