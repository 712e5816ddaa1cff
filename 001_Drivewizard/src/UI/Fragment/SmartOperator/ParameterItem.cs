/*
 * Holds a parameter id and name, which ToString joins into one text line.
 */
namespace DriveWizard.UI.Fragment.SmartOperator
{
    public class ParameterItem
    {
        public string ParameterId { get; set; }
        public string ParameterName { get; set; }

        public override string ToString()
        {
            // Id comes first, then the name, so id A1 and name Speed give "A1 : Speed".
            return string.Format(ParameterId + " : " + ParameterName);
        }
    }
}
