/*
 * Carries an Event result and four flags (exists, editable, shown, mismatch) with a setter and
 * getter for each. All four flags start false and the result holds Event's default value until
 * set. The class only stores values and does not derive one flag from another.
 */
using static DriveWizard.Component.IO.InverterControl.InverterEvent;
using DriveWizard.Component.Memobus.Command;
namespace DriveWizard.Component.Memobus.Data
{
    public class ShowHideData
    {
        private Event Result;

        private bool Exist;

        private bool Edit;

        private bool Show;

        private bool MisMatch;

        public void SetExist(bool exist)
        {
            Exist = exist;
        }

        public bool IsExist()
        {
            return Exist;
        }

        public void SetResult(Event result)
        {
            Result = result;
        }

        public Event GetResult()
        {
            return Result;
        }

        public void SetEdit(bool edit)
        {
            Edit = edit;
        }

        public bool IsEdit()
        {
            return Edit;
        }

        public void SetShow(bool show)
        {
            Show = show;
        }

        public bool IsShow()
        {
            return Show;
        }

        public void SetMisMatch(bool misMatch)
        {
            MisMatch = misMatch;
        }

        public bool IsMisMatch()
        {
            return MisMatch;
        }

        public ShowHideData()
        {
        }
    }
}
