/*
 * Builds ready-to-send Memobus requests for the drive, one static factory method per kind of
 * request. Each method either constructs a register reader or writer directly or asks
 * CommandCreator for one, then calls Encode on it. It wraps the encoded command in a
 * MemobusCommandInfo that pairs it with a Broadcast/Unicast selector, a CommandType tag and, in
 * some overloads, a page or position number, a flag or an extra payload. Methods that take
 * parameter-number strings first map them with MemobusUtils.ConvertParamNo2NewRegisterNo and give
 * up with null when that returns -1. Several methods look up their target register at call time in
 * the fixed-ID table of the InverterInformation singleton. The only shared state is the Tag
 * string; every method catches any exception, logs it and returns null, so null is the single
 * failure signal to callers.
 */
using System;
using System.Diagnostics;

using DriveWizard.Component.Memobus.Command.Base;
using DriveWizard.Utils;
using Drivewizard.Application;
using DriveWizard.Component.Memobus.Data;
using DriveWizard.Component.Memobus.Command;
using DriveWizard.Component.Memobus.Utils;

namespace DriveWizard.Component.Memobus
{
    /// <summary>
    /// Memobus command 作成
    /// </summary>
    public class MemobusCommandCreator
    {
        /// <summary>
        /// ログタグ
        /// </summary>
        static public readonly string Tag = typeof(InverterStatusData).Name;

        /// <summary>
        /// レジスタ読み出しコマンドを作成
        /// </summary>
        /// <param name="startRegisterNo">レジスタ番号</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRegReadCommandInfo(int startRegisterNo)
        {
            // Starts as null so that an exception anywhere before the final assignment
            // (constructor, Encode or the info constructor) leaves null as the result; every
            // method below follows this shape, and callers must check for null.
            MemobusCommandInfo info = null;
            try
            {
                // The count is fixed at one, so this overload requests only the register at
                // startRegisterNo; it builds the same command as the two-argument overload called
                // with no = 1.
                NewMemobusCommand command = new OldContiguousRegisterReader(startRegisterNo, 1);
                // Encode runs before wrapping so the info object holds an already encoded command;
                // if Encode throws, the wrap is skipped and the method returns null.
                command.Encode();
                // Unicast selector with the RAM_BROWSE_READ tag; the three
                // CreateRegReadCommandInfo overloads all use this same pair, so the tag alone does
                // not show which reader built the frame.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, goes to the log; the exception is
                // swallowed and never rethrown.
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// レジスタ読み出しコマンドを作成
        /// </summary>
        /// <param name="startRegisterNo">レジスタ番号</param>
        /// <param name="no">レジスタ数</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRegReadCommandInfo(int startRegisterNo, int no)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Start number and register count go straight to the reader with no range check
                // here; a count the reader cannot encode shows up as an exception from its
                // constructor or Encode and ends as null.
                NewMemobusCommand command = new OldContiguousRegisterReader(startRegisterNo, no);
                command.Encode();
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                // Logs ex.ToString(), so the stack trace is kept; the int[] overload below logs
                // only the message.
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// 複数レジスタ読み出しコマンドを作成
        /// </summary>
        /// <param name="noArray">レジスタ番号配列</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRegReadCommandInfo(int[] noArray)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The register-number array is handed to the reader as it is, with no check here
                // for null, empty or repeated entries; a null array or a rejection inside the
                // reader becomes null through the catch.
                NewMemobusCommand command = new OldNonContiguousRegisterReader(noArray);
                command.Encode();
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                // Only ex.Message is logged in this overload, so a failure here reaches the log
                // without its stack trace, unlike the neighbouring methods.
                LogUtil.e(Tag, ex.Message);
            }
            return info;
        }

