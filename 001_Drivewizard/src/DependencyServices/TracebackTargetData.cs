/*
 * Declares a class with only an empty parameterless constructor and no data members.
 */
namespace DriveWizard.DependencyServices
{
    public class TracebackTargetData
    {
        public TracebackTargetData()
        {
        }
    }
}
