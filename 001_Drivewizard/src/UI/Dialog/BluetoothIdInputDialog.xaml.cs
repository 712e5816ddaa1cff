/*
 * Dialog code-behind that loads its compiled XAML layout and passes a checkbox event on to its
 * view model.
 */
using System;
using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BluetoothIdInputDialog : DialogBase
    {
        public BluetoothIdInputDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Does nothing unless the binding context is a BluetoothIdInputDialogViewModel, because
        /// the as-cast then yields null.
        /// </summary>
        private void BluetoothIdSave_Checked(object sender, EventArgs e)
        {
            (this.BindingContext as BluetoothIdInputDialogViewModel)?.CheckedBluetoothIdSave();
        }
    }
}
