/*
 * Looks up alarm texts and details for an inverter in the SQLite master tables. Each method opens
 * the database through DbApi, builds its SQL in a StringBuilder and reads localized strings by
 * joining master_language on their ids. Alarm type and code are bound to ? parameters, while the
 * inverter manager id is appended to the SQL text. GetAlarmTextMap and GetAlarmInfoMap take that
 * id from the current InverterInformation srg key; the other two methods take it as an argument.
 * If a query throws, the exception is logged and the method returns its initial value: an empty
 * string, map or model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Drivewizard.Application;
using DriveWizard.Component.Database.Data;
using DriveWizard.Utils;

namespace DriveWizard.Component.Database
{
    internal class DbAlarmInfo
    {
        private static readonly string logTag = typeof(DbAlarmInfo).Name;

        /// <summary>
        /// Returns the language text of the one alarm row that matches type, code and inverter
        /// manager id, read with ExecuteScalar. If the query throws, the initial empty string is
        /// returned.
        /// </summary>
        public static string GetAlarmText(string alarmType, string code, int inverterManagerId)
        {
            string alarmText = "";
            // Opened outside the try, so a failure to open the database goes to the caller instead
            // of being logged.
            SQLiteDB db = DbApi.OpenDatabase();
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" select");
                sbSql.Append("     mst_lang.language");
                sbSql.Append(" from");
                sbSql.Append("     master_alarm_info_manager mst_alarm_info_manager");
                sbSql.Append("     inner join");
                sbSql.Append("         master_language mst_lang");
                sbSql.Append("     on  mst_alarm_info_manager.alarm_name_id = mst_lang._id");
                sbSql.Append(" where");
                sbSql.Append("     mst_alarm_info_manager.alarm_type = ?");
                sbSql.Append("     and mst_alarm_info_manager.alarm_code = ?");
                // The int id is concatenated into the SQL, while alarmType and code fill the two ?
                // placeholders in the order they are passed.
                sbSql.Append("     and mst_alarm_info_manager.master_inverter_manager_id = " + inverterManagerId);
                alarmText = db.ExecuteScalar<string>(sbSql.ToString(), alarmType, code);
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "GetAlarmText() Exception" + e);
            }

            return alarmText;
        }

        /// <summary>
        /// Builds a map of alarm type to (alarm code to text) for the current inverter. For
        /// example, rows (A,01,x), (A,02,y), (B,01,z) give {A:{01:x, 02:y}, B:{01:z}}.
        /// </summary>
        public static Dictionary<string, Dictionary<string, string>> GetAlarmTextMap()
        {
            SQLiteDB db = DbApi.OpenDatabase();
            // Read outside the try, so an exception from InverterInformation reaches the caller.
            int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();

            Dictionary<string, Dictionary<string, string>> alarmTextMap = new Dictionary<string, Dictionary<string, string>>();

            // Inner map for the alarm type being collected; a new one is started each time the
            // type changes.
            Dictionary<string, string> alarmCodeMap = new Dictionary<string, string>();
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" select");
                sbSql.Append("     mst_alarm_info_manager.alarm_type,");
                sbSql.Append("     mst_alarm_info_manager.alarm_code,");
                sbSql.Append("     mst_lang.language alarm_text");
                sbSql.Append(" from");
                sbSql.Append("     master_alarm_info_manager mst_alarm_info_manager");
                sbSql.Append("     inner join");
                sbSql.Append("         master_language mst_lang");
                sbSql.Append("     on  mst_alarm_info_manager.alarm_name_id = mst_lang._id");
                sbSql.Append(" where");
                sbSql.Append("    mst_alarm_info_manager.master_inverter_manager_id = " + srgKey);
                // The one-pass grouping below needs rows of the same type to be adjacent. A second
                // run of an already seen type would replace that type's earlier inner map.
                sbSql.Append(" order by");
                sbSql.Append("    mst_alarm_info_manager.alarm_type");

                List<VDbAlarmInfo> vAlarmInfoList = db.Query<VDbAlarmInfo>(sbSql.ToString());

                // Empty before the first row, so the first row never stores a group.
                string preAlarmType = string.Empty;
                foreach (VDbAlarmInfo vdb in vAlarmInfoList)
                {
                    // When the type changes, the finished inner map is stored under the previous
                    // type and a new map is started.
                    if (!string.IsNullOrWhiteSpace(preAlarmType) && !vdb.alarm_type.Equals(preAlarmType))
                    {
                        alarmTextMap[preAlarmType] = alarmCodeMap;
                        alarmCodeMap = new Dictionary<string, string>();
                    }
                    // If a code appears twice within one type, the text of the last row is kept.
                    alarmCodeMap[vdb.alarm_code] = vdb.alarm_text;
                    preAlarmType = vdb.alarm_type;
                }
                // Stores the last group, which the loop itself never stores. With no rows, an
                // empty inner map is stored under the empty-string key.
                alarmTextMap[preAlarmType] = alarmCodeMap;
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "GetAlarmTextMap() Exception" + e);
            }

            return alarmTextMap;
        }

        /// <summary>
        /// Adds one item per row of the detail join for the given inverter manager id, alarm type
        /// and code. Rows are ordered by reference document list, sub-list and detail id, so the
        /// items follow that structure. If the query throws, the model is returned with an empty
        /// list.
        /// </summary>
        public static DbAlarmDetailModel GetTargetAlarmInfo(int inverterManagerId, string alarmType, string alarmCode)
        {
            SQLiteDB db = DbApi.OpenDatabase();
            DbAlarmDetailModel vdb = new DbAlarmDetailModel();
            try
            {
                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" select");
                // distinct merges rows that are equal in every selected column, so repeated cause
                // and confirmation pairs appear once.
                sbSql.Append("     distinct mstAlarmInfoMng.alarm_code,");
                sbSql.Append("     mstLangAlarm.language alarm,");
                sbSql.Append("     mstLangAlarmCause.language cause,");
                sbSql.Append("     mstLangConfirmation.language confirmation,");
                sbSql.Append("     coalesce(alarmMstLang.language,'') alarmInfo,");
                sbSql.Append("     alarmNoteMstLang.language note");
                sbSql.Append(" from");
                sbSql.Append("     master_alarm_info_manager mstAlarmInfoMng");
                // Because these are inner joins, an alarm with no reference list, sub-list or
                // detail row, or with any of the three texts missing, returns no rows at all.
                sbSql.Append("     inner join");
                sbSql.Append("         reference_document_list_manager refDocDocListMng");
                sbSql.Append("     on  mstAlarmInfoMng._id = refDocDocListMng.master_alarm_info_manager_id");
                sbSql.Append("     inner join");
                sbSql.Append("         master_language mstLangAlarm");
                sbSql.Append("     on  mstAlarmInfoMng.alarm_name_id = mstLangAlarm._id");
                sbSql.Append("     inner join");
                sbSql.Append("         reference_document_sub_list_manager refDocSubListMng");
                sbSql.Append("     on  refDocSubListMng.reference_document_list_manager_id = refDocDocListMng._id");
                sbSql.Append("     inner join");
                sbSql.Append("         master_language mstLangAlarmCause");
                sbSql.Append("     on  refDocSubListMng.sub_list_name_id = mstLangAlarmCause._id");
                sbSql.Append("     inner join");
                sbSql.Append("         reference_document_detail_manager refDocDetailMng");
                sbSql.Append("     on  refDocSubListMng._id = refDocDetailMng.reference_document_sub_list_manager_id");
                sbSql.Append("     inner join");
                sbSql.Append("         master_language mstLangConfirmation");
                sbSql.Append("     on  refDocDetailMng.confirmation_id = mstLangConfirmation._id");
                // The description and note are outer joins and may be absent; the description is
                // coalesced to an empty string, while the note can come back null.
                sbSql.Append("     left outer join");
                sbSql.Append("         master_language alarmMstLang");
                sbSql.Append("     on  mstAlarmInfoMng.description_id = alarmMstLang._id  ");
                sbSql.Append("     left outer join");
                sbSql.Append("         master_language alarmNoteMstLang");
                sbSql.Append("     on  mstAlarmInfoMng.alarm_note_id = alarmNoteMstLang._id  ");

                sbSql.Append(" where");
                sbSql.Append("     mstAlarmInfoMng.master_inverter_manager_id = " + inverterManagerId);
                sbSql.Append("         and mstAlarmInfoMng.alarm_type = ?");
                sbSql.Append("         and mstAlarmInfoMng.alarm_code = ?");
                sbSql.Append(" order by");
                sbSql.Append("     refDocDocListMng._id,");
                sbSql.Append("     refDocSubListMng._id,");
                sbSql.Append("     refDocDetailMng._id");

                // The two values fill the type and code placeholders in this order.
                List<VDbAlarmDetail> vAlarmInfoList = db.Query<VDbAlarmDetail>(sbSql.ToString(), alarmType, alarmCode);
                foreach (var vd in vAlarmInfoList)
                {
                    DbAlarmDetailModel.Item item = new DbAlarmDetailModel.Item();
                    item.alarmCode = vd.alarm_code;
                    item.alarmName = vd.alarm;
                    item.alarmCause = vd.cause;
                    item.countermeasure = vd.confirmation;
                    item.alarmInfo = vd.alarmInfo;
                    item.alarmNote = vd.note;
                    vdb.alarmDetailList.Add(item);
                }
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "GetTargetAlarmInfo() Exception" + e);
            }

            return vdb;
        }

        /// <summary>
        /// Maps each alarm number, parsed as hexadecimal, to its alarm code for one alarm type of
        /// the current inverter. For example, alarm_no "1A" becomes key 26, and "FFFFFFFF" becomes
        /// -1.
        /// </summary>
        public static Dictionary<int, string> GetAlarmInfoMap(string type)
        {
            Dictionary<int, string> map = new Dictionary<int, string>();
            try
            {
                // Read inside the try here, so a failure is logged and an empty map is returned.
                int srgKey = InverterInformation.GetInstance().GetInverterInfo().GetSrgKey();

                SQLiteDB db = DbApi.OpenDatabase();

                StringBuilder sbSql = new StringBuilder();
                sbSql.Append(" select");
                sbSql.Append("     alarm_no,");
                sbSql.Append("     alarm_code");
                sbSql.Append(" from");
                sbSql.Append("     master_alarm_info_manager");
                sbSql.Append(" where");
                sbSql.Append("     master_inverter_manager_id = " + srgKey);
                sbSql.Append("     and alarm_type = ?");
                // Rows come in _id order, so if two numbers parse to the same key, the later row's
                // code wins.
                sbSql.Append(" order by _id asc");

                List<VDbAlarmInfo> vAlarmInfoList = db.Query<VDbAlarmInfo>(sbSql.ToString(), type);


                for (int i = 0; i < vAlarmInfoList.Count; i++)
                {
                    VDbAlarmInfo alarm = vAlarmInfoList[i];
                    try
                    {
                        // Rows with a blank number or code are skipped.
                        if (!string.IsNullOrWhiteSpace(alarm.alarm_no) && !string.IsNullOrWhiteSpace(alarm.alarm_code))
                        {
                            // HexNumber takes hex digits with optional surrounding whitespace but
                            // no 0x prefix. A value that cannot be parsed throws FormatException,
                            // and the empty catch below drops only that row. A value too large for
                            // an int throws OverflowException, which the outer handler catches;
                            // that ends the loop and returns the entries added so far.
                            int alarmNo = int.Parse(alarm.alarm_no, System.Globalization.NumberStyles.HexNumber);
                            map[alarmNo] = alarm.alarm_code;
                        }
                    }
                    catch (FormatException)
                    {
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "GetAlarmInfoMap() Exception" + e);
            }
            return map;
        }
    }
}
