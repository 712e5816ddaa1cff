/*
 * Model list response with a text result code and a modellist string. ToString writes both values,
 * quoted, inside GetModelsListResultModel{…}.
 */
namespace DriveWizard.Component.IO.WebControl.Rest.ResultData
{
    class ModelListResult
    {
        public string result { set; get; }

        public string modellist { set; get; }

        public override string ToString()
        {
            return "GetModelsListResultModel{" +
                    "result='" + result + '\'' +
                    ", modellist='" + modellist + '\'' +
                    '}';
        }
    }
}
