/*
 * Holds one edited parameter in three separate forms, an integer value, a string value and a
 * display string, each with its own get and set pair and no conversion between them.
 */
namespace DriveWizard.Utils.DataItem
{
    public class EditParameterData
    {
        /// <summary>
        /// Starts at -1 until SetValue is called.
        /// </summary>
        private int Value = -1;
        private string StrValue = string.Empty;
        private string DispValue = string.Empty;
        public void SetValue(int value)
        {
            Value = value;
        }
        public int GetValue()
        {
            return Value;
        }
        public void SetStrValue(string str)
        {
            StrValue = str;
        }
        public string GetStrValue()
        {
            return StrValue;
        }
        public void SetDisplayValue(string dispValue)
        {
            DispValue = dispValue;
        }
        public string GetDisplayValue()
        {
            return DispValue;
        }
    }
}
