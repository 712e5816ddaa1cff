/*
 * Imports one parsed parameter XML document into the local database for one inverter model and
 * locale. XmlParserData2DbRegister looks up the stored reference states, rejects documents with no
 * categories or blank names, and then takes one of two paths. On the new path it inserts the whole
 * body. On the update path it deletes the model's existing parameter rows and reinserts the body,
 * then repoints history rows from old parameter keys to new ones by matching parameter numbers.
 * DbBodyModel2Db walks categories, then subcategories, then parameters, and InsertParameterInfo
 * writes each parameter with its settings and sub-settings. Keys pass between these steps through
 * inherited fields, such as the current subcategory key and the last parameter key, so the order
 * of calls matters.
 */
using DriveWizard.Component.Database.Data;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Component.Xml.Data;
using DriveWizard.Extension;
using DriveWizard.Utils;
using System;
using System.Collections.Generic;
using System.Text;
using static DriveWizard.Component.Database.BaseDbCloud2LocalDocument;
using static DriveWizard.Component.Xml.Data.ParamXmlData;

namespace DriveWizard.Component.Database
{
    /// <summary> ２ローカル　パラメータドキュメント用クラス </summary>
    public class DbCloud2LocalParameter : BaseDbCloud2LocalDocument
    {
        /// <summary>
        /// Class name used as a log tag; in this class only the history update uses it, while the
        /// other methods log under "TRACE:" or "DEBUG".
        /// </summary>
        private static readonly string logTag = typeof(DbCloud2LocalParameter).Name;

        #region --------------- method ---------------

