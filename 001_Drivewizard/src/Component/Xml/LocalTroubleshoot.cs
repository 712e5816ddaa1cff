/*
 * Imports troubleshooting documentation from a .dwdoc package that the user picks, through three
 * public steps. DownloadDwdoc empties the common temp directory, copies the chosen file into it,
 * and clears the folder the file was picked from. ImportModelList unzips that temp directory on a
 * first call, then compares the model-list XML's version and user region with the values stored in
 * the database before parsing and registering it. ImportTroubleshoot reloads alarm, parameter,
 * state and monitor documents and their images for every inverter in the product list, inside one
 * document-database session. Results come back as ModelListData response codes or booleans, and
 * most failures are caught and logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using DriveWizard.Component.Database;
using DriveWizard.Component.IO.WebControl.WebControlData;
using DriveWizard.Component.Xml.Data;
using DriveWizard.DependencyServices;
using DriveWizard.Utils;

namespace DriveWizard.Component.Xml
{
    /// <summary>
    /// The only instance state is the fixed document-type list, and each public method can be
    /// awaited on its own.
    /// </summary>
    public class LocalTroubleshoot
    {
        /// <summary>
        /// 修理機型情報開始文字
        /// </summary>
        const string ModelListVersionStartTag = "<version>";

        /// <summary>
        /// 修理機型情報終了文字
        /// </summary>
        const string ModelListVersionEndTag = "</version>";

        /// <summary>
        /// ドキュメント種別 アラーム
        /// </summary>
        const string DocTypeAlarm = "alarm";

        /// <summary>
        /// ドキュメント種別 モニタ
        /// </summary>
        const string DocTypeMonitor = "monitor";

        /// <summary>
        /// ドキュメント種別 パラメータ
        /// </summary>
        const string DocTypeParam = "param";

        /// <summary>
        /// ドキュメント種別 状態遷移
        /// </summary>
        const string DocTypeState = "state";

        /// <summary>
        /// ドキュメント種別
        /// </summary>
        private List<int> DocTypeList = new List<int>() {
            DbConstantInfo.DocumentType.DocumentTypeAlarm,
            DbConstantInfo.DocumentType.DocumentTypeParameter,
            DbConstantInfo.DocumentType.DocumentTypeState,
            DbConstantInfo.DocumentType.DocumentTypeMonitor
        };

        // TAG
        private static readonly string logTag = typeof(LocalTroubleshoot).Name;

        /// <summary>
        /// 修理機型情報Cloud更新
        /// </summary>
        /// <returns></returns>
        public async Task<bool> ImportTroubleshoot()
        {
            // Task.Run moves the database and file work of RegistTroubleshoot off the calling
            // thread, and its boolean comes back unchanged.
            return await Task.Run(() =>
            {
                return this.RegistTroubleshoot();
            });
        }

        /// <summary>
        /// getting the dwdoc
        /// メモリに保存されているdwdoc.zipをダウンドキュメントする
        /// </summary>
        /// <returns></returns>
        public async Task<bool> DownloadDwdoc()
        {
            // 一時保存用のパスを取得
            string tmpPath = FileControlUtil.GetCommonTmpDir();
            string filePath = string.Empty;

            // dwdocファイルを取得
            filePath = await AppCollaborationUtil.ShowDocumentPickerDwdoc();
            // A cancelled or empty pick returns false before the temp directory is touched.
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return false;
            }
            else
            {
                // A path with any other extension falls through to return true, with nothing
                // copied or deleted.
                if (filePath.EndsWith(".dwdoc"))
                {
                    // 一時保存ディレクトリを空にする
                    FileControlUtil.DeleteDirectory(tmpPath);

                    // The temp directory is emptied first so the new package does not mix with
                    // files from an earlier one, and tmpPath then takes the path that
                    // CopyInboxToTmp returns.
                    tmpPath = FileControlUtil.CopyInboxToTmp(filePath);

                    // ドキュメント管理本体実行ディレクトリ/inboxを一旦削除する
                    char separator = '/';
                    // Splitting on '/' makes the last segment the file name, and removing that
                    // many characters leaves the containing folder with its trailing slash. For
                    // example, "/x/inbox/a.dwdoc" gives the file name "a.dwdoc" and deletes the
                    // files in "/x/inbox/".
                    string[] pathStrs = filePath.Split(separator);
                    int inboxIndex = pathStrs.Length;
                    string fileName = pathStrs[inboxIndex - 1];
                    FileControlUtil.DeleteFileAll(filePath.Remove(filePath.Length - fileName.Length, fileName.Length));
                }
            }

            // This is also reached for a picked file that is not a .dwdoc.
            return true;
        }

        /// <summary>
        /// 修理機型情報取り込み
        /// </summary>
        /// <param name="isSecondTime">repeat flag</param>
        /// <returns></returns>
        public async Task<int> ImportModelList(bool isSecondTime = false)
        {
            // The result starts as a fresh ModelListData, and only its integer code leaves this
            // method.
            return await Task.Run(() =>
            {
                ModelListData result = new ModelListData();
                string area = null;
                long version = 0;

                // On a repeat call the package is not unzipped again, and area and version stay
                // null and 0. GetModelList then compares the file against region "-" and version
                // 0.
                if (!isSecondTime)
                {
                    // dwdocファイルを展開する
                    if (!FileControlUtil.UnzipTroubleshoot(FileControlUtil.GetCommonTmpDir()))
                    {
                        // An unzip failure returns RESREGT911 before the database is read.
                        result.result = (int)ModelListData.ResponseCode.RESREGT911;    // 修理機型情報取得失敗
                        return result.result;
                    }

                    // 機型版の初回取り込み
                    area = DbCloud2LocalModelList.GetAreaCode();
                    version = DbCloud2LocalModelList.GetVersion();
                }

                // 修理機型情報取認
                ModelListData modelInfo = GetModelList(area, version);

                // 修理機型情報登録
                result = RegistModelList(modelInfo);

                // The parsed ModelListData is dropped here, and the caller sees only the response
                // code.
                return result.result;
            });
        }

        /// <summary>
        ///  修理機型情報取認
        /// </summary>
        /// <param name="area">リージョン情報</param>
        /// <param name="version">バージョン情報</param>
        /// <returns>修理機型情報</returns>
        private ModelListData GetModelList(string area, long version)
        {
            // The result is built up in steps: first the version check, then the region check, and
            // the XML is stored only when both allow it.
            ModelListData mData = new ModelListData();
            // デバッグログ出力
            LogUtil.d(logTag, "GetModelList()  START");

            // A null or empty area becomes "-", so the Equals call below never runs on null and an
            // area-less database still has a value to compare.
            if (string.IsNullOrEmpty(area))
            {
                // リージョン情報無し指定
                area = "-";
            }

            string xml = string.Empty;
            // A result of 0 stays in place when the version tag is missing or the file's version
            // is newer than the stored one.
            mData.result = 0;

            // 取り込めた修理機型情報（Xml）を取得
            xml = FileControlUtil.LoadLocalModelList();

            // IndexOf returns -1 for a missing tag, so startIndex becomes -1 + 9 = 8 and stays
            // positive. endIndex is what decides whether the version is read.
            int startIndex = xml.IndexOf(ModelListVersionStartTag) + ModelListVersionStartTag.Length;
            int endIndex = xml.IndexOf(ModelListVersionEndTag);
            if ((0 < startIndex) && (0 < endIndex))
            {
                // Text between the tags that is not a number makes long.Parse throw, and the
                // exception leaves ImportModelList through its awaited task.
                long newVersion = long.Parse(xml.Substring(startIndex, endIndex - startIndex));
                // An equal version gives RESREGT903 and an older file gives RESREGT902. A newer
                // file, for example 7 against a stored 5, leaves the result as it was.
                if (newVersion == version)
                {
                    mData.result = (int)ModelListData.ResponseCode.RESREGT903;    // 最新
                }
                else if (newVersion < version)
                {
                    mData.result = (int)ModelListData.ResponseCode.RESREGT902;    // 旧版
                }
            }

            // Only an unchanged result or RESREGT903 goes on to the region check. For RESREGT902,
            // modelList is never set.
            if ((mData.result == (int)ModelListData.ResponseCode.RESREGT000) ||
                (mData.result == (int)ModelListData.ResponseCode.RESREGT903))
            {
                // The XML is stored before the region check so that RegistModelList can still
                // parse it after a region mismatch.
                mData.modelList = xml;

                // A file with no userregion element fails as RESREGT911, even when its version
                // matched.
                if (-1 == xml.IndexOf("<userregion>"))
                {
                    mData.result = (int)ModelListData.ResponseCode.RESREGT911;    // 修理機型情報取得失敗
                }
                else
                {
                    // startIndex is positive here because the opening tag was found. A missing
                    // closing tag makes endIndex -1, which skips the region comparison and keeps
                    // the current code.
                    startIndex = xml.IndexOf("<userregion>") + "<userregion>".Length;
                    endIndex = xml.IndexOf("</userregion>");
                    // リージョンコードの取得
                    if ((0 < startIndex) && (0 < endIndex))
                    {
                        string checkArea = xml.Substring(startIndex, endIndex - startIndex);
                        // The comparison is ordinal and case-sensitive. With no stored area the
                        // value is "-", so any file region other than "-" gives RESREGT912.
                        if (!area.Equals(checkArea))
                        {
                            mData.result = (int)ModelListData.ResponseCode.RESREGT912;  // リージョン不一致
                        }
                    }
                }
            }

            // デバッグログ出力
            LogUtil.d(logTag, "GetModelList()  END");
            return mData;
        }

        /// <summary>
        /// 修理機型情報登録
        /// </summary>
        /// <param name="modellistdata">修理機型情報</param>
        /// <returns>修理機型情報結果</returns>
        private ModelListData RegistModelList(ModelListData modellistdata)
        {
            // db stays null on every path that returns early from the switch, which is why Finish
            // and Cancel below are called with ?.
            DbCloud2LocalModelList db = null;

            bool deleteResult = false;
            bool updateResult = false;

            // Only RESREGT000 and RESREGT912 register anything. Every other code returns the input
            // unchanged, without touching the database or files and without saving DbUpdateStatus.
            switch (modellistdata.result)
            {
                case (int)ModelListData.ResponseCode.RESREGT000:
                case (int)ModelListData.ResponseCode.RESREGT912:
                    if (modellistdata.result == (int)ModelListData.ResponseCode.RESREGT912)
                    {
                        // On a region mismatch, this call's boolean decides whether to continue.
                        // On false, RESREGT921 is returned before any image is deleted or the
                        // database session starts.
                        deleteResult = DbCloud2LocalModelList.IsInternalDbDeleteDifferentArea();
                        if (!deleteResult)
                        {
                            modellistdata.result = (int)ModelListData.ResponseCode.RESREGT921;
                            return modellistdata;
                        }
                        // Resetting the code to RESREGT000 lets the mismatch case share the normal
                        // registration path below.
                        modellistdata.result = (int)ModelListData.ResponseCode.RESREGT000;
                    }

                    // Every troubleshooting image is deleted before parsing starts, so the images
                    // are gone even if parsing or registration fails afterwards.
                    FileControlUtil.DeleteTroubleShootAllImage();

                    // 修理機型情報を取得できたときの処理
                    db = new DbCloud2LocalModelList();
                    // Start is paired with exactly one Finish or Cancel. The catch calls Cancel,
                    // and the success path reaches Finish below.
                    db.Start();
                    try
                    {
                        // Xmlにより取得したデータの解析
                        ModelListXmlData md = XmlParser.ModelListParse(modellistdata.modelList);
                        // 解析したデータを登録
                        XmlParser.ModelListRegister(ref db, md);
                        modellistdata.result = (int)ModelListData.ResponseCode.RESREGT000;
                    }
                    catch (Exception e)
                    {
                        LogUtil.e(logTag, "GetModelListCommon() Exception:" + e.ToString());
                        // Any parse or register exception cancels the session, returns RESREGT921,
                        // and skips the DbUpdateStatus save.
                        db.Cancel();
                        modellistdata.result = (int)ModelListData.ResponseCode.RESREGT921;
                        return modellistdata;
                    }
                    // updateResult becomes true only after registration has completed without an
                    // exception.
                    updateResult = true;
                    break;
                // 通信エラー時の処理
                case (int)ModelListData.ResponseCode.RESREGT100:        // 通信エラー
                case (int)ModelListData.ResponseCode.RESREGT101:        // タイムアウト
                case (int)ModelListData.ResponseCode.RESREGT200:        // httpエラー
                    return modellistdata;

                case (int)ModelListData.ResponseCode.RESREGT903:    // 最新
                    return modellistdata;
                case (int)ModelListData.ResponseCode.RESREGT902:    // 旧版
                default:
                    return modellistdata;
            }

            // 終了処理
            if (modellistdata.result == (int)ModelListData.ResponseCode.RESREGT000)
            {
                // Finish is called when the code is RESREGT000, and Cancel otherwise.
                db?.Finish();
            }
            else
            {
                db?.Cancel();
            }

            // Both a region replacement and a successful registration lead to saving true here.
            if (deleteResult)
            {
                DbUpdateStatus.save(true);
            }
            else
            {
                DbUpdateStatus.save(updateResult);
            }

            return modellistdata;
        }

        /// <summary>
        /// 修理機型情報登録
        /// </summary>
        /// <returns></returns>
        private bool RegistTroubleshoot()
        {
            // The result stays false unless every inverter and every document type completes
            // without an exception.
            bool result = false;
            // The product list is read outside the try, so an exception here reaches
            // ImportTroubleshoot's awaited task instead of the cancel loop.
            var invertList = Component.Database.DbInverterList.GetProductList().InverterList;
            var InverterInfoDict = new Dictionary<string,List<String>>();
            var dbDoc = new BaseDbCloud2LocalDocument();

            try
            {
                // Start is inside the try, so a failure while starting still runs the per-inverter
                // Cancel in the catch.
                dbDoc.Start();
                // インバータに対してインポート実行
                foreach (var iter in invertList)
                {
                    string inverterId = iter.InverterId;    // インバータID
                    var imgList = new List<string>(); // テストのDebug.Logで画像を確認できるように作成
                    InverterInfoDict[inverterId] = imgList;
                    int masterKey = iter.SrgKey;         // bookmarkId
                    string model = iter.Title;         // 機種型式
                    // The master key is set on dbDoc before any delete or register call for this
                    // inverter.
                    dbDoc.SetMasterInverterManagerSrgKey(masterKey);
                    string userRegion = Database.DbUtil.GetUserRegion(iter.ProductModel);  // リージョン区分
                    LogUtil.d(logTag, "RegistTroubleshoot() Import:" + iter.Title);
                    string supplementary = DbUtil.GetSupplementary(masterKey);
                    // 同じ機種・対応データの言語に紐づくデータをDBから削除
                    if (!dbDoc.DeleteMasterLanguageInfo(masterKey))
                    {
                        throw new Exception(string.Format("Delete Language Error Model:{0}", model));
                    }
                    // 同じ機種の閲覧履歴データをDBから削除
                    if (!dbDoc.DeleteViewHistory(masterKey))
                    {
                        throw new Exception(string.Format("Delete History Error Model:{0}", model));
                    }
                    // インバータ概要テーブル更新
                    if (!XmlParser.ModelListInverterDescriptionUpdate(ref dbDoc, masterKey, supplementary))
                    {
                        throw new Exception(string.Format("Udate Inverter Description Error Model:{0}", model));
                    }
                    // The locale name stored for this master key chooses which language's document
                    // files are loaded.
                    string lang = DbApi.GetSettingLocaleName(masterKey);
                    // 機種に対する各ドキュメント種別のデータを登録
                    foreach (var doctype in DocTypeList)
                    {
                        switch (doctype)
                        {
                            case DbConstantInfo.DocumentType.DocumentTypeAlarm:
                                // Each case loads the file for region, model, type and language,
                                // then parses it with an empty second argument and registers it.
                                // Images are copied only when the parsed image list and its
                                // fileList are both non-null.
                                AlarmXmlData alarmXmlData = XmlParser.AlarmParse(GetTroubleshoot(userRegion, model, DocTypeAlarm, lang)
                                                                    , string.Empty);
                                XmlParser.AlarmRegister(ref dbDoc, alarmXmlData);
                                if (alarmXmlData.imageList != null && alarmXmlData.imageList.fileList != null &&                   // List<string>型で文字列数が0でも判定OK⇒条件には含めなくてOK
                                    !CopyTroubleshootImage(userRegion, model, inverterId, DocTypeAlarm, lang, alarmXmlData.imageList.fileList))
                                {
                                    // A failed image copy aborts the whole import, including
                                    // inverters already processed.
                                    throw new Exception(string.Format("Image Copy Error Model:{0} Type:{1}", model, DocTypeAlarm));
                                }
                                
                                break;
                            case DbConstantInfo.DocumentType.DocumentTypeParameter:
                                ParamXmlData paramXmlData = XmlParser.ParamParse(GetTroubleshoot(userRegion, model, DocTypeParam, lang)
                                                                , string.Empty);
                                XmlParser.ParamRegister(ref dbDoc, paramXmlData);
                                if (paramXmlData.imageList != null && paramXmlData.imageList.fileList != null &&                   // List<string>型で文字列数が0でも判定OK⇒条件には含めなくてOK
                                    !CopyTroubleshootImage(userRegion, model, inverterId, DocTypeParam, lang, paramXmlData.imageList.fileList))
                                {
                                    throw new Exception(string.Format("Image Copy Error Model:{0} Type:{1}", model, DocTypeParam));
                                }
                                break;
                            case DbConstantInfo.DocumentType.DocumentTypeState:
                                StateXmlData stateXmlData = XmlParser.StateParse(GetTroubleshoot(userRegion, model, DocTypeState, lang)
                                                                , string.Empty);
                                XmlParser.StateRegister(ref dbDoc, stateXmlData);
                                if (stateXmlData.imageList != null && stateXmlData.imageList.fileList != null &&                   // List<string>型で文字列数が0でも判定OK⇒条件には含めなくてOK
                                    !CopyTroubleshootImage(userRegion, model, inverterId, DocTypeState, lang, stateXmlData.imageList.fileList))
                                {
                                    throw new Exception(string.Format("Image Copy Error Model:{0} Type:{1}", model, DocTypeState));
                                }
                                break;
                            case DbConstantInfo.DocumentType.DocumentTypeMonitor:
                                MonitorXmlData monitorXmlData = XmlParser.MonitorParse(GetTroubleshoot(userRegion, model, DocTypeMonitor, lang)
                                                                , string.Empty);
                                XmlParser.MonitorRegister(ref dbDoc, monitorXmlData);
                                if (monitorXmlData.imageList != null && monitorXmlData.imageList.fileList != null &&                   // List<string>型で文字列数が0でも判定OK⇒条件には含めなくてOK
                                !CopyTroubleshootImage(userRegion, model, inverterId, DocTypeMonitor, lang, monitorXmlData.imageList.fileList))
                                {
                                    throw new Exception(string.Format("Image Copy Error Model:{0} Type:{1}", model, DocTypeMonitor));
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }

                // Finish runs once, after all inverters. A failure on any inverter means it is
                // never called.
                dbDoc.Finish();

                result = true;
            }
            catch (Exception e)
            {
                // Cancel is called for every inverter in the list, both those processed before the
                // failure and those never reached.
                foreach (var iter in invertList)
                {
                    dbDoc.Cancel(iter.InverterId, false);
                }
                // The exception is logged and the method returns false instead of rethrowing.
                LogUtil.e(logTag, "RegistTroubleshoot() Exception:\n", e);
            }

            return result;
        }

        /// <summary>
        /// 修理機型情報ドキュメント読み込み
        /// </summary>
        /// <param name="userRegion">リージョン区分</param>
        /// <param name="model">機種型式</param>
        /// <param name="typeStr">ドキュメント種別</param>
        /// <param name="lang">言語ID</param>
        /// <returns></returns>
        private String GetTroubleshoot(string userRegion, string model, string typeStr, string lang)
        {
            // This adds nothing to FileControlUtil.LoadLocalTroubleshoot, and the string it
            // returns goes straight to the XML parsers.
            return FileControlUtil.LoadLocalTroubleshoot(userRegion, model, typeStr, lang);
        }

        /// <summary>
        /// 修理機型情報イメージファイルコピー
        /// </summary>
        /// <param name="userRegion">リージョン区分</param>
        /// <param name="model">機種型式</param>
        /// <param name="inverterId">インバータID</param>
        /// <param name="type">ドキュメント種別ID</param>
        /// <param name="lang">言語ID</param>
        /// <param name="imgList">画像リスト</param>
        private bool CopyTroubleshootImage(string userRegion, string model, string inverterId,
                              string type, string lang, List<String> imgList)
        {
            bool result = true;
            // An empty list counts as success without calling the copy utility, which is why the
            // callers do not check Count.
            if (imgList.Count > 0)
            {
                result = DriveWizard.Utils.FileControlUtil.CopyLocalTroubleshootImage(userRegion, model, inverterId, type, lang, imgList);
            }
            return result;
        }
    }
}
