using DriveWizard.Application;

namespace DriveWizard.Component.Memobus.Command.Base
{
    /// <summary>
    /// Memobusコマンドの基底クラス。
    /// 
    /// 派生クラスは送信フレームの作成(Encode)と応答フレームの解析(Decode)を行う。
    /// ファンクションコードの既定値は新Memobusコマンド(0x67)。
    /// 
    /// <pre> 0x67の応答フォーマット
    ///   SLAVE FUNC(0x67) SUB_FUNC(2byte) NUMBER_OF_DATA(2byte) DATA(NUMBER_OF_DATA byte) CKI(2byte)
    /// 0x03の応答フォーマット
    ///   SLAVE FUNC(0x03) BYTE_COUNT(1byte) DATA(BYTE_COUNT byte) CKI(2byte)
    /// </pre>
    /// </summary>
    public abstract class NewMemobusCommand
    {
        /// <summary>ファンクションコード</summary>
        protected internal int mFuncCode = Constants.FunctionCode.NewMemobusCommand;

        /// <summary>サブファンクションコード</summary>
        protected internal int mSubFuncCode;

        /// <summary>レジスタ数</summary>
        protected internal int mNumberOfRegister;

        /// <summary>データ数</summary>
        protected internal int mNumberOfData;

        /// <summary>レジスタ番号</summary>
        protected internal int[] mRegisterNumbers;

        /// <summary>書き込みデータ</summary>
        protected internal int[] mWriteData;

        /// <summary>読み出しデータ(Decodeで設定)</summary>
        protected internal int[] mReadData;

        /// <summary>
        /// 送信フレームを作成する(スレーブアドレスは各コマンドの既定値)
        /// </summary>
        public abstract byte[] Encode();

        /// <summary>
        /// 送信フレームを作成する
        /// </summary>
        /// <param name="type">接続種別</param>
        /// <param name="slaveAddress">スレーブアドレス</param>
        public abstract byte[] Encode(InverterEnum.InverterConnectType type, int slaveAddress);

        /// <summary>
        /// 応答フレーム(CRC込み)を解析する
        /// </summary>
        /// <param name="type">接続種別</param>
        /// <param name="rawByteData">応答フレーム</param>
        /// <returns>true 解析成功 false 応答が要求に合わない</returns>
        public abstract bool Decode(InverterEnum.InverterConnectType type, byte[] rawByteData);

        public virtual int GetFuncCode()
        {
            return mFuncCode;
        }

        public virtual int GetSubFuncCode()
        {
            return mSubFuncCode;
        }

        /// <summary>
        /// 先頭のレジスタ番号を返す
        /// </summary>
        public virtual int GetRegisterNo()
        {
            return mRegisterNumbers[0];
        }

        public virtual int[] GetRegistersNo()
        {
            return mRegisterNumbers;
        }

        public virtual int[] GetWriteData()
        {
            return mWriteData;
        }

        /// <summary>
        /// Decodeで取得した読み出し値を返す(Decode前はnull)
        /// </summary>
        public virtual int[] GetReadData()
        {
            return mReadData;
        }

        /// <summary>
        /// 送信フレームに書くレジスタ番号。どの接続種別でもレジスタマップは同じ。
        /// </summary>
        /// <param name="type">接続種別</param>
        /// <param name="registerNo">レジスタ番号</param>
        protected internal virtual int GetTargetRegisterNo(InverterEnum.InverterConnectType type, int registerNo)
        {
            return registerNo;
        }

        /// <summary>
        /// 0x67応答のデータ数(バイト4-5、ビッグエンディアン)
        /// </summary>
        protected internal virtual int GetNumOfData(int[] rawData)
        {
            return (rawData[4] << 8) + rawData[5];
        }

        /// <summary>
        /// 0x67応答のtarget番目のデータ(バイト6から2バイトずつ)
        /// </summary>
        protected internal virtual int GetTargetData(int[] rawData, int target)
        {
            return (rawData[6 + (2 * target)] << 8) + rawData[7 + (2 * target)];
        }

        /// <summary>
        /// 0x03応答のtarget番目のデータ(バイト3から2バイトずつ)
        /// </summary>
        protected internal virtual int GetOldTargetData(int[] rawData, int target)
        {
            return (rawData[3 + (2 * target)] << 8) + rawData[4 + (2 * target)];
        }
    }
}
