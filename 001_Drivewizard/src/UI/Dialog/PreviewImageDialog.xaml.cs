/*
 * Image preview dialog that closes itself through its view model when the image is tapped.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PreviewImageDialog : DialogBase
    {
        public PreviewImageDialog()
        {
            InitializeComponent();
        }

        void Image_Tapped(object sender, EventArgs e)
        {
            // The pattern match skips closing when the bound view model is missing or of another
            // type.
            if (GetViewModel() is PreviewImageDialogViewModel vm)
            {
                vm.Close();
            }
        }
    }
}
