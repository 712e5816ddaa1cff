/*
 * Writes operation records to OperationHistory.log through FileControlUtil, and can also delete
 * that file or read it back as raw bytes. Each record is one line of tab-separated key:value
 * fields. It starts with a local timestamp and the current inverter's id and ends with a newline.
 * One overload records a parameter change with its number and old and new values; the other
 * records a single value under a division.
 */
using System;
using System.Text;
using static DriveWizard.Component.Utils.SmartOperatorUtil;

namespace DriveWizard.Utils
{
    public class OperationHistoryLogUtil
    {
        public static void OutputOperationHistoryFile(
            String division, String paramNo, String oldValue, String newValue)
        {
            StringBuilder w_Sb = new StringBuilder();

            w_Sb.Append("time:").Append(GetDate()).Append("\t");
            // The id comes from the InverterInformation singleton. GetInverterInfo() is
            // dereferenced directly, so inverter info must be set before anything is logged.
            w_Sb.Append("inverter_id:")
                .Append(Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetInverterId())
                .Append("\t");
            w_Sb.Append("division:").Append(division).Append("\t");
            w_Sb.Append("param_no:").Append(paramNo).Append("\t");
            w_Sb.Append("old_value:").Append(oldValue).Append("\t");
            // Resulting line: time:<yyyy-MM-dd
            // HH:mm:ss>\tinverter_id:<id>\tdivision:<division>\tparam_no:<no>\told_value:<old>\tnew_value:<new>\n.
            w_Sb.Append("new_value:").Append(newValue).Append("\n");

            FileControlUtil.SaveOperationHistoryLog(
                "OperationHistory.log", w_Sb.ToString());
        }

        public static void OutputOperationHistoryFile(String division, String value)
        {
            StringBuilder w_Sb = new StringBuilder();

            w_Sb.Append("time:").Append(GetDate()).Append("\t");
            w_Sb.Append("inverter_id:")
                .Append(Drivewizard.Application.InverterInformation.GetInstance().GetInverterInfo().GetInverterId())
                .Append("\t");
            w_Sb.Append("division:").Append(division).Append("\t");
            // This shorter record has a single value field in place of the param_no, old_value and
            // new_value fields.
            w_Sb.Append("value:").Append(value).Append("\n");

            FileControlUtil.SaveOperationHistoryLog(
                "OperationHistory.log", w_Sb.ToString());
        }

        public static void DeleteOperationHistoryFile()
        {
            FileControlUtil.DeleteOperationHistoryLog("OperationHistory.log");
        }

        public static byte[] ReadByte()
        {
            return FileControlUtil.ReadOperationHistoryLogBinary("OperationHistory.log");
        }

        private static String GetDate()
        {
            // The timestamp has seconds precision, unlike the millisecond timestamps LogUtil
            // writes.
            return DateUtils.GetFormatDate("yyyy-MM-dd HH:mm:ss");
        }
    }
}
