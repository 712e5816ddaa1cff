/*
 * Holds string values by key in a private dictionary, where putting an existing key overwrites it.
 */
namespace DriveWizard.Component.Database
{
    public class ContentValues
    {
        internal void Put(string k, string v)
        {
            cv[k] = v;
        }

        private System.Collections.Generic.Dictionary<string, string> cv = new System.Collections.Generic.Dictionary<string, string>();
    }
}
