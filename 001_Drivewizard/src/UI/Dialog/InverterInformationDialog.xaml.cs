/*
 * Tapping the inverter name or serial number asks the bound view model to show its inline editor,
 * then focuses the matching entry and selects its text. Select-all is switched on only around that
 * focus-and-select sequence and stays off otherwise.
 */
using System;
using DriveWizard.UI.Control;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InverterInformationDialog : DialogBase
    {

        public InverterInformationDialog()
        {
            InitializeComponent();

            // Select-all stays off by default; the tap handlers enable it only briefly.
            EntryInverterNameEdit.EnabledSelectAll = false;
        }

        private void InverterName_Tapped(object sender, System.EventArgs e)
        {
            if ( BindingContext is InverterInformationDialogViewModel vm )
            {
                // The earlier visibility is kept so focus and selection happen only on the tap
                // that first shows the editor.
                var prev = vm.IsVisibleInverterEdit;

                vm.ShowInverterNameEditor();

                if ( vm.IsEditModel && !prev )
                {
                    EntryInverterNameEdit.EnabledSelectAll = true;
                    EntryInverterNameEdit.Focus();
                    EntryInverterNameEdit.SelectAll();
                    EntryInverterNameEdit.EnabledSelectAll = false;
                }
            }
        }
        private void SerialNo_Tapped( object sender, System.EventArgs e )
        {
            if ( BindingContext is InverterInformationDialogViewModel vm )
            {
                var prev = vm.IsVisibleSerialEdit;

                vm.ShowSerialNoEditor();

                // This checks the edit button's visibility instead of a view model flag.
                if ( SerialEditButton.IsVisible && !prev )
                {
                    EntrySerialNoEdit.EnabledSelectAll = true;
                    EntrySerialNoEdit.Focus();
                    EntrySerialNoEdit.SelectAll();
                    EntrySerialNoEdit.EnabledSelectAll = false;
                }
            }
        }
    }
}
