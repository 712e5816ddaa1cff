/*
 * Takes a parsed monitor XML document and writes its categories, sub-categories and monitor
 * entries into the local SQLite tables, all keyed to the current inverter key.
 * XmlParserData2DbRegister first resolves the locale and reference-version keys, then checks the
 * whole category/sub-category/monitor tree before it writes anything. From the registration states
 * it then picks a first insert, a delete-and-reinsert, or no change. DbBodyModel2Db walks the tree
 * and calls InsertParameterInfo for each monitor, which fills the language, monitor, bit, setting
 * and sub-list rows. The walk works through inherited surrogate-key fields (category,
 * sub-category, monitor info, locale, inverter), so the insert helpers must run in the order shown
 * because each reads keys the previous step left behind.
 */
using System;
using System.Collections.Generic;
using DriveWizard.Component.Database.Data;
using System.Text;
using DriveWizard.Utils;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Component.Xml.Data;
using static DriveWizard.Component.Xml.Data.MonitorXmlData.Category.SubCategory;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// Database_Document_Monitor
    /// log reading parameters
    /// </summary>
    public class DbCloud2LocalMonitor : BaseDbCloud2LocalDocument
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        public DbCloud2LocalMonitor()
        {
            // do nothing
        }

        /// <summary>
        /// Parser XML acquired by cloud and register in mobile DB
        /// </summary>
        /// <param name="db">DB</param>
        /// <param name="data">Parsed data</param>
        /// <returns>
        /// true-OK,false-NG
        /// </returns>
        public override bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, MonitorXmlData data)
        {
            // The steps below depend on each other: GetMasterLocaleManagerInfo and
            // SetReferenceVersionManagerSrgKey set the key fields that the state queries and every
            // later insert read. Any exception, including the "save error" thrown by the insert
            // helpers that DbBodyModel2Db does not catch itself, is logged and turns into false.
            try
            {
                // set master locale manager key
                GetMasterLocaleManagerInfo(data.header);
                // set reference version manager key
                SetReferenceVersionManagerSrgKey(4);
                // Acquisition state of registered cloud document
                int stateDb = db.GetDocumentReferenceState(data.header, 4, false);
                // Status of registered cloud reference document version
                int stateVersion = GetDocumentReferenceVersionState(data.header, 4);
                // Acquired state of relational cloud document of registered language
                int stateLanDb = db.GetDocumentReferenceState(data.header, 4, true);
                // Value of necessary reference document key
                if ((stateDb == -1) || (stateLanDb == -1) || (stateVersion == -1))
                {
                    // A state of -1 from any of the three lookups stops the work before any table
                    // is touched.
                    return false;
                }
                // collection data check
                if ((data.categories == null) || (data.categories.Count == 0))
                {
                    // Validation runs over the whole tree before any delete or insert. A bad entry
                    // anywhere rejects the document and leaves the stored data as it was.
                    return false;
                }
                // Every category needs at least one sub-category, every sub-category at least one
                // monitor, and every monitor a monitorInfo with a non-empty name. An empty list
                // counts as invalid, the same as a null one.
                foreach (MonitorXmlData.Category categorys in data.categories)
                {
                    if ((categorys.subCategories == null) || (categorys.subCategories.Count == 0))
                    {
                        return false;
                    }
                    foreach (MonitorXmlData.Category.SubCategory subCategory in categorys.subCategories)
                    {
                        if ((subCategory.monitors == null) || (subCategory.monitors.Count == 0))
                        {
                            return false;
                        }
                        foreach (MonitorXmlData.Category.SubCategory.Monitor monitor in subCategory.monitors)
                        {
                            if (monitor.monitorInfo == null)
                            {
                                return false;
                            }
                            if (StringUtils.IsEmpty(monitor.monitorInfo.name))
                            {
                                return false;
                            }
                        }
                    }
                }
                // All three states 0 means nothing is stored yet, so the rows are only inserted.
                // The reinsert branch runs when the document is registered (stateDb > 0), or when
                // only the language-related document exists (stateDb 0, stateLanDb > 0,
                // stateVersion 0). Any other mix, for example stateDb 0 with stateVersion > 0,
                // writes no body rows.
                if ((stateDb == 0) && (stateLanDb == 0) && (0 == stateVersion))
                {
                    // If non-registered cloud document and locale, also non-registered version, operate insert
                    if (!DbBodyModel2Db(db, data))
                    {
                        return false;
                    }
                    LogUtil.e("DEBUG", "[XML]Monitor XML new insert!");
                }
                else if (((stateDb == 0) && (stateLanDb > 0) && (0 == stateVersion))
                       || (stateDb > 0))
                {
                    // If cloud document unregistered and locale registered and version unregistered
                    // or Registered cloud document
                    // operate reinsert
                    if (!DeleteTroubleshootingInfo())
                    {
                        // Old rows for this inverter are removed before reinserting. A failed
                        // delete returns false before any new rows are added.
                        return false;
                    }
                    if (!DbBodyModel2Db(db, data))
                    {
                        return false;
                    }
                    LogUtil.e("DEBUG", "[XML]Monitor XML version update!");
                }
                else
                {
                    // If numerical value being registered is the same, process is not necessary
                }
                // Update reference document version information
                UpdateReferenceDocumentVersionManager(mMasterInverterManagerSrgKey, 4, data.header.edition);
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            // The version manager update above has already run on every branch that got this far,
            // including the branch that wrote no body rows.
            return true;
        }

        /// <summary>
        /// Delete information related to troubleshooting
        /// </summary>
        /// <returns>
        /// true-OK,false-NG
        /// </returns>
        public bool DeleteTroubleshootingInfo()
        {
            // The order matters because most of these deletes find their targets with a subquery
            // on monitor_info_manager. The deletes for division-const detail, division-const, bit,
            // sub-category and category rows therefore all run before DeleteParameterInfoManager
            // removes the monitor rows they join through. Division-const detail rows go before
            // their division-const manager rows. The first failing step returns false, and the
            // deletes that already ran stay done.
            if (!DeleteMasterDivisionConstDetailManager())
            {
                return false;
            }
            if (!DeleteMasterDivisionConstManager())
            {
                return false;
            }
            if (!DeleteParameterInfoBitManager())
            {
                return false;
            }
            if (!DeleteMasterSubCategoryManager())
            {
                return false;
            }
            if (!DeleteMasterCategoryManager())
            {
                return false;
            }
            // Only from here on can the monitor rows themselves be removed, because every subquery
            // above needs them.
            if (!DeleteParameterInfoManager())
            {
                return false;
            }
            // The three reference-document deletes all use the same document type code 4 that the
            // registration calls use.
            if (!DeleteReferenceDocumentDetail(4))
            {
                return false;
            }
            if (!DeleteReferenceDocumentSubList(4))
            {
                return false;
            }
            if (!DeleteReferenceDocumentList(4))
            {
                return false;
            }
            // Image rows are the last thing removed. Only after this step returns does the method
            // report true.
            if (!DeleteReferenceDocumentImage())
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reference document DB table register
        /// </summary>
        /// <param name="db">DB</param>
        /// <param name="data">Parsing data</param>
        /// <returns>
        /// true-OK,false-NG
        /// </returns>
        private bool DbBodyModel2Db(BaseDbCloud2LocalDocument db, MonitorXmlData data)
        {
            // UpdateReferenceDocumentManager runs first so that the reference document entry for
            // this inverter, type 4 and locale exists before any body rows are written.
            try
            {
                // Reference document確認
                UpdateReferenceDocumentManager(mMasterInverterManagerSrgKey, 4, mMasterLocaleManagerSrgKey, data.header.docregion);
                // Categories, sub-categories and monitors are written in document order, so each
                // child insert reads the parent key its parent's insert just set.
                foreach (MonitorXmlData.Category categorys in data.categories)
                {
                    // The next language key is taken and used at once to store the category name,
                    // and that key then goes on the category row. Taking a second key before this
                    // insert would leave the name stored under a different key.
                    Int32 maxLanguageKey = db.GetMasterLanguageManagerSrgKey();
                    db.InsertMasterLanguageInfo(maxLanguageKey, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                            categorys.name);
                    mMasterCategoryManagerSrgKey = db.InsertCategoryInfo(categorys.number, mMasterInverterManagerSrgKey, maxLanguageKey);

                    // mMasterSubCategoryManagerSrgKey is overwritten for each sub-category.
                    // InsertParameterInfo and InsertMonitorInfoManager read it, so each monitor is
                    // linked to the sub-category just inserted.
                    foreach (MonitorXmlData.Category.SubCategory subCategory in categorys.subCategories)
                    {
                        maxLanguageKey = db.GetMasterLanguageManagerSrgKey();
                        db.InsertMasterLanguageInfo(maxLanguageKey, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                                subCategory.name);
                        mMasterSubCategoryManagerSrgKey = db.InsertSubCategoryInfo(mMasterCategoryManagerSrgKey, subCategory.number, mMasterInverterManagerSrgKey,
                                maxLanguageKey);

                        // Update reference document list
                        db.InsertReferenceDocumentListManager(4);

                        // A reference-document list row is added once per sub-category, before its
                        // monitors. Each monitor then adds its own sub-list row in
                        // InsertParameterInfo.
                        foreach (MonitorXmlData.Category.SubCategory.Monitor monitor in subCategory.monitors)
                        {
                            // A fresh model is made per monitor, so no field values carry over
                            // from the previous monitor.
                            MonitorInfoManager model = new MonitorInfoManager();
                            InsertParameterInfo(monitor, model, db);
                        }
                    }
                }

                // Update reference document image
                InsertReferenceDocumentImageManager(data);
            }
            catch (Exception exp)
            {
                // Exceptions from the helpers, including the "save error" ArgumentException and
                // conversion errors on expert, end up here and return false. The rows written
                // before the failure stay in place.
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// DataBase register master information monitor info manager, registration of reference document detail information
        /// </summary>
        /// <param name="subItem">Print information from document</param>
        /// <param name="monitorModel">Model monitoring parameter information</param>
        /// <param name="db">DB</param>
        private void InsertParameterInfo(MonitorXmlData.Category.SubCategory.Monitor subItem, MonitorInfoManager monitorModel, BaseDbCloud2LocalDocument db)
        {
            // The model is linked to the sub-category key set by the current DbBodyModel2Db
            // iteration. InsertMonitorInfoManager writes that same field again directly.
            monitorModel.master_category_manager_id = mMasterSubCategoryManagerSrgKey;
            monitorModel.parameter_no = subItem.monitorInfo.number;
            // Unit, name and description each get their own language key, taken and used in pairs.
            // The model keeps the key, not the text.
            int units = db.GetMasterLanguageManagerSrgKey();
            db.InsertMasterLanguageInfo(units, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                    subItem.monitorInfo.unit);
            monitorModel.units_id = units;
            int parameterName = GetMasterLanguageManagerSrgKey();
            InsertMasterLanguageInfo(parameterName, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                   subItem.monitorInfo.name);
            monitorModel.parameter_name_id = parameterName;
            int description = db.GetMasterLanguageManagerSrgKey();
            InsertMasterLanguageInfo(description, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                  subItem.monitorInfo.desc);
            monitorModel.description_id = description;

            int masterDivisionConst;
            // Only a non-empty settingInfo list creates division-const detail rows. Otherwise the
            // id stays 0, and the delete queries skip 0 through their "<> 0" filter.
            if ((subItem.settingInfo != null) && (0 < subItem.settingInfo.Count))
            {
                // The division-const manager id is looked up only for the first setting. Every
                // detail row of this monitor then shares that one id.
                bool flagFirst = false;
                foreach (MonitorXmlData.Category.SubCategory.Monitor.SettingInfo setting in subItem.settingInfo)
                {
                    int desMasterLangage = GetMasterLanguageManagerSrgKey();
                    InsertMasterLanguageInfo(desMasterLangage, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                            setting.desc);
                    // 0 means "no detail text". A language key is taken and stored only when
                    // setting.detail is non-empty.
                    int detailMasterLanguage = 0;
                    if (StringUtils.IsNotEmpty(setting.detail))
                    {
                        detailMasterLanguage = GetMasterLanguageManagerSrgKey();
                        InsertMasterLanguageInfo(detailMasterLanguage, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                            setting.detail);
                    }
                    if (!flagFirst)
                    {
                        monitorModel.master_division_const_manager_id = SelectMasterDivisionConstManager(mMasterInverterManagerSrgKey);
                        flagFirst = true;
                    }
                    InsertMasterDivisionConstDetailInfo(monitorModel.master_division_const_manager_id, 0, setting.value,
                            desMasterLangage, detailMasterLanguage);
                }
            }
            else
            {
                // 0 marks a monitor without settings. The delete queries depend on this value to
                // leave such monitors out.
                monitorModel.master_division_const_manager_id = 0;
            }

            // The local name reads like a division-const key, but it holds the language key under
            // which the aol text is stored. The model keeps it as aol_id.
            masterDivisionConst = db.GetMasterLanguageManagerSrgKey();
            InsertMasterLanguageInfo(masterDivisionConst, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                  subItem.monitorInfo.aol);
            monitorModel.aol_id = masterDivisionConst;
            try
            {
                // The address is read as hexadecimal, for example "1F" gives 31.
                monitorModel.address = Convert.ToInt32(subItem.monitorInfo.addr.ToString(), 16);
            }
            catch (System.FormatException)
            {
                // A malformed hex address is logged and stored as 0 instead of stopping the
                // import. Any other exception goes to DbBodyModel2Db's catch.
                LogUtil.e("DEBUG", "Monitor address NumberFormatException :" + subItem.monitorInfo.addr);
                monitorModel.address = 0;
            }
            // A missing expert value is stored as 0. A present value must be a decimal integer, or
            // the conversion throws and the document import returns false.
            if (subItem.monitorInfo.expert == null)
            {
                monitorModel.expert = 0;

            }
            else
            {
                monitorModel.expert = Convert.ToInt32(subItem.monitorInfo.expert.ToString());

            }
            // The monitor row has to be written first, because InsertMonitorInfoManager refreshes
            // mMonitorInfoManagerSrgKey. The bit rows and the sub-list row that follow are linked
            // through that key.
            InsertMonitorInfoManager(monitorModel);

            // bitInfo must not be null. The loop inside would throw, and the import would end as
            // false.
            InsertMonitorInfoBitManager(subItem);
            InsertReferenceDocumentSubListManager();
        }

        /// <summary>
        /// Register in monitor info manager
        /// </summary>
        /// <param name="model">Collected setting reference information</param>
        private void InsertMonitorInfoManager(MonitorInfoManager model)
        {
            // Every value goes in as a string, and the column names are fixed here. parameter_no
            // is stored as it came from the XML, and the delete of category rows later reads its
            // first character.
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("master_inverter_manager_id", mMasterInverterManagerSrgKey.ToString());
            map.Add("master_sub_category_manager_id", mMasterSubCategoryManagerSrgKey.ToString());
            map.Add("parameter_no", model.parameter_no);
            map.Add("parameter_name_id", model.parameter_name_id.ToString());
            map.Add("units_id", model.units_id.ToString());
            map.Add("address", model.address.ToString());
            map.Add("expert_mode", model.expert.ToString());
            map.Add("master_division_const_manager_id", model.master_division_const_manager_id.ToString());
            map.Add("description_id", model.description_id.ToString());
            map.Add("aol_id", model.aol_id.ToString());

            // -1 is the failure value checked here. It becomes an exception so that the whole
            // DbBodyModel2Db pass is abandoned.
            int result = mDb.Insert("monitor_info_manager", null, map);
            if (result == -1)
            {
                throw new ArgumentException("save error");
            }
            else
            {
                // Update the maximum monitor_info_manager _ id
                SelectMonitorInfoManager(mDb);
            }
        }
        /// <summary>
        /// Select monitor_info_manager Acquire MAX(_id) and update mMonitorInfoManagerSrgKey
        /// </summary>
        private static void SelectMonitorInfoManager(SQLiteDB db)
        {
            // The new monitor key is taken as the largest _id in the table, not from the insert
            // result. On failure the error is only logged and mMonitorInfoManagerSrgKey keeps its
            // previous value.
            try
            {
                StringBuilder strSql2 = new StringBuilder();
                strSql2.Append("select max(_id) from monitor_info_manager");
                mMonitorInfoManagerSrgKey = db.ExecuteScalar<int>(strSql2.ToString());
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
            }
        }

        /// <summary>
        /// DataBase register master information monitor info sub manager
        /// </summary>
        private void InsertReferenceDocumentSubListManager()
        {
            // This row links the current reference-document list key with the monitor key
            // refreshed by the last InsertMonitorInfoManager call. It must therefore run after
            // that insert.
            Dictionary<string, string> map = new Dictionary<string, string>();
            map.Add("reference_document_list_manager_id", mReferenceDocumentListManagerSrgKey.ToString());
            map.Add("monitor_info_manager_id", mMonitorInfoManagerSrgKey.ToString());

            int result = mDb.Insert("reference_document_sub_list_manager", null, map);
            if (result == -1)
            {
                throw new ArgumentException("save error");
            }
        }

        /// <summary>
        /// DataBase register image information list for table
        /// </summary>
        /// <param name="data">Sending data content</param>
        private void InsertReferenceDocumentImageManager(MonitorXmlData data)
        {
            // One row is written per file name, each linked to the current reference-version key.
            // imageList and its fileList must be non-null. An empty list writes nothing.
            for (int index = 0; index < data.imageList.fileList.Count; index++)
            {
                Dictionary<string, string> map = new Dictionary<string, string>();
                map.Add("file_name", data.imageList.fileList[index]);
                map.Add("reference_document_version_manager_id", mReferenceDocumentVersionManagerSrgKey.ToString());

                int result = mDb.Insert("reference_document_image_manager", null, map);
                if (result == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
        }

        /// <summary>
        /// DataBase delete master information analysis configuration manager
        /// </summary>
        /// <returns>
        ///  true-OK,false-NG
        /// </returns>
        private bool DeleteMasterDivisionConstManager()
        {
            // This removes the division-const manager rows that this inverter's monitors point to.
            // Monitors stored with id 0, which have no settings, are left out.
            StringBuilder strSqlDelete = new StringBuilder();
            try
            {
                strSqlDelete.Append(" delete");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" master_division_const_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" _id in(");
                strSqlDelete.Append(" select");
                strSqlDelete.Append(" master_division_const_manager_id");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" monitor_info_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" master_inverter_manager_id = ?");
                strSqlDelete.Append(" and master_division_const_manager_id <> 0");
                strSqlDelete.Append(" )");
                if (mDb.ExecSQL(strSqlDelete.ToString(), mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// English document delete master information analysis configuration manager
        /// </summary>
        /// <returns>
        ///  true-OK,false-NG
        /// </returns>
        private bool DeleteMasterDivisionConstDetailManager()
        {
            // This removes the detail rows of the same division-const ids as
            // DeleteMasterDivisionConstManager. DeleteTroubleshootingInfo calls it first.
            StringBuilder strSqlDelete = new StringBuilder();
            try
            {
                strSqlDelete.Append(" delete");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" master_division_const_detail");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" master_division_const_manager_id in(");
                strSqlDelete.Append(" select");
                strSqlDelete.Append(" master_division_const_manager_id");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" monitor_info_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" master_inverter_manager_id = ?");
                strSqlDelete.Append(" and master_division_const_manager_id <> 0");
                strSqlDelete.Append(" )");
                if (mDb.ExecSQL(strSqlDelete.ToString(), mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// DataBase delete monitor_info_bit_manager
        /// </summary>
        /// <returns>
        ///   true-OK,false-NG
        /// </returns>
        private bool DeleteParameterInfoBitManager()
        {
            StringBuilder strSqlDelete = new StringBuilder();
            try
            {
                // This removes the bit rows of every monitor row of this inverter. It has to run
                // while those monitor rows still exist.
                strSqlDelete.Append(" delete");
                strSqlDelete.Append(" from");
                strSqlDelete.Append("     monitor_info_bit_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append("     monitor_info_manager_id in(");
                strSqlDelete.Append("         select");
                strSqlDelete.Append("             _id");
                strSqlDelete.Append("         from");
                strSqlDelete.Append("             monitor_info_manager");
                strSqlDelete.Append("         where");
                strSqlDelete.Append("             master_inverter_manager_id = ?");
                strSqlDelete.Append("     )");
                if (mDb.ExecSQL(strSqlDelete.ToString(), mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// DataBase delete monitor_info_manager
        /// </summary>
        /// <returns>
        ///  true-OK,false-NG
        ///
        /// </returns>
        private bool DeleteParameterInfoManager()
        {
            StringBuilder strSqlDelete = new StringBuilder();
            try
            {
                // This removes every monitor row of the inverter. DeleteTroubleshootingInfo calls
                // it only after the deletes that join through this table.
                strSqlDelete.Append(" delete");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" monitor_info_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" master_inverter_manager_id = ?");
                if (mDb.ExecSQL(strSqlDelete.ToString(), mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        ///  DataBase delete master category manager
        /// </summary>
        /// <returns>
        ///  true-OK,false-NG
        /// </returns>
        private bool DeleteMasterCategoryManager()
        {
            StringBuilder strSqlDelete = new StringBuilder();
            try
            {
                // Category rows are matched on the first character of parameter_no. For example,
                // parameter_no "A12" matches category_id "A". Only rows of this inverter are
                // removed.
                strSqlDelete.Append(" delete");
                strSqlDelete.Append(" from");
                strSqlDelete.Append("     master_category_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append("     category_id in(");
                strSqlDelete.Append("         select");
                strSqlDelete.Append("             substr(parameter_no, 1, 1)");
                strSqlDelete.Append("         from");
                strSqlDelete.Append("             monitor_info_manager");
                strSqlDelete.Append("         where");
                strSqlDelete.Append("             monitor_info_manager.master_inverter_manager_id = ?");
                strSqlDelete.Append("         group by");
                strSqlDelete.Append("             substr(parameter_no, 1, 1)");
                strSqlDelete.Append("     )");
                strSqlDelete.Append(" and master_category_manager.master_inverter_manager_id = ?");
                // The inverter key is bound twice, once for the subquery and once for the outer
                // filter, both as strings.
                if (mDb.ExecSQL(strSqlDelete.ToString(), mMasterInverterManagerSrgKey.ToString(), mMasterInverterManagerSrgKey.ToString()) == -1)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        ///  DataBase delete master sub category manager
        /// </summary>
        /// <returns>
        ///  true-OK,false-NG
        /// </returns>
        private bool DeleteMasterSubCategoryManager()
        {
            StringBuilder strSqlDelete = new StringBuilder();
            try
            {
                // This removes the sub-category rows referenced by this inverter's monitor rows,
                // so it must also run before DeleteParameterInfoManager.
                strSqlDelete.Append(" delete");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" master_sub_category_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" _id in(");
                strSqlDelete.Append(" select");
                strSqlDelete.Append(" master_sub_category_manager_id");
                strSqlDelete.Append(" from");
                strSqlDelete.Append(" monitor_info_manager");
                strSqlDelete.Append(" where");
                strSqlDelete.Append(" master_inverter_manager_id = ?");
                strSqlDelete.Append(" )");
                strSqlDelete.Append(" ");
                if (mDb.ExecSQL(strSqlDelete.ToString(), mMasterInverterManagerSrgKey) == -1)
                {
                    return false;
                }
            }
            catch (Exception exp)
            {
                LogUtil.e("TRACE", exp.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// DataBase register information bit sequence manager
        /// </summary>
        /// <param name="model">Collection information subject data</param>
        private void InsertMonitorInfoBitManager(MonitorXmlData.Category.SubCategory.Monitor model)
        {
            // Each bit entry gets a language key for its description. It is linked to the monitor
            // row just inserted through mMonitorInfoManagerSrgKey.
            foreach (MonitorXmlData.Category.SubCategory.Monitor.BitInfo bitInfoElement in model.bitInfo)
            {
                int bit_masterLanguage = GetMasterLanguageManagerSrgKey();

                InsertMasterLanguageInfo(bit_masterLanguage, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey,
                           bitInfoElement.desc);
                Dictionary<string, string> map = new Dictionary<string, string>();
                map.Add("monitor_info_manager_id", mMonitorInfoManagerSrgKey.ToString());
                // The bit position is stored as the XML text, without conversion.
                map.Add("bit_position", bitInfoElement.value);
                map.Add("master_language_manager_id", bit_masterLanguage.ToString());

                int result = mDb.Insert("monitor_info_bit_manager", null, map);
                if (result == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
        }

        /// <summary>
        /// Acquired title display from monitor parameter information
        /// </summary>
        /// <param name="parameterNo">Parameter no</param>
        /// <param name="model">Model monitoring parameter information</param>
        /// <returns>
        /// Monitor parameter information model monitor
        /// </returns>
        private MonitorInfoManager GetMonitorInfoBitMng(string parameterNo, MonitorInfoManager model)
        {
            // The bit rows are read by joining monitor rows to their bit rows. The filter is only
            // on parameter_no, so matching monitors of every inverter are included. Rows are
            // ordered by bit position.
            try
            {
                // create query statement
                StringBuilder strSql = new StringBuilder();
                strSql.Append(" select");
                strSql.Append("     monitorInfoBitMng.bit_position monitor_bit_position,");
                strSql.Append("     monitorInfoBitMng.master_language_manager_id monitor_language_id");
                strSql.Append(" from");
                strSql.Append("     monitor_info_manager monitorInfoMng");
                strSql.Append("     inner join");
                strSql.Append("         monitor_info_bit_manager monitorInfoBitMng");
                strSql.Append("     on  monitorInfoMng._id = monitorInfoBitMng.monitor_info_manager_id");
                strSql.Append(" where");
                strSql.Append("     monitorInfoMng.parameter_no = ?");
                strSql.Append(" order by");
                strSql.Append("     monitorInfoBitMng.bit_position");

                // Executing SQL statement
                List<Vmonitor_info_bit_mng> selectTable = mDb.Query<Vmonitor_info_bit_mng>(strSql.ToString(), parameterNo);

                // Set query results
                model.bitInfoList = new List<MonitorInfoManager.BitInfoManager>();
                // bitInfoList is always replaced with a new list, so earlier entries on the model
                // are dropped, and it stays empty when nothing matches.
                foreach (Vmonitor_info_bit_mng bitTable in selectTable)
                {
                    MonitorInfoManager.BitInfoManager bitModel = new MonitorInfoManager.BitInfoManager(model);
                    bitModel.bit_position = bitTable.monitor_bit_position;
                    // The language id comes back as text and is parsed. A non-numeric value
                    // throws, and the entries added so far are kept.
                    bitModel.bit_desc_id = Int32.Parse(bitTable.monitor_language_id);
                    model.bitInfoList.Add(bitModel);
                }
            }
            catch (Exception exp)
            {
                // Errors are only logged. The model is still returned with whatever bitInfoList
                // holds at that point.
                LogUtil.e("TRACE", exp.ToString());
            }
            return model;
        }
    }
}
