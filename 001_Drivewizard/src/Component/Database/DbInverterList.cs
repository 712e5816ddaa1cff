/*
 * Reads inverter rows from master_inverter_manager to build product lists. isProductList checks
 * whether one key exists. The two GetProductList overloads build InverterListData by joining each
 * inverter with its master_language text. The parameterless overload also asks DbApi for each
 * inverter's download status and turns it into an update state and an icon file name; the docType
 * overload only records the type and sets neither. All three log exceptions and return whatever
 * was built so far instead of throwing.
 */
namespace DriveWizard.Component.Database
{
    using DriveWizard.Component.Database.Data;
    using DriveWizard.Model.Basic;
    using DriveWizard.Utils;
    using System;
    using System.Text;

    /// <summary>
    /// Information list class of equipment
    /// </summary>
    public class DbInverterList
    {
        public const string LogTag = "DbInverterList";

        /// <summary>
        /// Verify registration of device list information
        /// </summary>
        /// <param name="inverterManagerId">Inverter management table SRG</param>
        /// <returns> Result of verification (true: successful, false: unsuccessful)</returns>
        public static bool isProductList(int inverterManagerId)
        {
            var db = DbApi.OpenDatabase();
            var retBool = false;
            try
            {
                var builder = new StringBuilder();
                builder.Append(" SELECT");
                builder.Append("     count(*)");
                builder.Append(" FROM");
                builder.Append("     master_inverter_manager");
                // The integer key is appended directly into the SQL text. A count above zero means
                // a row with that key exists.
                builder.Append(" WHERE _id = " + inverterManagerId);

                var cnt = db.ExecuteScalar<int>(builder.ToString());
                if (cnt != 0)
                {
                    retBool = true;
                }
            }
            catch (Exception e)
            {
                // A failed query is logged and reported as false, the same result as a missing
                // key.
                LogUtil.e(LogTag, "isProductList() Exception:" + e.Message);
            }

            return retBool;
        }

