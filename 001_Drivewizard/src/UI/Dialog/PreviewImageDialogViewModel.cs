/*
 * View model for an image preview dialog: it reads an image path from the initialization
 * dictionary into a bindable property and closes the dialog with a null result.
 */
using System.Collections.Generic;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    public class PreviewImageDialogViewModel : DialogViewModelBase
    {
        private string imagePath;
        public string ImagePath
        {
            get { return imagePath; }
            set { SetProperty (ref imagePath, value); }
        }

        public PreviewImageDialogViewModel ()
        {
        }

        public override void Initialize (Dictionary<string, object> param)
        {
            // A null dictionary or an absent "ImagePath" key leaves the path as an empty string; a
            // stored value is turned to text with ToString.
            ImagePath = param != null && param.ContainsKey ("ImagePath") ? param["ImagePath"].ToString () : string.Empty;
        }

        public void Close ()
        {
            CloseDialog (null);
        }
    }
}
