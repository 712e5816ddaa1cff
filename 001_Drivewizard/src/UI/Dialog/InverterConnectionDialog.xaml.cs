/*
 * A dialog with no behaviour of its own, based on DialogBase, whose whole content comes from its
 * XAML markup, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Dialog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InverterConnectionDialog : DialogBase
    {
        #region Constructor

        #region public

        //--------------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        //--------------------------------------------------------------------------
        public InverterConnectionDialog()
        {
            // Builds the controls declared in the XAML, so any named element stays null until this
            // call has run.
            InitializeComponent();
        }

        #endregion

        #endregion
    }
}
