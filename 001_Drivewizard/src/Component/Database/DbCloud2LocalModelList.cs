/*
 * Synchronizes a local SQLite catalogue of drive models and their reference documents with a
 * parsed model-list XML, and deletes the data of models or locales that the XML no longer lists. A
 * caller runs Start to open the shared connection mDb and begin a transaction, then Flush, then
 * Finish to commit or Cancel to end the transaction without committing. Every private helper uses
 * mDb, so each depends on Start having run. Flush first calls DeleteContentsUpdate, which clears
 * child tables through DeleteRelationDb and the Delete* helpers, and then inserts new models or,
 * when the list version changed, updates existing ones. Static helpers open their own connection
 * to read the version and region and to wipe all tables.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DriveWizard.Component.Database.Data;
using DriveWizard.Component.Xml.Data;
using static DriveWizard.Component.Utils.SmartOperatorUtil;
using DriveWizard.Utils;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// The db cloud2 local model list.
    /// </summary>
    public class DbCloud2LocalModelList
	{
        /// <summary>
        /// Tag
        /// </summary>
        public const string LogTag = "DbRegisterModelList";

        /// <summary>
        /// 一括処理の分割数
        /// </summary>
        private const int BACH_COMMIT_SPRIT_SIZE = 500;

		/// <summary>
		/// Table操作クラス.
		/// </summary>
		private SQLiteDB mDb;

		/// <summary>
		/// translate start
		/// </summary>
		public virtual void Start()
		{
			// Flush and every private helper use this connection. Until Start runs, mDb is null
			// and those helpers fail with NullReferenceException. Finish and Cancel tolerate a
			// null mDb through the ?. operator.
			mDb = DbApi.OpenDatabase();
			// All writes of one Start, Flush and Finish run share this transaction, so the deletes
			// and inserts are kept together when Finish commits. None of them is kept when Cancel
			// ends the transaction without the success mark.
			mDb.BeginTransaction();
			Reset();
		}

        /// <summary>
        /// データをDBに保存する
        /// </summary>
        /// <param name="data">ModelListXmlData</param>
        /// <returns>true:成功/false:失敗</returns>
        public virtual bool Flush(ModelListXmlData data)
        {
            // XMLにデータがいない場合失敗を返す
            if (data.items.Count <= 0)
            {
                // An empty item list is refused before any delete runs. Otherwise
                // DeleteContentsUpdate would build an empty id list, treat every stored model as
                // absent from the XML and remove all of them.
                LogUtil.e(this.ToString(), "data.items.Count = 0");
                return false;
            }
            // Deletion runs before the insert and update loop, so models and locales dropped from
            // the XML are removed first. If deletion fails, Flush returns false and the partial
            // deletes sit in the open transaction, where Cancel leaves them uncommitted.
            if (!DeleteContentsUpdate(data))
            {
                LogUtil.e(this.ToString(), "Db delete failed");
                return false;
            }

            try
			{
                // Read once before the loop, so every item is compared against the version stored
                // before this Flush, even after SetVersion has changed it while handling an
                // earlier item. GetVersion opens its own connection through DbApi.OpenDatabase
                // instead of using mDb.
                long dbvers = GetVersion();

				// upadte
				string model = string.Empty;
				// SetVersion rewrites model_list_version on every row, so this flag limits it to
				// one call per Flush. Example: stored 3 and XML 4 give version 4 and pre-version 3
				// after the first call, but a second call would copy 4 into the pre-version and
				// lose 3.
				bool versionUpdated = false;
				// The item index i is also passed to InsertMasterInverterManager and
				// UpdateMasterInverterManager, which read data.items[i] for product_model and
				// default_locale_name.
				for (int i = 0; i < data.items.Count; i++)
				{
                    ModelListXmlData.Item item = data.items[i];

                    // モデルが違う可能性があるので取得
                    foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                    {
                        // After this loop, model holds the pType of the last summary, and that
                        // value alone decides whether the item already exists. The per-summary
                        // insert below looks each summary up by its own pType instead.
                        model = summary.pType;
                        // マスタロケールマネージャーテーブルのソースキーを取得
                        int mstLocaleMngSrgKey = SelectMasterLocaleManagerInfo(summary.lang);
                        // 空の場合インサートを行う
                        if (mstLocaleMngSrgKey == 0)
                        {
                            // マスタロケールマネージャーテーブル追加処理を行う
                            InsertSelectMasterLocaleManagerInfo(summary.lang);
                        }
                    }
                    // マニュアルのベースURL
                    string base_url = item.contents.@base;

					// A key of 0 means no master_inverter_manager row has this inverter_id, which
					// selects the insert branch. A nonzero key with a changed list version selects
					// the update branch. A nonzero key with the same version leaves the item
					// untouched.
					var mstInverterMngSrgKey = SelectMasterInverterManagerSrgKeyAndVersion(model);
					if (mstInverterMngSrgKey == 0)
					{
                        // 特機名
                        string inverter_name = "";

                        // 特機名を取得する
                        foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                        {
                            // If reading the device language throws, the error is logged and the
                            // loop moves to the next summary, so inverter_name can still fall back
                            // to default_locale below.
                            try
                            {
                                // Localeが設定言語の場合は特機名はそれにする
                                if (LocaleUtil.GetLanguageSetting().Equals(summary.lang))
                                {
                                    // The value stored is the language code itself, not a display
                                    // name. It is used only to pick which summary the loop below
                                    // inserts.
                                    inverter_name = summary.lang;
                                    break;
                                }
                            }
                            catch (Exception e)
                            {
                                LogUtil.e(LogTag, "Flush() Exception", e);
                            }
                        }
                        // 特機IDなかった場合デフォルトの特機IDを使用する
                        if (string.IsNullOrWhiteSpace(inverter_name))
                        {
                            // This fallback applies when no summary matches the device language.
                            // If default_locale also matches no summary lang, the loop below
                            // inserts nothing for this item, and no model row is created.
                            inverter_name = item.default_locale;
                        }


                        // 機種名ループ
                        foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                        {
                            // Only the summary whose lang equals the chosen language is stored.
                            // Example: with summaries in ja and en and device language en, only
                            // the en summary produces the model row, its language row and its
                            // document rows.
                            if (inverter_name.Equals(summary.lang))
                            {
                                // マスタ特機リストのTBLにインサート
                                PreferenceUtil.PutDisplayNewIconFlag(true);

                                // The key is taken before the insert because the new model row
                                // stores it in inverter_supplementary_id. InsertMasterLanguageInfo
                                // then writes a master_language row with exactly this _id, which
                                // links the two rows.
                                int descId = GetMasterLanguageManagerSrgKey();
                                InsertMasterInverterManager(data, item, summary, i, descId);
                                // The model is looked up again by the summary's pType to get the
                                // _id the insert just created. The document rows below need that
                                // _id as their foreign key.
                                mstInverterMngSrgKey = SelectMasterInverterManagerSrgKeyAndVersion(summary);

                                // 機種名保管管理データ取得
                                int mstLocaleMngSrgKey = SelectMasterLocaleManagerInfo(summary.lang);

                                // マスタ言語テーブルにデータ挿入
                                InsertMasterLanguageInfo(descId, mstLocaleMngSrgKey, mstInverterMngSrgKey, summary.desc);

                                // マスタドキュメントバーションテーブルにインサート
                                for (int idx = 0; idx < item.contents.monitor.list.Count; idx++)
                                {
                                    // Each content list is stored with its own document_type code:
                                    // monitor 4, param 2, alarm 1, state 3 and html5Help 5. The
                                    // update branch uses the same pairing, and type 5 changes how
                                    // InsertReferenceDocumentVersionManager builds content_url.
                                    InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 4, base_url, item.contents.monitor.list[idx]);
                                }
                                for (int idx = 0; idx < item.contents.param.list.Count; idx++)
                                {
                                    InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 2, base_url, item.contents.param.list[idx]);
                                }
                                for (int idx = 0; idx < item.contents.alarm.list.Count; idx++)
                                {
                                    InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 1, base_url, item.contents.alarm.list[idx]);
                                }
                                for (int idx = 0; idx < item.contents.state.list.Count; idx++)
                                {
                                    InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 3, base_url, item.contents.state.list[idx]);
                                }
                                for (int idx = 0; idx < item.contents.html5Help.list.Count; idx++)
                                {
                                    // For html5Help entries (type 5), the stored content_url is
                                    // the entry's path alone, with no base_url in front.
                                    InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 5, base_url, item.contents.html5Help.list[idx]);
                                }
                            }
                        }
					}
					else if ((mstInverterMngSrgKey != 0) && (System.Convert.ToInt32(data.version) != dbvers))
					{
                        // バージョンを更新する
                        if (!versionUpdated)
                        {
                            // This runs on the first changed item only, before that item's rows
                            // are touched. Every model row present at that moment gets the new
                            // version, including rows for items handled later in this loop, and
                            // keeps its old version in model_list_pre_version.
                            SetVersion(data.version);
                            versionUpdated = true;
                        }

                        // 新アイコンの状態を切り替えるためにtrueを格納する
                        PreferenceUtil.PutDisplayNewIconFlag(true);

                        // 言語用Idを取得
                        int masterLanguageManagerSrgKey = DbUtil.GetSupplementaryId(mstInverterMngSrgKey);

                        // マスタ言語テーブルのデータを更新
                        foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                        {
                            // Only language rows that already exist for this key and locale are
                            // changed. A summary in a language the model had no row for is not
                            // added here, because UpdateMasterLanguageInfo issues an UPDATE only.
                            // The value written to the language column is summary.desc.
                            UpdateMasterLanguageInfo(masterLanguageManagerSrgKey, SelectMasterLocaleManagerInfo(summary.lang), summary.desc);
                        }

                        // マスタモデルマネージャー
                        UpdateMasterInverterManager(data, item.summaries[0], i, mstInverterMngSrgKey);

						// マスタドキュメントバーションテーブルを更新
						for (int idx = 0; idx < item.contents.monitor.list.Count; idx++)
						{
                            // レコードの存在を確認して、無ければインサートする
							if (!UpdateReferenceDocumentVersionManager(mstInverterMngSrgKey, 4, base_url,
                                item.contents.monitor.list[idx], item.contents.monitor.list[idx].edition))
                            {
							    // UpdateReferenceDocumentVersionManager returns false both when no
							    // row matched and when it threw. Either case falls through to a
							    // fresh insert for that document type and edition.
							    InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 4, base_url, item.contents.monitor.list[idx]);
                            }
						}
						// The same update-or-insert pattern repeats for each remaining list, with
						// the document_type codes used by the insert branch.
						for (int idx = 0; idx < item.contents.param.list.Count; idx++)
						{
                            // レコードの存在を確認して、無ければインサートする
                            if (!UpdateReferenceDocumentVersionManager(mstInverterMngSrgKey, 2, base_url,
                                item.contents.param.list[idx], item.contents.param.list[idx].edition))
                            {
                                InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 2, base_url, item.contents.param.list[idx]);
                            }
						}
						for (int idx = 0; idx < item.contents.alarm.list.Count; idx++)
						{
                            // レコードの存在を確認して、無ければインサートする
                            if (!UpdateReferenceDocumentVersionManager(mstInverterMngSrgKey, 1, base_url,
                                item.contents.alarm.list[idx], item.contents.alarm.list[idx].edition))
                            {
                                InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 1, base_url, item.contents.alarm.list[idx]);
                            }
						}
						for (int idx = 0; idx < item.contents.state.list.Count; idx++)
						{
                            // レコードの存在を確認して、無ければインサートする
                            if (!UpdateReferenceDocumentVersionManager(mstInverterMngSrgKey, 3, base_url,
                                item.contents.state.list[idx], item.contents.state.list[idx].edition))
                            {
                                InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 3, base_url, item.contents.state.list[idx]);
                            }
						}
                        for (int idx = 0; idx < item.contents.html5Help.list.Count; idx++)
						{
                            // レコードの存在を確認して、無ければインサートする
                            if (!UpdateReferenceDocumentVersionManager(mstInverterMngSrgKey, 5, base_url,
                                item.contents.html5Help.list[idx], item.contents.html5Help.list[idx].edition))
                            {
                                InsertReferenceDocumentVersionManager(mstInverterMngSrgKey, 5, base_url, item.contents.html5Help.list[idx]);
                            }
						}
					}
				}
                // Flush returns true even if some document inserts failed, because
                // InsertReferenceDocumentVersionManager logs and swallows its own errors.
                return true;
			}
			catch (Exception e)
			{
				// Any other exception is logged and rethrown, for example a FormatException from
				// Convert.ToInt32 when data.version is not numeric. Flush leaves the transaction
				// open, so the caller can still end it with Cancel.
				LogUtil.e("[TRACE:]", "DbCloud2LocalModelList");
				throw e;
			}
		}

        /// <summary>
        /// 正常終了
        /// </summary>
        public void Finish()
        {
            // Setting the success mark before EndTransaction is what makes this run's writes
            // persist. Each Start needs one matching Finish or Cancel, since both end the
            // transaction that Start began.
            mDb?.SetTransactionSuccessful();
            mDb?.EndTransaction();
        }

		/// <summary>
		/// 異常終了
		/// </summary>
		public void Cancel()
		{
			// Cancel ends the transaction without SetTransactionSuccessful, the mark that Finish
			// sets first.
			mDb?.EndTransaction();
        }

        /// <summary>
        /// リセット
        /// </summary>
        private void Reset()
		{
        }

		/// <summary>
		/// マスタロケールマネージャーに保存
		/// </summary>		
		/// <param name="edition">LanguageSetting 端末で使用しての言語.</param>
		/// <returns>返却値</returns>
		private int InsertSelectMasterLocaleManagerInfo(string edition)
		{
			// Insert's return value is passed back unchanged, except that -1 is turned into an
			// exception, so callers never receive -1. Flush ignores the returned value and looks
			// the key up again with SelectMasterLocaleManagerInfo.
			int rt = 0;
			try
			{
                Dictionary<string, string> initialValue = new Dictionary<string, string>();

                // Only locale_name is supplied, and the database assigns the _id key itself.
                initialValue.Add("locale_name", edition);
                rt = mDb.Insert("master_locale_manager", null, initialValue);

                if (rt == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
			catch (Exception e)
			{
                // The error is logged and rethrown, so a failed locale insert aborts the whole
                // Flush.
                LogUtil.e(ToString(), "InsertSelectMasterLocaleManagerInfo");
				throw e;
			}
			return rt;
		}


        /// <summary>
        /// マスタロケールマネージャー取得
        /// </summary>
        /// <param name="edition">LanguageSetting 端末で使用しての言語.</param>
        /// <returns>返却値</returns>
        private int SelectMasterLocaleManagerInfo(string edition)
		{
			// rt stays 0 when the query gives nothing, and callers treat 0 as "no locale row with
			// this name". Example: if en has no row, Flush sees 0 and inserts it.
			int rt = 0;
			try
			{
				//クエリ作成
                rt = mDb.ExecuteScalar<int>("select _id from master_locale_manager where locale_name = ?", new object[] { edition });
			}
			catch (Exception e)
			{
                // Errors propagate to the caller. This lookup runs inside Flush and inside delete
                // and update helpers, so a failure here aborts whichever caller used it.
                LogUtil.e(ToString(), "SelectMasterLocaleManagerInfo");
				throw e;
			}
			return rt;
		}


        /**
         * <pre>
         * マスタ特機情報テーブルよりデータを取得する.
         * </pre>
         * 
         * @param data
         *            Xmlの機種Id取得
         * @return 返却値
         */
        private int SelectMasterInverterManagerSrgKeyAndVersion(ModelListXmlData.Item.Summary data)
        {
            // Only _id is selected, from the row whose inverter_id equals the summary's pType. No
            // version column is read, and callers treat 0 as "not found".
            int rt = 0;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" select");
                sbSQL.Append("     _id");
                sbSQL.Append(" from");
                sbSQL.Append("     master_inverter_manager");
                sbSQL.Append(" where");
                sbSQL.Append(" inverter_id = ?");
                // The pType is bound to the ? placeholder rather than written into the SQL text.
                rt = mDb.ExecuteScalar<int>(sbSQL.ToString(), new object[] { data.pType });
            }
            catch (Exception e)
            {
                LogUtil.e(ToString(), "SelectMasterInverterManagerSrgKeyAndVersion");
                throw e;
            }
            return rt;
        }

        /**
         * <pre>
         * マスタ特機情報テーブルよりデータを取得する.
         * </pre>
         * 
         * @param data
         *            機種Id取得
         * @return 返却値
         */
        private int SelectMasterInverterManagerSrgKeyAndVersion(string inverterid)
        {
            // This is the same query as the Summary overload, keyed by a raw inverter id.
            // DeleteContentsUpdate uses it for ids read from the database or the XML, and Flush
            // uses it for the item's last summary pType.
            int rt = 0;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" select");
                sbSQL.Append("     _id");
                sbSQL.Append(" from");
                sbSQL.Append("     master_inverter_manager");
                sbSQL.Append(" where");
                sbSQL.Append(" inverter_id = ?");

                rt = mDb.ExecuteScalar<int>(sbSQL.ToString(), new object[] { inverterid });
            }
            catch (Exception e)
            {
                LogUtil.e(ToString(), "SelectMasterInverterManagerSrgKeyAndVersion");
                throw e;
            }
            return rt;
        }

        /**
         * <pre>
         * マスタ特機情報テーブル追加処理を行う
         * </pre>
         * 
         * @param data
         *            書き込みに使用するデータ(XmlData)
         * @param idx
         *            機種名のインデックス
         * @param descId
         *            説明文
         */
        private void InsertMasterInverterManager(ModelListXmlData data, ModelListXmlData.Item model, ModelListXmlData.Item.Summary item, int idx, int descId)
        {
            // DB保存用変数
            Dictionary<string, string> initialValue = new Dictionary<string, string>();

            // inverter_id is the column that both overloads of
            // SelectMasterInverterManagerSrgKeyAndVersion search, so it must equal the pType that
            // Flush looks up right after this insert.
            initialValue.Add("inverter_id", item.pType);
            initialValue.Add("inverter_name", item.name);
            // descId must equal the _id that InsertMasterLanguageInfo writes next.
            // UpdateInverterDescription can later repoint this column to a newer master_language
            // row.
            initialValue.Add("inverter_supplementary_id", descId.ToString());
            initialValue.Add("userregion", data.userregion);
            initialValue.Add("manual_url", data.documentListURL);
            // A new model starts with the list's version and a pre-version of 0. SetVersion moves
            // the version into model_list_pre_version at the next version change.
            initialValue.Add("model_list_version", data.version);
            // idx indexes data.items, so it must be the position of the item being inserted. Flush
            // passes its loop index i.
            initialValue.Add("product_model", data.items[idx].model);
            initialValue.Add("model_list_pre_version", 0.ToString());
            initialValue.Add("default_locale_name", data.items[idx].default_locale);
            // webからデータを取得するようにしているためこの値はデフォルト
            initialValue.Add("software_version_ptn", "01010");

            // データーベースに保存する
            if (mDb.Insert("master_inverter_manager", null, initialValue) == -1)
            {
                // This exception reaches Flush's outer catch, which logs it and rethrows it.
                throw new ArgumentException("save error");
            }
        }

        /**
         * <pre>
         * マスタ特機情報テーブル更新処理を行う
         * </pre>
         * 
         * @param data
         *            書き込みに使用するデータ(XmlData)
         * @param idx
         *            機種名のインデックス
         * @param masterInverterManagerSrgKey
         *            主キー
         */
        private bool UpdateMasterInverterManager(ModelListXmlData data, ModelListXmlData.Item.Summary item, int idx, int masterInverterManagerSrgKey)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(" update");
                builder.Append("   master_inverter_manager");
                builder.Append(" set");
                builder.Append("   inverter_name = ? ,");
                builder.Append("   manual_url = ? ,");
                builder.Append("   product_model = ? ,");
                builder.Append("   default_locale_name = ?");
                builder.Append(" where");
                // The key is an int, so it is appended as digits. The four text values are bound
                // to the ? placeholders in order: name, manual URL, product model, default locale.
                builder.Append("   _id = " + masterInverterManagerSrgKey);

                // model_list_version is not changed here, because SetVersion handles it once per
                // Flush. A negative ExecSQL result returns false, but Flush does not check this
                // return value.
                if (mDb.ExecSQL(builder.ToString(), item.name, data.documentListURL,
                    data.items[idx].model, data.items[idx].default_locale) < 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(ToString(), "UpdateMasterInverterManager");
                throw e;
            }
            return true;
        }

        /// <summary>
        /// 参照ドキュメントバージョン管理テーブル追加処理を行う
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <param name="document_type">document_type</param>
        /// <param name="baseUrl">baseUrl</param>
        /// <param name="contents">contents</param>
        private void InsertReferenceDocumentVersionManager(int masterInverterManagerSrgKey, int document_type, string baseUrl, ModelListXmlData.Item.Contents.Data contents)
        {
            try
            {
                // ロケールのキーを取得する
                int mstLocaleMngSrgKey = SelectMasterLocaleManagerInfo(contents.edition);

                // Only -1 is rejected here. A 0 from the lookup passes through and is stored in
                // master_locale_manager_id.
                if (mstLocaleMngSrgKey == -1)
                {
                    throw new ArgumentException("select error");
                }

                // The timestamp is a year-month-day, 24-hour string, stored as text in
                // update_time.
                var dateStr = DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss");

                // DB保存用変数
                Dictionary<string, string> initialValue = new Dictionary<string, string>();

                initialValue.Add("master_locale_manager_id", mstLocaleMngSrgKey.ToString());
                initialValue.Add("master_inverter_manager_id", masterInverterManagerSrgKey.ToString());
                initialValue.Add("document_type", document_type.ToString());
                initialValue.Add("update_time", dateStr);
                initialValue.Add("major_version", contents.major);
                initialValue.Add("minor_version", contents.minor);
                // A newly inserted document has no previous version, so both pre-update columns
                // start at 0. UpdateReferenceDocumentVersionManager later copies the old major and
                // minor values into them.
                initialValue.Add("pre_update_major_version", 0.ToString());
                initialValue.Add("pre_update_minor_version", 0.ToString());
                // Example: base_url A/ and path b.html give content_url A/b.html for every type
                // except 5, while type 5 stores b.html alone. base_url is also stored in its own
                // column either way.
                if (5 != document_type)
                {
                    initialValue.Add("content_url", baseUrl + contents.path);
                }
                else
                {
                    initialValue.Add("content_url", contents.path);
                }
                initialValue.Add("base_url", baseUrl);

                // データーベースに保存する
                if (mDb.Insert("reference_document_version_manager", null, initialValue) == -1)
                {
                    throw new ArgumentException("save error");
                }
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed, so Flush continues with the next document and
                // still returns true. The row for this document is then simply absent.
                LogUtil.e(LogTag,"InsertReferenceDocumentVersionManager() Exception:" + e.Message);
            }
        }

        /// <summary>
        /// 参照ドキュメントバージョン管理テーブル更新処理を行う
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <param name="document_type">document_type</param>
        /// <param name="baseUrl">baseUrl</param>
        /// <param name="contents">contents</param>
        /// <param name="lang">lang</param>
        /// <returns></returns>
        private bool UpdateReferenceDocumentVersionManager(int masterInverterManagerSrgKey, int document_type,
             string baseUrl, ModelListXmlData.Item.Contents.Data contents, string lang)
        {
            try
            {
                StringBuilder select = new StringBuilder();

                select.Append(" SELECT");
                select.Append("     update_status, ");
                select.Append("     major_version, ");
                select.Append("     minor_version ");
                select.Append(" FROM");
                select.Append("   reference_document_version_manager");
                select.Append(" WHERE");
                select.Append("   master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);
                // The locale key is looked up from the entry's edition. The row is matched on
                // model, locale and document type together, the same three keys the UPDATE below
                // uses.
                select.Append("   and master_locale_manager_id = ").Append(SelectMasterLocaleManagerInfo(contents.edition));
                select.Append("   and document_type = ").Append(document_type);
                select.Append(" LIMIT 1");
                // LIMIT 1 means at most one existing row decides the new update_status.
                var _refDocVers = mDb.Query<VDbDocumentVersion>(select.ToString());

                // The status stays 0 when no row exists. In that case the UPDATE below matches
                // nothing and the method returns false, which makes Flush insert the row instead.
                var update_status = 0;
                foreach (VDbDocumentVersion refDocVer in _refDocVers)
                {
                    // 現在のupdate_status,major_version,minor_versionを取得する

                    // 現在のupdate_statusの値を取得する
                    update_status = refDocVer.update_status;
                    // DBに登録されているバージョンを取得
                    var update_status_major_version = refDocVer.major_version;
                    var update_status_minor_version = refDocVer.minor_version;

                    // トラブル対応でDBに最新のファイルが含まれているか確認
                    if (update_status != DbConstantInfo.UpdateStatusInfo.DOWNLOADED)
                        break;
                    // マイナーとメジャーが一致していたらbreak
                    else if (update_status_major_version.Equals(contents.major)
                        && update_status_minor_version.Equals(contents.minor))
                        break;
                    else
                    {
                        // 一致していなかったら更新ありにする
                        update_status = DbConstantInfo.UpdateStatusInfo.UPDATE;
                        // The resulting status: a row not yet DOWNLOADED keeps its status. A
                        // DOWNLOADED row with the same major and minor stays DOWNLOADED. A
                        // DOWNLOADED row whose version differs, say stored 1.2 against XML 1.3,
                        // becomes UPDATE.
                        break;
                    }
                }

                // content_url follows the same rule as the insert: type 5 keeps the path alone,
                // and every other type puts baseUrl in front.
                string contentUrl = (5 != document_type) ? baseUrl + contents.path : contents.path;

                StringBuilder builder = new StringBuilder();
                builder.Append(" update");
                builder.Append("   reference_document_version_manager");
                builder.Append(" set");
                builder.Append("   major_version = ?");
                builder.Append("   ,minor_version = ?");
                builder.Append("   ,content_url  = ?");
                builder.Append("   ,base_url  = ?");
                // The timestamp is inlined as a quoted literal. It comes from DateUtils
                // formatting, not from XML data.
                builder.Append("   ,update_time ='").Append(DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss")).Append("'");
                // SQLite evaluates every SET expression against the row as it was before the
                // update. These two assignments therefore copy the old major and minor into the
                // pre-update columns, even though major_version and minor_version receive new
                // values in the same statement.
                builder.Append("   ,pre_update_major_version  = major_version");
                builder.Append("   ,pre_update_minor_version  = minor_version");
                // update_status is an int and is appended as digits.
                builder.Append("   ,update_status = ").Append(update_status);

                builder.Append(" where");
                builder.Append("   master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);
                builder.Append("   and master_locale_manager_id = ").Append(SelectMasterLocaleManagerInfo(contents.edition));
                builder.Append("   and document_type = ").Append(document_type);
                // Zero affected rows counts as failure, so a missing row returns false just as an
                // error does. The four ? placeholders are bound to major, minor, content URL and
                // base URL, in that order.
                if (mDb.ExecSQL(builder.ToString(), contents.major, contents.minor, contentUrl, baseUrl) <= 0)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(ToString(), "UpdateReferenceDocumentVersionManager() Exception", e);
                // Errors return false instead of propagating, which makes Flush fall back to an
                // insert for this document.
                return false;
            }
            return true;
        }

        /// <summary>
        /// DBからエリアコードを取得
        /// </summary>
        /// <returns></returns>
        public static string GetAreaCode()
        {
            // The method is static, so it cannot use mDb. It opens its own connection through
            // DbApi and can run without Start.
            SQLiteDB mDB = DbApi.OpenDatabase();
            string areacode = string.Empty;

            try
            {
                // ExecuteScalar yields a single value, even if models carry several distinct
                // regions. Any exception is ignored, and areacode keeps its empty-string start
                // value.
                areacode = mDB.ExecuteScalar<string>("select distinct userregion from master_inverter_manager;");
            }
            catch (Exception)
            {
                // DB内が空 
            }

            return areacode;
        }

        /// <summary>
        /// バージョンを取得する
        /// </summary>
        /// <returns></returns>
        public static long GetVersion()
        {
            SQLiteDB mDB = DbApi.OpenDatabase();

            // LIMIT 1 without ORDER BY reads whichever row comes first. This relies on all rows
            // carrying the same version, which SetVersion maintains by writing every row.
            string sql = "SELECT model_list_version FROM master_inverter_manager limit 1;";
           
            // Flush compares this value with data.version converted to int to decide whether
            // existing models need their update branch.
            return mDB.ExecuteScalar<long>(sql);          
        }

        /// <summary>
        /// プレビジョンを取得する
        /// </summary>
        /// <returns></returns>
        public static long GetPreVersion()
        {
            SQLiteDB mDB = DbApi.OpenDatabase();

            // This reads the value that SetVersion moved aside. A model that was inserted and
            // never updated holds 0 here.
            string sql = "SELECT model_list_pre_version FROM master_inverter_manager limit 1;";

            return mDB.ExecuteScalar<long>(sql);
        }

        /// <summary>
        /// バージョンを更新する
        /// </summary>
        /// <param name="version"></param>
        /// <returns></returns>
        public virtual bool SetVersion(string version)
        {
            try
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(" update ");
                builder.Append("   master_inverter_manager");
                builder.Append(" set ");
                builder.Append("     model_list_version = ?");
                // There is no WHERE clause, so every model row gets the new version. Because
                // SQLite evaluates SET against pre-update values, each row's old version is copied
                // into model_list_pre_version. Example: stored 12 and XML 13 give version 13 and
                // pre-version 12.
                builder.Append("     ,model_list_pre_version = model_list_version");

                // Only -1 counts as failure, so an empty table updates zero rows and still returns
                // true. Flush does not check this return value.
                if (mDb.ExecSQL(builder.ToString(), version) == -1)
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;

        }

        /**
         * マスタ言語テーブルの次のIDを取得
         *
         * @return
         */
        private int GetMasterLanguageManagerSrgKey()
        {
            int maxSrgKey = 0;
            try
            {
                //クエリ作成
                StringBuilder builder = new StringBuilder();
                // max(_id) is NULL on an empty table. The blank check below turns that into 0, so
                // the first key handed out is 1.
                builder.Append("select max(_id) from master_language");

                //選択
                string str = mDb.ExecuteScalar<string>(builder.ToString());

                if (!string.IsNullOrWhiteSpace(str))
                {
                    maxSrgKey = int.Parse(str);
                }

            }
            catch (Exception e)
            {
                LogUtil.e(ToString(), "GetMasterLanguageManagerSrgKey");
                throw e;
            }
            // Example: a highest existing _id of 41 gives 42. Nothing is inserted here, so
            // InsertMasterLanguageInfo must use the key before another master_language row can
            // take it.
            return (maxSrgKey + 1);
        }



        /**
         * <pre>
         * マスタ言語情報テーブル追加処理を行う。
         * </pre>
         * 
         * @param data
         *            Xml情報
         * @param masterInverterManagerSrgKey
         *            保管管理データ.
         * @param masterLocaleManagerSrgKey
         *            マスタ言語管理データ.
         */
        private void InsertMasterLanguageInfo(int masterLanguageManagerSrgKey, int masterLocaleManagerSrgKey,
                int masterInverterManagerSrgKey, string lang)
        {
            // DB保存用変数
            Dictionary<string, string> initialValue = new Dictionary<string, string>();

            initialValue.Add("master_locale_manager_id", masterLocaleManagerSrgKey.ToString());
            // _id is set explicitly to the key from GetMasterLanguageManagerSrgKey, so it equals
            // the model row's inverter_supplementary_id.
            initialValue.Add("_id", masterLanguageManagerSrgKey.ToString());
            initialValue.Add("master_inverter_manager_id", masterInverterManagerSrgKey.ToString());
            // Flush passes summary.desc as lang, so the language column holds the summary's
            // description text. A null value throws NullReferenceException at ToString, which
            // aborts Flush.
            initialValue.Add("language", lang.ToString());
            if (mDb.Insert("master_language", null, initialValue) == -1)
            {
                throw new ArgumentException("save error");
            }
        }

		/**
		 * <pre>
		 * マスタ言語情報更新処理を行う。
		 * </pre>
		 * 
		 * @param data
		 *            Xml情報
		 * @param masterInverterManagerSrgKey
		 *            保管管理データ.
		 * @param masterLocaleManagerSrgKey
		 *            マスタ言語管理データ.
		 */
		private bool UpdateMasterLanguageInfo(int masterLanguageManagerSrgKey, int masterLocaleManagerSrgKey, string lang)
		{
			try
			{
                //クエリ作成
                StringBuilder builder = new StringBuilder();
				builder.Append(" UPDATE");
				builder.Append("   master_language");
				builder.Append(" SET");
				builder.Append("   language = ?");
				builder.Append(" WHERE");
				// Both keys narrow the update to one row of one locale. If the row belongs to
				// another locale, nothing changes and the method still returns true, because only
				// -1 counts as failure.
				builder.Append("   master_locale_manager_id = ").Append(masterLocaleManagerSrgKey);
				builder.Append("   AND _id = ").Append(masterLanguageManagerSrgKey);
				if (mDb.ExecSQL(builder.ToString(), lang) == -1)
				{
					return false;
				}
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "UpdateMasterLanguageInfo() Exception:" , e);
				throw e;
			}
			return true;
		}

        /**
         * <pre>
         * マスタ言語情報テーブルよりデータを取得する.
         * </pre>
         * 
         * @param inverterManagerSrgKey
         *            保管管理データ.
         *            マスタ言語管理データ.
         * @return 返却値
         */
        private int GetMasterLanguageManagerInfoSrgKey(int srgKey)
        {
            int rt = 0;
            try
            {
                //クエリ作成
                StringBuilder builder = new StringBuilder();
                builder.Append(" select");
                builder.Append("     mstInverterMng.inverter_supplementary_id");
                builder.Append(" from");
                builder.Append("     master_inverter_manager mstInverterMng");
                builder.Append(" where");
                // The key is appended as digits. The result is the model's
                // inverter_supplementary_id, which is the master_language _id holding that model's
                // description.
                builder.Append("     mstInverterMng._id =").Append(srgKey);

                //選択
                rt = mDb.ExecuteScalar<int>(builder.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e(ToString(), "GetMasterLanguageManagerInfoSrgKey");
                throw e;
            }
            return rt;
        }


        /// <summary>
        /// 機器文字エリアが異なる場合にDB内を削除する
        /// </summary>
        /// <returns>true: 成功 false: 失敗</returns>
        public static bool IsInternalDbDeleteDifferentArea()
        {
            LogUtil.e("IsInternalDbDeleteDifferentArea", "Area Change ALL Delete!!");

            // isTransaction records whether this method opened the transaction. Only in that case
            // does it set the success mark and end the transaction, so an enclosing transaction is
            // left for its owner to finish.
            bool isTransaction = false;
            SQLiteDB db = DbApi.OpenDatabase();

            // When a transaction is already open on this connection, the deletes run inside it and
            // are kept or dropped together with the caller's work.
            if (!(db.connection.IsInTransaction))
            {
                // トランザクション開始
                db.BeginTransaction();
                isTransaction = true;
            }

            bool isResult = false;
            try
            {
                // Tables are emptied in the order of deleteQueryList. The first -1 stops the loop
                // with isResult false.
                foreach (string sql in deleteQueryList)
                {
                    // テーブルを削除
                    if (db.ExecSQL(sql) == -1)
                    {
                        isResult = false;
                        break;
                    }

                    // isResult is set after each successful statement, so it ends true only when
                    // all 21 deletes succeed.
                    isResult = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("IsInternalDbDeleteDifferentArea", "IsInternalDbDeleteDifferentArea");
                throw e;
            }
            finally
            {
                // The success mark is set only when this method owns the transaction and every
                // delete succeeded. Otherwise EndTransaction below ends the transaction without
                // the mark.
                if (isResult && isTransaction)
                {
                    db.SetTransactionSuccessful();
                }
            }

            if (isTransaction)
            {
                db.EndTransaction();
            }

            return isResult;
        }

        /// <summary>
        /// データの更新を行います
        /// </summary>
        /// <param name="data"></param>
        private bool DeleteContentsUpdate(ModelListXmlData data)
        {
            // XMLの特機IDのみを格納するリスト
            List<string> inverteridList = new List<string>();
            // XMLの最新言語リストを格納するリスト
            List<List<string>> dbLocaleLangList = new List<List<string>>();
            // XMLのデフォルト言語を格納するリスト
            List<String> defLocale = new List<string>();
            // パースして使用する言語
            string nonEditionLanguage = "";

            // If reading the device language fails, nonEditionLanguage stays empty. Then no
            // summary with a non-empty lang matches it, and each item falls back to its
            // default_locale.
            try
            {
                // パースして使用する言語を格納
                nonEditionLanguage = LocaleUtil.GetLanguageSetting();
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteContentsUpdate() Exception:", e);
            }

            // A single pass builds three collections: the distinct pTypes in order of first
            // appearance, one language list per item, and one chosen language per item.
            foreach (ModelListXmlData.Item item in data.items)
            {
                // 言語設定の一時リスト
                List<string> localeList = new List<string>();
                int cnt = 0;

                // 特機名を取得する
                string inverter_name = "";

                foreach (ModelListXmlData.Item.Summary summary in item.summaries)
                {
                    // XMLの機種IDを格納する
                    if (!inverteridList.Contains(summary.pType))
                    {
                        // Duplicate pTypes are skipped, so a pType shared by two items appears
                        // once. The locale loop below indexes dbLocaleLangList and defLocale by
                        // position in this list, which lines up with item positions when each item
                        // brings exactly one new pType.
                        inverteridList.Add(summary.pType);
                    }
                    // 言語リストを格納する
                    localeList.Add(summary.lang);

                    // Localeが設定言語の場合は特機名はそれにする
                    if (nonEditionLanguage.Equals(summary.lang))
                    {
                        // Unlike the matching loop in Flush, this loop does not break, so with
                        // duplicate languages the last match is kept. The chosen language string
                        // is the same either way.
                        inverter_name = summary.lang;
                    }

                    // cnt counts every summary, so it always equals item.summaries.Count, and the
                    // check below adds exactly one entry per item.
                    cnt++;
                }

                // 特機IDなかった場合デフォルトの特機IDを使用する
                if (string.IsNullOrWhiteSpace(inverter_name))
                {
                    inverter_name = item.default_locale;
                }

                // 言語設定を格納するリスト内にローカライズしているもう一つの一覧を格納
                if (item.summaries.Count == cnt)
                {
                    // 言語設定リストを格納する
                    dbLocaleLangList.Add(localeList);

                    // デフォルトの言語を格納
                    defLocale.Add(inverter_name);
                }
            }

            // 上書き処理分のデータを作成
            List<string> deleteList = new List<string>();
            // This collects stored inverter ids that no longer appear in the XML. Example: the
            // database has A, B and C and the XML lists B and D, so A and C go on the delete list,
            // and D is left for Flush to insert.
            foreach (String dbinv_id in SelectAllInverterId())
            {
                String str = dbinv_id;
                for (int j = 0; j < inverteridList.Count; j++)
                {
                    if (str.Equals(inverteridList[j]))
                    {
                        // Setting str to null marks a match, which keeps this id off the delete
                        // list.
                        str = null;
                        break;
                    }
                }
                if (str != null)
                {
                    deleteList.Add(str);
                }
            }


            // 更新削除リストの数分だけループ
            foreach (String str in deleteList)
            {
                // マスタ特機マスタキー取得
                int mstInverterMngSrgKey = SelectMasterInverterManagerSrgKeyAndVersion(str);

                // マスタモデルマネージャーテーブル削除
                if (!DeleteMasterInverterManager(mstInverterMngSrgKey))
                {
                    // The model row is removed before its children, and DeleteRelationDb then
                    // works from the key value alone. Any false result stops this method, and
                    // Flush returns false with the earlier deletes still in the open transaction.
                    return false;
                }
                // 特機ID(DcServers)に紐づくDB削除
                if (!DeleteRelationDb(mstInverterMngSrgKey, 0, true))
                {
                    // localeId 0 selects every locale and also the units table. Passing true
                    // removes the language row that the model references as well.
                    return false;
                }
            }

            // ローカライズ対応削除処理
            for (int i = 0; i < inverteridList.Count; i++)
            {
                // 特機IDからマスター特機マスキーを検索
                int mstInverterMngSrgKey = SelectMasterInverterManagerSrgKeyAndVersion(inverteridList[i]);

                // ロケールを指定して参照文書バージョン管理テーブルを抽出
                int[] localeIdAry = SelectAllReferenceDocumentVersionManagerLocale(mstInverterMngSrgKey);

                // 重複なしのローカライズ文字列リスト
                List<string> alreadyLocaleNameList = new List<string>();
                // Document rows give one locale id per row, so a locale appears once per document
                // type, and the names are deduplicated here. For a pType not yet stored, the key
                // comes back as 0.
                foreach (int localeIdx in localeIdAry)
                {
                    // ロケール名取得
                    string localeName = DbApi.GetMasterLocaleName(localeIdx);
                    // 同一のものが無い場合のみ、登録する。
                    if (!alreadyLocaleNameList.Contains(localeName))
                    {
                        alreadyLocaleNameList.Add(localeName);
                    }
                }

                // ローカライズ文字列比較→更新前リスト格納
                List<string> localelist = dbLocaleLangList[i];

                // 更新前ローカライズ文字列リスト文ループ
                for (int dbIdx = 0; dbIdx < alreadyLocaleNameList.Count; dbIdx++)
                {
                    // 最初の添字
                    int localeIdx = 0;

                    // After this loop, localeIdx equals localelist.Count only when the stored
                    // locale name matches none of the item's summary languages. Example: stored ja
                    // and en with only en in the XML means ja is the locale to remove.
                    for (; localeIdx < localelist.Count; localeIdx++)
                    {
                        // 一行ごとにローカライズ状態を確認
                        if (alreadyLocaleNameList[dbIdx].Equals(localelist[localeIdx]))
                        {
                            break;
                        }
                    }

                    // ローカライズしているもう一つの言語が無い場合削除
                    if (localeIdx == localelist.Count)
                    {
                        // 言語用IDを取得
                        int languageManagerSrgKey = DbUtil.GetSupplementaryId(mstInverterMngSrgKey);

                        // ローカライズID確認
                        int localeID = SelectMasterLocaleManagerInfo(alreadyLocaleNameList[dbIdx]);

                        // マスター言語マネージャーテーブルからロケールIDを取得
                        int languageLocalID = GetMasterLanguageManagerLocaleId(languageManagerSrgKey);

                        // 削除するローカライズがメインテーブルと比較して存在した時
                        if (localeID == languageLocalID)
                        {
                            // XMLファイルのローカライズが存在する場合は、更新する
                            int mstLocaledMngSrgKey = SelectMasterLocaleManagerInfo(defLocale[i]);

                            // マスター言語管理テーブルのローカライズ置き換え
                            UpdateMasterLanguageInfoInverter(languageManagerSrgKey, mstLocaledMngSrgKey);

                            // マスタ言語テーブルを削除する
                            if (!DeleteRelationDb(mstInverterMngSrgKey, localeID, false))
                            {
                                // This branch runs when the removed locale is the one the model's
                                // main language row points at. That row is first repointed to the
                                // item's chosen language so it survives, and then DeleteRelationDb
                                // runs with the locale id. The locale filter applies only to the
                                // language and document-version deletes, so tables such as alarm,
                                // monitor and parameter data are cleared for the whole model.
                                return false;
                            }
                        }
                        else
                        {
                            // マスタ言語テーブルを削除する
                            if (!DeleteMasterLangStateInfo(mstInverterMngSrgKey, localeID, false))
                            {
                                // Otherwise only this locale's other language rows are deleted.
                                // Passing false keeps the row whose _id is the model's
                                // supplementary id.
                                return false;
                            }
                            // 参照文書バージョンテーブルなどを削除する
                            if (!DeleteReferenceVersionManager(mstInverterMngSrgKey, localeID))
                            {
                                // Then this locale's document version rows and their list,
                                // sub-list, detail and image children are deleted, and all other
                                // model data stays.
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        

        /// <summary>
        /// マスタ特機マネージャーに登録している特機ID一覧取得
        /// </summary>
        /// <returns>取得結果</returns>
        private string[] SelectAllInverterId()
        {
            // The array starts empty so that a failed query returns no ids. In that case no stored
            // model counts as missing from the XML, and none is deleted.
            string[] rt = new string[0];

            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();

                sbSQL.Append(" select");
                sbSQL.Append(" inverter_id");
                sbSQL.Append(" from");
                sbSQL.Append(" master_inverter_manager");

                List<VDbMasterInverterManager> list = mDb.Query<VDbMasterInverterManager>(sbSQL.ToString());

                int i = 0;
                // The array is sized to the row count and filled in query order, with one
                // inverter_id per model row.
                rt = new String[list.Count];

                foreach (VDbMasterInverterManager item in list)
                {
                    rt[i] = item.inverter_id;
                    i++;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SelectAllInverterId() Exception:", e);
            }
            return rt;
        }

        /**
        * マスタ言語マネージャーのサプリメンタリIDを更新する
        * 
        * @param inverterManagerSrgKey
        *            特機マネージャーのソースキー
        * @param lang
        *            端末で使用している言語
        * @return
        */
        public bool UpdateInverterDescription(SQLiteDB db, String lang, int inverterManagerSrgKey)
        {
            try
            {
                // This method works on the connection passed in rather than mDb, so it does not
                // depend on Start. The key read here is the model's current supplementary id.
                int masterLanguageManagerSrgKey = DbUtil.GetSupplementaryId(inverterManagerSrgKey);

                // マスター言語テーブル取得
                String localeName = "";
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append("SELECT");
                sbSQL.Append("    language");
                sbSQL.Append(" FROM");
				sbSQL.Append("     master_language");
				sbSQL.Append(" WHERE");
                sbSQL.Append("     _id = " + masterLanguageManagerSrgKey);
                sbSQL.Append(" AND");
                sbSQL.Append("     master_inverter_manager_id = " + inverterManagerSrgKey);

                // A null result compares unequal to any non-null lang, which leads to the insert
                // below.
                localeName = db.ExecuteScalar<String>(sbSQL.ToString());

                // 取得したマスター言語テーブルと一致しない場合、データを書き換える。
                if (!(lang.Equals(localeName)))
                {
                    // データーベース保存変数
                    Dictionary<string, string> initialValue = new Dictionary<string, string>();

                    // The locale id comes back from DbApi.GetSettingLocaleId as a string and goes
                    // into the row unchanged.
                    String typeId = DbApi.GetSettingLocaleId(inverterManagerSrgKey);

                    initialValue = new Dictionary<string, string>();
                    initialValue.Add("master_locale_manager_id", typeId);
                    initialValue.Add("master_inverter_manager_id", inverterManagerSrgKey.ToString());
                    initialValue.Add("language", lang);
                    // Unlike InsertMasterLanguageInfo, no _id is supplied here, so the database
                    // assigns it. GetMaxPrimaryKey then reads it back as the highest key in the
                    // table.
                    if (db.Insert("master_language", null, initialValue) == -1)
                    {
                        throw new ArgumentException("save error");
                    }

                    // Reading the maximum requires that no other master_language insert happens
                    // between the insert above and this read.
                    int masterLanguageManagerID = db.GetMaxPrimaryKey("master_language");

                    //クエリ作成
                    sbSQL = new StringBuilder();
                    sbSQL.Append(" update");
                    sbSQL.Append("   master_inverter_manager");
                    sbSQL.Append(" set");
                    // The model row is repointed to the new language row, and the previous
                    // language row is left in the table.
                    sbSQL.Append("   inverter_supplementary_id =" + masterLanguageManagerID);
                    sbSQL.Append(" where");
                    sbSQL.Append("   _id = " + inverterManagerSrgKey);
                    if (db.ExecSQL(sbSQL.ToString()) < 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
                LogUtil.e("UpdateInverterDescription", "Exception:" + e.Message);
                // Any failure, including a null lang, is logged and reported as false instead of
                // being thrown.
                return false;
            }
            return true;
        }

     

        /// <summary>
        /// 指定した特機ID(DcServers)に紐づくDbを消去する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">マスタ特機キー</param>
        /// <param name="localeId">特機Id</param>
        /// <param name="isModelNameDelete">モデル名削除ステータス</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteRelationDb(int mstInverterMngSrgKey, int localeId, bool isModelNameDelete)
        {
            // マスタ言語情報削除
            if (!DeleteMasterLangStateInfo(mstInverterMngSrgKey, localeId, isModelNameDelete))
            {
                // Each helper logs its own error and returns false, and the chain stops at the
                // first false. Deletes that ran earlier stay in the open transaction.
                return false;
            }
            // マスタアラーム情報削除
            if (!DeleteMasterAlarmInfoManager(mstInverterMngSrgKey))
            {
                return false;
            }
            // アラームタイプマネージャー削除
            if (!DeleteAlarmTypeManager(mstInverterMngSrgKey))
            {
                return false;
            }
            // マスタ分類定数 明細テーブル削除
            if (!DeleteMasterDivisionConstDetailManager(mstInverterMngSrgKey))
            {
                // This step must run before the monitor and parameter deletes below. It finds the
                // division ids by reading master_division_const_manager_id from
                // monitor_info_manager and parameter_info_manager.
                return false;
            }
            // マスタ分類定数テーブル削除
            if (!DeleteMasterDivisionConstManager(mstInverterMngSrgKey))
            {
                return false;
            }
            // モニタ情報テーブル削除
            if (!DeleteMonitorInfoManager(mstInverterMngSrgKey))
            {
                // Inside DeleteMonitorInfoManager, the monitor bit rows are removed before the
                // monitor rows they reference.
                return false;
            }
            // パラメータ情報テーブル削除
            if (!DeleteParameterInfoManager(mstInverterMngSrgKey))
            {
                return false;
            }
            // マスタサブカテゴリーマネージャテーブル削除
            if (!DeleteMasterSubCategoryManager(mstInverterMngSrgKey))
            {
                return false;
            }
            // マスタカテゴリーマネージャテーブル削除
            if (!DeleteMasterCategoryManager(mstInverterMngSrgKey))
            {
                return false;
            }
            // 参照文書明細テーブル削除
            if (!DeleteReferenceDocumentDetail(0, mstInverterMngSrgKey))
            {
                // documentType 0 selects all document types. These joins go through
                // master_inverter_manager, so after DeleteContentsUpdate has deleted the model row
                // they match nothing. DeleteReferenceVersionManager below removes the same rows
                // without that join.
                return false;
            }
            // 参照文書サブ一覧テーブル削除
            if (!DeleteReferenceDocumentSubList(0, mstInverterMngSrgKey))
            {
                return false;
            }
            // 参照文書一覧テーブル削除
            if (!DeleteReferenceDocumentList(0, mstInverterMngSrgKey))
            {
                // The order is detail, then sub-list, then list, because each subquery reaches its
                // rows through parent rows that the next step deletes.
                return false;
            }
            // 参照文書バージョン管理テーブル、参照文書画像テーブル削除
            if (!DeleteReferenceVersionManager(mstInverterMngSrgKey, localeId))
            {
                // Inside this call, detail, sub-list, list, image and version rows are deleted in
                // child-to-parent order, filtered by locale unless localeId is 0.
                return false;
            }
            // マスタ単位テーブル削除
            if (0 == localeId)
            {
                // master_units rows are keyed only by model, so they are removed only when the
                // whole model is deleted, which localeId 0 signals.
                if (!DeleteUnits(mstInverterMngSrgKey))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// マスタ言語テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <param name="locale">locale</param>
        /// <param name="isModelNameDelete">isModelNameDelete</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMasterLangStateInfo(int masterInverterManagerSrgKey, int locale, bool isModelNameDelete)
        {
            bool rt = false;
            try
            {
                // SQL文作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     master_language");
                sbSQL.Append(" where");

                if (!isModelNameDelete)
                {
                    int masterlanguageManagerSrcKey = DbUtil.GetSupplementaryId(masterInverterManagerSrgKey);
                    // This excludes the row the model references through
                    // inverter_supplementary_id, so a locale cleanup keeps the model's main
                    // language row. Example for key 3, supplementary 7 and locale 2: delete from
                    // master_language where _id not in(7) and master_inverter_manager_id = 3 and
                    // master_locale_manager_id = 2.
                    sbSQL.Append(" _id not in(" + masterlanguageManagerSrcKey + ")");
                    sbSQL.Append(" and");
                }
                sbSQL.Append(" master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);

                // A locale of 0 adds no locale filter, so every language row of the model that the
                // _id rule above allows is deleted.
                if (0 != locale)
                {
                    sbSQL.Append(" and");
                    sbSQL.Append(" master_locale_manager_id = ").Append(locale);
                }

                // マスタ言語テーブル削除
                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    // Zero deleted rows still counts as success, and only -1 from ExecSQL is
                    // failure. Exceptions are logged and turned into false.
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterLangStateInfo() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// アラーム情報テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterMngSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMasterAlarmInfoManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     master_alarm_info_manager");
                sbSQL.Append(" where");
                sbSQL.Append("     master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                // As in the other single-table deletes, only -1 counts as failure, and no matching
                // rows still returns true.
                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterAlarmInfoManager() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        /// アラームタイプマネージャー削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterMngSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteAlarmTypeManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     alarm_type_manager");
                sbSQL.Append(" where");
                sbSQL.Append("     master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteAlarmTypeManager() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        /// 分類定数 明細テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMasterDivisionConstDetailManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            // forFlg marks the first term of each OR chain so that the separator is written only
            // between terms. It is reset before every chain.
            bool forFlg = true;

            try
            {
                // 第二 分類定数管理SRGKEY格納リスト
                List<int> sDivisionConstMngIDs = new List<int>();

                //マスタ分類定数管理ID取得-SQL文
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" SELECT DISTINCT ");
                sbSQL.Append("   master_division_const_manager_id delId ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("   monitor_info_manager ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("   master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);

                // 分類定数管理IDを取得して格納する
                List<VDbDeleteParameterInfo> list1 = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                // DISTINCT applies to each query separately, so an id used by both monitor and
                // parameter rows appears twice in the combined list. The OR chains built from the
                // list tolerate the repeat.
                foreach (VDbDeleteParameterInfo data in list1)
                {
                    // 分類定数管理IDをリストに格納
                    sDivisionConstMngIDs.Add(data.delId);
                }

                sbSQL = new StringBuilder();
                sbSQL.Append(" SELECT DISTINCT ");
                sbSQL.Append("   master_division_const_manager_id delId ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("   parameter_info_manager ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("   master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);

                // 分類定数管理IDを取得して格納する
                List<VDbDeleteParameterInfo> list2 = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                foreach (VDbDeleteParameterInfo data in list2)
                {
                    // 分類定数管理IDをリストに格納
                    sDivisionConstMngIDs.Add(data.delId);
                }

                // 分類管理IDが0以上
                if (sDivisionConstMngIDs.Count > 0)
                {
                    // リスト追加処理を行う
                    List<List<int>> sIdsList = SplitListItem(sDivisionConstMngIDs, BACH_COMMIT_SPRIT_SIZE);

                    // 第二 分類定数管理ID用リスト作成
                    List<int> subDivisionConstMngIDs = new List<int>();
                    // Ids are queried in batches of BACH_COMMIT_SPRIT_SIZE (500) to limit the
                    // length of each OR chain. Example: 1200 ids give three queries, with 500, 500
                    // and 200 terms.
                    foreach (List<int> sIds in sIdsList)
                    {
                        //マスタ第二分類定数管理ID取得-SQL文
                        sbSQL = new StringBuilder();
                        sbSQL.Append(" SELECT DISTINCT ");
                        sbSQL.Append("   master_sub_division_const_manager_id delId ");
                        sbSQL.Append(" FROM ");
                        sbSQL.Append("   master_division_const_detail ");
                        sbSQL.Append(" WHERE ");
                        forFlg = true;

                        // 分類管理リストのループ
                        foreach (int id in sIds)
                        {
                            if (!forFlg)
                            {
                                sbSQL.Append(" OR ");
                            }
                            // For ids 5 and 9, the loop appends master_division_const_manager_id =
                            // 5 OR master_division_const_manager_id = 9 after WHERE.
                            sbSQL.Append(" master_division_const_manager_id = ").Append(id);
                            forFlg = false;
                        }

                        // 第二分類管理IDを取得して格納する
                        List<VDbDeleteParameterInfo> subList = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                        // Sub-division ids from all batches are gathered before any delete runs.
                        // Ids repeated between batches stay duplicated.
                        foreach (VDbDeleteParameterInfo data in subList)
                        {
                            // 分類定数管理IDをリストに格納
                            subDivisionConstMngIDs.Add(data.delId);
                        }
                    }

                    // 第二分類管理IDリストが0以上
                    if (subDivisionConstMngIDs.Count > 0)
                    {
                        // リスト追加処理を行う
                        List<List<int>> delIdsList = SplitListItem(subDivisionConstMngIDs, BACH_COMMIT_SPRIT_SIZE);

                        // Sub-division detail rows are deleted before the division detail rows,
                        // because the sub-division ids were read from
                        // master_division_const_detail, whose rows are removed next.
                        foreach (List<int> delIds in delIdsList)
                        {
                            //マスタ第二分類定数明細テーブル削除-SQL文
                            sbSQL = new StringBuilder();
                            sbSQL.Append(" DELETE");
                            sbSQL.Append(" FROM ");
                            sbSQL.Append("   master_sub_division_const_detail ");
                            sbSQL.Append(" WHERE ");
                            forFlg = true;

                            // 分類管理リストのループ
                            foreach (int id in delIds)
                            {
                                if (!forFlg)
                                {
                                    sbSQL.Append(" OR ");
                                }
                                sbSQL.Append(" master_sub_division_const_manager_id = ").Append(id);
                                forFlg = false;
                            }

                            if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                            {
                                // A -1 result throws, so the catch below logs it and the method
                                // returns false.
                                throw new Exception("Delete Failed Exception");
                            }
                        }
                    }

                    //マスタ分類定数明細テーブル削除-SQL文
                    sbSQL = new StringBuilder();
                    sbSQL.Append(" DELETE ");
                    sbSQL.Append(" FROM ");
                    sbSQL.Append("   master_division_const_detail ");
                    sbSQL.Append(" WHERE ");
                    // This final delete is not split into batches: every collected division id
                    // goes into a single OR chain.
                    forFlg = true;

                    // 分類管理リストのループ
                    foreach (int id in sDivisionConstMngIDs)
                    {
                        if (!forFlg)
                        {
                            sbSQL.Append(" OR ");
                        }
                        sbSQL.Append("   master_division_const_manager_id = ").Append(id);
                        forFlg = false;
                    }

                    if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                    {
                        rt = true;
                    }
                }
                else
                {
                    // 分類管理IDが0以下
                    rt = true;
                }
            }
            catch (Exception e)
            {
                // Exceptions become false, which stops DeleteRelationDb.
                LogUtil.e(LogTag, "DeleteMasterDivisionConstDetailManager() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// マスタ分類定数テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMasterDivisionConstManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                // SQL文作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE");
                sbSQL.Append(" FROM");
                sbSQL.Append(" master_division_const_manager");
                sbSQL.Append(" WHERE");
                sbSQL.Append(" master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterDivisionConstManager() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// モニタ情報テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMonitorInfoManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //モニタ情報テーブル削除処理
                List<int> monitorInfoMngIDs = new List<int>();
 
                // モニタ情報テーブル取得
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" SELECT");
                sbSQL.Append("   _id delId");
                sbSQL.Append(" FROM");
                sbSQL.Append("   monitor_info_manager");
                sbSQL.Append(" WHERE");
                sbSQL.Append("   master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                // 分類定数管理IDを取得して格納する
                List<VDbDeleteParameterInfo> list = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                foreach (VDbDeleteParameterInfo data in list)
                {
                    // 分類定数管理IDをリストに格納
                    monitorInfoMngIDs.Add(data.delId);
                }

                // Bit rows reference monitor rows through monitor_info_manager_id, so they are
                // deleted first, in batches of 500 ids.
                if (monitorInfoMngIDs.Count > 0)
                {
                    // リスト追加処理を行う
                    List<List<int>> delIdsList = SplitListItem(monitorInfoMngIDs, BACH_COMMIT_SPRIT_SIZE);

                    foreach (List<int> delIds in delIdsList)
                    {
                        // SQL文作成
                        sbSQL = new StringBuilder();
                        sbSQL.Append(" DELETE");
                        sbSQL.Append(" FROM");
                        sbSQL.Append("   monitor_info_bit_manager");
                        sbSQL.Append(" WHERE");
                        bool forFlg = true;

                        // 分類管理リストのループ
                        foreach (int id in delIds)
                        {
                            if (!forFlg)
                            {
                                sbSQL.Append(" OR ");
                            }
                            sbSQL.Append(" monitor_info_manager_id = ").Append(id);
                            forFlg = false;
                        }

                        if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                        {
                            throw new Exception("Delete Failed Exception");
                        }
                    }
                }

                // SQL文作成
                sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE");
                sbSQL.Append(" FROM");
                sbSQL.Append("   monitor_info_manager");
                sbSQL.Append(" WHERE");
                sbSQL.Append("   master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                // The monitor rows are then removed by model key, whether or not any bit rows were
                // found.
                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMonitorInfoManager() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// パラメータ情報テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteParameterInfoManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //クエリ作成
                List<int> parameterInfoMngIDs = new List<int>();

                //SQL文作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" SELECT");
                sbSQL.Append("   _id delId");
                sbSQL.Append(" FROM");
                sbSQL.Append("   parameter_info_manager");
                sbSQL.Append(" WHERE");
                sbSQL.Append("   master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                // パラメータ情報管理IDを取得して格納する
                List<VDbDeleteParameterInfo> list = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                foreach (VDbDeleteParameterInfo data in list)
                {
                    // パラメータ情報管理IDをリストに格納
                    parameterInfoMngIDs.Add(data.delId);
                }

                // 分類履歴テーブルからパラメータ情報マネージャテーブルIDを取得して格納する
                //SQL文作成
                sbSQL = new StringBuilder();
                List<int> delIds = new List<int>();

                // This reads every distinct parameter id in the whole history table, not only this
                // model's. The loop below keeps only the ids that are also among this model's
                // parameter ids.
                sbSQL.Append(" SELECT DISTINCT");
                sbSQL.Append("   parameter_info_manager_id delId");
                sbSQL.Append(" FROM ");
                sbSQL.Append("   parameter_info_manager_history");
                List<VDbDeleteParameterInfo> queryList = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                foreach (VDbDeleteParameterInfo data in queryList)
                {
                    // パラメータ情報管理IDをリストに格納
                    delIds.Add(data.delId);
                }

                List<int> hitPkList = new List<int>();

                // List.Contains scans the list, so this matching costs the product of the two list
                // sizes.
                foreach (int pk in delIds)
                {
                    if (parameterInfoMngIDs.Contains(pk))
                    {
                        // 見つかった場合、削除対象とする
                        hitPkList.Add(pk);
                    }
                }

                // The matched history rows are deleted in a single OR chain, without batching.
                if (hitPkList.Count > 0)
                {
                    // SQL文作成
                    sbSQL = new StringBuilder();
                    sbSQL.Append(" DELETE");
                    sbSQL.Append(" FROM");
                    sbSQL.Append("   parameter_info_manager_history");
                    sbSQL.Append(" WHERE");
                    bool forFlg = true;

                    // 分類管理リストのループ
                    foreach (int id in hitPkList)
                    {
                        if (!forFlg)
                        {
                            sbSQL.Append(" OR ");
                        }
                        sbSQL.Append("   parameter_info_manager_id = ").Append(id);
                        forFlg = false;
                    }

                    if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                    {
                        // Returning false here skips the parameter delete, and the rows deleted so
                        // far stay in the transaction.
                        return false;
                    }
                }

                // パラメータ情報テーブル削除処理
                // SQL文作成
                sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE");
                sbSQL.Append(" FROM");
                sbSQL.Append("   parameter_info_manager");
                sbSQL.Append(" WHERE");
                sbSQL.Append(" master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                {
                    return false;
                }

                rt = true;
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteParameterInfoManager() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        /// マスタサブカテゴリーマネージャテーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMasterSubCategoryManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE");
                sbSQL.Append(" FROM");
                sbSQL.Append("   master_sub_category_manager");
                sbSQL.Append(" WHERE");
                sbSQL.Append("   master_inverter_manager_id =").Append(masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterSubCategoryManager() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// マスタカテゴリーマネージャテーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        private bool DeleteMasterCategoryManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE");
                sbSQL.Append(" FROM");
                sbSQL.Append("     master_category_manager");
                sbSQL.Append(" WHERE");
                // The column is written table-qualified here, which has the same effect as the
                // unqualified form used in the other deletes.
                sbSQL.Append("  master_category_manager.master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterCategoryManager() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// 参照文書明細テーブル削除
        /// </summary>
        /// <param name="documentType">documentType</param>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        protected bool DeleteReferenceDocumentDetail(int documentType, int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     reference_document_detail_manager");
                sbSQL.Append(" where");
                // Detail rows are targeted through sub-list ids, reached by joining the model,
                // version, list and sub-list rows. The model filter sits in the first ON clause.
                sbSQL.Append("     reference_document_sub_list_manager_id in(");
                sbSQL.Append("         select");
                sbSQL.Append("             refDocSubList._id");
                sbSQL.Append("         from");
                sbSQL.Append("             master_inverter_manager masInverterMng");
                sbSQL.Append("             inner join");
                sbSQL.Append("                 reference_document_version_manager refDocVer");
                sbSQL.Append("             on  masInverterMng._id = refDocVer.master_inverter_manager_id");
                sbSQL.Append("             and masInverterMng._id = ").Append(masterInverterManagerSrgKey);
                sbSQL.Append("             inner join");
                sbSQL.Append("                 reference_document_list_manager refDocList");
                sbSQL.Append("             on  refDocVer._id = refDocList.reference_document_version_manager_id");
                // A nonzero documentType narrows the delete to that type. DeleteRelationDb passes
                // 0, so all types are deleted.
                if (0 != documentType)
                {
                    sbSQL.Append("             and refDocVer.document_type = ").Append(documentType);
                }
                sbSQL.Append("             inner join");
                sbSQL.Append("                 reference_document_sub_list_manager refDocSubList");
                sbSQL.Append("             on  refDocList._id = refDocSubList.reference_document_list_manager_id");
                sbSQL.Append("     )");

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteReferenceDocumentDetail() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// 参照文書サブ一覧テーブル削除
        /// </summary>
        /// <param name="documentType">documentType</param>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        protected bool DeleteReferenceDocumentSubList(int documentType, int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     reference_document_sub_list_manager");
                sbSQL.Append(" where");
                // This uses the same join chain as the detail delete, one level shorter: sub-list
                // rows whose list belongs to this model's version rows.
                sbSQL.Append("     reference_document_list_manager_id in(");
                sbSQL.Append("         select");
                sbSQL.Append("             refDocList._id");
                sbSQL.Append("         from");
                sbSQL.Append("             master_inverter_manager masInverterMng");
                sbSQL.Append("             inner join");
                sbSQL.Append("                 reference_document_version_manager refDocVer");
                sbSQL.Append("             on  masInverterMng._id = refDocVer.master_inverter_manager_id");
                sbSQL.Append("             and masInverterMng._id = ").Append(masterInverterManagerSrgKey);
                sbSQL.Append("             inner join");
                sbSQL.Append("                 reference_document_list_manager refDocList");
                sbSQL.Append("             on  refDocVer._id = refDocList.reference_document_version_manager_id");
                if (0 != documentType)
                {
                    sbSQL.Append("             and refDocVer.document_type = ").Append(documentType);
                }
                sbSQL.Append("     )");

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteReferenceDocumentSubList() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// 参照文書一覧テーブル削除
        /// </summary>
        /// <param name="documentType">documentType</param>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        protected bool DeleteReferenceDocumentList(int documentType, int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     reference_document_list_manager");
                sbSQL.Append(" where");
                // This deletes list rows whose version row belongs to the model. It runs after the
                // sub-list delete, so the sub-list join could still find these list rows.
                sbSQL.Append("     reference_document_version_manager_id in(");
                sbSQL.Append("         select");
                sbSQL.Append("             refDocVer._id");
                sbSQL.Append("         from");
                sbSQL.Append("             master_inverter_manager masInverterMng");
                sbSQL.Append("             inner join");
                sbSQL.Append("                 reference_document_version_manager refDocVer");
                sbSQL.Append("             on  masInverterMng._id = refDocVer.master_inverter_manager_id");
                sbSQL.Append("             and masInverterMng._id = ").Append(masterInverterManagerSrgKey);
                if (0 != documentType)
                {
                    sbSQL.Append("             and refDocVer.document_type = ").Append(documentType);
                }
                sbSQL.Append("     )");

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteReferenceDocumentList() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// 参照文書バージョン管理テーブル、参照文書画像テーブル削除
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterMngSrgKey</param>
        /// <param name="localeId">ロケールID(0の場合は全ロケール)</param>
        /// <returns>成功 true、失敗 false</returns>
        protected bool DeleteReferenceVersionManager(int masterInverterManagerSrgKey, int localeId)
        {
            bool rt = false;
            try
            {
                List<int> delIds = new List<int>();

                // SQL文作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" SELECT ");
                sbSQL.Append(" _id delId ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("     reference_document_version_manager ");
                sbSQL.Append(" WHERE ");
                // Version ids are collected first because image rows are keyed by
                // reference_document_version_manager_id, and the version rows themselves are
                // deleted last.
                sbSQL.Append(" master_inverter_manager_id = " + masterInverterManagerSrgKey);

                // localeId 0 means all locales of the model. Any other value limits every delete
                // in this method to that locale's version rows.
                if (localeId != 0)
                {
                    sbSQL.Append(" AND master_locale_manager_id = " + localeId);
                }


                // 削除IDを取得して格納する
                List<VDbDeleteParameterInfo> list = mDb.Query<VDbDeleteParameterInfo>(sbSQL.ToString());
                foreach (VDbDeleteParameterInfo data in list)
                {
                    // 削除IDをリストに格納
                    delIds.Add(data.delId);
                }

                // 参照文書明細管理テーブル削除処理
                // SQL文作成
                sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("   reference_document_detail_manager ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("   _id IN ");
                sbSQL.Append("          ( ");
                sbSQL.Append("             SELECT ");
                sbSQL.Append("               refDocDetailListMng._id deleteId ");
                sbSQL.Append("             FROM ");
                sbSQL.Append("                 reference_document_detail_manager refDocDetailListMng");
                sbSQL.Append("                 INNER JOIN ");
                sbSQL.Append("                   reference_document_sub_list_manager refDocSubListMng");
                sbSQL.Append("                   ON  refDocSubListMng._id = refDocDetailListMng.reference_document_sub_list_manager_id");
                sbSQL.Append("                   INNER JOIN ");
                sbSQL.Append("                     reference_document_list_manager refDocListMng");
                sbSQL.Append("                     ON  refDocListMng._id = refDocSubListMng.reference_document_list_manager_id");
                sbSQL.Append("                     INNER JOIN ");
                sbSQL.Append("                       reference_document_version_manager refDocVerMng");
                sbSQL.Append("                       ON  refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sbSQL.Append("             WHERE ");
                // Unlike the Delete*List helpers above, these subqueries start from the child
                // tables and join up to the version row without master_inverter_manager. They
                // therefore still work after the model row is gone.
                sbSQL.Append("               refDocVerMng.master_inverter_manager_id = " + masterInverterManagerSrgKey);
                if (localeId != 0)
                {
                    sbSQL.Append(" AND master_locale_manager_id = " + localeId);
                }
                sbSQL.Append("          ) ");
                // Each of the three child deletes throws on -1, which ends the method with false
                // through the catch.
                if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                {
                    throw new Exception("delete error");
                }

                // 参照文書サブ一覧テーブル削除処理
                sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("   reference_document_sub_list_manager ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("   _id IN ");
                sbSQL.Append("          ( ");
                sbSQL.Append("             SELECT ");
                sbSQL.Append("               refDocSubListMng._id deleteId ");
                sbSQL.Append("             FROM ");
                sbSQL.Append("               reference_document_sub_list_manager refDocSubListMng");
                sbSQL.Append("               INNER JOIN ");
                sbSQL.Append("                 reference_document_list_manager refDocListMng");
                sbSQL.Append("                   ON  refDocListMng._id = refDocSubListMng.reference_document_list_manager_id");
                sbSQL.Append("                 INNER JOIN ");
                sbSQL.Append("                   reference_document_version_manager refDocVerMng");
                sbSQL.Append("                   ON  refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sbSQL.Append("             WHERE ");
                sbSQL.Append("               refDocVerMng.master_inverter_manager_id = " + masterInverterManagerSrgKey);
                if (localeId != 0)
                {
                    sbSQL.Append(" AND master_locale_manager_id = " + localeId);
                }
                sbSQL.Append("          ) ");

                if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                {
                    throw new Exception("delete error");
                }

                // 参照文書一覧テーブル削除処理
                sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("   reference_document_list_manager ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append("   _id IN ");
                sbSQL.Append("          ( ");
                sbSQL.Append("             SELECT ");
                sbSQL.Append("               refDocListMng._id  ");
                sbSQL.Append("             FROM ");
                sbSQL.Append("               reference_document_list_manager refDocListMng");
                sbSQL.Append("               INNER JOIN ");
                sbSQL.Append("                 reference_document_version_manager refDocVerMng");
                sbSQL.Append("                 ON  refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sbSQL.Append("             WHERE ");
                sbSQL.Append("               refDocVerMng.master_inverter_manager_id = " + masterInverterManagerSrgKey);
                if (localeId != 0)
                {
                    sbSQL.Append(" AND master_locale_manager_id = " + localeId);
                }
                sbSQL.Append("          ) ");

                if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                {
                    throw new Exception("delete error");
                }

                // 参照文書画像テーブル削除処理
                if (delIds.Count > 0)
                {
                    // This delete is skipped when there are no version ids, because an empty OR
                    // chain would leave a bare WHERE.
                    sbSQL = new StringBuilder();
                    sbSQL.Append(" DELETE ");
                    sbSQL.Append(" FROM ");
                    sbSQL.Append("     reference_document_image_manager ");
                    sbSQL.Append(" WHERE ");
                    bool forFlg = true;

                    // カテゴリー管理リストのループ
                    foreach (int id in delIds)
                    {
                        if (!forFlg)
                        {
                            sbSQL.Append(" OR ");
                        }
                        sbSQL.Append(" reference_document_version_manager_id = ").Append(id);
                        forFlg = false;
                    }

                    if (mDb.ExecSQL(sbSQL.ToString()) == -1)
                    {
                        throw new ArgumentException("delete error");
                    }
                }

                // 参照文書バージョン管理テーブル削除処理
                sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE ");
                sbSQL.Append(" FROM ");
                sbSQL.Append("     reference_document_version_manager ");
                sbSQL.Append(" WHERE ");
                sbSQL.Append(" master_inverter_manager_id = " + masterInverterManagerSrgKey);
                if (localeId != 0)
                {
                    sbSQL.Append(" AND master_locale_manager_id = " + localeId);
                }


                // The version rows go last, after every table that referenced them.
                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteReferenceVersionManager() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        /// 参照文書バージョン管理テーブルからロケールIDを取得する処理
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">特機データのSrcKey</param>
        /// <returns>ロケール登録id</returns>
        private int[] SelectAllReferenceDocumentVersionManagerLocale(int masterInverterManagerSrgKey)
        {
            // If the query fails, this empty array is returned. DeleteContentsUpdate then finds no
            // stored locales and removes none for that model.
            int[] rt = new int[0];

            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" select");
                sbSQL.Append("     master_locale_manager_id");
                sbSQL.Append(" from");
                sbSQL.Append("     reference_document_version_manager");
                sbSQL.Append(" where");
                sbSQL.Append(" master_inverter_manager_id = ").Append(masterInverterManagerSrgKey);
                
                // VDbTrobleshootState is used here only to map the master_locale_manager_id
                // column. The result has one id per version row, duplicates included.
                List<VDbTrobleshootState> list = mDb.Query<VDbTrobleshootState>(sbSQL.ToString());

                rt = new int[list.Count];
                int i = 0;

                foreach (VDbTrobleshootState item in list)
                {
                    rt[i] = item.master_locale_manager_id;
                    i++;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "SelectAllReferenceDocumentVersionManagerLocale() Exception:", e);
            }
            return rt;
        }

        /**
         * マスタ言語テーブルからロケールIDを取得する処理
         * 
         * @param languageManagerSrgKey
         *            マスタ言語データのSrcKey
         * @return ロケール登録id
         */
        private int GetMasterLanguageManagerLocaleId(int languageManagerSrgKey)
        {
            int localeId = 0;

            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append("select master_locale_manager_id from master_language ");
                sbSQL.Append(" where");
                sbSQL.Append("   _id = ").Append(languageManagerSrgKey);
                
                List<VDbTrobleshootState> list = mDb.Query<VDbTrobleshootState>(sbSQL.ToString());

                // If several rows match this _id, the last one read wins. If none match, the
                // result stays 0.
                foreach (VDbTrobleshootState item in list)
                {
                    localeId = item.master_locale_manager_id;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "GetMasterLanguageManagerLocaleId() Exception:" , e);
            }

            return localeId;
        }

        /// <summary>
        /// マスタ言語マネージャー情報(特機情報)の更新を行う
        /// </summary>
        /// <param name="masterLanguageManagerSrgKey">更新を行う対象のMasterLanguageManagerのソースキー</param>
        /// <param name="masterLocaleManagerSrgKey">更新するLanguageのソースキー</param>
        /// <returns>更新成功:true 失敗:false</returns>
        private bool UpdateMasterLanguageInfoInverter(int masterLanguageManagerSrgKey, int masterLocaleManagerSrgKey)
        {
            bool rt = false;
            try
            {
                // SQL文作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" update");
                sbSQL.Append("   master_language");
                sbSQL.Append(" set");
                // This repoints one language row to another locale. DeleteContentsUpdate uses it
                // so the model's main language row survives removal of its current locale.
                sbSQL.Append("   master_locale_manager_id = ").Append(masterLocaleManagerSrgKey);
                sbSQL.Append(" where");
                sbSQL.Append("   _id = ").Append(masterLanguageManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "UpdateMasterLanguageInfoInverter() Exception:" , e);
            }
            return rt;
        }

        /// <summary>
        /// マスタ特機情報テーブルを削除する
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterManagerSrgKey</param>
        /// <returns>成功 true、失敗 false</returns>
        public bool DeleteMasterInverterManager(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                //クエリ作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" delete");
                sbSQL.Append(" from");
                sbSQL.Append("     master_inverter_manager");
                sbSQL.Append(" where");
                // Only the model row is removed here. Its children are removed separately by
                // DeleteRelationDb.
                sbSQL.Append(" _id = ").Append(masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterInverterManager() Exception:" , e);
            }
            return rt;
        }


        /// <summary>
        /// マスタ単位テーブル削除処理
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">masterInverterMngSrgKey</param>
        /// <returns></returns>
        protected bool DeleteUnits(int masterInverterManagerSrgKey)
        {
            bool rt = false;
            try
            {
                // SQL文作成
                StringBuilder sbSQL = new StringBuilder();
                sbSQL.Append(" DELETE");
                sbSQL.Append(" FROM");
                sbSQL.Append("     master_units");
                sbSQL.Append(" WHERE");
                // Only -1 from ExecSQL is failure, so a model with no unit rows still returns
                // true.
                sbSQL.Append("     master_inverter_manager_id = " + masterInverterManagerSrgKey);

                if (mDb.ExecSQL(sbSQL.ToString()) != -1)
                {
                    rt = true;
                }
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteUnits() Exception:", e);
            }
            return rt;
        }

        /// <summary>
        /// リストを分割するメソッド
        /// </summary>
        /// <param name="srcList">リスト元</param>
        /// <param name="count">分割するリスト数</param>
        /// <returns>リスト</returns>
        public List<List<int>> SplitListItem(List<int> srcList, int count)
        {
            List<List<int>> dividedList = new List<List<int>>();

            int i = 0;
            // Example: 1200 items with count 500 give the ranges [0,500), [500,1000) and
            // [1000,1200). An empty list gives an empty result.
            int srcCnt = srcList.Count;

            // 分割するリスト数分ループ
            while (i < srcCnt)
            {
                // count must be positive for i to advance. With 0, every GetRange returns an empty
                // list, and a negative count makes GetRange throw ArgumentOutOfRangeException.
                List<int> sIds;
                // 対象=全体-処理済数
                int listCnt = srcCnt - i;

                //対象が分割数より多い場合は分割数分、それ以外は対象分リストに追加
                if (listCnt > count)
                {
                    // GetRange copies the slice into a new list, so later changes to srcList do
                    // not reach the batches already built.
                    sIds = srcList.GetRange(i, count);
                }
                else
                {
                    // The last batch takes whatever remains, which is 200 items in the example
                    // above.
                    sIds = srcList.GetRange(i, srcCnt - i);
                }
                // 処理済み件数カウント
                i += sIds.Count;
                // 新規リストに追加
                dividedList.Add(sIds);
            }

            return dividedList;
        }

        /// <summary>削除クエリ</summary>
        private static readonly string[] deleteQueryList = new string[]{
                 "delete from master_inverter_manager",
                 "delete from master_alarm_info_manager",
                 "delete from master_category_manager",
                 "delete from master_sub_category_manager",
                 "delete from master_language",
                 "delete from master_locale_manager",
                 "delete from master_division_const_manager",
                 "delete from master_division_const_detail",
                 "delete from master_sub_division_const_detail",
                 "delete from reference_document_version_manager",
                 "delete from reference_document_list_manager",
                 "delete from reference_document_sub_list_manager",
                 "delete from reference_document_detail_manager",
                 "delete from reference_document_image_manager",
                 "delete from qr_history_manager",
                 "delete from monitor_info_manager",
                 "delete from monitor_info_bit_manager",
                 "delete from parameter_info_manager",
                 "delete from parameter_info_manager_history",
                 "delete from favorite_parameter_info_manager",
                 "delete from alarm_type_manager"
            };
    }
}