        /// <summary>
        /// Returns false when any state lookup fails, when validation fails, when a body write or
        /// delete step reports failure, or when something throws. If the three states match neither
        /// the new nor the update condition, no body rows are written, yet the edition is still
        /// recorded and true is returned.
        /// </summary>
        public override bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, ParamXmlData data)
        {
            try
            {
                // These two calls come before the state lookups because the lookups and every
                // later insert read the inherited key fields rather than taking keys as arguments.
                this.GetMasterLocaleManagerInfo(data.header);
                SetReferenceVersionManagerSrgKey(DbConstantInfo.DocumentType.DocumentTypeParameter);

                // The same lookup is made twice, differing only in its final flag; the two results
                // and the version state below decide between the new and update paths.
                int master_document_state = db.GetDocumentReferenceState(data.header, DbConstantInfo.DocumentType.DocumentTypeParameter, false);
                int master_document_ver_state = this.GetDocumentReferenceVersionState(data.header, (DbConstantInfo.DocumentType.DocumentTypeParameter));

                // The transfer state uses the same lookup with the flag set to true; all three
                // values are checked for -1 before any of them is used.
                int transfer_document_state = db.GetDocumentReferenceState(data.header, DbConstantInfo.DocumentType.DocumentTypeParameter, true);

                // -1 from any state lookup means the lookup itself failed, so nothing is
                // written and the stored edition is left as it was.
                if (master_document_state == (-1) || transfer_document_state == (-1) || master_document_ver_state == (-1))
                {
                    return false;
                }

                // A document without categories is refused before anything is deleted, so the
                // stored edition stays intact.
                if (data.categories == null || data.categories.Count == 0)
                {
                    return false;
                }

                #region Data check blank

                // Every name is checked before any write, so one blank category or subcategory
                // name rejects the whole document. A null subCategories list throws here, and the
                // outer catch turns that into false.
                foreach (var category in data.categories)
                {
                    if (StringUtils.IsEmpty(category.name))
                    {
                        return false;
                    }
                    foreach (var subitem in category.subCategories)
                    {
                        if (StringUtils.IsEmpty(subitem.name))
                        {
                            return false;
                        }
                    }
                }

                #endregion

                // New path: every state is 0, e.g. master 0, transfer 0, version 0, so the body is
                // inserted with no prior delete.
                if (master_document_state == 0 && transfer_document_state == 0 && master_document_ver_state == 0)
                {   // New
                    if (!this.DbBodyModel2Db(db, data))
                    {
                        return false;
                    }
                    LogUtil.e("DEBUG", "[XML]Parameter XML new insert!");
                }
                else if (((master_document_state == 0 && 0 < transfer_document_state)
                    && master_document_ver_state == 0)
                    || 0 < master_document_state)
                {   // Update
                    // パラメータ情報管理テーブル用マップ取得
                    Dictionary<int, string> parameterMap = this.GetPreParameterMap(mMasterInverterManagerSrgKey);
                    // Update path: taken when the master state is above 0, or when master is 0,
                    // transfer is above 0 and the version state is 0 (e.g. 0, 2, 0). The old
                    // _id-to-number map above is read before this delete because the delete
                    // removes those rows. The body is then reinserted under new keys.
                    if (!this.DeleteTroubleshootingInfo())
                    {
                        return false;
                    }
                    if (!this.DbBodyModel2Db(db, data))
                    {
                        return false;
                    }
                    // Built after the reinsert, this maps each parameter number to its new _id so
                    // that history rows can follow their parameter to the new key.
                    Dictionary<string, int> parameterMap2 = this.GetParameterMap(mMasterInverterManagerSrgKey);
                    if (!this.UpdateParameterInfoManagerHistory(parameterMap, parameterMap2))
                    {
                        return false;
                    }
                    LogUtil.e("DEBUG", "[XML]Parameter XML version update!");
                }

                // Runs after either path, and also when neither path matched, recording the header
                // edition for this model and document type.
                this.UpdateReferenceDocumentVersionManager(mMasterInverterManagerSrgKey, DbConstantInfo.DocumentType.DocumentTypeParameter, data.header.edition);
            }
            catch (Exception e)
            {
                // Any exception is logged and reported as false; rows already written or deleted
                // before it are left as they are.
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the deletes in a fixed order and stops at the first failure, leaving earlier
        /// deletes applied. The two division-constant deletes must come before the parameter delete
        /// because their subqueries find the constant keys through this model's
        /// parameter_info_manager rows. Once those rows are gone, those subqueries would match
        /// nothing.
        /// </summary>
        public bool DeleteTroubleshootingInfo()
        {
            // マスタデバイス定数詳細管理削除
            if (!DeleteMasterDivisionConstDetailManager())
            {
                return false;
            }
            // マスタデバイス定数管理削除
            if (!DeleteMasterDivisionConstManager())
            {
                return false;
            }
            // パラメータ情報管理削除
            if (!DeleteParameterInfoManager())
            {
                return false;
            }
            // 定数サブカテゴリ管理削除
            if (!DeleteMasterSubCategoryManager())
            {
                return false;
            }
            // 定数カテゴリ管理削除
            if (!DeleteMasterCategoryManager())
            {
                return false;
            }
            // 参照文書詳細管理削除
            if (!DeleteReferenceDocumentDetail(DbConstantInfo.DocumentType.DocumentTypeParameter))
            {
                return false;
            }
            // 参照文書サブリスト管理削除
            if (!DeleteReferenceDocumentSubList(DbConstantInfo.DocumentType.DocumentTypeParameter))
            {
                return false;
            }
            // 参照文書リスト管理削除
            if (!DeleteReferenceDocumentList(DbConstantInfo.DocumentType.DocumentTypeParameter))
            {
                return false;
            }
            // 参照文書画像管理削除
            if (!DeleteReferenceDocumentImage())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes the body in parent-to-child order. A category insert stores its key in
        /// mMasterCategoryManagerSrgKey, and the subcategory insert reads that key. The subcategory
        /// key in mMasterSubCategoryManagerSrgKey is then read by every parameter row. Each string
        /// gets its own new language key before it is inserted. A failed insert throws, and the
        /// catch below turns that into false.
        /// </summary>
        private bool DbBodyModel2Db(BaseDbCloud2LocalDocument db, ParamXmlData data)
        {
            try
            {
                // マスター機種とドキュメント情報を組み合わせの参照文書管理テーブルへ登録
                UpdateReferenceDocumentManager(mMasterInverterManagerSrgKey,
                        (DbConstantInfo.DocumentType.DocumentTypeParameter), mMasterLocaleManagerSrgKey,
                        data.header.docregion);

                // パラメータ情報管理テーブル用モデル
                ParameterInfoManager parameterModel = new ParameterInfoManager();

                // One model object is reused for all parameters; InsertParameterInfo overwrites
                // its fields on each call. units_id is never assigned in this file, so every row
                // gets whatever value the model already holds.
                foreach (var category in data.categories)
                {
                    // A fresh language key is taken for the category name and passed to both the
                    // language row and the category row.
                    int category_name_id = db.GetMasterLanguageManagerSrgKey();
                    db.InsertMasterLanguageInfo(category_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, category.name);
                    mMasterCategoryManagerSrgKey = db.InsertCategoryInfo(category.number, mMasterInverterManagerSrgKey, category_name_id);

                    foreach (var subCategory in category.subCategories)
                    {
                        int sub_category_name_id = db.GetMasterLanguageManagerSrgKey();
                        db.InsertMasterLanguageInfo(sub_category_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subCategory.name);
                        // The reference document list entry below is added once per subcategory,
                        // before that subcategory's parameters are inserted.
                        mMasterSubCategoryManagerSrgKey = db.InsertSubCategoryInfo(mMasterCategoryManagerSrgKey, subCategory.number, mMasterInverterManagerSrgKey, sub_category_name_id);

                        // 参照文書リスト管理テーブル
                        db.InsertReferenceDocumentListManager(DbConstantInfo.DocumentType.DocumentTypeParameter);

                        // A null param list throws and ends the whole body write with false.
                        foreach (var param in subCategory.param)
                        {
                            // パラメータ管理情報
                            this.InsertParameterInfo(param, parameterModel, db);
                        }
                    }
                }

                // 参照文書画像管理テーブル
                this.InsertReferenceDocumentImageManager(data);
            }
            catch (Exception e)
            {
                // Exceptions include the "save error" ArgumentException from the insert helpers
                // and any conversion error from InsertParameterInfo; the image rows are not
                // written in that case.
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }


        /// <summary>
        /// Adds texts for the current locale to rows that already exist by reusing their language
        /// keys, so one key carries one text per locale. Categories and subcategories not found by
        /// number are created in full. Parameters under a newly created subcategory are inserted as
        /// full rows. Under an existing subcategory, each parameter's rows are looked up by number
        /// and only receive new texts.
        /// </summary>
        private bool DbBodyModel2AddLanguageInfoDb(ParamXmlData data, BaseDbCloud2LocalDocument db)
        {
            try
            {
                // マスター機種とドキュメント情報を組み合わせの参照文書管理テーブルへ登録
                UpdateReferenceDocumentManager(mMasterInverterManagerSrgKey,
                        (DbConstantInfo.DocumentType.DocumentTypeParameter), mMasterLocaleManagerSrgKey,
                        data.header.docregion);

                // パラメータ情報管理テーブル用モデル
                ParameterInfoManager parameterModel = new ParameterInfoManager();

                foreach (var category in data.categories)
                {
                    // 定数カテゴリ：カテゴリ名
                    int category_name_id = this.GetCategoryNameSrgKey(mMasterInverterManagerSrgKey, category.number);
                    // A key of 0 means this model has no category with that number yet, so a new
                    // name key and category row are created.
                    if (category_name_id == 0)
                    {
                        int new_category_name_id = db.GetMasterLanguageManagerSrgKey();
                        db.InsertMasterLanguageInfo(new_category_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, category.name);
                        mMasterCategoryManagerSrgKey = db.InsertCategoryInfo(category.number, mMasterInverterManagerSrgKey, new_category_name_id);
                    }
                    else
                    {
                        // Existing name key: only a text row for the current locale is added under
                        // it.
                        this.InsertMasterLanguageInfo(category_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, category.name);
                    }

                    foreach (var subCategory in category.subCategories)
                    {
                        // 定数サブカテゴリ：カテゴリ名
                        int sub_category_name_id = this.GetSubCategoryNameSrgKey(mMasterInverterManagerSrgKey, subCategory.number);
                        // Set only when the subcategory is created in this pass; it decides
                        // whether the parameters below are inserted in full or only get added
                        // texts.
                        bool fList = false;
                        if (sub_category_name_id == 0)
                        {
                            int new_sub_category_name_id = db.GetMasterLanguageManagerSrgKey();
                            db.InsertMasterLanguageInfo(new_sub_category_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subCategory.name);
                            // The parent key is looked up by category number, because
                            // mMasterCategoryManagerSrgKey is refreshed only when the category
                            // itself was created in this pass.
                            int category_Srg_key = this.GetCategorySrgKey(mMasterInverterManagerSrgKey, category.number);
                            mMasterSubCategoryManagerSrgKey = db.InsertSubCategoryInfo(category_Srg_key, subCategory.number, mMasterInverterManagerSrgKey, new_sub_category_name_id);

                            // 参照文書リスト管理テーブル
                            db.InsertReferenceDocumentListManager(DbConstantInfo.DocumentType.DocumentTypeParameter);
                            fList = true;
                        }
                        else
                        {
                            this.InsertMasterLanguageInfo(sub_category_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subCategory.name);
                        }

                        foreach (var param in subCategory.param)
                        {
                            if (fList)
                            {
                                // パラメータ管理情報
                                this.InsertParameterInfo(param, parameterModel, db);
                            }
                            else
                            {
                                // Replaces the shared model with the stored parameter's keys. The
                                // name text is always added, while description, default value and
                                // range texts are added only when their stored key is above 0.
                                parameterModel = this.GetParameterLanguagesSrgKey(mMasterInverterManagerSrgKey, param.basicInfo.number);

                                // パラメータ：定数名
                                this.InsertMasterLanguageInfo(parameterModel.parameter_name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, param.basicInfo.name);

                                // パラメータ：説明
                                if (0 < parameterModel.description_id)
                                {
                                    this.InsertMasterLanguageInfo(parameterModel.description_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, param.basicInfo.desc);
                                }

                                // パラメータ：初期値
                                if (0 <  parameterModel.default_value_id)
                                {
                                    this.InsertMasterLanguageInfo(parameterModel.default_value_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, param.basicInfo.defaultValue);
                                }

                                // パラメータ：設定範囲
                                if (0 < parameterModel.range_id)
                                {
                                    this.InsertMasterLanguageInfo(parameterModel.range_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, param.basicInfo.range);
                                }

                                // raram の setting
                                if (param.settingInfo != null && 0 < param.settingInfo.Count)
                                {
                                    foreach (var setting in param.settingInfo)
                                    {
                                        // master_division_const_manager_id と value で場所を取得
                                        int[] divisionIndex = this.GetDivisionConstLanguagesSrgKey(mMasterInverterManagerSrgKey, parameterModel.master_division_const_manager_id, setting.value);

                                        // master_division_const_detail 番目
                                        // 定数名
                                        if (divisionIndex[0] != 0)
                                        {
                                            // The lookup returns three keys for the setting with
                                            // this value: [0] for its description text, [1] for
                                            // its detail text and [2] for its sub-setting group. A
                                            // key of 0 means absent, so that text is skipped, and
                                            // sub-settings are handled only when [2] is non-zero.
                                            this.InsertMasterLanguageInfo(divisionIndex[0], mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, setting.desc);
                                        }

                                        // 設定範囲
                                        if (divisionIndex[1] != 0)
                                        {
                                            this.InsertMasterLanguageInfo(divisionIndex[1], mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, setting.detail);
                                        }

                                        // setting の subSetting
                                        if (setting.settingInfo != null && 0 < setting.settingInfo.Count && divisionIndex[2] != 0)
                                        {
                                            // パラメータ情報管理
                                            foreach (var setting2 in setting.settingInfo)
                                            {
                                                // master_sub_division_const_detailインデックス取得
                                                int[] subDivisionIndex = this.GetSubDivisionConstLanguagesSrgKey(mMasterInverterManagerSrgKey, divisionIndex[2], setting2.value);

                                                // master_sub_division_const_detail 番目
                                                // サブ定数名
                                                if (subDivisionIndex[0] != 0)
                                                {
                                                    // Same convention one level down: [0] for the
                                                    // sub-setting's description and [1] for its detail,
                                                    // each skipped when 0.
                                                    this.InsertMasterLanguageInfo(subDivisionIndex[0], mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, setting2.desc);
                                                }

                                                // 設定範囲
                                                if (subDivisionIndex[1] != 0)
                                                {
                                                    this.InsertMasterLanguageInfo(subDivisionIndex[1], mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, setting2.detail);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Logged and reported as false; texts added before the exception stay in place.
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }


        /// <summary> パラメータ図書体モデルより取得したデータをパラメータ情報管理テーブルへ登録する </summary>
        /// <param name="subItem"> パラメータ図書体モデル情報 </param>
        /// <param name="parameterModel"> パラメータ管理情報モデル </param>
        /// <param name="db"> DB </param>
        private void InsertParameterInfo(ParamXmlData.Category.SubCategory.Param subItem
                , ParameterInfoManager parameterModel, BaseDbCloud2LocalDocument db)
        {
            // カテゴリ管理テーブルから見つかる定数サブカテゴリ管理キー
            parameterModel.master_category_manager_id = mMasterSubCategoryManagerSrgKey;
            // パラメータ番号
            parameterModel.parameter_no = subItem.basicInfo.number;
            // 運転中変更有
            parameterModel.change_operation_flg = Convert.ToInt32(subItem.basicInfo.run);
            // A null expert value is stored as 0; otherwise it is converted to an integer.
            if (subItem.basicInfo.expert != null)
            {
                // エキスパートモード
                parameterModel.expert_mode = Convert.ToInt32(subItem.basicInfo.expert);
            }
            else
            {
                parameterModel.expert_mode = 0;
            }

            // A blank or whitespace convertUx is stored as 0, and "2" would be stored as 2. A
            // non-numeric value throws FormatException, which is not caught here, so it ends the
            // caller's body write with false.
            if (string.IsNullOrWhiteSpace(subItem.basicInfo.convertUx))
            {
                parameterModel.ux_param = 0;
            }
            else
            {
                // チェック対象のパラメータリストかどうか
                parameterModel.ux_param = Convert.ToInt32(subItem.basicInfo.convertUx);
            }

            // パラメータ：定数名
            int name_id = db.GetMasterLanguageManagerSrgKey();
            // Name and description always get language rows, even when empty. Setting details
            // below get a row only when non-empty and otherwise keep the key 0.
            db.InsertMasterLanguageInfo(name_id, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subItem.basicInfo.name);
            parameterModel.parameter_name_id = name_id;
            // パラメータ：説明
            int desc = db.GetMasterLanguageManagerSrgKey();
            db.InsertMasterLanguageInfo(desc, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subItem.basicInfo.desc);
            parameterModel.description_id = desc;

            // パラメータ情報の設定情報がある場合
            if (subItem.settingInfo != null && 0 < subItem.settingInfo.Count)
            {
                // マスタデバイス定数情報（親情報） 定数一覧管理情報
                bool isDivisionConstManagerIdSet = false;
                // Each setting gets a description text row, an optional detail row, and one
                // division-constant detail row that ties its value to those text keys.
                foreach (var settingItem in subItem.settingInfo)
                {
                    // 設定詳細：設定内容
                    int name_id2 = db.GetMasterLanguageManagerSrgKey();
                    db.InsertMasterLanguageInfo(name_id2, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, settingItem.desc);

                    // パラメータ：説明
                    int desc2 = 0;
                    if (StringUtils.IsNotEmpty(settingItem.detail))
                    {
                        desc2 = db.GetMasterLanguageManagerSrgKey();
                        db.InsertMasterLanguageInfo(desc2, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, settingItem.detail);
                    }

                    // マスタデバイス定数情報（親情報） 定数一覧管理情報
                    if (!isDivisionConstManagerIdSet)
                    {
                        // The division-constant key is fetched once, on the first setting, and
                        // shared by every setting of this parameter.
                        parameterModel.master_division_const_manager_id = db.SelectMasterDivisionConstManager(mMasterInverterManagerSrgKey);
                        isDivisionConstManagerIdSet = true;
                    }

                    // マスタ定数サブ詳細情報
                    int master_subdivision_const_manager_id = 0;
                    // マスタ定数サブ詳細情報
                    if (settingItem.settingInfo != null && 0 < settingItem.settingInfo.Count)
                    {
                        // A setting with sub-settings gets its own group key from the same lookup,
                        // made once per such setting; each sub-setting row is filed under it.
                        // Settings without sub-settings store 0 as their sub-group key.
                        master_subdivision_const_manager_id = db.SelectMasterDivisionConstManager(mMasterInverterManagerSrgKey);
                        foreach (var subSettingItem in settingItem.settingInfo)
                        {
                            // 設定詳細：設定内容
                            int subDesc = db.GetMasterLanguageManagerSrgKey();
                            db.InsertMasterLanguageInfo(subDesc, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subSettingItem.desc);

                            // パラメータ：補足
                            int subDetail = 0;
                            // An empty sub-setting detail leaves the key at 0, so no text row is
                            // written for it.
                            if (StringUtils.IsNotEmpty(subSettingItem.detail))
                            {
                                subDetail = db.GetMasterLanguageManagerSrgKey();
                                db.InsertMasterLanguageInfo(subDetail, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subSettingItem.detail);
                            }

                            // マスタデバイス定数情報（親情報） 定数一覧管理情報
                            db.InsertMasterSubDivisionConstDetailInfo(master_subdivision_const_manager_id, subSettingItem.value, subDesc, subDetail);
                        }
                    }

                    // マスタデバイス定数情報
                    db.InsertMasterDivisionConstDetailInfo(parameterModel.master_division_const_manager_id,
                            master_subdivision_const_manager_id, settingItem.value, name_id2, desc2);

                }
            }
            else
            {
                // Reset to 0 for parameters without settings, because the reused model would
                // otherwise carry the previous parameter's key. The delete queries skip rows whose
                // key is 0.
                parameterModel.master_division_const_manager_id = 0;
            }

            // The address is stored as hexadecimal text and saved in decimal. For example, "1A2"
            // becomes 1×256 + 10×16 + 2 = 418.
            if (StringUtils.IsNotEmpty(subItem.basicInfo.addr))
            {
                // 16進数⇒10進数
                try
                {
                    // Convert.ToInt32 with base 16 reads eight hex digits as a two's-complement
                    // value, so "FFFFFFFF" gives -1. More digits throw OverflowException, which is
                    // not caught here.
                    parameterModel.address = Convert.ToInt32(subItem.basicInfo.addr.ToString(), 16);
                }
                catch (FormatException)
                {
                    // Text that is not valid hexadecimal is logged and stored as address 0 instead
                    // of stopping the import.
                    LogUtil.e("DEBUG", "Parameter address NumberFormatException :" + subItem.basicInfo.addr);
                    parameterModel.address = 0;
                }
            }
            else
            {
                parameterModel.address = 0;
            }

            // パラメータ：初期値
            int default_value = db.GetMasterLanguageManagerSrgKey();
            // Default value and range always get language rows, in the same way as name and
            // description.
            db.InsertMasterLanguageInfo(default_value, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subItem.basicInfo.defaultValue);
            parameterModel.default_value_id = default_value;
            // 設定範囲
            int range = db.GetMasterLanguageManagerSrgKey();
            db.InsertMasterLanguageInfo(range, mMasterLocaleManagerSrgKey, mMasterInverterManagerSrgKey, subItem.basicInfo.range);
            parameterModel.range_id = range;

            // 制御モード
            parameterModel.controlMode.vf = subItem.basicInfo.controlMode.vfValue.ParseNullString();
            parameterModel.controlMode.clvf = subItem.basicInfo.controlMode.clvfValue.ParseNullString();
            parameterModel.controlMode.olv = subItem.basicInfo.controlMode.olvValue.ParseNullString();
            parameterModel.controlMode.clv = subItem.basicInfo.controlMode.clvValue.ParseNullString();
            parameterModel.controlMode.aolv = subItem.basicInfo.controlMode.aolvValue.ParseNullString();
            parameterModel.controlMode.olvpm = subItem.basicInfo.controlMode.olvpmValue.ParseNullString();
            parameterModel.controlMode.aolvpm = subItem.basicInfo.controlMode.aolvpmValue.ParseNullString();
            parameterModel.controlMode.clvpm = subItem.basicInfo.controlMode.clvpmValue.ParseNullString();
            parameterModel.controlMode.ezolv = subItem.basicInfo.controlMode.ezolvValue.ParseNullString();

            // パラメータ情報管理情報
            InsertParameterInfoManager(parameterModel);

            // 参照文書サブリスト管理テーブル
            InsertReferenceDocumentSubListManager();
        }

        /// <summary> パラメータ情報管理テーブル情報をInsertする </summary>
        /// <param name="model"> パラメータ管理情報モデル </param>
        private void InsertParameterInfoManager(ParameterInfoManager model)
        {
            // All column values go in as strings. This insert must run before
            // InsertReferenceDocumentSubListManager, because it refreshes the parameter key that
            // the sub-list row reads.
            Dictionary<string, string> vinsert = new Dictionary<string, string>();
            vinsert.Add("master_inverter_manager_id", mMasterInverterManagerSrgKey.ToString());
            // The subcategory column comes from the shared field, not from the model's
            // master_category_manager_id, although InsertParameterInfo sets both to the same
            // value.
            vinsert.Add("master_sub_category_manager_id", mMasterSubCategoryManagerSrgKey.ToString());
            vinsert.Add("parameter_no", model.parameter_no);
            vinsert.Add("parameter_name_id", model.parameter_name_id.ToString());
            vinsert.Add("address", model.address.ToString());
            vinsert.Add("master_division_const_manager_id", model.master_division_const_manager_id.ToString());
            vinsert.Add("default_value_id", model.default_value_id.ToString());
            vinsert.Add("control_mode_vf", model.controlMode.vf);
            vinsert.Add("control_mode_clvf", model.controlMode.clvf);
            vinsert.Add("control_mode_olv", model.controlMode.olv);
            vinsert.Add("control_mode_clv", model.controlMode.clv);
            vinsert.Add("control_mode_aolv", model.controlMode.aolv);
            vinsert.Add("control_mode_olvpm", model.controlMode.olvpm);
            vinsert.Add("control_mode_aolvpm", model.controlMode.aolvpm);
            vinsert.Add("control_mode_clvpm", model.controlMode.clvpm);
            vinsert.Add("control_mode_ezolv", model.controlMode.ezolv);
            vinsert.Add("units_id", model.units_id.ToString());
            vinsert.Add("change_operation_flg", model.change_operation_flg.ToString());
            vinsert.Add("range_id", model.range_id.ToString());
            vinsert.Add("description_id", model.description_id.ToString());
            vinsert.Add("expert_mode", model.expert_mode.ToString());
            vinsert.Add("convert_ux", model.ux_param.ToString());

            // A result of -1 is turned into an ArgumentException, which the caller's catch reports
            // as false.
            int result = mDb.Insert("parameter_info_manager", null, vinsert);
            if (result == -1)
            {
                throw new ArgumentException("save error");
            }

            // Sets the new row's key by taking the largest _id in the table after the insert.
            this.SelectParameterInfoManager();
        }

        private void SelectParameterInfoManager()
        {
            try
            {
                StringBuilder vsql = new StringBuilder();
                vsql.Append("select max(_id) from parameter_info_manager");

                // If this query throws, the error is only logged and mParameterInfoManagerSrgKey
                // keeps its previous value.
                mParameterInfoManagerSrgKey = mDb.ExecuteScalar<int>(vsql.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
            }
        }

        /// <summary> 参照文書サブリスト管理テーブル情報をInsertする </summary>
        private void InsertReferenceDocumentSubListManager()
        {
            // Links the current reference document list entry to the parameter just inserted,
            // using the two inherited key fields.
            Dictionary<string, string> vinsert = new Dictionary<string, string>();
            vinsert.Add("reference_document_list_manager_id", mReferenceDocumentListManagerSrgKey.ToString());
            vinsert.Add("parameter_info_manager_id", mParameterInfoManagerSrgKey.ToString());

            int result = mDb.Insert("reference_document_sub_list_manager", null, vinsert);
            if (result == -1)
            {
                throw new ArgumentException("save error");
            }
        }

        #region 更新

        /// <summary> マスタデバイス定数管理情報削除する </summary>
        private bool DeleteMasterDivisionConstManager()
        {
            // Deletes the division-constant rows referenced by this model's parameters, skipping
            // parameters that store 0. It depends on parameter_info_manager still holding those
            // rows.
            try
            {   // マスタデバイス定数管理情報削除
                StringBuilder vsql = new StringBuilder();
                vsql.Append(" delete");
                vsql.Append(" from");
                vsql.Append(" master_division_const_manager");
                vsql.Append(" where");
                vsql.Append(" _id in(");
                vsql.Append(" select");
                vsql.Append(" master_division_const_manager_id");
                vsql.Append(" from");
                vsql.Append(" parameter_info_manager");
                vsql.Append(" where");
                vsql.Append(" master_inverter_manager_id =").Append(mMasterInverterManagerSrgKey);
                vsql.Append(" and master_division_const_manager_id <> 0");
                vsql.Append(" )");

                var result = mDb.ExecSQL(vsql.ToString());
                // ExecSQL returning -1 is treated as failure; any other count, including 0 rows
                // deleted, counts as success.
                if (result == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }

        /// <summary> マスタデバイス定数詳細管理情報削除する </summary>
        private bool DeleteMasterDivisionConstDetailManager()
        {
            // Deletes detail rows by their parent division-constant key, found through this
            // model's parameter rows in the same way as the manager delete. That is why it runs
            // first in DeleteTroubleshootingInfo.
            try
            {   // マスタデバイス定数詳細管理情報削除
                StringBuilder vsql = new StringBuilder();
                vsql.Append(" delete");
                vsql.Append(" from");
                vsql.Append(" master_division_const_detail");
                vsql.Append(" where");
                vsql.Append(" master_division_const_manager_id in(");
                vsql.Append(" select");
                vsql.Append(" master_division_const_manager_id");
                vsql.Append(" from");
                vsql.Append(" parameter_info_manager");
                vsql.Append(" where");
                vsql.Append(" master_inverter_manager_id =").Append(mMasterInverterManagerSrgKey);
                vsql.Append(" and master_division_const_manager_id <> 0");
                vsql.Append(" )");

                var result = mDb.ExecSQL(vsql.ToString());
                if (result == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }

        /// <summary> パラメータ情報管理情報削除する </summary>
        private bool DeleteParameterInfoManager()
        {
            // Removes every parameter row of the current model; the update path inserts them again
            // afterwards with new _id values.
            try
            {   // パラメータ情報管理情報削除
                StringBuilder vsql = new StringBuilder();
                vsql.Append(" delete");
                vsql.Append(" from");
                vsql.Append(" parameter_info_manager");
                vsql.Append(" where");
                vsql.Append(" master_inverter_manager_id =").Append(mMasterInverterManagerSrgKey);

                var result = mDb.ExecSQL(vsql.ToString());
                if (result == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }

        /// <summary> 定数カテゴリ管理情報削除する </summary>
        private bool DeleteMasterCategoryManager()
        {
            // Unlike the other deletes, this one compares the model key with a quoted literal.
            try
            {   // 定数カテゴリ管理情報削除
                StringBuilder vsql = new StringBuilder();
                vsql.Append(" DELETE");
                vsql.Append(" FROM");
                vsql.Append("     master_category_manager");
                vsql.Append(" WHERE");
                vsql.Append(" master_category_manager.master_inverter_manager_id ='" +
                        mMasterInverterManagerSrgKey + "'");

                var result = mDb.ExecSQL(vsql.ToString());
                if (result == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }

        /// <summary> 定数サブカテゴリ管理情報削除する </summary>
        private bool DeleteMasterSubCategoryManager()
        {
            // Removes all of the model's subcategories. This runs before the category delete, so
            // child rows go before their parents.
            try
            {   // 定数サブカテゴリ管理情報削除
                StringBuilder vsql = new StringBuilder();
                vsql.Append(" DELETE");
                vsql.Append("  FROM");
                vsql.Append("   master_sub_category_manager");
                vsql.Append(" WHERE");
                vsql.Append("   master_inverter_manager_id =" + mMasterInverterManagerSrgKey);
                vsql.Append(" ");

                var result = mDb.ExecSQL(vsql.ToString());
                if (result == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
                return false;
            }

            return true;
        }

        #endregion

        /// <summary> パラメータ情報管理テーブルのマップを取得する</summary>
        /// <param name="masterInverterManagerSrgKey"> 機種キー情報 </param>
        /// <returns> マップで返す </returns>
        private Dictionary<int, string> GetPreParameterMap(int masterInverterManagerSrgKey)
        {
            // Builds an _id-to-parameter-number map of the model's current rows; the update path
            // uses it as the "before" picture. When there are no rows it returns an empty map. If
            // anything throws, the error is logged and the entries read so far are returned.
            Dictionary<int, string> preParameterMap = new Dictionary<int, string>();
            try
            {
                // sql
                StringBuilder vsql_select = new StringBuilder();
                vsql_select.Append(" SELECT ");
                vsql_select.Append("   _id, parameter_no ");
                vsql_select.Append("   FROM ");
                vsql_select.Append("     parameter_info_manager ");
                vsql_select.Append("   WHERE ");
                vsql_select.Append("     master_inverter_manager_id = " + masterInverterManagerSrgKey);

                IEnumerable<Vparameter_map> work_list = mDb.Query<Vparameter_map>(vsql_select.ToString());

                foreach (var record in work_list)
                {
                    preParameterMap.Add(Convert.ToInt32(record._id), record.parameter_no);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
            }
            return preParameterMap;
        }

        /// <summary> パラメータ情報管理テーブルのマップを取得する</summary>
        /// <param name="masterInverterManagerSrgKey"> 機種キー情報 </param>
        /// <returns> マップで返す </returns>
        private Dictionary<string, int> GetParameterMap(int masterInverterManagerSrgKey)
        {
            // Builds the inverse map, from parameter number to _id. If a parameter number occurs
            // twice for the model, Add throws; the error is logged and only the entries added
            // before that point are returned.
            Dictionary<string, int> preParameterMap = new Dictionary<string, int>();
            try
            {
                // sql
                StringBuilder vsql_select = new StringBuilder();
                vsql_select.Append(" SELECT ");
                vsql_select.Append("   parameter_no, _id ");
                vsql_select.Append("   FROM ");
                vsql_select.Append("     parameter_info_manager ");
                vsql_select.Append("   WHERE ");
                vsql_select.Append("     master_inverter_manager_id = " + masterInverterManagerSrgKey);

                IEnumerable<Vparameter_map> work_list = mDb.Query<Vparameter_map>(vsql_select.ToString());

                foreach (var record in work_list)
                {
                    preParameterMap.Add(record.parameter_no, Convert.ToInt32(record._id));
                }
            }
            catch (Exception e)
            {
                LogUtil.e("TRACE:", e.ToString());
            }
            return preParameterMap;
        }

        /// <summary>
        /// Repoints history rows from old parameter keys to new ones through the parameter number.
        /// For example, with old {12: "P1"} and new {"P1": 57}, rows holding 12 are updated to 57.
        /// History keys not found in the old map are left alone. A number missing from the new map
        /// throws KeyNotFoundException, which gives false, and earlier updates stay applied.
        /// </summary>
        private bool UpdateParameterInfoManagerHistory(Dictionary<int, string> oldList, Dictionary<string, int> newList)
        {
            List<int> ids = new List<int>();
            try
            {   // パラメータ情報管理履歴更新
                StringBuilder vsql_select = new StringBuilder();
                vsql_select.Append(" select");
                vsql_select.Append(" parameter_info_manager_id ");
                vsql_select.Append(" FROM ");
                vsql_select.Append("   parameter_info_manager_history");

                // Reads the history keys of every model, not just this one, and collects them into
                // a list before any update runs.
                IEnumerable<Vparameter_history_srgkey> work_list = mDb.Query<Vparameter_history_srgkey>(vsql_select.ToString());
                foreach (var work_arr in work_list)
                {
                    ids.Add(work_arr.parameter_info_manager_id);
                }

                foreach (int id in ids)
                {
                    if (oldList.ContainsKey(id))
                    {
                        string parameterNo = oldList[id];
                        int new_id = newList[parameterNo];

                        StringBuilder vsql_update = new StringBuilder();
                        vsql_update.Append(" UPDATE");
                        vsql_update.Append("     parameter_info_manager_history ");
                        vsql_update.Append(" SET");
                        vsql_update.Append("     parameter_info_manager_id = " + new_id);
                        vsql_update.Append(" WHERE");
                        vsql_update.Append("     parameter_info_manager_id = " + id);

                        int result = mDb.ExecSQL(vsql_update.ToString());
                        if (result == -1)
                        {
                            return false;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                LogUtil.e(logTag, "UpdateParameterInfoManagerHistory() Exception", e);
                return false;
            }

            return true;
        }

        /// <summary> 参照文書画像管理テーブルへ登録する </summary>
        /// <param name="data"> ページシャス図書体モデル情報 </param>
        private void InsertReferenceDocumentImageManager(ParamXmlData data)
        {
            // 参照文書管理情報
            for (int i = 0; i < data.imageList.fileList.Count; i++)
            {
                // Inserts one row per image file name, all linked to the current reference
                // document version key. An empty list inserts nothing, and a failed insert throws
                // "save error" to the caller's catch.
                Dictionary<string, string> insert = new Dictionary<string, string>();
                insert.Add("file_name", data.imageList.fileList[i]);
                insert.Add("reference_document_version_manager_id", mReferenceDocumentVersionManagerSrgKey.ToString());

                int result = mDb.Insert("reference_document_image_manager", null, insert);
                if (result == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
        }
        #endregion
    }
}
