/*
 * Imports troubleshooting documents from parsed cloud XML into the local SQLite database and keeps
 * the model's troubleshooting images in step with the imported data. Start creates four per-type
 * registrars (monitor, parameter, alarm, state), opens the database and begins the one transaction
 * that every insert, update and delete made through mDb shares; Finish and DemoFinish commit it,
 * and Cancel ends it without marking it successful. Static surrogate-key fields pass keys between
 * calls and between registrars; for example, the model key set by SetMasterInverterManagerSrgKey
 * drives the version-key lookups and the reference-document deletes. Image refresh is a small
 * state machine held in etc_manager.image_update (1 = delete, 2 = copy, 0 = clean up). Each step
 * saves the next state in its own transaction, so a later ImageUpdate call resumes from whatever
 * value the row holds.
 */
using System;
using System.Collections.Generic;
using DriveWizard.Utils;
using DriveWizard.Component.Xml.Data;
using System.Text;
using DriveWizard.Component.Database.Data;
using System.IO;

namespace DriveWizard.Component.Database
{
    /// <summary>
    /// ドキュメント取込中間クラス
    /// </summary>
    public class BaseDbCloud2LocalDocument
    {
        // ---------------------------------------
        // ログ用
        // ---------------------------------------
        private const string LogTag = "DbDocumentRegister";

        // ***************************************
        // 変数(CloudからLocalへの取込スレッドクラスにて使用)
        // ***************************************
        /// <summary>
		/// SQLiteDB
         /// </summary> 
        protected internal SQLiteDB mDb;
        
        #region "ドキュメント取込スレッドクラス変数"
        /// <summary>
        /// monitorDB反映用クラス格納
        /// </summary>
        protected internal DbCloud2LocalMonitor mDbRegisterMonitor;

        /// <summary>
        /// ParamDB反映用クラス格納
        /// </summary>
        protected internal DbCloud2LocalParameter mDbRegisterParameter;

        /// <summary>
        /// alarmDB反映用クラス格納
        /// </summary>
        protected internal DbCloud2LocalAlarm mDbRegisterAlarm;

        /// <summary>
        /// stateDB反映用クラス格納
        /// </summary>
        protected internal DbCloud2LocalState mDbRegisterState;
        #endregion

        #region "ドキュメント取込スレッドクラスより取得したデータ格納用変数定義"
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mMasterLocaleManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mMasterInverterManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mMasterCategoryManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mMasterSubCategoryManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mReferenceDocumentVersionManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mReferenceDocumentListManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mReferenceDocumentSubListManagerSrgKey = 0;
        /// <summary> alarmDB反映時に利用 </summary>
        internal static int mMasterAlarmInfoManagerSrgKey = 0;
        /// <summary> monitorDB反映時に利用 </summary>
        internal static int mMonitorInfoManagerSrgKey = 0;
        /// <summary> paramDB反映時に利用 </summary>
        internal static int mParameterInfoManagerSrgKey = 0;
        #endregion

        /// <summary>
        /// 初期設定
        /// </summary>
        public virtual void Start()
        {
            // A fresh set of registrars is created on every Start. Their own mDb stays null until
            // one of the XmlParserData2DbRegister or Delete*Info forwarders copies this instance's
            // connection into them.
            mDbRegisterMonitor = new DbCloud2LocalMonitor();
            mDbRegisterParameter = new DbCloud2LocalParameter();
            mDbRegisterAlarm = new DbCloud2LocalAlarm();
            mDbRegisterState = new DbCloud2LocalState();

            // 画像用フォルダを作る
            MakeImgDir();

            MakeNewDir();

            // DBクラス取得
            mDb = DbApi.OpenDatabase();
            // トランザクション開始
            mDb.BeginTransaction();
        }

        /// <summary>
        /// [インポート成功] ファイル制御
        /// </summary>
        /// <seealso cref="Cancel"/>
        public virtual bool Finish(string inverterId, bool isImageUpdate = true)
        {
            // Commit path for a model import. It returns false only when the image refresh fails,
            // because the data has already been committed by then.
            bool success = true;
            
            // The flag is written inside the import transaction, just before the commit, so it is
            // committed together with the imported rows. ImageUpdate then reads the value 1 and
            // starts the delete-then-copy sequence.
            mDb.ExecSQL("UPDATE etc_manager SET image_update=1 WHERE magic_number=1;");
            // トランザクション完了
            mDb.SetTransactionSuccessful();
            // トランザクションを終了する
            mDb.EndTransaction();

            // 機種が選択されていない場合、不要トラブルシューティング画像を削除する
            if (string.IsNullOrWhiteSpace(inverterId))
            {
                // A blank or whitespace id means no model folder to refresh. Every troubleshooting
                // image is deleted instead, ImageUpdate is skipped, and the method still reports
                // success.
                FileControlUtil.DeleteTroubleShootAllImage();
                return true;
            }

            // ImageUpdate opens its own connection and reads the flag committed just above, so the
            // commit has to come first. With isImageUpdate false, the flag stays at 1 and the
            // pending refresh is left for a later ImageUpdate call.
            if (isImageUpdate == true)
            {
                // The stored flag walks the image folders through 1 → 2 → 0. The result is false
                // if the flag could not be read or a state write matched no row.
                success = ImageUpdate(inverterId);
                if (!success)
                {
                    // The failure is logged and returned. The database work above is already
                    // committed and is not undone.
                    LogUtil.e(LogTag, "image update error");
                    return success;
                }
            }

            // Reached on success, or when the caller chose to skip the image step.
            return success;
        }

        /// <summary>
        /// [インポート成功] ファイル制御
        /// </summary>
        public virtual bool Finish()
        {
            // Commits the import without touching any image files. Because image_update is left at
            // 1, the next ImageUpdate run (through Finish(id) or Cancel) still performs the
            // pending delete and copy. The result is always true.
            bool success = true;

            mDb.ExecSQL("UPDATE etc_manager SET image_update=1 WHERE magic_number=1;");
            // トランザクション完了
            mDb.SetTransactionSuccessful();
            // トランザクションを終了する
            mDb.EndTransaction();
            return success;
        }

        /// <summary>
        /// [インポート成功作業者モード] ファイル制御
        /// </summary>
        public virtual bool DemoFinish()
        {
            // Same commit sequence as the parameterless Finish, with no image work. It always
            // returns true.
            mDb.ExecSQL("UPDATE etc_manager SET image_update=1 WHERE magic_number=1;");
            // トランザクション完了
            mDb.SetTransactionSuccessful();
            // トランザクションを終了する
            mDb.EndTransaction();
            return true;
        }

        /// <summary>
        /// [インポート失敗] ファイル制御
        /// </summary>
        public virtual bool Cancel(string inverterId, bool isImageUpdate = true)
        {
            // Failure path. The transaction is ended without SetTransactionSuccessful, so nothing
            // is committed here. The image step still runs on whatever image_update value is
            // currently stored.
            bool success = true;

            // トランザクションを終了する
            mDb.EndTransaction();

            // Unlike Finish, the id is not checked for blank here. A state of 1 or 2 left by an
            // earlier successful import is carried through with this inverterId.
            if (isImageUpdate == true)
            {
                if (!ImageUpdate(inverterId))
                {
                    // Returns false only for an image-step failure; ending the transaction itself
                    // is not reported.
                    LogUtil.e(LogTag, "cancel");
                    success = false;
                }
            }
            return success;
        }
		
		/// <summary>
        /// ドキュメント画像をStagingフォルダからtrouble_shootフォルダにコピーを行う
        /// </summary>
		private static bool ImageUpdate(String inverterId)
		{
            // -1 is the sentinel for "no usable state". It stays -1 if the first read throws, and
            // becomes -1 again whenever SetImgUpdate matches no row. The check after the try turns
            // that into false.
            long status = -1L;
            bool success = false;


			try{
				// A separate connection from DbApi.OpenDatabase is used because this static method
				// has no access to the instance's mDb. Its reads and writes therefore run outside
				// the import transaction.
				SQLiteDB oDb = DbApi.OpenDatabase();
                status = oDb.ExecuteScalar<long>("SELECT image_update FROM etc_manager WHERE magic_number=1;");
				// State 1: delete this model's image folder, then save state 2 before copying, so
				// a restart does not delete again. Trace from flag 1: the folder is deleted,
				// SetImgUpdate(2) returns 2, the next block copies and saves 0, and the status ==
				// 0 block then runs RemoveNewDir once more.
				if(status == 1L){				
					FileControlUtil.DeleteTroubleShootImageDir(inverterId);
					status = SetImgUpdate(2);		
				}
				// State 2: copy the staged images into the model's image folder. An IOException is
				// only logged, so the temp folder is still removed and the state still advances to
				// 0 even after a partial copy.
				if(status == 2L){
                    try
                    {
                        FileControlUtil.CopyTempImagePathToImagePath(inverterId);
                    }
                    catch (IOException e)
                    {
                        LogUtil.e(LogTag, e.ToString());
                    }
					RemoveNewDir();
					status = SetImgUpdate(0);
				}
				// State 0: whether reached from the block above or read as 0 on entry, only the
				// temp folder is removed.
				if(status == 0){
					RemoveNewDir();
				}		
                // success becomes true whenever no exception escaped, including when the stored
                // flag matched none of the three handled states. The -1 check below can still turn
                // it back to false.
                success = true;
			}catch(Exception e){
				LogUtil.e(LogTag, "ImageUpdate() Exception:", e);
			}
			
            // Catches a failed state write. If SetImgUpdate updated no row, status became -1, the
            // later blocks were skipped, and this marks the whole call as failed.
            if (status == -1)
            {
                LogUtil.e(LogTag, "imgUpdate() error.");
                success = false;
            }

            return success;
		}
		
