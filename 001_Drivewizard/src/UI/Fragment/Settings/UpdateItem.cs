/*
 * Bindable pair of status and update texts. Each setter goes through Prism's SetProperty, which
 * raises PropertyChanged only when the new string differs from the stored one.
 */
using System;
using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.Settings
{
    public class UpdateItem : BindableBase
    {
        private string statustext;
        private String updatetext;

        public String StatusText
        {
            get
            {
                return statustext;
            }
            set
            {
                SetProperty(ref statustext, value);
            }
        }

        public String UpdateText
        {
            get
            {
                return updatetext;
            }
            set
            {
                SetProperty(ref updatetext, value);
            }
        }

    }
}