        /// <summary>
        /// 複数DParaの新レジスタ読み込みコマンドを作成
        /// </summary>
        /// <param name="paramsNo">レジスタ番号配列</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateNewRegReadCommandInfo(String[] paramsNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // One slot per input string keeps the result aligned with the input: newNo[i]
                // holds the converted register number of paramsNo[i]. A null paramsNo throws here
                // and the method returns null.
                int[] newNo = new int[paramsNo.Length];
                for (int i = 0; i < paramsNo.Length; i++)
                {
                    // ConvertParamNo2NewRegisterNo signals an unmappable parameter number with -1;
                    // any other value is used as a new-format register number.
                    int newRegNo = MemobusUtils.ConvertParamNo2NewRegisterNo(paramsNo[i]);
                    if (newRegNo != -1)
                    {
                        // Stored at the same index as its source string, so the order of the
                        // registers in the request is the order of paramsNo.
                        newNo[i] = newRegNo;
                    }
                    else
                    {
                        // A single unmappable entry rejects the whole batch: the method returns
                        // null at once, without logging. For example, with {"A", "B", "C"} and "B"
                        // unmappable, only "A" is converted before null comes back. The caller
                        // cannot tell this apart from a thrown exception.
                        return null;
                    }
                }
                // The literal 13 is the method code given to NonContiguousRegisterReader;
                // CreateGetStatusCommandInfo passes the same 13, so both build the same kind of
                // frame and differ in input and wrapping. An empty paramsNo reaches here with an
                // empty newNo.
                NewMemobusCommand command = new NonContiguousRegisterReader(13, newNo);
                command.Encode();
                // Tagged NEW_RAM_BROWSE_READ instead of RAM_BROWSE_READ, which separates replies
                // to this converted-number read from the plain register reads above.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// DParaレジスアドレスの現在値読み出しコマンド情報
        /// </summary>
        /// <param name="paramNo">DPara No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateOldRegReadCommandInfo(String paramNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                int newRegNo = -1;
                // Converts a single parameter number; -1 means there is no mapping for it.
                int regNo = MemobusUtils.ConvertParamNo2NewRegisterNo(paramNo);
                if (regNo != -1)
                {
                    newRegNo = regNo;
                }
                else
                {
                    // An unmappable number returns null before any command object exists, and
                    // nothing is logged.
                    return null;
                }
                // Method code 36 with the converted new-format number and a count of one; only one
                // register is requested.
                NewMemobusCommand command = new ContiguousRegisterReader(36, newRegNo, 1);
                command.Encode();
                // Tagged RAM_BROWSE_READ with Unicast, the same pair the plain register reads use,
                // although the register number here is in the converted format.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// 旧レジスアドレス新レジスタ情報の読み出しコマンド情報
        /// </summary>
        /// <param name="oldRegNo">旧レジスタアドレス番号</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateOldRegToNewRegReadCommandInfo(int oldRegNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Takes an already numeric register number, so there is no conversion step and no
                // -1 early return; method code 41 and a count of one.
                NewMemobusCommand command = new ContiguousRegisterReader(41, oldRegNo, 1);
                command.Encode();
                // Same Unicast and RAM_BROWSE_READ pair as the plain register reads, so the tag
                // does not tell this reply apart from theirs.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Dパラメータの設定可能最大値を読み出すレジスタ
        /// </summary>
        /// <remarks>RDD-08408 Sub27</remarks>
        /// <param name="registerNo">Dパラメータのレジスタ番号</param>
        /// <returns>Informationコマンド情報</returns>
        public static MemobusCommandInfo CreateMaxValCommandInfo(String registerNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Same -1 guard as the other parameter-number methods; a miss returns null without
                // creating a command and without a log entry.
                int newRegNo = MemobusUtils.ConvertParamNo2NewRegisterNo(registerNo);
                if (newRegNo == -1)
                {
                    return null;
                }

                // The max, min and default builders in this group differ only in the method code
                // (32, 33, 34 in that order) and the CommandType tag; the register conversion and
                // the count of one are the same in all three.
                NewMemobusCommand command = new ContiguousRegisterReader(32, newRegNo, 1);
                command.Encode();
                // READ_MAX_VALUE is what marks this reply as the maximum-value read, because the
                // frame shape matches the min and default reads.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_MAX_VALUE, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Dパラメータの設定可能最小値を読み出すレジスタ
        /// </summary>
        /// <remarks>RDD-08408 Sub28</remarks>
        /// <param name="registerNo">Dパラメータのレジスタ番号</param>
        /// <returns>Informationコマンド情報</returns>
        public static MemobusCommandInfo CreateMinValCommandInfo(String registerNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // A -1 from the conversion ends the method with null, as in the max-value builder
                // above.
                int newRegNo = MemobusUtils.ConvertParamNo2NewRegisterNo(registerNo);
                if (newRegNo == -1)
                {
                    return null;
                }

                // Method code 33 sets this read apart from the max (32) and default (34) reads,
                // which are otherwise built the same way.
                NewMemobusCommand command = new ContiguousRegisterReader(33, newRegNo, 1);
                command.Encode();
                // READ_MIN_VALUE is what marks this reply as the minimum-value read.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_MIN_VALUE, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Dパラメータの設定可能デフォルト値を読み出すレジスタ
        /// </summary>
        /// <remarks>RDD-08408 Sub29</remarks>
        /// <param name="registerNo">Dパラメータのレジスタ番号</param>
        /// <returns>Informationコマンド情報</returns>
        public static MemobusCommandInfo CreateDefValCommandInfo(String registerNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // A -1 from the conversion ends the method with null, as in the max and min
                // builders.
                int newRegNo = MemobusUtils.ConvertParamNo2NewRegisterNo(registerNo);
                if (newRegNo == -1)
                {
                    return null;
                }

                // Method code 34, one register, at the converted number.
                NewMemobusCommand command = new ContiguousRegisterReader(34, newRegNo, 1);
                command.Encode();
                // READ_DEFAULT_VALUE is what marks this reply as the default-value read.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_DEFAULT_VALUE, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Dパラメータの属性情報を読み出すレジスタ
        /// </summary>
        /// <remarks>RDD-08408 Sub32 Sub49 Sub63 Sub128</remarks>
        /// <param name="registerNo">Dパラメータのレジスタ番号</param>
        /// <returns>Informationコマンド情報</returns>
        public static MemobusCommandInfo CreateNewAddributeCommandInfo(String registerNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Guarded like the min, max and default builders: an unmappable number gives null
                // before any command is made.
                int newRegNo = MemobusUtils.ConvertParamNo2NewRegisterNo(registerNo);
                if (newRegNo == -1)
                {
                    return null;
                }

                // NewAttributeRegisterReader takes only the register number; no method code or
                // count is given by this class, unlike the ContiguousRegisterReader calls above.
                NewMemobusCommand command = new NewAttributeRegisterReader(newRegNo);
                command.Encode();
                // NEW_ATTRIBUTE_READ tag with Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_ATTRIBUTE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// レジスタ書き込みコマンドを作成
        /// </summary>
        /// <param name="registerNo">レジスタ番号</param>
        /// <param name="write_value">書き込みデータ</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRegWriteCommandInfo(int[] registerNo, int[] write_value)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Method code 14 with the register-number array and the value array passed side by
                // side; this method does not check that they have the same length or are non-null,
                // so a mismatch only fails if the writer throws.
                NewMemobusCommand command = new NonContiguousRegisterWriter(14, registerNo, write_value);
                command.Encode();
                // Writes in this class mostly use the Broadcast selector while reads use Unicast;
                // this one is tagged MULTI_PARAMTER_DATA.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.MULTI_PARAMTER_DATA, command);
            }
            catch (Exception e)
            {
                // Logged with full stack trace; result stays null.
                LogUtil.e(Tag, e.ToString());
            }
            return info;
        }

        /// <summary>
        /// 制御モードで使用
        /// レジスタ書き込みコマンドを作成
        /// </summary>
        /// <param name="registerNo">レジスタ番号</param>
        /// <param name="write_value">書き込みデータ</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRegWriteCommandInfo(int registerNo, int write_value)
        {
            MemobusCommandInfo info = null;
            try
            {
                // OldContiguousRegisterWriter takes an array, so the single value goes into a
                // one-element buffer; this builds the same command as the (int, int[]) overload
                // called with new[] { write_value }.
                int[] buff = new int[1];
                buff[0] = write_value;
                NewMemobusCommand command = new OldContiguousRegisterWriter(registerNo, buff);
                command.Encode();

                // OLD_SINGLE_WRITE is shared by this overload, the array overload and
                // CreateSingleRegWriteCommandInfo, so the tag does not show which writer class
                // built the frame.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.OLD_SINGLE_WRITE, command);
            }
            catch (Exception e)
            {
                // Logs a fixed prefix and ex.Message only, so no stack trace is kept for this
                // overload.
                LogUtil.e(Tag, "CreateRegWriteCommandInfo() Exception:" + e.Message);
            }
            return info;
        }

        /// <summary>
        /// レジスタ書き込みコマンドを作成
        /// </summary>
        /// <param name="startRegNo">開始レジスタ番号</param>
        /// <param name="write_value">書き込みデータ</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRegWriteCommandInfo(int startRegNo, int[] write_value)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The whole write_value array goes to the writer with startRegNo as the first
                // register; a null or empty array is not checked here and only fails if the writer
                // throws.
                NewMemobusCommand command = new OldContiguousRegisterWriter(startRegNo, write_value);
                command.Encode();

                // Same Broadcast and OLD_SINGLE_WRITE pair as the single-value overload.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.OLD_SINGLE_WRITE, command);
            }
            catch (Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return info;
        }

        /// <summary>
        /// レジスタ書き込みコマンドを作成
        /// </summary>
        /// <param name="registerNo">レジスタ番号</param>
        /// <param name="write_value">書き込みデータ</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateSingleRegWriteCommandInfo(int registerNo, int write_value)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Same one-element buffer as the (int, int) CreateRegWriteCommandInfo overload.
                int[] buff = new int[1];
                buff[0] = write_value;
                // Built with OldSingleRegisterWriter instead of OldContiguousRegisterWriter; that
                // writer class is the only difference from CreateRegWriteCommandInfo(int, int).
                NewMemobusCommand command = new OldSingleRegisterWriter(registerNo, buff);
                command.Encode();
                // Tagged OLD_SINGLE_WRITE with Broadcast, exactly as the contiguous-writer
                // overloads.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.OLD_SINGLE_WRITE, command);
            }
            catch (Exception e)
            {
                LogUtil.e(Tag, e.ToString());
            }
            return info;
        }

