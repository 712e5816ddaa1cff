/*
 * Header style with the fixed Id "G5501"; it adds no members to HeaderStyleBase.
 */
using DriveWizard.Application;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Header
{
    /// <summary>
    /// BackupFilterBarStyle
    /// </summary>
    public class BackupFilterBarStyle : HeaderStyleBase
    {
        public BackupFilterBarStyle()
        {
            this.Id = "G5501";
        }
    }
}
