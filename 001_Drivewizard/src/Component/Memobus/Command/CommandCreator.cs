/*
 * Static factories that turn register numbers, parameter numbers or flash addresses into Memobus
 * command objects, encode each one once and hand it back. Parameter-number overloads first map
 * each number through MemobusUtils.ConvertParamNo2NewRegisterNo, where -1 marks a number that has
 * no register; most of these overloads return null for such input. Every factory calls Encode
 * inside a try block whose catch only logs through LogUtil under Tag, so a command is returned
 * even when its encoding failed, and the encoded bytes are not kept. Register and attribute
 * commands are encoded for the default connect type and slave 1, while flash commands use the
 * caller's slave address or 224.
 */
using DriveWizard.Application;
using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Component.Memobus.Utils;
using DriveWizard.Utils;
using System;

/// <summary>
/// モーバスコマンド作成クラス。
/// </summary>
namespace DriveWizard.Component.Memobus.Command
{


    public class CommandCreator
    {

        /// <summary>
        /// Class name, passed to LogUtil.e as the tag of every logged encoding error.
        /// </summary>
        public static readonly String Tag = typeof(CommandCreator).Name;

        #region　読み取り

        /// <summary>
        /// 指定されたアドレスを読み取るコマンドを作成
        /// </summary>
        /// <returns>コマンド</returns>
        public static NewMemobusCommand MakeReadCommand(int subFunctionCode, int startRegisterNo, int numOfRegister)
        {
            // The frame built by this reader carries only the start register and the count, so one
            // command covers numOfRegister registers from startRegisterNo.
            NewMemobusCommand command = new ContiguousRegisterReader(subFunctionCode, startRegisterNo, numOfRegister);
            try
            {
                // The returned frame is discarded here; the call only runs the encoder once, and a
                // failure is logged while the command is still returned.
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }


        /// <summary>
        /// 指定されたアドレスを読み取るコマンドを作成
        /// </summary>
        /// <returns>コマンド</returns>
        public static NewMemobusCommand MakeReadCommand(int subFunctionCode, string startParameterNo)
        {
            NewMemobusCommand command = null;
            // A result of -1 means the parameter number has no register, and command then stays
            // null.
            int registerNo = MemobusUtils.ConvertParamNo2NewRegisterNo(startParameterNo);
            if (registerNo != -1)
            {
                command = new ContiguousRegisterReader(subFunctionCode, registerNo, 1);
            }
            // With command still null, Encode throws, the catch logs it, and the method returns
            // null, so callers must check the result.
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// 指定されたアドレスを読み取るコマンドを作成
        /// </summary>
        /// <returns>コマンド</returns>
        public static NewMemobusCommand MakeReadDisplayParameterCommand(int subFunctionCode, string parameterNo, int startIndex)
        {
            NewMemobusCommand command = null;

            // Same -1 rule as the single-parameter read: only one number is converted, and
            // startIndex is passed to the reader unchanged.
            int registerNo = MemobusUtils.ConvertParamNo2NewRegisterNo(parameterNo);
            if (registerNo != -1)
            {
                command = new NonContiguousDisplayParameterRegisterReader(subFunctionCode, registerNo, startIndex);
            }
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// 指定されたアドレスを読み取るコマンドを作成
        /// </summary>
        /// <returns>コマンド</returns>
        public static NewMemobusCommand MakeReadCommand(int subFunctionCode, string[] parameterNo)
        {
            NewMemobusCommand command;
            int[] registerNo = new int[parameterNo.Length];
            // All numbers are converted before any command exists, and the first one that maps to
            // -1 returns null at once; with three numbers and a failing second one, the third is
            // never converted.
            for (int i = 0; i < parameterNo.Length; i++)
            {
                int paramRegisterNo = MemobusUtils.ConvertParamNo2NewRegisterNo(parameterNo[i]);
                if (paramRegisterNo != -1)
                {
                    registerNo[i] = paramRegisterNo;
                }
                else
                {
                    return null;
                }
            }
            // registerNo keeps the order of parameterNo, so the reader gets registers in the
            // caller's order; an empty array reaches here with no conversions and builds a reader
            // with no registers.
            command = new NonContiguousRegisterReader(subFunctionCode, registerNo);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }


        /// <summary>
        /// 指定されたアドレスを読み取るコマンドを作成
        /// コントローラ内部仕様変更（新モーバスへの対応）に伴い、モーバスレジスタアドレス
        /// を引数とした 読み取り、書き込み用のコマンドクラスは　複数作成する必要がある。
        /// 古いコマンドクラスを使用する場合（今後　使用頻度が少なくなると考えられている）
        /// ここで作成したコマンドを使用する。（名称変更）
        /// </summary>
        /// <param name="registerNo"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeReadCommand(int registerNo)
        {
            // Takes a raw register number with no parameter conversion and fixes the count at 1.
            NewMemobusCommand command = new OldContiguousRegisterReader(registerNo, 1);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// 指定されたアドレスを読み取るコマンドを作成
        /// コントローラ内部仕様変更（新モーバスへの対応）に伴い、モーバスレジスタアドレス
        /// を引数とした 読み取り、書き込み用のコマンドクラスは　複数作成する必要がある。
        /// 古いコマンドクラスを使用する場合（今後　使用頻度が少なくなると考えられている）
        /// ここで作成したコマンドを使用する。（名称変更）
        /// </summary>
        /// <param name="registerNo"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeReadCommand(int registerNo, int readDataCount)
        {
            // Same as the one-register overload, except that readDataCount is passed through as
            // the register count.
            NewMemobusCommand command = new OldContiguousRegisterReader(registerNo, readDataCount);
            try
            {
                // The slave address is fixed at 1, as in the other factories.
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }


        /// <summary>
        /// 指定されたアドレスを書くコマンドを作成
        /// コントローラ内部仕様変更（新モーバスへの対応）に伴い、モーバスレジスタアドレス
        /// を引数とした 読み取り、書き込み用のコマンドクラスは　複数作成する必要がある。
        /// 古いコマンドクラスを使用する場合（今後　使用頻度が少なくなると考えられている）
        /// ここで作成したコマンドを使用する。（名称変更）
        /// </summary>
        /// <param name="registerNo"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeWriteCommand(int registerNo, int writeData)
        {
            NewMemobusCommand command;
            // The old writer takes an array, so the single value is wrapped in a one-element
            // array.
            int[] tmpWriteData = new int[1];
            tmpWriteData[0] = writeData;
            command = new OldContiguousRegisterWriter(registerNo, tmpWriteData);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// Writes one value to the register mapped from parameterNo; a number that maps to -1
        /// leaves command null, and as in the reads the method returns null after the logged
        /// exception.
        /// </summary>
        public static NewMemobusCommand MakeWriteCommand(int subFunctionCode, string parameterNo, int writeData)
        {
            NewMemobusCommand command = null;
            int registerNo = MemobusUtils.ConvertParamNo2NewRegisterNo(parameterNo);
            if (registerNo != -1)
            {
                command = new NonContiguousRegisterWriter(subFunctionCode, registerNo, writeData);
            }
            try
{
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        #endregion

        #region 属性の読み取り
        /// <summary>
        /// 指定されたアドレスを属性を読み取るコマンドを作成
        /// </summary>
        /// <returns>コマンド</returns>
        public static NewMemobusCommand MakeAttributeReadCommand(int subFunctionCode, string[] parameterNo)
        {
            NewMemobusCommand command;
            // Same conversion loop as the non-contiguous read: an unmapped number returns null
            // before any reader is built, and register order follows parameterNo.
            int[] registerNo = new int[parameterNo.Length];
            for (int i = 0; i < parameterNo.Length; i++)
            {
                int paramRegisterNo = MemobusUtils.ConvertParamNo2NewRegisterNo(parameterNo[i]);
                if (paramRegisterNo != -1)
                {
                    registerNo[i] = paramRegisterNo;
                }
                else
                {
                    return null;
                }
            }
            command = new NonContiguousAttributeRegisterReader(subFunctionCode, registerNo);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }


        /// <summary>
        /// パラメータ番号を引数とした。属性の読み取りコマンドを作成する。
        /// </summary>
        /// <param name="parameterNo"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeNewAttributeReadCommand(string parameterNo)
        {
            // The converted register goes straight into the reader, which sets its own subfunction
            // code, so the caller supplies none here.
            NewMemobusCommand command = new NewAttributeRegisterReader(MemobusUtils.ConvertParamNo2NewRegisterNo(parameterNo));

            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 1);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        #endregion


        #region フラッシュを使用したCommandCreator
        /// <summary>
        /// フラッシュ書き込み用モード切り替えモードのコマンドを作成・取得する。
        /// </summary>
        /// <param name="slaveAddress"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeChangeFlashModeCommand(int slaveAddress, int subFunctionCode, int writeData)
        {
            // The caller's slave address is used both for the command and for Encode, unlike the
            // register factories that fix slave 1.
            NewMemobusCommand command = new WriteChangeFlashWriterMode(slaveAddress, subFunctionCode, writeData);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, slaveAddress);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// フラッシュ書き込み用セクタ・ブロック消去コマンドを作成・取得する
        /// </summary>
        /// <param name="slaveAddress"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeFlashClearBlockCommand(int slaveAddress, int subFunctionCode, int writeData)
        {
            // Same pattern as the mode change: subFunctionCode and writeData pass through
            // unchanged, and the caller's slave address is used for Encode.
            NewMemobusCommand command = new ClearBlockWriter(slaveAddress, subFunctionCode, writeData);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, slaveAddress);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// フラッシュメモリ書き込み用コマンドを作成・取得する
        /// </summary>
        /// <param name="slaveAddress"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="address"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeFlashWriteCommand(int slaveAddress, int subFunctionCode, long address, int[] writeData)
        {
            // writeData.Length is read outside the try block, so a null writeData throws out of
            // this method instead of being logged; the length becomes the command's data count.
            NewMemobusCommand command = new FlashWriter(slaveAddress, subFunctionCode, address, writeData, writeData.Length);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, slaveAddress);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// フラッシュメモリ読み取り用コマンドを作成・取得する
        /// </summary>
        /// <param name="slaveAddress"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="address"></param>
        /// <param name="dataNum"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeFlashReadCommand(int slaveAddress, int subFunctionCode, long address, int dataNum)
        {
            // FlashReader splits the long address into two 16-bit halves itself.
            NewMemobusCommand command = new FlashReader(slaveAddress, subFunctionCode, address, dataNum);
            try
            {
                // Encode is given 224, not slaveAddress; FlashReader's parameterless Encode writes
                // the stored slaveAddress instead, so the two encodings can differ in the address
                // written first.
                command.Encode(InverterEnum.InverterConnectType.Default, 224);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// フラッシュメモリソフトリセット用コマンドを作成・取得する
        /// </summary>
        /// <param name="slaveAddress"></param>
        /// <param name="subFunctionCode"></param>
        /// <param name="writeData"></param>
        /// <returns></returns>
        public static NewMemobusCommand MakeFlashSoftResetCommand(int slaveAddress, int subFunctionCode, int writeData)
        {
            // Same pattern as the other flash writers: the caller's slave address is passed to the
            // command and to Encode.
            NewMemobusCommand command = new SoftResetWriter(slaveAddress, subFunctionCode, writeData);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, slaveAddress);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return command;
        }

        /// <summary>
        /// フラッシュメモリ書き込み用コマンドを作成・取得する
        /// </summary>
        /// <param name="address">書き込み開始アドレス</param>
        /// <param name="writeData">書き込みデータ</param>
        /// <returns></returns>
        public static NewMemobusCommand MakeKeypadFlashWriteCommand(long address, int[] writeData)
        {
            // As in MakeFlashWriteCommand, writeData.Length is read outside the try, so a null
            // writeData throws to the caller; the keypad writer takes no slave address or
            // subfunction code.
            NewMemobusCommand command = new KeypadFlashWriter(address, writeData, writeData.Length);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 224);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }

            return command;
        }


        /// <summary>
        /// フラッシュメモリ消去用コマンドを作成・取得する
        /// </summary>
        /// <param name="sectorNo">セクタ番号</param>
        /// <returns></returns>
        public static NewMemobusCommand MakeKeypadFlashClearSectorCommand(int sectorNo)
        {
            // sectorNo goes to the writer unchanged; no slave address is taken, and Encode uses
            // 224 as in the other keypad factory.
            NewMemobusCommand command = new ClearSectorWriter(sectorNo);
            try
            {
                command.Encode(InverterEnum.InverterConnectType.Default, 224);
            }
            catch (System.Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }

            return command;

        }
        #endregion
    }

}