        /// <summary>
        /// パラメータ設定モードへの変更コマンドを作成
        /// </summary>
        /// <remarks>RDD-00036 5.3.2</remarks>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateEnterCommandInfo()
        {
            MemobusCommandInfo info = null;
            try
            {
                int[] buff = new int[1];
                // The payload is the PARAMETER_SETTING member of InverterMode cast to int.
                buff[0] = (int)Enums.InverterMode.PARAMETER_SETTING;
                // The target register is not a constant: it is looked up at call time in the
                // InverterInformation singleton's fixed-ID table under MODE_SWITCHING. If any call
                // in that chain throws, the catch returns null.
                NewMemobusCommand command = new OldContiguousRegisterWriter(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo((int)Enums.FixedId.MODE_SWITCHING), buff);
                command.Encode();
                // Tagged READ_AFTER_DELAY_RESPONSE_PROCESSING_TIMER, the same tag
                // CreateRamEnterCommandInfo uses.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.READ_AFTER_DELAY_RESPONSE_PROCESSING_TIMER, command);
            }
            catch (Exception e)
            {
                // Logs a prefix and ex.Message only, without the stack trace.
                LogUtil.e(Tag, "CreateEnterCommandInfo() Exception:" + e.Message);
            }
            return info;
        }

        /// <summary>
        /// RAMモードへの変更コマンド
        /// </summary>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateRamEnterCommandInfo()
        {
            MemobusCommandInfo info = null;
            try
            {
                int[] buff = new int[1];
                // The payload is the literal 0x0000 rather than an InverterMode value.
                buff[0] = 0x0000;
                // Target register is looked up at call time under the RAM_MODE_SWITCHING fixed ID,
                // through the same singleton chain as CreateEnterCommandInfo.
                NewMemobusCommand command = new OldContiguousRegisterWriter(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo((int)Enums.FixedId.RAM_MODE_SWITCHING), buff);
                command.Encode();
                // Same Broadcast selector and delayed-response tag as CreateEnterCommandInfo; the
                // two commands differ only in target register and payload.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.READ_AFTER_DELAY_RESPONSE_PROCESSING_TIMER, command);
            }
            catch (Exception e)
            {
                // The message text names CreateEnterCommandInfo, so a failure from this method
                // shows up in the log under that name.
                LogUtil.e(Tag, "CreateEnterCommandInfo() Exception:" + e.Message);
            }
            return info;
        }

