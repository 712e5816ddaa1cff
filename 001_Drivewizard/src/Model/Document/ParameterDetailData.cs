/*
 * Holds the detail of one parameter: its identity, units, range, limits, one string per control
 * mode, default, display and current values, and a tree of division items.
 * ParameterDetailDivisionItem nests through SubParameterDetailList to any depth. Each Dispose
 * disposes its children first, then clears its own list and sets it to null. After Dispose the
 * list is null, so a second Dispose or any later use of the list throws NullReferenceException.
 * ParameterDetailDivisionConstItem is internal and its Dispose does nothing.
 */
using System.Collections.Generic;

namespace DriveWizard.Model.Document
{
    public class ParameterDetailData
    {
        public ParameterDetailData()
        {
            // The list is created empty so callers can add divisions and Dispose can iterate
            // without a null check.
            ParameterDetailList = new List<ParameterDetailDivisionItem>();
        }

        public string InverterId { get; set; }

        public string CategoryId { get; set; }

        public string CategoryName { get; set; }

        public int ParameterSrgKey { get; set; }

        public string ParameterNo { get; set; }

        public int ParameterAddress { get; set; }

        public string ParameterName { get; set; }

        public string ParameterUnits { get; set; }

        public string ParameterSettingRange { get; set; }

        public string ParameterMinValue { get; set; }

        public string ParameterMaxValue { get; set; }

        public string ParameterDescription { get; set; }

        /// <summary>
        /// Each control mode has its own string property; nothing here ties one to another, so each
        /// is filled on its own.
        /// </summary>
        public string ControlModeVf { get; set; }

        public string ControlModeClvf { get; set; }

        public string ControlModeOlv { get; set; }

        public string ControlModeClv { get; set; }

        public string ControlModeAolv { get; set; }

        public string ControlModeOlvpm { get; set; }

        public string ControlModeAolvpm { get; set; }

        public string ControlModeClvpm { get; set; }

        public string ControlModeEzolv { get; set; }

        public int ChangeOperationFlg { get; set; }

        public int ExpertMode { get; set; }

        /// <summary>
        /// Both an int ExpertMode and a bool IsExpertModeEnable are kept, and nothing here links
        /// them, so whoever fills the object sets each one.
        /// </summary>
        public bool IsExpertModeEnable { get; set; }

        public string ParameterDefaultValue { get; set; }

        public string ParameterDisplayValue { get; set; }

        public string ParameterValue { get; set; }

        public string ParameterMstDDivId { get; set; }

        public int DialogType { get; set; }

        public List<ParameterDetailDivisionItem> ParameterDetailList { get; set; }

        public void Dispose()
        {
            // Children are disposed recursively before the list is cleared, so the whole division
            // tree is released from the top.
            foreach (var parameterDetailDivisionItem in ParameterDetailList)
            {
                parameterDetailDivisionItem.Dispose();
            }

            ParameterDetailList.Clear();
            // After this, any access to ParameterDetailList, including a second Dispose, throws.
            ParameterDetailList = null;
        }
    }

    internal class ParameterDetailDivisionConstItem
    {
        public string Value { get; set; }

        public string MstLangMstDDivLang { get; set; }

        public string MstLangMngMstDDivDescriptionLang { get; set; }

        public string SubParameterMstDDiv_id { get; set; }

        public void Dispose()
        {
        }
    }

    public class ParameterDetailDivisionItem
    {
        public ParameterDetailDivisionItem()
        {
            // Leaf items still get an empty list, which lets the recursive Dispose run without
            // null checks.
            SubParameterDetailList = new List<ParameterDetailDivisionItem>();
        }

        public string Value { get; set; }

        public string DivisionDetailInfo { get; set; }

        public string DivisionDescription { get; set; }

        public List<ParameterDetailDivisionItem> SubParameterDetailList { get; set; }

        public void Dispose()
        {
            foreach (var parameterDetailDivisionItem in SubParameterDetailList)
            {
                parameterDetailDivisionItem.Dispose();
            }

            SubParameterDetailList.Clear();
            SubParameterDetailList = null;
        }
    }
}
