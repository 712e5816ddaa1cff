/*
 * Carries the state of one backup, verify or restore run between the inverter model and the
 * screens. This covers the outcome event, the parameter and monitor numbers to read, received
 * values, attribute codes, raw EEPROM text and revision strings, and the backup records built from
 * them. Most state comes in two parallel sets, a standard one and a dwez one, each with matching
 * accessors. Getters return the live objects, not copies, so a caller that changes a returned map,
 * list or StringBuilder changes this object. Receive maps and attribute lists grow one entry per
 * setter call; every other member is replaced whole, with no validation.
 */
using System.Collections.Generic;
using System.Text;
using DriveWizard.Component.Database;
using static DriveWizard.Component.IO.InverterControl.InverterEvent;

namespace DriveWizard.Model.Parameter
{
    /// <summary>
    /// パラメータ管理Data
    /// </summary>
    public class ParameterManagerData
    {
        /// <summary>
        /// バックアップ・復元・ベリファイ等コマンドの結果
        /// </summary>
        private Component.IO.InverterControl.InverterEvent.Event result;

        /// <summary>
        /// バックアップで、アプリ内に保持されるパラメータリスト読込情報
        /// </summary>
        private DbParameterInfoModel parameterInfoList;

        /// <summary>
        /// バックアップで、アプリ内に保持されるパラメータ番号
        /// </summary>
        private List<string> parameterList;

        /// <summary>
        /// バックアップで、アプリ内に保持されるモニタパラメータ番号
        /// </summary>
        private List<string> monitorParameterList;

        /// <summary>
        /// バックアップで、アプリ内に保持されるバックアップ情報
        /// </summary>
        private DbBackupParameterInfoModel backupModel;

        /// <summary>
        /// バックアップで、アプリ内に保持されるパラメータリスト登録情報
        /// </summary>
        private DbBackupParameterInfoModel backupModelEditList;

        /// <summary>
        /// bit単位アクセス時のレジスタの16bitに満たない場合のバイトデータ
        /// </summary>
        private StringBuilder e2pRomDataBuffer = new StringBuilder();

        /// <summary>
        /// 受信データ格納用Map
        /// </summary>
        private readonly Dictionary<int, int> receiveMap = new Dictionary<int, int>();

        /// <summary>
        /// バックアップリストNo
        /// </summary>
        private string backUpNoKey;

        /// <summary>
        /// 受信パラメータアトリビュート
        /// </summary>
        private List<int> attributeParameterList = new List<int>();

        /// <summary>
        /// バックアップ取得時の第2リビジョン値
        /// </summary>
        private string e2pRomRevertData;

        /// <summary>
        /// 受信データ格納用Map(Const付き)
        /// </summary>
        private readonly Dictionary<int, int> dwezReceiveMap = new Dictionary<int, int>();

        /// <summary>
        /// bit単位アクセス時のレジスタの16bitに満たない場合のバイトデータ(Const付き)
        /// </summary>
        private StringBuilder dwezDataBuffer = new StringBuilder();

        /// <summary>
        /// 受信パラメータアトリビュート(Const付き)
        /// </summary>
        private List<int> dwezAttributeParameterList = new List<int>();

        /// <summary>
        /// バックアップ取得時の第2リビジョン値(Const付き)
        /// </summary>
        private string e2pRomDwezRevertData;

        /// <summary>
        /// バックアップ内容
        /// </summary>
        private string e2pRomDbData;

        /// <summary>
        /// バックアップ取得時の内容(Const付き)
        /// </summary>
        private string e2pRomDwezDbData;

        /// <summary>
        /// 引き戻し操作（再バックアップ、再書き込み、等）のフラグ
        /// </summary>
        public bool isRestoreBackUp;

        /// <summary>
        /// Fields keep their declared starting values: empty maps, lists and buffers, null for the
        /// other references, false for the flag and default(Event) for the result.
        /// </summary>
        public ParameterManagerData()
        {
        }

        /// <summary>
        /// 処理結果を取得します
        /// </summary>
        public Component.IO.InverterControl.InverterEvent.Event GetResult()
        {
            // Stays at default(Event) until SetResult runs; ParameterModel's callers read the
            // outcome of a run from here.
            return result;
        }

        /// <summary>
        /// 処理結果をセットします
        /// </summary>
        public void SetResult(Component.IO.InverterControl.InverterEvent.Event result)
        {
            // ParameterModel sets a *_FAILED event here when the early EEPROM fixed-ID read
            // returns Cancel.
            this.result = result;
        }

        /// <summary>
        /// e2promのバックアップデータ　一時保存バッファを取得します
        /// </summary>
        public StringBuilder GetE2pRomDataBuffer()
        {
            // Returns the buffer itself, so appending to it changes the stored partial data.
            return e2pRomDataBuffer;
        }