        /// <summary>
        /// Acquire of all device information list
        /// </summary>
        /// <returns>Device information list</returns>
        public static InverterListData GetProductList()
        {
            // Created before the try, so the caller always receives an object, possibly with an
            // empty or partly filled list.
            var data = new InverterListData();
            try
            {
                var db = DbApi.OpenDatabase();

                // Acquire basic device information
                var builder = new StringBuilder();
                builder.Append(" SELECT");
                builder.Append("     mstInverterMng._id,");
                builder.Append("     mstInverterMng.inverter_id,");
                builder.Append("     mstInverterMng.inverter_name,");
                builder.Append("     mstLang.language,");
                builder.Append("     mstInverterMng.product_model,");
                builder.Append("     mstInverterMng.manual_url,");
                builder.Append("     mstInverterMng.userregion,");
                builder.Append("     mstInverterMng.software_version_ptn");
                builder.Append(" FROM");
                builder.Append("     master_inverter_manager mstInverterMng");
                builder.Append("     inner join");
                builder.Append("         master_language mstLang");
                // Inner join: an inverter whose inverter_supplementary_id has no master_language
                // row is left out of the list entirely.
                builder.Append("     on  mstLang._id = mstInverterMng.inverter_supplementary_id");

                var inverterList = db.Query<VDbProcuctList>(builder.ToString());

                // The parameterless overload always reports the alarm document type, whatever the
                // statuses below describe.
                data.DocType = DbConstantInfo.DocumentType.DocumentTypeAlarm;

                foreach (var product in inverterList)
                {
                    var item = new InverterItem();
                    // int.Parse throws on a non-numeric _id. The catch below then ends processing,
                    // so later rows are skipped and the status loop never runs, leaving every item
                    // without an icon.
                    item.SrgKey = int.Parse(product._id);
                    item.InverterId = product.inverter_id;
                    item.Title = product.inverter_name;
                    item.Performance = product.language;
                    item.ProductModel = product.product_model;
                    item.Manual = product.manual_url;
                    item.UserRegion = product.userregion;
                    item.SoftwarVersion = product.software_version_ptn;
                    data.InverterList.Add(item);
                }

                // State icon image display
                foreach (var docItem in data.InverterList)
                {
                    // The status is requested with DocumentTypeNone rather than a particular
                    // document type, keyed only by the inverter's SRG key.
                    var status = DbApi.GetTroubleshootDownloadStatus(DbConstantInfo.DocumentType.DocumentTypeNone, docItem.SrgKey);
                    // Maps the six download states onto three update states. For example,
                    // ANOTHERLANGUAGE_DOWNLOADED (2) and UPDATE (3) both become
                    // UpdateStatusInfo.UPDATE (1) with ic_update.png, so a download in another
                    // language gets the update icon.
                    switch (status)
                    {
                        // Downloaded
                        case DbConstantInfo.DownloadStatusInfo.DOWNLOADED:
                            docItem.UpdateTroubleshoot = DbConstantInfo.UpdateStatusInfo.DOWNLOADED;
                            docItem.Image = "ic_downloaded.png";
                            break;

                        // Downloaded and version up
                        case DbConstantInfo.DownloadStatusInfo.ANOTHERLANGUAGE_DOWNLOADED:
                        case DbConstantInfo.DownloadStatusInfo.UPDATE:
                            // Version UP
                            docItem.UpdateTroubleshoot = DbConstantInfo.UpdateStatusInfo.UPDATE;
                            docItem.Image = "ic_update.png";
                            break;

                        // Not Downloaded
                        case DbConstantInfo.DownloadStatusInfo.NOT_NEVER_LOGIN:
                        case DbConstantInfo.DownloadStatusInfo.NOT_MODEL:
                        case DbConstantInfo.DownloadStatusInfo.NOT_DOWNLOADED:
                            docItem.UpdateTroubleshoot = DbConstantInfo.UpdateStatusInfo.NOT_DOWNLOAD;
                            docItem.Image = "ic_download.png";
                            break;

                        // Any status value outside the known constants is treated as not
                        // downloaded.
                        default:
                            docItem.UpdateTroubleshoot = DbConstantInfo.UpdateStatusInfo.NOT_DOWNLOAD;
                            docItem.Image = "ic_download.png";
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetProductList() Exception:" + e.Message);
            }

            return data;
        }

        /// <summary>
        /// Acquire of all device information list based on document classification
        /// </summary>
        /// <param name="docType">Document classification</param>
        /// <returns>Device information list</returns>
        public static InverterListData GetProductList(int docType)
        {
            // The document type is only stored on the result; the query below does not filter by
            // it.
            var data = new InverterListData { DocType = docType };
            try
            {
                var db = DbApi.OpenDatabase();
                // Acquire basic device information
                var builder = new StringBuilder();
                builder.Append(" SELECT");
                builder.Append("     mstInverterMng._id,");
                builder.Append("     mstInverterMng.inverter_name,");
                builder.Append("     mstLang.language,");
                builder.Append("     mstInverterMng.product_model,");
                builder.Append("     mstInverterMng.manual_url,");
                builder.Append("     mstInverterMng.userregion,");
                builder.Append("     mstInverterMng.software_version_ptn");
                builder.Append(" FROM");
                builder.Append("     master_inverter_manager mstInverterMng");
                builder.Append("     inner join");
                builder.Append("         master_language mstLang");
                // Same join as the other overload, but inverter_id is not selected and no download
                // status is fetched. InverterId, UpdateTroubleshoot and Image therefore stay as
                // InverterItem initializes them.
                builder.Append("     on  mstInverterMng.inverter_supplementary_id = mstLang._id");

                var inverterList = db.Query<VDbProcuctList>(builder.ToString());

                foreach (var product in inverterList)
                {
                    var item = new InverterItem();
                    item.SrgKey = int.Parse(product._id);
                    item.Title = product.inverter_name;
                    item.Performance = product.language;
                    item.ProductModel = product.product_model;
                    item.Manual = product.manual_url;
                    item.UserRegion = product.userregion;
                    item.SoftwarVersion = product.software_version_ptn;
                    data.InverterList.Add(item);
                }
            }
            catch (Exception e)
            {
                // Rows mapped before a failure stay in the returned list.
                LogUtil.e(LogTag, "GetProductList() Exception:" + e.Message);
            }

            return data;
        }
    }
}
