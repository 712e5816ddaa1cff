using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.FlickMenu
{
    public class FlickMenuItem: FlickMenuItemBase
    {
        /// <summary>
        /// Screen identifier handed to navigation when this entry is tapped; a null or empty value
        /// reaches ChangeNext or GoNext unchanged.
        /// </summary>
        public string FragmentId
        { 
            get; 
            set; 
        }
    }
}
