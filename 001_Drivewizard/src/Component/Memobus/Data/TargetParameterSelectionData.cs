/*
 * Stores an int result and a selection list by reference. The list stays null until SetList is
 * called, and the result starts at 0.
 */
using System.Collections.Generic;

namespace DriveWizard.Component.Memobus.Data
{
    public class TargetParameterSelectionData
    {
        private int Result;

        private List<int> SelectionList;

        public void SetResult(int result)
        {
            Result = result;
        }

        public int GetResult()
        {
            return Result;
        }

        public void SetList(List<int> list)
        {
            SelectionList = list;
        }

        public List<int> GetList()
        {
            return SelectionList;
        }

        public TargetParameterSelectionData()
        {
        }
    }
}