        /// <summary>
        /// e2promのバックアップデータ　一時保存バッファをセットします
        /// </summary>
        public void SetE2pRomDataBuffer(StringBuilder mE2pRomDataBuffer)
        {
            // Replaces the buffer reference; passing null makes later GetE2pRomDataBuffer calls
            // return null.
            this.e2pRomDataBuffer = mE2pRomDataBuffer;
        }

        /// <summary>
        /// e2promのバックアップデータ　一時保存バッファ(dwez)を取得します
        /// </summary>
        public StringBuilder GetE2pRomDwezDataBuffer()
        {
            // Dwez counterpart of GetE2pRomDataBuffer, also returned by reference.
            return dwezDataBuffer;
        }

        /// <summary>
        /// e2promのバックアップデータ　一時保存バッファ(dwez)をセットします
        /// </summary>
        public void SetE2pRomDwezDataBuffer(StringBuilder buff)
        {
            // Replaces the buffer rather than appending to it, so the earlier dwez buffer is no
            // longer reachable through this object.
            dwezDataBuffer = buff;
        }

        /// <summary>
        /// 受信データ格納用Mapを取得します
        /// </summary>
        public Dictionary<int, int> GetReceiveMap()
        {
            // The field is readonly, but callers can still add, change or clear entries through
            // this reference.
            return receiveMap;
        }

        /// <summary>
        /// 受信データ格納用Mapをセットします
        /// </summary>
        public void SetReceiveMap(int val1, int val2)
        {
            // The indexer adds or overwrites, so a repeated key keeps only its last value. For
            // example, SetReceiveMap(5, 10) then SetReceiveMap(5, 20) leaves 5 mapped to 20, and
            // unlike Add it never throws on a duplicate.
            receiveMap[val1] = val2;
        }

        /// <summary>
        /// 受信データ格納用Mapを取得します(dwez)
        /// </summary>
        public Dictionary<int, int> GetDwezReceiveMap()
        {
            // A separate map from GetReceiveMap, so standard and dwez values are never stored
            // together.
            return dwezReceiveMap;
        }

        /// <summary>
        /// 受信データ格納用Mapをセットします(dwez)
        /// </summary>
        public void SetDwezReceiveMap(int val1, int val2)
        {
            // Same overwrite rule as SetReceiveMap: the last value written for a key wins.
            dwezReceiveMap[val1] = val2;
        }

        /// <summary>
        /// 受信パラメータ属性情報、格納用Setを取得します
        /// </summary>
        public List<int> GetAttributeParameterList()
        {
            // This is a List, not a set: duplicates are kept and values stay in insertion order.
            return attributeParameterList;
        }

        /// <summary>
        /// 受信パラメータ属性情報、格納用Setをセットします
        /// </summary>
        public void SetAttributeParameterList(int val)
        {
            // Appends one value per call, so calling twice with 3 gives [3, 3].
            attributeParameterList.Add(val);
        }

        /// <summary>
        /// 受信パラメータ属性情報、格納用Setを取得します
        /// </summary>
        public List<int> GetDwezAttributeParameterList()
        {
            // Dwez attribute list, kept separate from GetAttributeParameterList.
            return dwezAttributeParameterList;
        }

        /// <summary>
        /// 受信パラメータ属性情報、格納用Setをセットします
        /// </summary>
        public void SetDwezAttributeParameterList(int val)
        {
            // Appends with no duplicate check, like SetAttributeParameterList.
            dwezAttributeParameterList.Add(val);
        }

        /// <summary>
        /// プログラムリスト読込情報を取得します
        /// </summary>
        public List<string> GetParameterList()
        {
            // Null until SetParameterList runs.
            return parameterList;
        }

        /// <summary>
        /// プログラムリスト読込情報をセットします
        /// </summary>
        public void SetParameterList(List<string> mParameterList)
        {
            // Stores the caller's list reference, so later changes made by the caller show up here
            // too.
            this.parameterList = mParameterList;
        }

        /// <summary>
        /// バックアップ用のプログラムリスト・読込情報を取得します
        /// </summary>
        public DbParameterInfoModel GetParameterInfoList()
        {
            // Null until SetParameterInfoList runs.
            return parameterInfoList;
        }

        /// <summary>
        /// バックアップ用のプログラムリスト・読込情報をセットします
        /// </summary>
        public void SetParameterInfoList(DbParameterInfoModel mParameterInfoList)
        {
            // Stored by reference, as given.
            this.parameterInfoList = mParameterInfoList;
        }

        /// <summary>
        /// バックアップ取得情報を取得します
        /// </summary>
        public DbBackupParameterInfoModel GetBackupModel()
        {
            // Null until SetBackupModel runs.
            return backupModel;
        }

