/*
 * Carries the outcome of checking S-record data for a flash write: a result code, an error code,
 * the inverter id, a type value, the write size, a block list and the parsed lines.
 */
using System.Collections.Generic;
using static DriveWizard.Application.ApplicationEnum;

namespace DriveWizard.UI.Fragment.FlashWrite
{
    public class CheckSrecData
    {
        public int Result { get; set; }
        public FlashWriteError ErrorCode { get; set; }
        public string InverterId { get; set; }
        public int GemType { get; set; }
        public int WriteSize { get; set; }
        public List<int> BlockList { get; set; }
        public List<SrecLineData> SrecLineData { get; set; }

        /// <summary>
        /// Both lists start null rather than empty, so readers must null-check them.
        /// </summary>
        public CheckSrecData()
        {
            Result = 36865;
            ErrorCode = FlashWriteError.NONE;
            InverterId = string.Empty;
            BlockList = null;
            SrecLineData = null;
        }
    }
}
