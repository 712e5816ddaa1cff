/*
 * Loads parsed alarm XML into the local database. XmlParserData2DbRegister checks the
 * reference-document state and the shape of the XML. Depending on that state, it inserts the data
 * fresh, or first clears the inverter's existing alarm rows through DeleteTroubleshootingInfo and
 * then inserts. In both cases it then records the edition in the version manager. DbBodyModel2Db
 * walks categories, alarms, solutions and causes, stores each text as a multi-language row, and
 * links alarm info, list, sub-list and detail rows. Keys of rows just inserted travel through
 * static fields on the base class, so each insert must run before the one that reads its key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Component.Xml.Data;
using DriveWizard.Utils;
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Database
{
    public class DbCloud2LocalAlarm: BaseDbCloud2LocalDocument
    {
        /// <summary>
        /// Row values for one master_alarm_info_manager insert. DbBodyModel2Db reuses a single
        /// instance and overwrites the name, note, type, code and number fields for each alarm
        /// before inserting.
        /// </summary>
        internal class MasterAlarmInfoManager
        {
            internal int master_inverter_manager_id;
            internal String alarm_type;
            internal String alarm_code;
            internal int alarm_name_id;
            internal String alarm_no;
            internal int alarm_note_id;
        }
        /// <summary>
        /// Tag for log entries. Only DeleteAlarmTypeManager uses it; the other methods log under
        /// "TRACE".
        /// </summary>
        private static readonly string LogTag = typeof(DbCloud2LocalAlarm).Name;
        /**
	 * 故障情報LocalDB登録処理
	 * 
	 * @param IPC080JaXml対象値
	 * @return 処理結果
	 */
        public override bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, AlarmXmlData data)
        {
            try
            {
                this.GetMasterLocaleManagerInfo(data.header);
                // The value 1 passed here is the same one passed to every reference-document call
                // in this class.
                SetReferenceVersionManagerSrgKey(1);

                // All three states come from the header. A value of -1 from any of them means the
                // reference document table was busy, and the method returns false before writing
                // anything.
                int refDocState1 = db.GetDocumentReferenceState(data.header, 1);
                int refDocVerState1 = GetDocumentReferenceVersionState(data.header, 1);
                // The extra true argument asks for a second state of the same reference document,
                // which the branch logic below combines with the first.
                int refDocState2 = db.GetDocumentReferenceState(data.header, 1, true);

                // リファレンスドキュメント管理テーブルビジーエラー
                if (refDocState1 == -1 || refDocState2 == -1 || refDocVerState1 == -1)
                {
                    return false;
                }

                // XMLデータフォーマットエラー
                if (data.categories == null || data.categories.Count == 0)
                {
                    return false;
                }

                // Validation covers the whole input before any write, so a malformed entry
                // anywhere leaves the database untouched. A null alarms list throws inside the try
                // and also ends in false.
                foreach (AlarmXmlData.Category alarmCategory in data.categories)
                {
                    if (StringUtils.IsEmpty(alarmCategory.name) || StringUtils.IsEmpty(alarmCategory.type))
                    {
                        // XMLデータフォーマットエラー
                        return false;
                    }

                    foreach (AlarmXmlData.Category.Alarm alarm in alarmCategory.alarms)
                    {
                        if (StringUtils.IsEmpty(alarm.name))
                        {
                            // XMLデータフォーマットエラー
                            return false;
                        }
                    }
                }

                // A fresh insert happens only when the reference state, its second state and the
                // version state are all NEW.
                if (refDocState1 == (int)CloudDocumentState.NEW && refDocState2 == (int)CloudDocumentState.NEW
                        && refDocVerState1 == (int)CloudDocumentVersionState.NEW)
                {
                    // BODYモデル生成
                    if (!DbBodyModel2Db(db, data))
                    {
                        return false;
                    }
                    LogUtil.e("DEBUG", "[XML]Alarm XML new insert!");
                }
                else if ((refDocState1 == (int)CloudDocumentState.NEW && 0 < refDocState2 && refDocVerState1 == (int)CloudDocumentVersionState.NEW)
                        || 0 < refDocState1)
                {
                    // Reached when the first state is NEW, the second is positive and the version
                    // is NEW, or whenever the first state is positive (for example refDocState1 =
                    // 3). Existing rows for this inverter are deleted, then the data is inserted
                    // again. Any other combination skips both branches but still updates the
                    // version manager below.
                    if (!DeleteTroubleshootingInfo())
                    {
                        return false;
                    }
                    if (!DbBodyModel2Db(db, data))
                    {
                        return false;
                    }
                    LogUtil.e("DEBUG", "[XML]Alarm XML version update!");
                }

                // リファンレンスドキュメントバージョン管理テーブル登録
                this.UpdateReferenceDocumentVersionManager(BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, 1, data.header.edition);
            }
            catch (Exception ex)
            {
                // Any exception, including save errors thrown by the insert helpers that are not
                // caught lower down, is logged and turned into false.
                LogUtil.e("TRACE", ex.ToString());
                return false;
            }

            return true;
        }

        /*
	 * 故障情報削除
	 */
        public bool DeleteTroubleshootingInfo()
        {
            // 故障情報管理
            if (!this.DeleteMasterAlarmInfoManager()) return false;

            // 故障種類分類管理
            if (!this.DeleteAlarmTypeManager()) return false;

            // Each delete runs only if the previous one succeeded. The first failure returns
            // false, and deletions already done stay done.
            if (!this.DeleteReferenceDocumentDetail(1)) return false;

            if (!this.DeleteReferenceDocumentSubList(1)) return false;

            if (!this.DeleteReferenceDocumentList(1)) return false;

            if (!this.DeleteReferenceDocumentImage()) return false;

            return true;
        }

        /**
	 * BODYモデルをDB登録する。
	 * 
	 * @param IPC080JaXml対象値
	 * @return 処理結果
	 */
        private bool DbBodyModel2Db(BaseDbCloud2LocalDocument db, AlarmXmlData data)
        {
            try
            {
                // リファレンスドキュメント管理テーブル登録更新
                this.UpdateReferenceDocumentManager(BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey, 1,
                        BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey, data.header.docregion);

                MasterAlarmInfoManager model = new MasterAlarmInfoManager();

                foreach (AlarmXmlData.Category alarmCategory in data.categories)
                {
                    // 多言語管理テーブル登録更新(故障種類)
                    int alarmTypeKey = db.GetMasterLanguageManagerSrgKey();
                    // The category name is stored under a fresh language key, which
                    // InsertAlarmTypeManager then links to the category type.
                    this.InsertMasterLanguageInfo(alarmTypeKey,
                        BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey,
                        BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey,
                        alarmCategory.name);

                    // 故障種類分類管理
                    this.InsertAlarmTypeManager(alarmCategory.type, alarmTypeKey);

                    foreach (AlarmXmlData.Category.Alarm alarm in alarmCategory.alarms)
                    {
                        // 多言語管理テーブル登録更新(エラー名)
                        int alarmNameKey = db.GetMasterLanguageManagerSrgKey();
                        // Each alarm gets two language keys, one for its name and one for its
                        // note. The name key also becomes list_name_id in the reference list row.
                        this.InsertMasterLanguageInfo(alarmNameKey,
                        BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey,
                        BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey,
                        alarm.name);

                        model.alarm_name_id = alarmNameKey;

                        // 多言語管理テーブル登録更新(補足説明)
                        int alarmNoteKey = db.GetMasterLanguageManagerSrgKey();
                        this.InsertMasterLanguageInfo(alarmNoteKey,
                        BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey,
                        BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey,
                        alarm.note);

                        model.alarm_note_id = alarmNoteKey;
                        model.alarm_type = alarmCategory.type;
                        // alarm_code takes the XML msgph value, and alarm_no takes the XML code
                        // value.
                        model.alarm_code = alarm.msgph;
                        model.alarm_no = alarm.code;

                        // Order matters. InsertAlarmInfoManager stores the new alarm key that
                        // InsertReferenceDocumentListManager reads, and that method in turn stores
                        // the list key used by every sub-list row below.
                        this.InsertAlarmInfoManager(model);
                        this.InsertReferenceDocumentListManager(model);

                        foreach (AlarmXmlData.Category.Alarm.TroubleSolution solution in alarm.troubleSolutions)
                        {
                            foreach (string cause in solution.causes)
                            {
                                // 多言語管理テーブル登録更新(原因)
                                int sub_list_name_id = this.GetMasterLanguageManagerSrgKey();
                                this.InsertMasterLanguageInfo(sub_list_name_id,
                                BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey,
                                BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey,
                                cause);

                                // Stores the sub-list key that
                                // InsertReferenceDocumentDetailManager reads, so each cause gets
                                // its own detail row holding the combined remedy text.
                                this.InsertReferenceDocumentSubListManager(sub_list_name_id);


                                // The remedies of the solution are joined into one string, which
                                // is rebuilt and stored again for every cause. With remedies A and
                                // B, edition jpn gives A<br>B<br> and any other edition gives
                                // ・A<br>・B<br>. A single remedy A gives just A, and no remedies
                                // give an empty string.
                                StringBuilder sbRemedies = new StringBuilder();
                                for (int i = 0; i < solution.remedies.Count; i++)
                                {
                                    if (1 == solution.remedies.Count)
                                    {
                                        sbRemedies.Append(solution.remedies[i]);
                                    }
                                    else if ("jpn".Equals(data.header.edition))
                                    {
                                        sbRemedies.Append(solution.remedies[i]).Append("<br>");
                                    }
                                    else
                                    {
                                        sbRemedies.Append("・").Append(solution.remedies[i]).Append("<br>");
                                    }
                                }

                                // 多言語管理テーブル登録更新(対処)
                                int deal_id = this.GetMasterLanguageManagerSrgKey();
                                this.InsertMasterLanguageInfo(deal_id,
                                        BaseDbCloud2LocalDocument.mMasterLocaleManagerSrgKey,
                                        BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey,
                                        sbRemedies.ToString());

                                // The remedy key goes in as the first argument, which the method
                                // writes to confirmation_id; deal_id is written as 0.
                                this.InsertReferenceDocumentDetailManager(deal_id, 0);
                            }
                        }
                    }
                }
                // Image rows are written once, after all categories, and link to the version key
                // rather than to any alarm.
                this.InsertReferenceDocumentImageManager(data);
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE", e.ToString());
                // Save errors thrown by the helpers end here, and rows inserted before the failure
                // remain.
                return false;
            }
            return true;
        }

        /**
	 * 
	 * リファレンスドキュメント - リスト管理 挿入
	 * 
	 * @param model
	 */
        private void InsertReferenceDocumentListManager(MasterAlarmInfoManager model)
        {
            // Links the alarm just inserted to the current reference version. Here a failed insert
            // throws inside the try, so it is only logged and DbBodyModel2Db carries on, leaving
            // mReferenceDocumentListManagerSrgKey at its previous value.
            Dictionary<String, String> initialValues = new Dictionary<string, string>();
            try
            {
                initialValues.Add("reference_document_version_manager_id", GetReferenceVersionManagerSrgKey(1).ToString());
                initialValues.Add("master_alarm_info_manager_id", BaseDbCloud2LocalDocument.mMasterAlarmInfoManagerSrgKey.ToString());
                initialValues.Add("list_name_id", model.alarm_name_id.ToString());

                if (mDb.Insert("reference_document_list_manager", null, initialValues) == -1)
                {
                    throw new ArgumentException("save error");
                }

                StringBuilder sql = new StringBuilder();
                sql.Append("select max(_id) from reference_document_list_manager");
                // The highest _id in the table is taken as the key of the row just inserted, so
                // this read must follow the insert with no other insert into the table in between.
                BaseDbCloud2LocalDocument.mReferenceDocumentListManagerSrgKey = mDb.ExecuteScalar<int>(sql.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:InsertReferenceDocumentListManager", e.ToString());
                LogUtil.e("TRACE", e.ToString());
            }
        }

        /**
         * リファレンスドキュメント - サブリスト管理 挿入
         * 
         * @param sub_list_name_id
         */
        private void InsertReferenceDocumentSubListManager(int sub_list_name_id)
        {
            // A failed insert throws to the caller; only the key lookup that follows is guarded.
            Dictionary<String, String> initialValues = new Dictionary<string, string>();
            initialValues.Add("reference_document_list_manager_id",
                    BaseDbCloud2LocalDocument.mReferenceDocumentListManagerSrgKey.ToString());
            initialValues.Add("sub_list_name_id", sub_list_name_id.ToString());

            if (mDb.Insert("reference_document_sub_list_manager", null, initialValues) == -1)
            {
                throw new ArgumentException("save error");
            }

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("select max(_id) from reference_document_sub_list_manager");
                BaseDbCloud2LocalDocument.mReferenceDocumentSubListManagerSrgKey = mDb.ExecuteScalar<int>(sql.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE", e.ToString());
            }
        }

        // 故障情報
        private void InsertAlarmInfoManager(MasterAlarmInfoManager model)
        {
            // The inverter id comes from the shared static key, and description_id is written as
            // an empty string.
            Dictionary<String, String> initialValues = new Dictionary<string, string>();
            initialValues.Add("master_inverter_manager_id", BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey.ToString());
            initialValues.Add("alarm_type", model.alarm_type.ToString());
            initialValues.Add("alarm_code", model.alarm_code);
            initialValues.Add("alarm_name_id", model.alarm_name_id.ToString());
            initialValues.Add("alarm_no", model.alarm_no);
            initialValues.Add("alarm_note_id", model.alarm_note_id.ToString());
            initialValues.Add("description_id", string.Empty);

            if (mDb.Insert("master_alarm_info_manager", null, initialValues) == -1)
            {
                throw new ArgumentException("save error");
            }

            try
            {
                StringBuilder sql = new StringBuilder();
                sql.Append("select max(_id) from master_alarm_info_manager");
                // A failed lookup is only logged, which leaves the previous alarm key for the list
                // row that follows.
                BaseDbCloud2LocalDocument.mMasterAlarmInfoManagerSrgKey = mDb.ExecuteScalar<int>(sql.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE", e.ToString());
            }
        }

        private void InsertAlarmTypeManager(string alarm_type, int masterLanguageManagerSrgKey)
        {
            Dictionary<String, String> initialValues = new Dictionary<string, string>();
            // Writes one row per category, linking its type text to the language key that holds
            // the category name.
            initialValues.Add("type", alarm_type.ToString());
            initialValues.Add("master_inverter_manager_id", BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey.ToString());
            initialValues.Add("master_language_manager_id", masterLanguageManagerSrgKey.ToString());

            if (mDb.Insert("alarm_type_manager", null, initialValues) == -1)
            {
                throw new ArgumentException("save error");
            }
        }

        /**
         * リファレンスドキュメント - 詳細 挿入
         * 
         * @param confirmation_id
         * @param deal_id
         */
        private void InsertReferenceDocumentDetailManager(int confirmation_id, int deal_id)
        {
            // Ties the detail to the most recently inserted sub-list through the shared static
            // key.
            Dictionary<String, String> initialValues = new Dictionary<string, string>();
            initialValues.Add("reference_document_sub_list_manager_id",
                    BaseDbCloud2LocalDocument.mReferenceDocumentSubListManagerSrgKey.ToString());
            initialValues.Add("confirmation_id", confirmation_id.ToString());
            initialValues.Add("deal_id", deal_id.ToString());
            if (mDb.Insert("reference_document_detail_manager", null, initialValues) == -1)
            {
                throw new ArgumentException("save error");
            }
        }

        private bool DeleteMasterAlarmInfoManager()
        {
            try
            {
                // Removes every alarm info row of the current inverter. A result of -1 from
                // ExecSQL, or any exception, yields false.
                StringBuilder sql = new StringBuilder();
                sql.Append(" delete");
                sql.Append(" from");
                sql.Append("     master_alarm_info_manager");
                sql.Append(" where");
                sql.Append("     master_inverter_manager_id = ?");
                if (mDb.ExecSQL(sql.ToString(), BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE", e.ToString());
                return false;
            }

            return true;
        }

        private bool DeleteAlarmTypeManager()
        {
            try
            {
                // Removes the category type rows of the current inverter. On an exception it logs
                // only the message, under LogTag.
                StringBuilder sql = new StringBuilder();
                sql.Append(" delete");
                sql.Append(" from");
                sql.Append("     alarm_type_manager");
                sql.Append(" where");
                sql.Append("     master_inverter_manager_id = ?");
                if (mDb.ExecSQL(sql.ToString(), BaseDbCloud2LocalDocument.mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteAlarmTypeManager() Exception:" + e.Message);
                return false;
            }
            return true;
        }

        private void InsertReferenceDocumentImageManager(AlarmXmlData data)
        {
            // An empty file list writes nothing. A failed insert throws, which stops the remaining
            // files and ends DbBodyModel2Db with false.
            for (int i = 0; i < data.imageList.fileList.Count; i++)
            {
                Dictionary<String, String> initialValues = new Dictionary<String, String>();
                initialValues.Add("file_name", data.imageList.fileList[i]);
                initialValues.Add("reference_document_version_manager_id", BaseDbCloud2LocalDocument.mReferenceDocumentVersionManagerSrgKey.ToString());

                if (mDb.Insert("reference_document_image_manager", null, initialValues) == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
        }
    }
}
