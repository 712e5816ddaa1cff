/*
 * Pairs an Event result with a selected unit string and only stores and returns them. Until the
 * setters run, the result holds Event's default value and the string is null.
 */
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus.Command;
namespace DriveWizard.Component.Memobus.Data
{
    public class SelectInverterUnitData
    {
        private Event Result;
        private string selectInverterUnit;

        public virtual Event GetResult()
        {
            return Result;
        }

        public virtual void SetResult(Event result)
        {
            this.Result = result;
        }

        public virtual string GetSelectInverterUnit()
        {
            return this.selectInverterUnit;
        }

        public virtual void SetSelectInverterUnit(string selectInverterUnit)
        {
            this.selectInverterUnit = selectInverterUnit;
        }

        public SelectInverterUnitData()
        {
        }
    }
}