        /// <summary>
        /// バックアップ取得情報をセットします
        /// </summary>
        public void SetBackupModel(DbBackupParameterInfoModel mBackupModel)
        {
            // Replaces any earlier backup record on this object.
            this.backupModel = mBackupModel;
        }

        /// <summary>
        /// バックアップ取得情報(編集用Save情報)を取得します
        /// </summary>
        public DbBackupParameterInfoModel GetBackupModelEditList()
        {
            // ParameterModel.RegisteringBackup writes the user comment into this record and
            // inserts it, so it must be set before registering or that call throws on null.
            return backupModelEditList;
        }

        /// <summary>
        /// バックアップ取得情報(編集用Save情報)をセットします
        /// </summary>
        public void SetBackupModelEditList(DbBackupParameterInfoModel mBackupModelEditList)
        {
            // Replaces the edit-list record as a whole.
            this.backupModelEditList = mBackupModelEditList;
        }

        /// <summary>
        /// モニタパラメータリストを取得します
        /// </summary>
        public List<string> GetMonitorParameterList()
        {
            // Null until SetMonitorParameterList runs.
            return monitorParameterList;
        }

        /// <summary>
        /// モニタパラメータリストをセットします
        /// </summary>
        public void SetMonitorParameterList(List<string> mMonitorParameterList)
        {
            // Stores the caller's list reference without copying it.
            this.monitorParameterList = mMonitorParameterList;
        }

        /// <summary>
        /// バックアップキーを取得します
        /// </summary>
        public string GetBackUpNoKey()
        {
            // Null until SetBackUpNoKey runs.
            return backUpNoKey;
        }

        /// <summary>
        /// バックアップキーをセットします
        /// </summary>
        public void SetBackUpNoKey(string mBackUpNoKey)
        {
            // Overwrites any earlier key.
            this.backUpNoKey = mBackUpNoKey;
        }

        /// <summary>
        /// バックアップ取得時の第2リビジョン値を取得します
        /// </summary>
        public string GetE2pRomRevertData()
        {
            // Standard revision string; GetE2pRomDwezRevertData holds the dwez counterpart.
            return e2pRomRevertData;
        }

        /// <summary>
        /// バックアップ取得時の第2リビジョン値をセットします
        /// </summary>
        public void SetE2pRomRevertData(string mE2pRomRevertData)
        {
            // Overwrites the stored standard revision string.
            this.e2pRomRevertData = mE2pRomRevertData;
        }

        /// <summary>
        /// バックアップ取得時の第2リビジョン値を取得します(Const付き)
        /// </summary>
        public string GetE2pRomDwezRevertData()
        {
            // Dwez revision string, kept apart from the standard one.
            return e2pRomDwezRevertData;
        }

        /// <summary>
        /// バックアップ取得時の第2リビジョン値をセットします(Const付き)
        /// </summary>
        public void SetE2pRomDwezRevertData(string revertData)
        {
            // Overwrites the stored dwez revision string.
            e2pRomDwezRevertData = revertData;
        }

        /// <summary>
        /// バックアップ取得時の内容を取得します
        /// </summary>
        public string GetE2pRomDbData()
        {
            // Standard backup content as text, kept apart from the dwez content returned by
            // GetE2pRomDwezDbData.
            return e2pRomDbData;
        }

        /// <summary>
        /// バックアップ取得時の内容をセットします
        /// </summary>
        public void SetE2pRomDbData(string mE2pRomDbData)
        {
            // Replaces the stored standard content.
            this.e2pRomDbData = mE2pRomDbData;
        }

        /// <summary>
        /// バックアップ取得時の内容を取得します(Const付き)
        /// </summary>
        public string GetE2pRomDwezDbData()
        {
            // Dwez backup content as text.
            return e2pRomDwezDbData;
        }

        /// <summary>
        /// バックアップ取得時の内容をセットします(Const付き)
        /// </summary>
        public void SetE2pRomDwezDbData(string dwezData)
        {
            // Replaces the stored dwez content.
            e2pRomDwezDbData = dwezData;
        }

        /// <summary>
        /// 引き戻し操作（再バックアップ、再書き込み、等）かどうかを取得します
        /// </summary>
        /// <returns></returns>
        public bool IsRestoreBackUp()
        {
            // Reads the public isRestoreBackUp field, which can also be written directly without
            // SetIsRestoreBackUp.
            return this.isRestoreBackUp;
        }

        /// <summary>
        /// 引き戻し操作（再バックアップ、再書き込み、等）かどうかをセットします
        /// </summary>
        /// <param name="mIsRestoreBackUp"></param>
        public void SetIsRestoreBackUp(bool mIsRestoreBackUp)
        {
            // Starts false; a caller sets true to mark the run as a pull-back operation.
            isRestoreBackUp = mIsRestoreBackUp;
        }
    }
}