		/// <summary>
		/// Saves a new image_update value in its own short transaction on a fresh connection. It
		/// returns newStatus when at least one row was updated, and -1 when no row with
		/// magic_number 1 exists or the update throws.
		/// </summary>
		private static int SetImgUpdate(int newStatus)
		{
			 SQLiteDB oDb = DbApi.OpenDatabase();
			 int result = -1;
			 oDb.BeginTransaction();
			 // The finally block ends the transaction on every path. The change is committed only
			 // when SetTransactionSuccessful was reached.
			 try
			 {
			     // The value is bound to the single placeholder as a string. The returned count of
			     // affected rows decides success below.
			     result = oDb.ExecSQL("UPDATE etc_manager SET image_update=? WHERE magic_number=1",
			    		 newStatus.ToString());
			     
			     // Zero affected rows means there is no etc_manager row with magic_number 1. That
			     // case is mapped to -1, like an exception.
			     if(result > 0){
			    	 oDb.SetTransactionSuccessful();
			    	 result = newStatus;
			     }else{
			    	 result = -1;
			     }  
			     
			 }catch(Exception e){
				 // An exception from the update leaves result at the -1 set above, so callers see
				 // it the same way as a missing row.
				 LogUtil.e(LogTag, e.ToString());
			 }finally{
			     // トランザクションを終了する
			     oDb.EndTransaction();
			 } 
			 
			 return result;
		}
		
		private static void MakeImgDir()
		{
		}
		
		private static void MakeNewDir()
		{
		}
		
		/// <summary>
		/// Deletes the troubleshooting temp folder where images wait during an import. ImageUpdate
		/// calls it from both the copy state and the cleanup state.
		/// </summary>
		private static void RemoveNewDir()
		{
			// ドキュメント取込時に存在したなければ 
	        // 取り込み中のファイルを削除
			FileControlUtil.DeleteTroubleShootTmpDir();
		}

        /// <summary>
        /// 対象の機種の中に指定言語のドキュメントがあるかチェックする
        /// </summary>
        /// <param name="localeId">対象言語ID</param>
        /// <param name="MasterInverterManagerSrgKey">master_inverter_manager主キー</param>
        /// <returns>チェック結果</returns>
        protected int GetReferenceVersionManagerNum(int localeId, int MasterInverterManagerSrgKey)
        {
            // -1 is returned when the query throws, so callers can tell a failed lookup from zero
            // matching version rows.
            int count = -1;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("    count(*)");
                sb.Append(" from");
                sb.Append("     reference_document_version_manager");
                sb.Append(" where");
                sb.Append(" master_inverter_manager_id = " + MasterInverterManagerSrgKey);
                sb.Append(" and master_locale_manager_id = " + localeId);

                // Counts version rows for one model and locale pair. A result of 0 means no
                // document of any type exists yet for that locale.
                count = mDb.ExecuteScalar<int>(sb.ToString());
			}
			catch (Exception e)
			{
                LogUtil.e(LogTag, "GetReferenceVersionManagerNum() Exception:" + e.Message);
			}
			
			return count;
		}

        /// <summary>
        /// ドキュメントの退避状態（すでに読み込んでいるドキュメントと同じドキュメントが指定言語と退避用フォルダに存在する）をチェックする
        /// </summary>
        /// <param name="header">XMLデータのヘッダー部</param>
        /// <param name="document_type">ドキュメント種別</param>
        /// <param name="isOtherLang">指定言語以外を対象とするか</param>
        /// <returns>退避状態</returns>
        protected internal virtual int GetDocumentReferenceState(Header header, int document_type, bool isOtherLang = false)
        {
            // -1 marks a failed query, as distinct from a count of 0.
            int count = -1;
			
			try{
                StringBuilder sb = new StringBuilder();

                sb.Append(" SELECT");
				sb.Append("     count(*)");
				sb.Append(" FROM");
				sb.Append("     master_inverter_manager mstInverterMng");
				sb.Append("     INNER JOIN");
				sb.Append("         reference_document_version_manager refDocVerMng");
				sb.Append("     ON  mstInverterMng._id = refDocVerMng.master_inverter_manager_id");
                sb.Append("     AND mstInverterMng.inverter_id = ?");
				sb.Append("     AND refDocVerMng.document_type = ?");
				sb.Append("     AND ");
                // Only version rows whose update_status is 1 or 2 are counted.
                // UpdateReferenceDocumentVersionManager and UpdateReferenceDocumentManager set
                // status 2.
                sb.Append("     refDocVerMng.update_status in (1,2)");
				sb.Append("     INNER JOIN");
				sb.Append("         master_locale_manager mstLocaleMng");
				sb.Append("     ON  mstLocaleMng._id = refDocVerMng.master_locale_manager_id");
                
                // With isOtherLang the locale test flips to <>. The count then covers the same
                // model and document type in every locale except header.edition.
                if (isOtherLang)
                {
                    sb.Append("     AND mstLocaleMng.locale_name <> ?");
                }
                else
                {
                    sb.Append("     and mstLocaleMng.locale_name = ?");
                }

                // The three parameters bind by position to the placeholders in SQL order:
                // inverter_id ← pType, document_type ← document_type, locale_name ← edition.
                // Reordering the appended clauses would mismatch them.
                count = mDb.ExecuteScalar<int>(sb.ToString(),
                        header.pType, document_type.ToString(), header.edition);
			}
			catch (Exception e)
			{
				LogUtil.e(LogTag, "GetDocumentReferenceState() Exception:" + e.Message);
			}
			
			return count;
		}
		
        /// <summary>
        /// 対象のドキュメントバージョンが前回ドキュメントとバージョンが違うかを調べる
        /// </summary>
        /// <param name="header">XMLデータのヘッダー部</param>
        /// <param name="document_type">ドキュメント種別</param>
        protected internal virtual int GetDocumentReferenceVersionState(Header header, int document_type)
		{
            // Counts the list rows of a version whose stored pre-update major or minor number
            // differs from its current one. The join with reference_document_list_manager yields
            // one row per list entry, not per version: a changed version with three list rows
            // gives 3, and a version with no list rows gives 0 even if it changed.
            int versionNum = -1;
			try
			{
                StringBuilder sb = new StringBuilder();

                sb.Append(" select");
				sb.Append("     count(*)");
				sb.Append(" from");
				sb.Append("     master_inverter_manager mstInverterMng");
				sb.Append("     inner join");
				sb.Append("         reference_document_version_manager refDocVersionMng");
				sb.Append("     on  mstInverterMng._id = refDocVersionMng.master_inverter_manager_id");
                sb.Append("     and mstInverterMng.inverter_id = ?");
				sb.Append("     inner join");
				sb.Append("         master_locale_manager mstLocaleMng");
				sb.Append("     on  mstLocaleMng._id = refDocVersionMng.master_locale_manager_id");
                sb.Append("     and mstLocaleMng.locale_name = ?");
				sb.Append("     inner join");
				sb.Append("         reference_document_list_manager refDocListMng");
				sb.Append("     on  refDocListMng.reference_document_version_manager_id = refDocVersionMng._id");
				sb.Append(" where");
				sb.Append("     (refDocVersionMng.pre_update_major_version <> refDocVersionMng.major_version");
                sb.Append(" or refDocVersionMng.pre_update_minor_version <> refDocVersionMng.minor_version)");
                sb.Append(" and refDocVersionMng.document_type = ?");

                // Here the bind order is pType, edition, document_type, because the document_type
                // test sits in the WHERE clause after both joins.
                versionNum = mDb.ExecuteScalar<int>(sb.ToString(),
                        header.pType, header.edition, document_type.ToString());
			}
			catch(Exception e)
			{
				// Logs under the "DEBUG" tag and returns -1.
				LogUtil.e("DEBUG",e.ToString());				
				return versionNum;
			}
			
			return versionNum;
		}
		