        /// <summary>
        /// 固定ID情報取得のコマンドを作成
        /// </summary>
        /// <remarks>RDD-00036 5.3.4</remarks>
        /// <param name="fixed_ids">固定ID配列</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateFixedIdCommandInfo(int[] fixed_ids)
        {
            MemobusCommandInfo info = null;
            try
            {
                // FIXED_ID_INFO_READ is the method code and the fixed-ID array is passed on
                // unchanged; a null array is caught and gives null.
                NewMemobusCommand command = new FixedId2RegisterNoReader((int)Enums.CommandMethod.FIXED_ID_INFO_READ, fixed_ids);
                command.Encode();
                // Tagged OLD_RAM_BROWSE with Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.OLD_RAM_BROWSE, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Parameter Show/ Hide Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateParameterShowHideAttributeCommandInfo(string[] parameterNo, int pageNo, bool isMoreData)
        {
            MemobusCommandInfo info = null;
            try
            {

                // CommandCreator.MakeReadCommand builds the frame from the option and the
                // parameter-number strings; Encode must still be called here, as for the directly
                // built commands.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.PARAM_SHOW_HIDE_ATTRIBUTE_READ, parameterNo);
                command.Encode();
                // pageNo and isMoreData are stored in the info as given; this class never reads
                // them. This overload differs from the one-argument overload below only by
                // carrying these two values.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_READ_TARGET_PARAMETER_ATTRIBUTE_INFORMATION_READ, pageNo, isMoreData, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Parameter Show/ Hide Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateParameterShowHideAttributeCommandInfo(string[] parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same factory call and option as the paged overload above.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.PARAM_SHOW_HIDE_ATTRIBUTE_READ, parameterNo);
                command.Encode();
                // Uses the three-argument info constructor, so no page number or more-data flag is
                // attached.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_READ_TARGET_PARAMETER_ATTRIBUTE_INFORMATION_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Parameter Menu Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateParameterAttributeCommandInfo(String[] parameterNo, int pageNo, bool isMoreData)
        {
            MemobusCommandInfo info = null;
            try
            {

                // MakeAttributeReadCommand with PARAM_ATTRIBUTE_MENU_READ;
                // CreateGetCurrentParameterAttributeCommandCommandInfo,
                // CreateReadMonitorParameterCommandInfo and
                // CreateReadParameterAttributeCommandInfo make the same call and differ only in
                // tag and extra info fields.
                NewMemobusCommand command = CommandCreator.MakeAttributeReadCommand((int)Enums.ReadParamOption.PARAM_ATTRIBUTE_MENU_READ, parameterNo);
                command.Encode();
                // ATTRIBUTE_READ tag, with the caller's page number and more-data flag stored in
                // the info.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.ATTRIBUTE_READ, pageNo, isMoreData, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Parameter Menu Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateParameterAttributeCommandInfo(String[] parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same attribute-read command as the paged overload above.
                NewMemobusCommand command = CommandCreator.MakeAttributeReadCommand((int)Enums.ReadParamOption.PARAM_ATTRIBUTE_MENU_READ, parameterNo);
                command.Encode();
                // Same ATTRIBUTE_READ tag, without page number or flag.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.ATTRIBUTE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterWritableCheckCommandInfo(String parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // MakeNewAttributeReadCommand takes a single parameter-number string and no option
                // code.
                NewMemobusCommand command = CommandCreator.MakeNewAttributeReadCommand(parameterNo);
                command.Encode();
                // Position is fixed at 0 and the flag at true under the _SINGLE tag; the
                // two-argument overload further down passes the caller's position under
                // READ_TARGET_PARAMETER_WRITABLE_CHECK instead.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_TARGET_PARAMETER_WRITABLE_CHECK_SINGLE, 0, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <param name="startIndex">Start index</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterValue(string parameterNo, int startIndex)
        {
            MemobusCommandInfo info = null;
            try
            {

                // startIndex goes to the factory with the SET_PARAM_READ_PARAMETER_NUMBER option;
                // this class does not check its range.
                NewMemobusCommand command = CommandCreator.MakeReadDisplayParameterCommand((int)Enums.ReadParamOption.SET_PARAM_READ_PARAMETER_NUMBER, parameterNo, startIndex);
                command.Encode();
                // Tagged READ_CURRENT_PARAMETER with no position or flag attached.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_CURRENT_PARAMETER, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Builds the same READ_STORED_VALUE_3 read of one parameter number that
        /// CreateReadTargetParameterSettingInitValueCommandInfo builds, but tags it
        /// DEFAULT_PARAM_READ with a false flag.
        /// </summary>
        public static MemobusCommandInfo CreateReadDefaultParameterListSelectableValue(string parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // MakeReadCommand is given a single parameter-number string here rather than an
                // array.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE_3, parameterNo);
                command.Encode();
                // Uses the (bool, command) info form with false; the init-value builders pass
                // true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.DEFAULT_PARAM_READ, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterWritableCheckCommandInfo(string parameterNo, int curPosition)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same new-attribute read as the one-argument overload above.
                NewMemobusCommand command = CommandCreator.MakeNewAttributeReadCommand(parameterNo);
                command.Encode();
                // Carries the caller's curPosition with flag true under
                // READ_TARGET_PARAMETER_WRITABLE_CHECK; the no-dialog variant below differs in tag
                // and in passing false.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_TARGET_PARAMETER_WRITABLE_CHECK, curPosition, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Setting Maximum Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterSettingMaxValueCommandInfo(String parameterNo, int curPosition)
        {
            MemobusCommandInfo info = null;
            try
            {

                // In this class READ_STORED_VALUE is used for the maximum, READ_STORED_VALUE_2 for
                // the minimum and READ_STORED_VALUE_3 for the initial value; the option is what
                // selects the stored value asked for.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE, parameterNo);
                command.Encode();
                // MAX_VALUE_READ tag with curPosition and flag true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.MAX_VALUE_READ, curPosition, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Setting Maximum Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterSettingMaxValueCommandInfo(String parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same READ_STORED_VALUE command as the positioned overload.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE, parameterNo);
                command.Encode();
                // Uses the (bool, command) info form, so no position is attached; the flag stays
                // true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.MAX_VALUE_READ, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Setting Minimum Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterSettingMinValueCommandInfo(String parameterNo, int curPosition)
        {
            MemobusCommandInfo info = null;
            try
            {

                // READ_STORED_VALUE_2 selects the minimum in this group.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE_2, parameterNo);
                command.Encode();
                // MIN_VALUE_READ tag with curPosition and flag true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.MIN_VALUE_READ, curPosition, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Setting Minimum Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterSettingMinValueCommandInfo(String parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same READ_STORED_VALUE_2 command as the positioned overload.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE_2, parameterNo);
                command.Encode();
                // No position attached; flag true, as in the max-value counterpart.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.MIN_VALUE_READ, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Setting value Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterSettingInitValueCommandInfo(String parameterNo, int curPosition)
        {
            MemobusCommandInfo info = null;
            try
            {

                // READ_STORED_VALUE_3, the same option the default-list reader above uses.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE_3, parameterNo);
                command.Encode();
                // INIT_VALUE_READ tag with curPosition and flag true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.INIT_VALUE_READ, curPosition, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Setting value Value command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterSettingInitValueCommandInfo(String parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same READ_STORED_VALUE_3 command as the positioned overload.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.READ_STORED_VALUE_3, parameterNo);
                command.Encode();
                // No position attached; flag true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.INIT_VALUE_READ, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Target Parameter Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadTargetParameterWritableCheckNoDialog(string parameterNo, int curPosition)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same new-attribute read as the writable-check builders above.
                NewMemobusCommand command = CommandCreator.MakeNewAttributeReadCommand(parameterNo);
                command.Encode();
                // Flag is false here, while the two writable-check builders pass true, and the tag
                // is the NO_DIALOG variant; the frame itself is the same.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_TARGET_PARAMETER_WRITABLE_CHECK_NO_DIALOG, curPosition, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Requests dataCount consecutive registers starting at address, using the E2PROM_READ
        /// method code, tagged BACK_UP_READ with Unicast.
        /// </summary>
        public static MemobusCommandInfo CreateE2promReadCommandInfo(int address, int dataCount)
        {
            MemobusCommandInfo info = null;
            try
            {
                // address and dataCount are passed through unchecked; a value the reader cannot
                // encode ends as null through the catch.
                NewMemobusCommand command = new ContiguousRegisterReader((int)Enums.CommandMethod.E2PROM_READ, address, dataCount);
                command.Encode();
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.BACK_UP_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Converts the decimal strings value[startAddress] through value[getEndNum - 1] into
        /// integers and builds a write of them starting at device address startAddress.
        /// </summary>
        public static MemobusCommandInfo CreateBackUpDataWriteCommandInfo(int startAddress, int numOfRegister, String[] value, int getEndNum)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The buffer size comes from numOfRegister, not from the loop range. Slots past
                // the last copied entry stay 0, and a range longer than numOfRegister throws
                // IndexOutOfRangeException, which becomes null. Example: startAddress 10,
                // getEndNum 14, numOfRegister 6 copies value[10..13] into buff[0..3] and leaves
                // buff[4] and buff[5] at 0.
                int[] buff = new int[numOfRegister];
                int count = 0;
                // startAddress is used both as the first index into value and as the device
                // address given to the writer, so entry value[a] is the data for address a.
                for (int i = startAddress; i < getEndNum; i++)
                {
                    // Convert.ToInt32(string) parses a decimal number; a null entry gives 0, while
                    // text that is not a number or is out of Int32 range throws, and the catch
                    // turns that into null.
                    buff[count] = Convert.ToInt32(value[i]);
                    count++;
                }

                // E2pRomRegisterWriter with the BACK_UP_MODE_SWITCH_TIME method code, the start
                // address and the filled buffer.
                NewMemobusCommand command = new E2pRomRegisterWriter((int)Enums.CommandMethod.BACK_UP_MODE_SWITCH_TIME, startAddress, buff);
                command.Encode();
                // This write is sent with the Unicast selector and the BACK_UP_WRITE tag, unlike
                // the register writes above, which use Broadcast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.BACK_UP_WRITE, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Works like CreateBackUpDataWriteCommandInfo, except that copying into the buffer starts
        /// at value[valueOffset] while the writer still receives startAddress as the device
        /// address.
        /// </summary>
        public static MemobusCommandInfo CreateBackUpEzDataWriteCommandInfo(int startAddress, int numOfRegister, String[] value, int valueOffset, int getEndNum)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Buffer sized by numOfRegister; a copy range getEndNum - valueOffset larger than
                // that throws and yields null, a smaller one leaves trailing zeros. Example:
                // valueOffset 5, getEndNum 9, numOfRegister 4 fills buff[0..3] from value[5..8]
                // exactly.
                int[] buff = new int[numOfRegister];
                int count = 0;
                for (int i = valueOffset; i < getEndNum; i++)
                {
                    // Same parsing rules as the other backup writer: null gives 0, and bad or
                    // overflowing text ends the method with null.
                    buff[count] = Convert.ToInt32(value[i]);
                    count++;
                }

                // Same writer, method code and start-address handling as
                // CreateBackUpDataWriteCommandInfo.
                NewMemobusCommand command = new E2pRomRegisterWriter((int)Enums.CommandMethod.BACK_UP_MODE_SWITCH_TIME, startAddress, buff);
                command.Encode();
                // Unicast selector with the BACK_UP_WRITE tag, as in the other backup writer.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.BACK_UP_WRITE, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// write parameter by direct pramNo
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <param name="value">Write value</param>
        /// <param name="object">read attribute, need or no</param>
        /// <param name="subFunctionCode">sub option</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateWriteParameterCommandInfo(string parameterNo, int value, object @object, int subFunctionCode)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The sub-function code comes from the caller and goes straight to
                // MakeWriteCommand, while CreateNewRegWriteCommandInfo picks it from the parameter
                // number.
                NewMemobusCommand command = CommandCreator.MakeWriteCommand(subFunctionCode, parameterNo, value);
                command.Encode();
                // @object is stored in the info with flag true; this class never inspects it, and
                // the PARAMETER_DATA tag is shared with CreateNewRegWriteCommandInfo.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.PARAMETER_DATA, @object, true, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Writes writeData to the register registered under the ALARM_REGISTER fixed ID and tags
        /// the request SOFT_RESET.
        /// </summary>
        public static MemobusCommandInfo CreateWriteAlarmBackCommandInfo(int writeData)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Uses the MakeWriteCommand overload that takes a register number and a value,
                // with no method code; the register is resolved through the InverterInformation
                // singleton at call time.
                NewMemobusCommand command = CommandCreator.MakeWriteCommand(InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo((int)Enums.FixedId.ALARM_REGISTER), writeData);
                command.Encode();
                // Broadcast selector with flag false.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.SOFT_RESET, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Builds a one-register read of the same ALARM_REGISTER fixed-ID register that
        /// CreateWriteAlarmBackCommandInfo writes.
        /// </summary>
        public static MemobusCommandInfo CreateReadDriveDataCommandInfo()
        {
            MemobusCommandInfo info = null;
            try
            {
                // ALARM_GROUP_SIGNAL_COMPARE is the method code and the count is fixed at one.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.CommandMethod.ALARM_GROUP_SIGNAL_COMPARE, InverterInformation.GetInstance().GetFixedId().GetFixedIdOldRegNo((int)Enums.FixedId.ALARM_REGISTER), 1);//alarm
                command.Encode();
                // Tagged READ_DRIVE_DATA with Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_DRIVE_DATA, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Batch counterpart of CreateOldRegToNewRegReadCommandInfo: it takes several numeric
        /// register numbers and uses NonContiguousRegisterReader with the OLD_REG_TO_NEW_REG_READ
        /// method code.
        /// </summary>
        public static MemobusCommandInfo CreateOldReg2NewRegCommandInfo(int[] registersNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The array is passed unchanged; null, empty or repeated entries are not checked
                // here.
                NewMemobusCommand command = new NonContiguousRegisterReader((int)Enums.CommandMethod.OLD_REG_TO_NEW_REG_READ, registersNo);
                command.Encode();
                // Shares the Unicast and RAM_BROWSE_READ pair with the plain register reads.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// differ parameter memobus read parameter command
        /// </summary>
        /// <param name="startIndex">Start index</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateGetChangedParameterCommandCommandInfo(int startIndex)
        {
            MemobusCommandInfo info = null;
            try
            {

                // NEW_ATTRIBUTE_READ with a block size fixed at 120 from startIndex; every command
                // asks for 120 whatever startIndex is.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.CommandMethod.NEW_ATTRIBUTE_READ, startIndex, 120);
                command.Encode();
                // NEW_DIFFER_ATTRIBUTE_READ tag with Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_DIFFER_ATTRIBUTE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// current parameter memobus read parameter comment
        /// </summary>
        /// <param name="p">Required Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadCurrentParameterValueCommandInfo(string[] p)
        {
            MemobusCommandInfo info = null;
            try
            {
                // FIXED_ID_2 read option; CreateReadInverterParameterValueCommandInfo builds the
                // same command but tags and wraps it differently.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.FIXED_ID_2, p);
                command.Encode();
                // SET_PARAM_VALUE_READ tag, no extra info fields.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.SET_PARAM_VALUE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Get Current Parameter Attribute Command CommandInfo
        /// </summary>
        /// <param name="p">Required Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateGetCurrentParameterAttributeCommandCommandInfo(string[] p)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Same attribute-read command as CreateParameterAttributeCommandInfo.
                NewMemobusCommand command = CommandCreator.MakeAttributeReadCommand((int)Enums.ReadParamOption.PARAM_ATTRIBUTE_MENU_READ, p);
                command.Encode();
                // SET_PARAM_ATTRIBUTE_READ tag is the only difference from the attribute-read
                // builders above.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.SET_PARAM_ATTRIBUTE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Get Default Parameter Command CommandInfo
        /// </summary>
        /// <param name="p">Required Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>

        public static MemobusCommandInfo CreateGetDefaultParameterCommandCommandInfo(string[] p)
        {
            MemobusCommandInfo info = null;
            try
            {
                // DEFAULT_REGIONAL_SETTING_PARAM read option over the given parameter numbers.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.DEFAULT_REGIONAL_SETTING_PARAM, p);
                command.Encode();
                // NEW_DEFAULT_ATTRIBUTE_READ tag with Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_DEFAULT_ATTRIBUTE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Parameter Show/ Hide Attribute One Time One Register command infomation to read data from memobus
        /// </summary>
        /// <param name="parameterNo">Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateParameterShowHideAttributeCommandInfo(string[] parameterNo, int commandType, int pageNo, bool isMoreData)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same show/hide attribute command as the other
                // CreateParameterShowHideAttributeCommandInfo overloads.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.PARAM_SHOW_HIDE_ATTRIBUTE_READ, parameterNo);
                command.Encode();
                // The caller's commandType integer becomes the tag unchecked, so any value, even
                // one outside CommandType, can be attached to this read together with the page
                // number and flag.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, commandType, pageNo, isMoreData, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// write parameter by create parameter command
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <param name="value">Write value</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateNewRegWriteCommandInfo(string parameterNo, int value)
        {
            MemobusCommandInfo info = null;
            try
            {
                // DIRECT_ACCESS is the default write option; it is replaced only when IsEZParam
                // reports the parameter number.
                int method = (int)Enums.WriteParamOption.DIRECT_ACCESS;

                // Check EzPara
                if (MemobusUtils.IsEZParam(parameterNo))
                {
                    // The EZ_ACCESS write option is chosen for parameter numbers that IsEZParam
                    // accepts.
                    method = (int)Enums.WriteParamOption.EZ_ACCESS;
                }

                // Only the option differs between the two cases; the parameter number and value
                // are passed the same way.
                NewMemobusCommand command = CommandCreator.MakeWriteCommand(method, parameterNo, value);
                command.Encode();
                // Broadcast selector with the PARAMETER_DATA tag and flag false, whereas
                // CreateWriteParameterCommandInfo passes true.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.PARAMETER_DATA, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// read parameter value by create parameter command
        /// </summary>
        /// <param name="parameterNo">Parameter No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadInverterParameterValueCommandInfo(string[] parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Same FIXED_ID_2 read as CreateReadCurrentParameterValueCommandInfo.
                NewMemobusCommand command = CommandCreator.MakeReadCommand((int)Enums.ReadParamOption.FIXED_ID_2, parameterNo);
                command.Encode();
                // The parameter-number array is also stored in the info next to the command, with
                // flag false.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.READ_CURRENT_PARAMETER_VALUE_BY_PARAMETER_NUMBER, parameterNo,false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Monitor Parameter Attribute 
        /// </summary>
        /// <param name="parameterNo">Parameter Create String Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadMonitorParameterCommandInfo(string[] parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // Same attribute-read command as the other PARAM_ATTRIBUTE_MENU_READ builders.
                NewMemobusCommand command = CommandCreator.MakeAttributeReadCommand((int)Enums.ReadParamOption.PARAM_ATTRIBUTE_MENU_READ, parameterNo);
                command.Encode();
                // The parameter array is stored in the info under the ..._READ_MORE tag with flag
                // false.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.NEW_READ_TARGET_PARAMETER_ATTRIBUTE_INFORMATION_READ_MORE, parameterNo, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Builds the same attribute read as CreateReadMonitorParameterCommandInfo, but with the
        /// ATTRIBUTE_READ_MORE tag; the parameter array is stored in the info as well.
        /// </summary>
        public static MemobusCommandInfo CreateReadParameterAttributeCommandInfo(string[] parameterNo)
        {
            MemobusCommandInfo info = null;
            try
            {

                // PARAM_ATTRIBUTE_MENU_READ option over the given parameter numbers.
                NewMemobusCommand command = CommandCreator.MakeAttributeReadCommand((int)Enums.ReadParamOption.PARAM_ATTRIBUTE_MENU_READ, parameterNo);
                command.Encode();
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.ATTRIBUTE_READ_MORE, parameterNo, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Get Inverter Status CommandInfo
        /// </summary>
        /// <param name="paramsNo">Register No Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateGetStatusCommandInfo(int[] paramsNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Same method code 13 as CreateNewRegReadCommandInfo, but the register numbers
                // arrive already numeric, so there is no conversion and no -1 early return.
                NewMemobusCommand command = new NonContiguousRegisterReader(13, paramsNo);
                command.Encode();
                // The first argument is the literal 7000, in the place where the other methods
                // pass a Broadcast enum value; tagged READ_BROADCAST.
                info = new MemobusCommandInfo(7000, (int)Enums.CommandType.READ_BROADCAST, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        // RDD-10268
        /// <summary>
        /// Write Flash Mode Switch Command CommandInfo
        /// </summary>
        /// <param name="slaveAddress">Slave Address</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateWriteFlashModeCommandInfo(int slaveAddress)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The slave address goes into the command itself through the factory, together
                // with the MODE_CHANGE sub-function and the constant 0xFF as third argument.
                NewMemobusCommand command = CommandCreator.MakeChangeFlashModeCommand(slaveAddress, (int)Enums.FlashSubFunction.MODE_CHANGE, 0xFF);
                command.Encode();
                // The flash commands all use the Broadcast selector with flag false; each has its
                // own flash CommandType tag.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_MODE, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Write Flash Clear Block Command CommandInfo
        /// </summary>
        /// <param name="slaveAddress">Slave Address</param>
        /// <param name="blockNo">Clear Address</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateWriteFlashClearBlockCommandInfo(int slaveAddress, int blockNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The block number is passed through unchecked with the CLEAR sub-function.
                NewMemobusCommand command = CommandCreator.MakeFlashClearBlockCommand(slaveAddress, (int)Enums.FlashSubFunction.CLEAR, blockNo);
                command.Encode();
                // Flash-clear tag, Broadcast selector, flag false.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_CLEAR, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Write Flash Write Command CommandInfo
        /// </summary>
        /// <param name="slaveAddress">Slave Address</param>
        /// <param name="address">Start Address</param>
        /// <param name="data">Data Array</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateFlashWriteCommandInfo(int slaveAddress, Int64 address, int[] data)
        {
            MemobusCommandInfo info = null;
            try
            {
                // address is a 64-bit value passed through unchanged; data goes to the factory as
                // is, with no length check here.
                NewMemobusCommand command = CommandCreator.MakeFlashWriteCommand(slaveAddress, (int)Enums.FlashSubFunction.WRITE, address, data);
                command.Encode();
                // Flash-write tag, also used by the two keypad flash builders below.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_WRITE, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Flash Read Data Command CommandInfo
        /// </summary>
        /// <param name="slaveAddress">Slave Address</param>
        /// <param name="address">Start Address</param>
        /// <param name="dataNum">Request data num</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateFlashReadCommandInfo(int slaveAddress, Int64 address, int dataNum)
        {
            MemobusCommandInfo info = null;
            try
            {
                // READ sub-function with address and requested count passed through unchecked.
                NewMemobusCommand command = CommandCreator.MakeFlashReadCommand(slaveAddress, (int)Enums.FlashSubFunction.READ, address, dataNum);
                command.Encode();
                // Even this read uses the Broadcast selector, like the other flash commands.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_READ, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Flash Soft Reset Command Command CommandInfo
        /// </summary>
        /// <param name="slaveAddress">Slave Address</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateWriteFlashSoftResetCommandInfo(int slaveAddress)
        {
            MemobusCommandInfo info = null;
            try
            {
                // SOFT_RESET sub-function with 0 as third argument.
                NewMemobusCommand command = CommandCreator.MakeFlashSoftResetCommand(slaveAddress, (int)Enums.FlashSubFunction.SOFT_RESET, 0);
                command.Encode();
                // Flash soft-reset tag with Broadcast and flag false.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_SOFT_RESET, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// CreateKeypadFlashWriteCommandInfo
        /// </summary>
        /// <param name="address"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static MemobusCommandInfo CreateKeypadFlashWriteCommandInfo(long address,int[] data)
        {
            MemobusCommandInfo info = null;
            try
            {
                // The keypad write takes no slave address and no sub-function; the factory builds
                // the frame from the address and data alone.
                NewMemobusCommand command = CommandCreator.MakeKeypadFlashWriteCommand(address,data);
                command.Encode();
                // Shares the flash-write tag with CreateFlashWriteCommandInfo.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_WRITE, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Clear Keypad sector Command
        /// </summary>
        /// <param name="sectorNo">Sector No</param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateKeypadFlashClearSector(int sectorNo)
        {
            MemobusCommandInfo info = null;
            try
            {
                // Only the sector number is given; the factory supplies the rest of the frame.
                NewMemobusCommand command = CommandCreator.MakeKeypadFlashClearSectorCommand(sectorNo);
                command.Encode();
                // Tagged with the flash-write type, not the flash-clear type used by
                // CreateWriteFlashClearBlockCommandInfo.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.HV800_FLASH_WRITE, false, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Builds a TraceDataReader with the FULL_ERROR_TRACE_INFO method code and the caller's
        /// argument array, tagged RAM_BROWSE_READ.
        /// </summary>
        public static MemobusCommandInfo CreateReadTraceDataCommandInfo(int[] arguments)
        {
            MemobusCommandInfo info = null;
            try
            {
                // arguments is passed unchanged; its layout is up to TraceDataReader.
                NewMemobusCommand command = new TraceDataReader((int)Enums.CommandMethod.FULL_ERROR_TRACE_INFO, arguments);
                command.Encode();
                // This read uses the Broadcast selector, while the other RAM_BROWSE_READ builders
                // use Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Broadcast, (int)Enums.CommandType.RAM_BROWSE_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }

        /// <summary>
        /// Read Units Name
        /// </summary>
        /// <param name="startId"></param>
        /// <returns>Memobusコマンド情報</returns>
        public static MemobusCommandInfo CreateReadUnitsName(int startId)
        {
            MemobusCommandInfo info = null;
            try
            {
                // OPERATION_DISPLAY method code with the starting id; UnitsNameRegisterReader
                // takes no count from this class.
                NewMemobusCommand command = new UnitsNameRegisterReader((int)Enums.CommandMethod.OPERATION_DISPLAY, startId);
                command.Encode();
                // DB_READ tag with Unicast.
                info = new MemobusCommandInfo((int)Enums.Broadcast.Unicast, (int)Enums.CommandType.DB_READ, command);
            }
            catch (Exception ex)
            {
                LogUtil.e(Tag, ex.ToString());
            }
            return info;
        }
    }
}
