/*
 * Connects the parameter screens to backup storage and to the inverter. Local backups are read
 * from the database and mapped into BackupParameterItem, and cloud backups come from the web
 * interface. Backup, verify, restore, post-restore verify, revert and unit lookup are delegated to
 * the InverterModel given to the constructor. Backup, verify and restore first check whether fixed
 * ID 1431 has been read; if it has not, they read the EEPROM fixed-ID list and stop with a failure
 * event when that read returns Cancel. The parameterless constructor leaves the model null, so any
 * inverter operation then throws.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using DriveWizard.Component.Database;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.IO.WebControl.Rest.ResultData;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.IO.WebControl;
using DriveWizard.Model.Basic;
using Drivewizard.Application;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.Model.Parameter
{
    /// <summary>
    /// パラメータ管理Model
    /// </summary>
    public class ParameterModel : ModelBase
    {
        /// <summary>
        /// 基本アプリクラスのModel
        /// </summary>
        private InverterModel inverterModel;

        /// <summary>
        /// Leaves inverterModel null, so only the local and cloud list methods, backup registration
        /// and comment updates work on this instance.
        /// </summary>
        public ParameterModel()
        {

        }

        public ParameterModel(InverterModel model)
        {
            // GetSelectInverterUnitAsync and every Do...Async method call through this reference.
            inverterModel = model;
        }

        /// <summary>
        /// ローカルに保存されているバックアップ一覧を取得します
        /// </summary>
        public List<BackupParameterItem> GetLocalBackupParameter()
        {
            // Empty when the helper returns no backups; every stored backup adds exactly one item.
            List<BackupParameterItem> result = new List<BackupParameterItem>();

            List<DbBackupParameterInfoModel> list = DbBackupParameterInfo.GetBackupParameterListInfo();
            foreach (DbBackupParameterInfoModel value in list)
            {
                // Field names differ between the two types: modelNo becomes product_name,
                // inverterId becomes product_identify and selectInverterUnit becomes capacity.
                // language, user_id and nickname are not set here.
                BackupParameterItem tmp = new BackupParameterItem();
                tmp.appbackup_id = value.backUpKey;
                tmp.cloudbackup_id = value.cloudBackupKey;
                tmp.product_name = value.modelNo;
                tmp.product_identify = value.inverterId;
                tmp.serial_no = value.serialNo;
                tmp.software_version = value.softVersion;
                tmp.comment = value.userComment;
                tmp.product_type = value.productFormat;
                tmp.product_nickname = value.inverterName;
                tmp.control_mode = value.selectControlMode;
                tmp.capacity = value.selectInverterUnit;
                tmp.initialize_mode = value.selectInitializeMode;
                tmp.update_date = value.backupTime;
                tmp.backupData = value.backUpData;
                tmp.dwezBackupData = value.backUpDwezData;

                // attachedDocuments is stored as one colon-separated string; for example "a:b::c"
                // splits into four entries, including one empty entry.
                char separator = ':';
                // Null, empty or blank text leaves attached_documents null rather than an empty
                // array.
                if (!string.IsNullOrWhiteSpace(value.attachedDocuments))
                {
                    var array = value.attachedDocuments.Split(separator);
                    tmp.attached_documents = array;
                }

                result.Add(tmp);
            }
            return result;
        }

        /// <summary>
        /// クラウドに保存されているバックアップ一覧を取得します
        /// </summary>
        public async Task<BackupListRersult> GetCloudBackupParameter()
        {
            // A new interface is created per call, and the awaited BackupListRersult is returned
            // as is.
            WebControlInterface wci = new WebControlInterface();
            return await wci.GetBackupList();
        }

        /// <summary>
        /// バックアップする
        /// </summary>
        /// <param name="isMonitorBackUp">比較・比較等でパラメータだけのバックアップ動作時はtrue</param>
        /// <param name="isDwezBackup">定数記載のバックアップを行うかのフラグtrue時、0046903dのバックアップを行う</param>
        public async Task<ParameterManagerData> DoBackupAsync(bool isMonitorBackUp, bool isDwezBackup, bool isRestore = false)
        {
            // This object is returned only on the early failure path; otherwise it is replaced by
            // the one InverterModel builds.
            ParameterManagerData resData = new ParameterManagerData();
            
            // The EEPROM fixed-ID list is read only when the shared InverterInformation singleton
            // reports ID 1431 as not yet read.
            if (!Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().IsAlreadyReadFixedId(1431))
            {
                // Reads FixedIdInfoData.EepromFixedIdList with the argument 20; only a Cancel
                // result stops here, and any other result goes on to the backup.
                var result1 = await inverterModel.GetFixedIdListAsync(FixedIdInfoData.EepromFixedIdList, 20);
                if (result1 == Component.Memobus.Constants.Result.Cancel)
                {//監視モードではない(e2prom書込モードである）場合、処理中断
                    // The failure event depends on isRestore, so a backup taken as part of a
                    // restore reports a restore failure instead.
                    if (!isRestore)
                    {
                        resData.SetResult(DriveWizard.Component.IO.InverterControl.InverterEvent.Event.RECEIVED_BACK_UP_FAILED);
                    }
                    else
                    {
                        resData.SetResult(DriveWizard.Component.IO.InverterControl.InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                    }
                    return resData;
                }
            }

            // The result event and data are whatever the inverter model's backup produces.
            resData = await inverterModel.ParameterBackupAsync(isMonitorBackUp, isDwezBackup, isRestore);

            return resData;
        }

        /// <summary>
        /// バックアップ登録する
        /// (DBEditorで追加登録時にResultDataを作成して、このメソッドに渡す）
        /// </summary>
        /// <returns></returns>
        public bool RegisteringBackup(ParameterManagerData data, string comment)
        {           
            // The edit-list record must already be set on data, or the next line throws before
            // anything is stored.
            DbBackupParameterInfoModel backupModelEditList = data.GetBackupModelEditList();
            // Overwrites any earlier comment; because the record is shared by reference, the
            // passed data object sees the change too.
            backupModelEditList.userComment = comment;
            // 追加登録
            return DbBackupParameterInfo.InsertBackupParameterInfo(backupModelEditList);
        }

        public bool RegisteringBackupComment(string backupKey, string backupComment)
        {
            // Changes only the comment of an existing backup; the bool comes straight from the
            // database helper.
            return DbBackupParameterInfo.UpdateUserComment(backupKey, backupComment);
        }

        /// <summary>
        /// ベリファイする
        /// </summary>
        /// <param name="backupKey">比較対象となるバックアップキー</param>
        public async Task<ParameterManagerData> DoVerifyAsync(string backupKey)
        {
            ParameterManagerData resData = new ParameterManagerData();
            
            // Same fixed-ID guard as DoBackupAsync, but a cancel always reports a verify failure.
            if (!Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().IsAlreadyReadFixedId(1431))
            {
                var result1 = await inverterModel.GetFixedIdListAsync(FixedIdInfoData.EepromFixedIdList, 20);
                if (result1 == Component.Memobus.Constants.Result.Cancel)
                {//監視モードではない(e2prom書込モードである）場合、処理中断
                    resData.SetResult(DriveWizard.Component.IO.InverterControl.InverterEvent.Event.RECEIVED_VERIFY_FAILED);
                    return resData;
                }
            }

            // backupKey is passed through unchanged to pick the stored backup to compare against.
            resData = await inverterModel.ParameterVerifyAsync(backupKey);
            return resData;
        }


        /// <summary>
        /// インバータユニット情報取得する
        /// </summary>
        public async Task<SelectInverterUnitData> GetSelectInverterUnitAsync()
        {
            // The value returned is always the one from GetInverterUnitAsync, which replaces this
            // instance.
            SelectInverterUnitData resData = new SelectInverterUnitData();
            resData = await inverterModel.GetInverterUnitAsync();
            return resData;
        }

        /// <summary>
        /// 復元する
        /// </summary>
        /// <param name="backupKey">比較対象となるバックアップキー</param>
        public async Task<ParameterManagerData> DoRestoreAsync(string backupKey)
        {
            ParameterManagerData resData = new ParameterManagerData();
            
            // Same fixed-ID guard, reporting a restore failure on cancel.
            if (!Drivewizard.Application.InverterInformation.GetInstance().GetFixedId().IsAlreadyReadFixedId(1431))
            {
                var result1 = await inverterModel.GetFixedIdListAsync(FixedIdInfoData.EepromFixedIdList, 20);
                if (result1 == Component.Memobus.Constants.Result.Cancel)
                {//監視モードではない(e2prom書込モードである）場合、処理中断
                    resData.SetResult(DriveWizard.Component.IO.InverterControl.InverterEvent.Event.RECEIVED_RESTORE_BACK_UP_FAILED);
                    return resData;
                }
            }

            // backupKey picks the stored backup to write back; the inverter model builds the
            // result.
            resData = await inverterModel.ParameterRestoreAsync(backupKey);
            return resData;
        }

        /// <summary>
        /// 復元後のi/f値ベリファイ
        /// </summary>
        public async Task<ParameterManagerData> DoVerifyRestoreAsync(ParameterManagerData data)
        {
            ParameterManagerData resData = new ParameterManagerData();
            // No fixed-ID guard here; the data from an earlier run is handed to the inverter model
            // as input.
            resData = await inverterModel.AfterRestoreParameterVerifyAsync(data);
            return resData;
        }

        public async Task<ParameterManagerData> DoRevertRestoreAsync(ParameterManagerData data)
        {
            ParameterManagerData resData = new ParameterManagerData();
            // Like DoVerifyRestoreAsync, this skips the fixed-ID guard and passes the earlier
            // run's data to RevertRestoreParameterAsync.
            resData = await inverterModel.RevertRestoreParameterAsync(data);
            return resData;
        }

        /// <summary>
        /// 解放処理
        /// </summary>
        /// <param name="disposing">管理対象と非管理対象の解放を判別するフラグ</param>
        protected override void Dispose(bool disposing)
        {
            // Only the reference is dropped; the shared InverterModel is not disposed here, so
            // other holders keep using it, and any later inverter call on this object throws on
            // null.
            this.inverterModel = null;
        }
    }
}
