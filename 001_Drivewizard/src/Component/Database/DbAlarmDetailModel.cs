/*
 * Carries the result of one alarm's detail lookup as a list of items. Each item holds the alarm
 * code, name, cause, countermeasure, note and description text. DbAlarmInfo.GetTargetAlarmInfo
 * fills the list, one item per query row.
 */
using System.Collections.Generic;
using DriveWizard.UI.Fragment.Document;

namespace DriveWizard.Component.Database
{
    internal class DbAlarmDetailModel
    {
        public IList<Item> alarmDetailList = new List<Item>();

        public class Item : DocumentSubListIndexData
        {
            public string alarmCode;
            public string alarmName;
            public string alarmCause { get; set; }
            public string countermeasure { get; set; }
            public bool isMeasure { get; set; }
            public string alarmNote { get; set; }
            /// <summary>
            /// Starts empty rather than null; the detail query also turns a missing description
            /// into an empty string.
            /// </summary>
            public string alarmInfo = string.Empty;
        }

        public override string ToString()
        {
            return "DbAlarmDetailModel{" +
                   "alarmDetailList=" + alarmDetailList +
                   '}';
        }
    }
}
