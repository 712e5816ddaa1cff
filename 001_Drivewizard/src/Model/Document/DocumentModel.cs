/*
 * Gives the reference-document screens one model for reaching two back ends. Troubleshooting and
 * product-information downloads go through the web control interface. Categories, lists, parameter
 * details, browsing history and keyword search go through the local database helper classes. Each
 * download creates a new WebControlInterface, but cancelling is a static call with no instance, so
 * it is not tied to the object that started the download. Every database method passes its
 * arguments straight through and returns the helper's result unchanged, and the model keeps no
 * state between calls.
 */
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.IO.WebControl;
using DriveWizard.Model.Basic;
using DriveWizard.Utils;
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.Component.Database;
using System.Threading.Tasks;

namespace DriveWizard.Model.Document
{
    public class DocumentModel : ModelBase
    {
        /// <summary>
        /// トラブルシュート情報をダウンロードする
        /// </summary>
        public async Task<int> DownloadTroubleshootInfoAsync(int srgKey)
        {
            // Any notification on screen is dismissed before the troubleshooting download starts;
            // the product-information download does not do this.
            NotificationUtil.Dismiss();
            WebControlInterface wci = new WebControlInterface();

            // The int comes back unchanged from the web interface, which decides what its values
            // mean.
            return await wci.GetTroubleshootAsync(srgKey);
        }

        /// <summary>
        /// トラブルシュート情報のダウンロードをキャンセルする
        /// </summary>
        public void CancelDownloadTroubleshoot()
        {
            // Static call that does not use the interface created in
            // DownloadTroubleshootInfoAsync; CancelDownloadProductInfo makes the same call.
            WebControlInterface.Cancel();
        }

        /// <summary>
        /// 製品情報をダウンロードする
        /// </summary>
        public async Task<ProductInfoResult> DownloadProductInfoAsync(string serialNo)
        {
            WebControlInterface wci = new WebControlInterface();

            // The awaited ProductInfoResult is returned as is, and no notification is dismissed
            // first.
            return await wci.GetProductInfo(serialNo);
        }

        /// <summary>
        /// 製品情報のダウンロードをキャンセルする
        /// </summary>
        public void CancelDownloadProductInfo()
        {
            // Same static Cancel as CancelDownloadTroubleshoot, so the two cancel methods are
            // interchangeable.
            WebControlInterface.Cancel();
        }

        public ReferenceDocumentCategoryData GetDocumentAlarmCategoryList(InverterItem inverterItem)
        {
            // Alarm categories and parameter/monitor categories come back in the same
            // ReferenceDocumentCategoryData shape.
            return DbPagerCategory.GetDocumentAlarmCategoryList(inverterItem);
        }

        public ReferenceDocumentCategoryData GetDocumentParameterMonitorCategoryList(InverterItem inverterItem)
        {
            return DbPagerCategory.GetDocumentParameterMonitorCategoryList(inverterItem);
        }

        public ReferenceDocumentData GetDocumentParameterMonitorCategorySubList(int masterInverterManagerSrgKey,
            string category)
        {
            // The category is passed as a string, unlike the int list keys taken by the other
            // sub-list queries.
            return DbReferenceDocument.GetReferenceDocumentParameterMonitorSubList(masterInverterManagerSrgKey, category);
        }

        public ReferenceDocumentData GetReferenceDocumentAlarmList(InverterItem inverterItem, string alarmType)
        {
            return DbReferenceDocument.GetReferenceDocumentAlarmList(inverterItem, alarmType);
        }

        public ReferenceDocumentData GetReferenceDocumentParameterMonitorList(int documentType,
            int masterInverterManagerSrgKey, int referenceDocumentListSrgKey)
        {
            // This forwards to the same GetReferenceDocumentSubList query as
            // GetReferenceDocumentSubList below, with the same three arguments, so both methods
            // return the same data.
            return DbReferenceDocument.GetReferenceDocumentSubList(documentType, masterInverterManagerSrgKey, referenceDocumentListSrgKey);
        }

        public ReferenceDocumentData GetReferenceDocumentStateList(int masterInverterManagerSrgKey)
        {
            return DbReferenceDocument.GetReferenceDocumentStateList(masterInverterManagerSrgKey);
        }

        public ReferenceDocumentData GetReferenceDocumentSubList(int documentType, int masterInverterManagerSrgKey,
            int referenceDocumentListSrgKey)
        {
            return DbReferenceDocument.GetReferenceDocumentSubList(documentType, masterInverterManagerSrgKey, referenceDocumentListSrgKey);
        }

        public ReferenceDocumentData GetReferenceDocumentSelectInfo(int referenceDocumentListSubSrgKey)
        {
            // Looks up a single selected entry by its sub-list key alone, without the inverter key
            // the list queries need.
            return DbReferenceDocument.GetReferenceDocumentSelectInfo(referenceDocumentListSubSrgKey);
        }

        public ParameterDetailData GetParameterSettingDetailList(int masterInverterManagerSrgKey, string parameterNo)
        {
            return DbPagerParameterSetting.GetParameterSettingDetailList(masterInverterManagerSrgKey, parameterNo);
        }

        public ParameterDetailData GetMonitorParameterDetailInfo(int masterInverterManagerSrgKey, string parameterNo)
        {
            // Monitor details are read through the monitor-parameter helper but returned in the
            // same ParameterDetailData shape used for setting parameters.
            return DbPagerMonitorParameter.GetMonitorSettingDetailList(masterInverterManagerSrgKey, parameterNo);
        }

        public void AddReferenceDocumentHistory(int masterInverterManagerSrgKey, int referenceDocumentVersionSrgKey,
            int referenceDocumentListSrgKey, int referenceDocumentSubListSrgKey)
        {
            // The record is stamped with a string from DateUtils.GetFormatDate in the yyyy-MM-dd
            // HH:mm:ss pattern, and the list and sub-list keys are stored under the
            // SelectReferenceDocument... field names.
            DbReferenceDocumentHistory.AddReferenceDocumentHistory(new ReferenceDocumentHistoryData
            {
                OperationHistoryTime = DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss"),
                MasterInverterManagerSrgKey = masterInverterManagerSrgKey,
                SelectReferenceDocumentVersionSrgKey = referenceDocumentVersionSrgKey,
                SelectReferenceDocumentListItemSrgKey = referenceDocumentListSrgKey,
                SelectReferenceDocumentSubListItemSrgKey = referenceDocumentSubListSrgKey
            });
        }

        public ReferenceDocumentHistoryData GetReferenceDocumentHistory(int masterInverterManagerSrgKey)
        {
            // Returns one ReferenceDocumentHistoryData object for the given inverter key, whatever
            // the helper builds.
            return DbReferenceDocumentHistory.GetAllReferenceDocumentHistory(masterInverterManagerSrgKey);
        }

        public ReferenceDocumentSearchResultData SearchReferenceDocument(int srgKey, string keyword)
        {
            // srgKey and keyword go to the search helper unchanged; hit counts and grouped lists
            // come back in the result object.
            return DbReferenceDocumentSearch.SearchReferenceDocument(srgKey, keyword);
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        /// <param name="disposing">管理対象と非管理対象の解放を判別するフラグ</param>
        protected override void Dispose(bool disposing)
        {
            // Only the base disposal runs, because the model holds no fields of its own to
            // release.
            base.Dispose(disposing);

        }
    }
}