        /// <summary>
        /// 指定言語のmaster_locale_managerの主キーを取得する
        /// </summary>
        /// <param name="header">XMLデータのヘッダー部</param>
        protected internal virtual void GetMasterLocaleManagerInfo(Header header)
		{
			try{
                StringBuilder sb = new StringBuilder();
                sb.Append("select _id from master_locale_manager where locale_name = ?");
				// Writes the static locale key that alarm registration reads. If the query throws,
				// the key keeps its previous value rather than being reset.
				mMasterLocaleManagerSrgKey = mDb.ExecuteScalar<int>(sb.ToString(),header.edition);
			}catch(Exception e){
				LogUtil.e("DEBUG",e.ToString());				
			}
		}

        /// <summary>
        /// 指定言語のreference_document_version_managerの主キーを取得する
        /// </summary>
        /// <param name="documentType">documentのタイプ</param>
        protected internal virtual void SetReferenceVersionManagerSrgKey(int documentType)
		{
            // The locale is taken from DbApi.GetSettingLocaleId for the current static model key,
            // not from an XML header. SetMasterInverterManagerSrgKey must therefore have run
            // first.
            String settinLocaleId = DbApi.GetSettingLocaleId(mMasterInverterManagerSrgKey);
          
            try
            {
                StringBuilder sb = new StringBuilder();
                     sb.Append(" select");
                     sb.Append("     _id");
                     sb.Append(" from");
                     sb.Append("     reference_document_version_manager");
                     sb.Append(" where");
                     sb.Append("     document_type = ?");
                     sb.Append(" and master_inverter_manager_id = " + mMasterInverterManagerSrgKey);
                     sb.Append(" and master_locale_manager_id = ?");
                     // The result goes into the static version key that
                     // DeleteReferenceDocumentImage uses. If the query throws, the previous key
                     // stays in place.
                     mReferenceDocumentVersionManagerSrgKey = mDb.ExecuteScalar<int>(sb.ToString(), documentType.ToString(), settinLocaleId);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
		}

        /// <summary>
        /// 指定言語のreference_document_version_managerの主キーを取得する
        /// </summary>
        /// <param name="documentType">documentのタイプ</param>
        /// <returns>主キー</returns>
        protected internal virtual int GetReferenceVersionManagerSrgKey(int documentType)
        {
            // Same lookup as SetReferenceVersionManagerSrgKey, but the key is returned and the
            // static field is left alone. 0 is returned on error.
            int result = 0;
            string settinLocaleId = DbApi.GetSettingLocaleId(mMasterInverterManagerSrgKey);
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     _id");
                sb.Append(" from");
                sb.Append("     reference_document_version_manager");
                sb.Append(" where");
                sb.Append("     document_type = ?");
                sb.Append(" and master_inverter_manager_id = " + mMasterInverterManagerSrgKey);               
                sb.Append(" and master_locale_manager_id = ?");

                result = mDb.ExecuteScalar<int>(sb.ToString(), documentType.ToString(), settinLocaleId);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
                      
        }

        /// <summary>
        /// master_category_managerにデータを挿入する
        /// </summary>
        /// <param name="categoryId">カテゴリID</param>
        /// <param name="masterInverterManagerSrgKey">機種の主キー</param>
        /// <param name="categoryNameId">カテゴリ明称ID</param>
        /// <returns>挿入したデータのもっとも大きい主キー</returns>
        protected internal virtual int InsertCategoryInfo(string categoryId, int masterInverterManagerSrgKey, int categoryNameId)
        {
            // Returns the new row's key, read back as the table's max(_id). That matches the
            // inserted row as long as each insert gets the highest _id.
            int result = 0;
            var contentValues = new Dictionary<string, string>();

            contentValues.Add("category_id",categoryId);
            contentValues.Add("master_inverter_manager_id", masterInverterManagerSrgKey.ToString());
            contentValues.Add("category_name_id",categoryNameId.ToString());

            // The insert's return value is not examined here. Any exception from it propagates,
            // since it sits outside the try.
            mDb.Insert("master_category_manager", null, contentValues);

            try
            {
                StringBuilder sb = new StringBuilder();
                // max(_id) is read within the same import transaction as the insert, so it sees
                // the row just added.
                sb.Append("select max(_id) from master_category_manager");

                result = mDb.ExecuteScalar<int>(sb.ToString());

            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// master_sub_category_managerにデータを挿入する
        /// </summary>
        /// <param name="masterCategoryManagerSrgKey">下位カテゴリのカテゴリの主キー</param>
        /// <param name="subCategoryId">下位カテゴリID</param>
        /// <param name="masterInverterManagerSrgKey">機種の主キー</param> 
        /// <param name="categoryNameId">カテゴリ明称ID</param>
        /// <returns>挿入したデータのもっとも大きい主キー</returns>
        protected internal virtual int InsertSubCategoryInfo(int masterCategoryManagerSrgKey, string subCategoryId, int masterInverterManagerSrgKey, int categoryNameId)
        {
            int result = 0;
            var contentValues = new Dictionary<string, string>();

            contentValues.Add("sub_category_id", subCategoryId);
            contentValues.Add("master_inverter_manager_id", masterInverterManagerSrgKey.ToString());
            contentValues.Add("sub_category_name_id", categoryNameId.ToString());
            contentValues.Add("master_category_manager_id", masterCategoryManagerSrgKey.ToString());

            // An insert result of -1 is raised as ArgumentException. This is outside the try, so
            // it reaches the caller instead of being logged.
            if (mDb.Insert("master_sub_category_manager", null, contentValues) == -1)
                throw new ArgumentException("save error");

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("select max(_id) from master_sub_category_manager");

                // The new sub-category key is the table-wide max(_id), on the same assumption as
                // InsertCategoryInfo.
                result = mDb.ExecuteScalar<int>(sb.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// 指定のカテゴリ名称の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="categoryId">対象カテゴリのマスターカテゴリマネージャの主キー</param>
        /// <returns>カテゴリ名称の主キー</returns>
        protected internal virtual int GetCategoryNameSrgKey(int mstInverterMngSrgKey, string categoryId)
        {
            // Returns the category's name id (category_name_id), not its row key;
            // GetCategorySrgKey returns the row key. 0 is returned if nothing matches or the query
            // throws.
            int result = 0;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     category_name_id");
                sb.Append(" from");
                sb.Append("     master_category_manager");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and category_id = ?");

                result = mDb.ExecuteScalar<int>(sb.ToString(), mstInverterMngSrgKey.ToString(), categoryId);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 指定のカテゴリ名称の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="categoryId">対象カテゴリのマスターカテゴリマネージャの主キー</param>
        /// <returns>カテゴリ名称の主キー</returns>
        protected internal virtual int GetCategorySrgKey(int mstInverterMngSrgKey, string categoryId)
        {
            // Same filter as GetCategoryNameSrgKey but returns the row's _id, suitable for
            // master_category_manager_id foreign keys.
            int result = 0;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     _id");
                sb.Append(" from");
                sb.Append("     master_category_manager");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and category_id = ?");

                result = mDb.ExecuteScalar<int>(sb.ToString(), mstInverterMngSrgKey.ToString(), categoryId);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 指定の下位カテゴリ名称の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="subCategoryId">対象下位カテゴリのマスター下位マネージャの主キー</param>
        /// <returns>下位カテゴリ名称の主キー</returns>
        protected internal virtual int GetSubCategoryNameSrgKey(int mstInverterMngSrgKey, string subCategoryId)
        {
            // Returns sub_category_name_id for the model and sub-category id, or 0 on error.
            int result = 0;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     sub_category_name_id");
                sb.Append(" from");
                sb.Append("     master_sub_category_manager");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and sub_category_id = ?");

                result = mDb.ExecuteScalar<int>(sb.ToString(), mstInverterMngSrgKey.ToString(), subCategoryId);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 指定のパラメータNoのparameter_name_id, units_id, master_division_const_manager_id, description_id, aol_idを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="parameterNo">パラメータNo</param>
        /// <returns>パラメータ明称ID・単位・定数ID配列値の主キー</returns>
        protected internal virtual MonitorInfoManager GetMonitorParameterLanguagesSrgKey(int mstInverterMngSrgKey, string parameterNo)
        {
            // Only the first matching row is used. With no rows, indexing [0] throws and is
            // caught, so the caller gets an object whose ids are all 0.
            MonitorInfoManager result = new MonitorInfoManager();

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     parameter_name_id,");
                sb.Append("     units_id,");
                sb.Append("     master_division_const_manager_id,");
                sb.Append("     description_id,");
                sb.Append("     aol_id");
                sb.Append(" from");
                sb.Append("     monitor_info_manager");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and parameter_no = ?");

                var queryResults = mDb.Query<Vmonitor_info_manager>(sb.ToString(), mstInverterMngSrgKey.ToString(), parameterNo);
                // Columns arrive as strings and are parsed one by one. If, say, units_id fails to
                // parse, parameter_name_id is already set and the remaining ids stay 0.
                result.parameter_name_id = Int32.Parse(queryResults[0].parameter_name_id);
                result.units_id = Int32.Parse(queryResults[0].units_id);
                result.master_division_const_manager_id = Int32.Parse(queryResults[0].master_division_const_manager_id);
                result.description_id = Int32.Parse(queryResults[0].description_id);
                result.aol_id = Int32.Parse(queryResults[0].aol_id);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// 指定のパラメータNoのparameter_name_id, units_id, master_division_const_manager_id, description_id, default_value_id, rangeを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="parameterNo">パラメータNo</param>
        /// <returns>パラメータ明称ID・単位・定数値・初期値・設定範囲ID配列値の主キー</returns>
        protected internal virtual ParameterInfoManager GetParameterLanguagesSrgKey(int mstInverterMngSrgKey, string parameterNo)
        {
            // Unlike the monitor version, every row is looped over, so the last matching row's
            // values win. No rows leaves every id at 0.
            ParameterInfoManager result = new ParameterInfoManager();
            try
            {
                StringBuilder sb = new StringBuilder();

                sb.Append(" select");
                sb.Append("     parameter_name_id,");
                sb.Append("     units_id,");
                sb.Append("     master_division_const_manager_id,");
                sb.Append("     description_id,");
                sb.Append("     default_value_id,");
                sb.Append("     range_id");
                sb.Append(" from");
                sb.Append("     parameter_info_manager");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and parameter_no = ?");

                List<Vparameter_info_manager> queryResult = mDb.Query<Vparameter_info_manager>(sb.ToString(), mstInverterMngSrgKey.ToString(), parameterNo);

                foreach (var item in queryResult)
                {
                    // Each Int32.Parse can throw on a null or non-numeric column. The catch then
                    // returns the partly filled object.
                    result.parameter_name_id = Int32.Parse(item.parameter_name_id);
                    result.units_id = Int32.Parse(item.units_id);
                    result.master_division_const_manager_id = Int32.Parse(item.master_division_const_manager_id);
                    result.description_id = Int32.Parse(item.description_id);
                    result.default_value_id = Int32.Parse(item.default_value_id);
                    result.range_id = Int32.Parse(item.range_id);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// 指定のカテゴリ名称の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="alarmType">アラームタイプ</param>
        /// <returns>カテゴリ名 言語の主キー</returns>
        public int GetAlarmCategoryNameSrgKey(int mstInverterMngSrgKey, string alarmType)
        {
            // Reads master_language_manager_id from alarm_type_manager for the model and alarm
            // type. 0 is returned if nothing matches or the query fails.
            int result = 0;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     master_language_manager_id ");
                sb.Append(" from");
                sb.Append("     alarm_type_manager ");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and type = ?");

                result = mDb.ExecuteScalar<int>(sb.ToString(), mstInverterMngSrgKey.ToString(), alarmType);
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", "GetAlarmCategoryNameSrgKey() Exception:" + e.Message);
            }
            return result;
        }

        /// <summary>
        /// 指定の項目名称の主キー取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="alarmType">アラームタイプ</param>
        /// <param name="msgph">故障警報コード</param>
        /// <returns>参照ドキュメントリストマネージャの主キー:マスター係アラーム情報マネージャの主キー配列値</returns>
        protected internal virtual int[] GetAlarmNameSrgKey(int mstInverterMngSrgKey, string alarmType, string msgph)
        {
            // Returns {list key, alarm name id}. With several distinct rows the last one wins;
            // with none, both entries stay 0.
            int[] result = new int[2];
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select distinct");
                // The columns are aliased so the result maps onto Valarm_name_srgkey's field
                // names.
                sb.Append("     refDocListMng._id refDocListMng_id,");
                sb.Append("     mstAlarmInfoMng.alarm_name_id mstAlarmInfoMng_alarm_name_id");
                sb.Append(" from");
                sb.Append("     master_alarm_info_manager mstAlarmInfoMng");
                sb.Append("     inner join");
                sb.Append("         reference_document_list_manager refDocListMng");
                sb.Append("     on  mstAlarmInfoMng._id = refDocListMng.master_alarm_info_manager_id");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and alarm_type = ?");
                sb.Append(" and alarm_code = ?");

                var qureyResults = mDb.Query<Valarm_name_srgkey>(sb.ToString(), mstInverterMngSrgKey.ToString(), alarmType, msgph);

                foreach (var item in qureyResults)
                {
                    result[0] = Int32.Parse(item.refDocListMng_id);
                    result[1] = Int32.Parse(item.mstAlarmInfoMng_alarm_name_id);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", "GetAlarmNameSrgKey() Exception:" + e.Message);
            }
            return result;
        }

        /// <summary>
        /// 指定の備考の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="alarmType">アラームタイプ</param>
        /// <param name="msgph">故障警報コード</param>
        /// <returns>参照ドキュメントリストマネージャの主キー:マスター係アラーム情報マネージャの主キー配列値</returns>
        protected internal virtual int[] GetAlarmNoteSrgKey(int mstInverterMngSrgKey, string alarmType, string msgph)
        {
            // Same join and filter as GetAlarmNameSrgKey, returning {list key, alarm note id}.
            int[] result = new int[2];
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select distinct");
                sb.Append("     refDocListMng._id refDocListMng_id,");
                sb.Append("     mstAlarmInfoMng.alarm_note_id mstAlarmInfoMng_alarm_note_id");
                sb.Append(" from");
                sb.Append("     master_alarm_info_manager mstAlarmInfoMng");
                sb.Append("     inner join");
                sb.Append("         reference_document_list_manager refDocListMng");
                sb.Append("     on  mstAlarmInfoMng._id = refDocListMng.master_alarm_info_manager_id");
                sb.Append(" where");
                sb.Append("     master_inverter_manager_id = ?");
                sb.Append(" and alarm_type = ?");
                sb.Append(" and alarm_code = ?");

                var qureyResults = mDb.Query<Valarm_note_srgkey>(sb.ToString(), mstInverterMngSrgKey.ToString(), alarmType, msgph);

                foreach (var item in qureyResults)
                {
                    result[0] = Int32.Parse(item.refDocListMng_id);
                    result[1] = Int32.Parse(item.mstAlarmInfoMng_alarm_note_id);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 指定の項目のdetail名称の主キーを取得する
        /// </summary>
        /// <param name="refDocListMngSrgKey">参照ドキュメントリストマネージャの主キー</param>
        /// <returns>参照ドキュメント詳細リストの主キー・リスト名称・参照ドキュメント詳細マネージャの主キーの配列を要素に持つリスト</returns>
        protected internal virtual List <int[]> GetReferenceDocSubListSrgKey(int refDocListMngSrgKey)
        {
            // Each sub-list row becomes a pair {_id, sub_list_name_id}. An empty list comes back
            // when nothing matches or the query throws.
            List<int[]> result = new List<int[]>();
            try
            {
                int[] tempResult;
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     _id,");
                sb.Append("     sub_list_name_id");
                sb.Append(" from");
                sb.Append("     reference_document_sub_list_manager ");
                sb.Append(" where");
                sb.Append("     reference_document_list_manager_id = ?");

                var queryResults = mDb.Query<Vreference_docsublist_srgkey>(sb.ToString(), refDocListMngSrgKey.ToString());

                foreach (var item in queryResults)
                {
                    tempResult = new int[2];
                    tempResult[0] = Int32.Parse(item._id);
                    tempResult[1] = Int32.Parse(item.sub_list_name_id);

                    result.Add(tempResult);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 指定の状態の参照ドキュメントリストマネージャの主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">機種の主キー</param>
        /// <param name="documentType">ドキュメント種別</param>
        /// <param name="version">import対象のバージョン</param>
        /// <returns>参照ドキュメントリストマネージャの主キー・リスト名称IDを要素に持つリスト</returns>
        protected internal virtual List<int[]> GetStateReferenceListSrgKey(int mstInverterMngSrgKey, int documentType, string[] version)
        {
            // version[1] and version[2] are bound as major and minor, and version[0] is not used.
            // This matches the {locale, major, minor} array from SelectOtherVersionLanguageInfo;
            // an array shorter than 3 throws inside the try and yields an empty list.
            List<int[]> result = new List<int[]>();
            try
            {
                int[] tempResult;
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     refDocListMng._id refDocListMng_id,");
                sb.Append("     refDocListMng.list_name_id refDocListMng_list_name_id");
                sb.Append(" from");
                sb.Append("     reference_document_version_manager refDocVerMng");
                sb.Append("     inner join");
                sb.Append("         reference_document_list_manager refDocListMng");
                sb.Append("     on  refDocVerMng._id = refDocListMng.reference_document_version_manager_id");
                sb.Append("     and refDocVerMng.master_inverter_manager_id = ?");
                sb.Append("     and refDocVerMng.document_type = ?");
                sb.Append("     and refDocVerMng.major_version = ?");
                sb.Append("     and refDocVerMng.minor_version = ?");

                // Bind order follows the placeholders: model key, document type, major, minor.
                var queryResults = mDb.Query<Vstate_reference_list_srgkey>(sb.ToString(), mstInverterMngSrgKey.ToString(), documentType.ToString(), version[1], version[2]);

                foreach (var item in queryResults)
                {
                    tempResult = new int[2];
                    tempResult[0] = Int32.Parse(item.refDocListMng_id);
                    tempResult[1] = Int32.Parse(item.refDocListMng_list_name_id);
                    result.Add(tempResult);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return result;
        }

        /// <summary>
        /// 状態ドキュメントの確認内容Notesの主キーを取得する
        /// </summary>
        /// <param name="refDocSubListMngSrgKey">参照ドキュメント詳細リストマネージャの主キー</param>
        /// <returns>参照ドキュメント詳細マネージャの主キー</returns>
        protected internal virtual List<int[]> GetRefDocDetailLanguagesSrgKey(int refDocSubListMngSrgKey)
        {
            // Returns a list of pairs {confirmation_id, deal_id} for one sub-list entry.
            int[] result = new int[2];
            List<int[]> resultList = new List<int[]>();
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                // confirmation_id and deal_id are aliased to the column names of
                // Vstate_reference_list_srgkey, so that row type can be reused for the mapping.
                sb.Append("     confirmation_id refDocListMng_id,");
                sb.Append("     deal_id refDocListMng_list_name_id");
                sb.Append(" from");
                sb.Append("     reference_document_detail_manager");
                sb.Append(" where");
                sb.Append("     reference_document_sub_list_manager_id = ?");

                var queryResults = mDb.Query<Vstate_reference_list_srgkey>(sb.ToString(), refDocSubListMngSrgKey.ToString());

                foreach (var item in queryResults)
                {
                    result = new int[2];
                    result[0] = Int32.Parse(item.refDocListMng_id);
                    result[1] = Int32.Parse(item.refDocListMng_list_name_id);
                    resultList.Add(result);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return resultList;
        }

        /// <summary>
        /// 指定の定数の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="mstDivisionConstMngSrgKey">マスター定数マネージャの主キー</param>
        /// <param name="val">値</param>
        /// <returns>マスター係定数ディテイルの言語主キー、記述の言語主キー、マスター係下位定数マネージャの主キー</returns>
        protected internal virtual int[] GetDivisionConstLanguagesSrgKey(int mstInverterMngSrgKey, int mstDivisionConstMngSrgKey, string val)
        {
            // Returns {division_name_id, description_id, master_sub_division_const_manager_id} for
            // one constant value. All three stay 0 when no detail row has that value.
            int[] id = new int[3];
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     division_name_id,");
                sb.Append("     description_id,");
                sb.Append("     master_sub_division_const_manager_id");
                sb.Append(" from");
                sb.Append("     master_division_const_manager mstDivConstMng");
                sb.Append("     inner join");
                sb.Append("         master_division_const_detail mstDivConstDetail");
                sb.Append("     on  mstDivConstMng._id = mstDivConstDetail.master_division_const_manager_id");
                sb.Append(" where");
                sb.Append("     mstDivConstMng._id = ?");
                sb.Append(" and mstDivConstMng.master_inverter_manager_id = ?");
                sb.Append(" and mstDivConstDetail.value = ?");

                // Binds in placeholder order: the division manager _id first, then the model key,
                // then the value.
                var queryResults = mDb.Query<Vdivision_const_language_srgkey>(sb.ToString(), mstDivisionConstMngSrgKey.ToString(), mstInverterMngSrgKey.ToString(), val);

                foreach (var item in queryResults)
                {
                    id[0] = Int32.Parse(item.division_name_id);
                    id[1] = Int32.Parse(item.description_id);
                    id[2] = Int32.Parse(item.master_sub_division_const_manager_id);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return id;
        }

        /// <summary>
        /// 指定の下位定数の主キーを取得する
        /// </summary>
        /// <param name="mstInverterMngSrgKey">対象機種のマスターインバータマネージャの主キー</param>
        /// <param name="mstDivisionConstMngSrgKey">マスター下位定数マネージャの主キー</param>
        /// <param name="val">下位定数値</param>
        /// <returns>定数名ID、記述IDの値</returns>
        protected internal virtual int[] GetSubDivisionConstLanguagesSrgKey(int mstInverterMngSrgKey, int mstDivisionConstMngSrgKey, string val)
        {
            // Same shape as GetDivisionConstLanguagesSrgKey but reads
            // master_sub_division_const_detail and returns only {division_name_id,
            // description_id}.
            int[] id = new int[2];

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     division_name_id,");
                sb.Append("     description_id");
                sb.Append(" from");
                sb.Append("     master_division_const_manager mstDivConstMng");
                sb.Append("     inner join");
                sb.Append("         master_sub_division_const_detail mstDivConstDetail");
                sb.Append("     on  mstDivConstMng._id = mstDivConstDetail.master_sub_division_const_manager_id");
                sb.Append(" where");
                sb.Append("     mstDivConstMng._id = ?");
                sb.Append(" and mstDivConstMng.master_inverter_manager_id = ?");
                sb.Append(" and mstDivConstDetail.value = ?");

                var queryResults = mDb.Query<Vsub_division_const_language_srgkey>(sb.ToString(), mstDivisionConstMngSrgKey.ToString(), mstInverterMngSrgKey.ToString(), val);

                foreach (var item in queryResults)
                {
                    id[0] = Int32.Parse(item.division_name_id);
                    id[1] = Int32.Parse(item.description_id);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }
            return id;
        }

        /// <summary>
        /// マスター多言語マネージャの主キー現在の数値をDBから取得して返す
        /// </summary>
        /// <returns>マスター多言語マネージャの主キーの数</returns>
        protected internal virtual int GetMasterLanguageManagerSrgKey()
        {
            // Returns the next free master_language key, that is max(_id) + 1. Example: max 41
            // gives 42, and an empty table or a failed query gives 1.
            int result = 0;
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("select max(_id) from master_language");

                // max(_id) is read as a string so that an empty table's null result can be tested
                // before parsing.
                string tempResult = mDb.ExecuteScalar<string>(sb.ToString());

                if (!string.IsNullOrWhiteSpace(tempResult))
                {
                    result = Int32.Parse(tempResult);
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result + 1;
        }

        /// <summary>
        /// master_language情報の削除を行う
        /// </summary>
        /// <param name="mstInverterManagerSrgKey">機種の指定主キー</param>
        /// <returns></returns>
        public bool DeleteMasterLanguageInfo(int mstInverterManagerSrgKey)
        {
            // Deletes every master_language row for one model and reports true on success. A -1
            // from ExecSQL is turned into an exception, which the catch logs before returning
            // false.
            bool ret = false;
            

            try
            {
                if (mDb.ExecSQL("DELETE FROM master_language WHERE master_inverter_manager_id =" + mstInverterManagerSrgKey) == -1)
                    throw new ArgumentException("delete error");

                ret = true;
            }
            catch (Exception e)
            {
                LogUtil.e(LogTag, "DeleteMasterLanguageInfo() Exception:" + e.Message);
            }

            return ret;
        }

        /// <summary>
        /// master_language情報の挿入を行う
        /// </summary>
        /// <param name="masterLanguageManagerSrgKey">master_language情報</param>
        /// <param name="masterLocaleManagerSrgKey">master_locale情報</param>
        /// <param name="masterInverterManagerSrgKey">master_inverter情報</param>
        protected internal virtual void InsertMasterLanguageInfo(int masterLanguageManagerSrgKey, int masterLocaleManagerSrgKey, int masterInverterManagerSrgKey, string lang)
        {
            // Inserts with an explicit _id, such as the next key from
            // GetMasterLanguageManagerSrgKey. A duplicate key that makes Insert return -1 is
            // raised as ArgumentException to the caller.
            var contentValues = new Dictionary<String, String>();

            contentValues.Add("_id", masterLanguageManagerSrgKey.ToString());
            contentValues.Add("master_locale_manager_id", masterLocaleManagerSrgKey.ToString());
            contentValues.Add("master_inverter_manager_id", masterInverterManagerSrgKey.ToString());
            contentValues.Add("language", lang);

            if (mDb.Insert("master_language", null, contentValues) == -1)
                throw new ArgumentException("save error");
        }

        /// <summary>
        /// 閲覧履歴の削除を行う
        /// </summary>
        /// <param name="mstInverterManagerSrgKey">機種の指定主キー</param>
        /// <returns></returns>
        public bool DeleteViewHistory(int mstInverterManagerSrgKey)
        {
            // Removes the reading history tied to every version row of one model, in two steps:
            // collect the version keys, then delete the history rows that point at any of them.
            bool ret = false;
            try
            {
                List<int> delIds = new List<int>();

                // 対象機種の関連ドキュメントの主キーを取得する
                StringBuilder sb = new StringBuilder();
                sb.Append(" SELECT ");
                sb.Append("   _id delId");
                sb.Append("   FROM ");
                sb.Append("     reference_document_version_manager ");
                sb.Append("   WHERE");
                sb.Append(" master_inverter_manager_id = " + mstInverterManagerSrgKey);

                foreach (VDbDeleteParameterInfo parameterInfo in mDb.Query<VDbDeleteParameterInfo>(sb.ToString()))
                {
                    delIds.Add(parameterInfo.delId);
                }

                // With no version rows nothing is deleted and the method still returns true.
                if (delIds.Count > 0)
                {
                    sb = new StringBuilder();
                    sb.Append(" DELETE");
                    sb.Append("   FROM ");
                    sb.Append("     reference_document_history_manager ");
                    sb.Append("   WHERE ");
                    // Builds one OR chain. For keys 5 and 9 the WHERE becomes
                    // "reference_document_version_manager_id = 5 OR
                    // reference_document_version_manager_id = 9"; isFirst keeps " OR " off the
                    // first term.
                    bool isFirst = true;
                    foreach (int delId in delIds)
                    {
                        if (!isFirst)
                        {
                            sb.Append(" OR ");
                        }
                        sb.Append("     reference_document_version_manager_id = " + delId);
                        isFirst = false;
                    }

                    if (mDb.ExecSQL(sb.ToString()) == -1)
                    {
                        return false;
                    }
                }
                ret = true;
            }
            catch (Exception)
            {
                // Any exception yields false without being logged.
                return false;
            }
            return ret;
        }

        /// <summary>
        /// master_division_const_managerの主キーを取得して返す
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">機種の主キー</param>
        /// <returns>master_division_const_managerの主キー</returns>
        protected internal virtual int SelectMasterDivisionConstManager(int masterInverterManagerSrgKey)
        {
            // Adds a new master_division_const_manager row for the model and returns its key,
            // which is taken as the table-wide max(_id) after the insert.
            int result = 0;

            string objResult = mDb.ExecuteScalar<string>("SELECT max(_id) FROM master_division_const_manager WHERE master_inverter_manager_id =" + masterInverterManagerSrgKey);
            // A null or empty max (the model has no rows yet) counts as 0 and sends control to the
            // plain Insert branch.
            long count = string.IsNullOrEmpty(objResult) ? 00L : long.Parse(objResult);

            if (0L < count)
            {
                // When the model already has rows, the new _id is set explicitly to the table-wide
                // max plus one, and the model key is bound to the single placeholder.
                mDb.ExecSQL("insert into master_division_const_manager(_id,master_inverter_manager_id) select max(_id) + 1,? from master_division_const_manager", masterInverterManagerSrgKey);
            }
            else
            {
                var contentValues = new Dictionary<String, String>();
                contentValues.Add("master_inverter_manager_id", masterInverterManagerSrgKey.ToString());

                // First row for this model: _id is left to the database, and an insert result of
                // -1 throws to the caller.
                if (mDb.Insert("master_division_const_manager", null, contentValues) == -1)
                    throw new ArgumentException("save error");
            }

            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("select max(_id) from master_division_const_manager");

                result = mDb.ExecuteScalar<int>(sb.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// master_division_const_detailにデータを登録する
        /// </summary>
        /// <param name="master_division_const_manager_id">思考定数マネージャの主キー</param>
        /// <param name="master_sub_division_const_manager_id">下位定数マネージャの主キー</param>
        /// <param name="value">定数値</param>
        /// <param name="division_name_id">定数名ID</param>
        /// <param name="description_id">記述ID</param>
        protected internal virtual void InsertMasterDivisionConstDetailInfo(int master_division_const_manager_id, int master_sub_division_const_manager_id, string value, int division_name_id, int description_id)
        {
            // Stores one constant value with its name and description ids under a division
            // manager. A result of -1 is raised as ArgumentException.
            var contentValues = new Dictionary<String, String>();

            contentValues.Add("master_division_const_manager_id", master_division_const_manager_id.ToString());
            contentValues.Add("master_sub_division_const_manager_id", master_sub_division_const_manager_id.ToString());
            contentValues.Add("value", value);
            contentValues.Add("division_name_id", division_name_id.ToString());
            contentValues.Add("description_id", description_id.ToString());

            if (mDb.Insert("master_division_const_detail", null, contentValues) == -1)
                throw new ArgumentException("save error");
        }

        /// <summary>
        /// master_sub_division_const_detailにデータを登録する
        /// </summary>
        /// <param name="master_sub_division_const_manager_id">下位定数マネージャの主キー</param>
        /// <param name="value">下位定数値</param>
        /// <param name="division_name_id">定数名ID</param>
        /// <param name="description_id">記述ID</param>
        protected internal virtual void InsertMasterSubDivisionConstDetailInfo(int master_sub_division_const_manager_id, string value, int division_name_id, int description_id)
        {
            // Same as InsertMasterDivisionConstDetailInfo for sub-constants, keyed only by the
            // sub-division manager.
            var contentValues = new Dictionary<String, String>();

            contentValues.Add("master_sub_division_const_manager_id", master_sub_division_const_manager_id.ToString());
            contentValues.Add("value", value);
            contentValues.Add("division_name_id", division_name_id.ToString());
            contentValues.Add("description_id", description_id.ToString());

            if (mDb.Insert("master_sub_division_const_detail", null, contentValues) == -1)
                throw new ArgumentException("save error");
        }

        /// <summary>
        /// reference_document_version_managerから他言語情報を取得する
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">機種の主キー</param>
        /// <param name="documentType">ドキュメント種別</param>
        /// <returns>他言語情報</returns>
        protected internal virtual string[] SelectOtherVersionLanguageInfo(int masterInverterManagerSrgKey, int documentType)
        {
            // Returns {locale_name, major_version, minor_version} of a version row for the model
            // and document type. With several locales the last row returned wins; with none, all
            // three entries stay null.
            string[] result = new string[3];
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" select");
                sb.Append("     mstLocaleMng.locale_name,");
                sb.Append("     major_version,");
                sb.Append("     minor_version");
                sb.Append(" from");
                sb.Append("     master_inverter_manager mstInverterMng");
                sb.Append("     inner join");
                sb.Append("         reference_document_version_manager refDocVerMng");
                sb.Append("     on  mstInverterMng._id = refDocVerMng.master_inverter_manager_id");
                sb.Append("     and refDocVerMng.master_inverter_manager_id = ?");
                sb.Append("     and refDocVerMng.document_type = ?");
                sb.Append("     inner join master_locale_manager mstLocaleMng");
                sb.Append("     on mstLocaleMng._id = refDocVerMng.master_locale_manager_id");

                var queryResults = mDb.Query<Votherversion_language_info>(sb.ToString(), masterInverterManagerSrgKey.ToString(), documentType.ToString());

                foreach (var item in queryResults)
                {
                    result[0] = item.mstLocaleMng_locale_name;
                    result[1] = item.major_version;
                    result[2] = item.minor_version;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
            }

            return result;
        }

        /// <summary>
        /// reference_document_list_managerの削除を行う
        /// </summary>
        /// <param name="documentType">ドキュメント種別</param> 
        protected internal virtual bool DeleteReferenceDocumentList(int documentType)
        {
            // Deletes the list rows of every version of the current static model key with the
            // given document type. The sub-list and detail deletes find their rows by joining
            // through these list rows, so those two must run before this one.
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(" delete");
                sb.Append(" from");
                sb.Append("     reference_document_list_manager");
                sb.Append(" where");
                sb.Append("     reference_document_version_manager_id in(");
                sb.Append("         select");
                sb.Append("             refDocVer._id");
                sb.Append("         from");
                sb.Append("             master_inverter_manager masInverterMng");
                sb.Append("             inner join");
                sb.Append("                 reference_document_version_manager refDocVer");
                sb.Append("             on  masInverterMng._id = refDocVer.master_inverter_manager_id");
                sb.Append("             and masInverterMng._id = " + mMasterInverterManagerSrgKey);
                sb.Append("             and refDocVer.document_type = " + documentType);
                sb.Append("     )");

                // -1 from ExecSQL and any exception both map to false.
                if (mDb.ExecSQL(sb.ToString()) == -1)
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

        /// <summary>
        /// reference_document_sub_list_managerの削除を行う
        /// </summary>
        /// <param name="documentType">ドキュメント種別</param> 
        protected internal virtual bool DeleteReferenceDocumentSubList(int documentType)
        {
            // Deletes the sub-list rows under the list rows of the current model and document
            // type. It must run before DeleteReferenceDocumentList, while the list rows it joins
            // through still exist.
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(" delete");
                sb.Append(" from");
                sb.Append("     reference_document_sub_list_manager");
                sb.Append(" where");
                sb.Append("     reference_document_list_manager_id in(");
                sb.Append("         select");
                sb.Append("             refDocList._id");
                sb.Append("         from");
                sb.Append("             master_inverter_manager masInverterMng");
                sb.Append("             inner join");
                sb.Append("                 reference_document_version_manager refDocVer");
                sb.Append("             on  masInverterMng._id = refDocVer.master_inverter_manager_id");
                sb.Append("             and masInverterMng._id = " + mMasterInverterManagerSrgKey);
                sb.Append("             inner join");
                sb.Append("                 reference_document_list_manager refDocList");
                sb.Append("             on  refDocVer._id = refDocList.reference_document_version_manager_id");
                sb.Append("             and refDocVer.document_type = " + documentType);
                sb.Append("     )");

                if (mDb.ExecSQL(sb.ToString()) == -1)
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
        
        /// <summary>
        /// reference_document_detailの削除を行う
        /// </summary>
        /// <param name="documentType">ドキュメント種別</param> 
        protected internal virtual bool DeleteReferenceDocumentDetail(int documentType)
        {
            // Deepest of the three deletes: removes the detail rows by joining version → list →
            // sub-list. It must therefore run before both the sub-list and the list deletes.
            StringBuilder sb = new StringBuilder();
            try
            {
                sb.Append(" delete");
                sb.Append(" from");
                sb.Append("     reference_document_detail_manager");
                sb.Append(" where");
                sb.Append("     reference_document_sub_list_manager_id in(");
                sb.Append("         select");
                sb.Append("             refDocSubList._id");
                sb.Append("         from");
                sb.Append("             master_inverter_manager masInverterMng");
                sb.Append("             inner join");
                sb.Append("                 reference_document_version_manager refDocVer");
                sb.Append("             on  masInverterMng._id = refDocVer.master_inverter_manager_id");
                sb.Append("             and masInverterMng._id = " + mMasterInverterManagerSrgKey);
                sb.Append("             inner join");
                sb.Append("                 reference_document_list_manager refDocList");
                sb.Append("             on  refDocVer._id = refDocList.reference_document_version_manager_id");
                sb.Append("             and refDocVer.document_type = " + documentType);
                sb.Append("             inner join");
                sb.Append("                 reference_document_sub_list_manager refDocSubList");
                sb.Append("             on  refDocList._id = refDocSubList.reference_document_list_manager_id");
                sb.Append("     )");

                if (mDb.ExecSQL(sb.ToString()) == -1)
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

        /// <summary>
        /// reference_document_image_managerの削除を行う
        /// </summary>
        protected internal virtual bool DeleteReferenceDocumentImage()
        {
            // Deletes the image rows of the version key held in the static field.
            // SetReferenceVersionManagerSrgKey has to set that key first, or the rows of an
            // earlier key are targeted.
            bool ret = false;

            StringBuilder sb = new StringBuilder();
            sb.Append(" DELETE ");
            sb.Append(" FROM ");
            sb.Append("   reference_document_image_manager ");
            sb.Append(" WHERE ");
            sb.Append("   reference_document_version_manager_id = " + mReferenceDocumentVersionManagerSrgKey);

            // Any result other than -1 counts as success, including zero rows deleted.
            if (mDb.ExecSQL(sb.ToString()) != -1)
                ret = true;

            return ret;
        }
        
        /// <summary>
        /// reference_document_list_managerにデータを挿入する
        /// </summary>
        /// <param name="type">ドキュメント種別</param>
        protected internal virtual void InsertReferenceDocumentListManager(int type)
        {
            // Adds a list row linking the model's version key for this type to the current static
            // sub-category key. It then stores the new row's max(_id) in the static list key for
            // later sub-list inserts.
            var contentValues = new Dictionary<string, string>();
            try
            {
                contentValues.Add("reference_document_version_manager_id",GetReferenceVersionManagerSrgKey(type).ToString());

                contentValues.Add("master_sub_category_manager_id", mMasterSubCategoryManagerSrgKey.ToString());

                if (mDb.Insert("reference_document_list_manager", null, contentValues) == -1)
                    throw new ArgumentException("save error");

                StringBuilder sb = new StringBuilder();
                sb.Append("select max(_id) from reference_document_list_manager");

                mReferenceDocumentListManagerSrgKey = mDb.ExecuteScalar<int>(sb.ToString());
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());                
                // Logs and rethrows, so a failed insert stops the caller instead of leaving a
                // stale static key in use.
                throw;
            }
        }

        /// <summary>
        /// reference_document_version_managerの更新を行う
        /// </summary>
        /// <param name="masterInverterManagerSrgKey">機種の主キー</param>
        /// <param name="document_type">ドキュメント種別</param>
        /// <param name="edition">言語</param>
        protected internal virtual bool UpdateReferenceDocumentVersionManager(int masterInverterManagerSrgKey, int document_type, string edition)
        {            
            // Marks the version row of one model, locale and document type with update_status 2,
            // the state GetDocumentReferenceState counts. The locale key is resolved from the
            // edition name through DbUtil.SelectMasterLocaleManagerInfo.
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(" update");
                sb.Append("   reference_document_version_manager");
                sb.Append(" set");
                sb.Append("   update_status = 2");
                sb.Append(" where");
                sb.Append("   master_inverter_manager_id = " + masterInverterManagerSrgKey);
                sb.Append("   and master_locale_manager_id = " + DbUtil.SelectMasterLocaleManagerInfo(edition));
                sb.Append("   and document_type = " + document_type);

                // Returns false for a -1 from ExecSQL or for any exception, which is logged.
                if (mDb.ExecSQL(sb.ToString()) == -1)
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                LogUtil.e("DEBUG", e.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// 画像情報取得後 画像種別(docregion)を更新する
        /// </summary>
        /// <param name="inverterSrgKey">機種の主キー</param>
        /// <param name="documentType">ドキュメント種別</param>
        /// <param name="localeSrgKey">言語の主キー</param>
        /// <param name="docregion">ファイル名の後尾部</param>
        protected internal virtual void UpdateReferenceDocumentManager(int inverterSrgKey, int documentType, int localeSrgKey ,string docregion)
        {
            // Replaces the placeholder docregion and sets update_status 2 on the matching version
            // row. Only rows whose docregion is still the literal 'dummy' match, so once a real
            // value is written, a repeated call changes nothing.
            StringBuilder sb = new StringBuilder();
            sb.Append(" update");
            sb.Append("   reference_document_version_manager");
            sb.Append(" set");            
            sb.Append("   docregion = ?");
            sb.Append("   ,update_status = 2");
            sb.Append(" where");
            sb.Append("   master_inverter_manager_id = " + inverterSrgKey);
            sb.Append("   and master_locale_manager_id = " + localeSrgKey);
            sb.Append("   and document_type = " + documentType);
            sb.Append("   and docregion = '" + "dummy" + "'");

            // Only the new docregion is bound; the other keys are concatenated ints. No error
            // handling is present here, so exceptions reach the caller.
            mDb.ExecSQL(sb.ToString(), docregion);
        }

        /// <summary>
        /// ドキュメント取込中間クラスから監視項目クラスへ解析データを返す
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        /// <param name="data">監視項目のXMLデータ解析クラス </param> 
        public virtual bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, MonitorXmlData data)
        {
            // The connection is copied only while the registrar's mDb is null. The first call
            // after Start attaches the import connection, and later calls keep it.
            if (this.mDbRegisterMonitor.mDb == null)
                this.mDbRegisterMonitor.mDb = db.mDb;

            // The registrar receives this class as well, so it can reach the shared helpers and
            // static keys defined here.
            return this.mDbRegisterMonitor.XmlParserData2DbRegister(db, data);
        }

        /// <summary>
        /// ドキュメント取込中間クラスからパラメータクラスへ解析データを返す
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        /// <param name="data">パラメータのXMLデータ解析クラス</param> 
        public virtual bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, ParamXmlData data)
        {
            // Same lazy connection hand-off as the monitor overload, for parameter data.
            if (this.mDbRegisterParameter.mDb == null)
                this.mDbRegisterParameter.mDb = db.mDb;

            return this.mDbRegisterParameter.XmlParserData2DbRegister(db, data);
        }

        /// <summary>
        /// ドキュメント取込中間クラスからアラームクラスへ解析データを返す
        /// </summary> 
        /// <param name="db">ドキュメント取込中間クラス</param>
        /// <param name="data">アラームのXMLデータ解析クラス</param> 
        public virtual bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, AlarmXmlData data)
        {
            // Same hand-off for alarm data, which relies on the static category, locale and alarm
            // keys above.
            if (this.mDbRegisterAlarm.mDb == null)
                this.mDbRegisterAlarm.mDb = db.mDb;

            return this.mDbRegisterAlarm.XmlParserData2DbRegister(db, data);
        }
        
        /// <summary>
        /// ドキュメント取込中間クラスから状態ドキュメントクラスへ解析データを返す
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        /// <param name="data">状態ドキュメントのXMLデータ解析クラス</param>
        public virtual bool XmlParserData2DbRegister(BaseDbCloud2LocalDocument db, StateXmlData data)
        {
            // Same hand-off for state documents.
            if (this.mDbRegisterState.mDb == null)
                this.mDbRegisterState.mDb = db.mDb;

            return this.mDbRegisterState.XmlParserData2DbRegister(db, data);
        }

        #region "各トラブルシュのデータ削除をするクラス"

        /// <summary>
        /// 監視項目の情報削除を行う
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        public bool DeleteMonitorInfo(BaseDbCloud2LocalDocument db)
        {
            // Attaches the import connection if needed, so the deletion runs inside the same
            // uncommitted transaction as the import.
            if (this.mDbRegisterMonitor.mDb == null)
                this.mDbRegisterMonitor.mDb = db.mDb;

            return this.mDbRegisterMonitor.DeleteTroubleshootingInfo();
        }
        /// <summary>
        /// パラメータの情報削除を行う
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        public bool DeleteParamInfo(BaseDbCloud2LocalDocument db)
        {
            // Parameter counterpart of DeleteMonitorInfo.
            if (this.mDbRegisterParameter.mDb == null)
                this.mDbRegisterParameter.mDb = db.mDb;

            return this.mDbRegisterParameter.DeleteTroubleshootingInfo();
        }

        /// <summary>
        /// アラームの情報削除を行う
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        public bool DeleteAlarmInfo(BaseDbCloud2LocalDocument db)
        {
            // Alarm counterpart of DeleteMonitorInfo.
            if (this.mDbRegisterAlarm.mDb == null)
                this.mDbRegisterAlarm.mDb = db.mDb;

            return this.mDbRegisterAlarm.DeleteTroubleshootingInfo();
        }

        /// <summary>
        /// 状態ドキュメントの情報削除を行う
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        public bool DeleteStateInfo(BaseDbCloud2LocalDocument db)
        {
            // State document counterpart of DeleteMonitorInfo.
            if (this.mDbRegisterState.mDb == null)
                this.mDbRegisterState.mDb = db.mDb;

            return this.mDbRegisterState.DeleteTroubleshootingInfo();
        }
        #endregion

        /// <summary>
        /// 機種の主キーを設定する
        /// </summary>
        /// <param name="srgKey">機種の主キー</param>
        public void SetMasterInverterManagerSrgKey(int srgKey)
        {
            // The field is static, so the key is shared by every instance. The lookups and deletes
            // that read mMasterInverterManagerSrgKey rely on this setter having run.
            mMasterInverterManagerSrgKey = srgKey;
        }

        /// <summary>
        /// 機種のdescriptionの言語を更新する。
        /// </summary>
        /// <param name="db">ドキュメント取込中間クラス</param>
        public bool XmlParserModelListInverterDescriptionUpdate(BaseDbCloud2LocalDocument db, int inverterManagerSrgKey, String lang)
        {
            // A new model-list registrar is created per call and given db.mDb directly, so the
            // description update joins the import transaction.
            DbCloud2LocalModelList mDbRegisterModelList = new DbCloud2LocalModelList();
            return mDbRegisterModelList.UpdateInverterDescription(db.mDb, lang, inverterManagerSrgKey);
        }

        /// <summary>
        /// 監視項目アップデータクラス
        /// </summary>
        public class MonitorInfoManager
        {
            /// <summary>特定機種の機種番号</summary>
            internal int master_inverter_manager_id = 0;
            /// <summary>カテゴリID</summary>
            internal int master_category_manager_id = 0;
            /// <summary>パラメータNo</summary>
            internal String parameter_no = null;
            /// <summary>パラメータ明称ID</summary>
            internal int parameter_name_id = 0;
            /// <summary>単位</summary>
            internal int units_id = 0;
            /// <summary>子アドレス</summary>
            internal int address = 0;
            /// <summary>エキスパートモード</summary>
            internal int expert = 0;
            /// <summary>定数ID</summary>
            internal int master_division_const_manager_id = 0;
            /// <summary>記述ID</summary>
            internal int description_id = 0;
            /// <summary>ユーザガイドId</summary>
            internal int aol_id = 0;

            /// <summary>ビット情報リスト</summary>
            internal List<BitInfoManager> bitInfoList = null;

            // -----------------------------------------
            // BitInfoManager
            // -----------------------------------------
            /// <summary>
            /// ビット情報
            /// </summary>
            public class BitInfoManager
            {
                /// <summary>ビット位置</summary>
                internal String bit_position = null;
                /// <summary>bit記述</summary>
                internal int bit_desc_id = 0;

                private readonly MonitorInfoManager _enclosing;

                /// <summary>
                /// Each bit entry is created with a reference to the MonitorInfoManager that owns
                /// it.
                /// </summary>
                internal BitInfoManager(MonitorInfoManager _enclosing)
                {
                    this._enclosing = _enclosing;
                }
            }
        }

        /// <summary>
        /// パラメータ情報アップデータクラス
        /// </summary>
        public class ParameterInfoManager
        {
            /// <summary>特定機種の機種番号</summary>
            internal int master_inverter_manager_id = 0;
            /// <summary>カテゴリID</summary>
            internal int master_category_manager_id = 0;
            /// <summary>パラメータNo</summary>
            internal String parameter_no = null;
            /// <summary>パラメータ明称ID</summary>
            internal int parameter_name_id = 0;
            /// <summary>子アドレス</summary>
            internal int address = 0;
            /// <summary>定数ID</summary>
            internal int master_division_const_manager_id = 0;
            /// <summary>初期値ID</summary>
            internal int default_value_id = 0;
            /// <summary>単位</summary>
            internal int units_id = 0;
            /// <summary>制御モードの変更注記</summary>
            internal int change_operation_flg = 0;
            /// <summary>エキスパートモード</summary>
            internal int expert_mode = 0;
            /// <summary>設定範囲ID</summary>
            internal int range_id = 0;
            /// <summary>記述ID</summary>
            internal int description_id = 0;
            /// <summary>ユーザガイドID</summary>
            internal int ux_param = 0;

            /// <summary>制御モード情報</summary>
            internal ParameterInfoControlMode controlMode = new ParameterInfoControlMode();

            /// <summary>
            /// 制御モード情報
            /// </summary>
            public class ParameterInfoControlMode
            {
                /// <summary>VF制御モード</summary>
                internal string vf = null;
                /// <summary>パルスジェネレータ付きVF制御モード</summary>
                internal string clvf = null;
                /// <summary>オープンループベクトル制御モード (0Hz～)</summary>
                internal string olv = null;
                /// <summary>センサ付きベクトル制御モード</summary>
				internal string clv = null;
				/// <summary>センサレスベクトル制御</summary>
				internal string aolv = null;
				/// <summary>PM モータ制御（オープンループ）</summary>
				internal string olvpm = null;
                /// <summary>PM モータ制御（センサレスベクトル制御）</summary>
				internal string aolvpm = null;
                /// <summary>PM モータ制御（センサ付きベクトル制御）</summary>
				internal string clvpm = null;
				/// <summary>EZ[オープンループモータ]</summary>
				internal string ezolv = null;
            }
        }
    }
}
