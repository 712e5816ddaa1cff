/*
 * Code-behind for a XAML content view derived from ContentBase, adding nothing beyond a
 * constructor that loads its compiled markup.
 */
using Ixbeza.Xamarin.Framework.Base;
using DriveWizard.UI.Control;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriveWizard.UI.Fragment.Document;
using Prism.Navigation;

namespace DriveWizard.UI.Fragment.Document
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ParameterDetailA2 : ContentBase
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public ParameterDetailA2()
        {
            // Builds the controls declared in the paired XAML; named elements are null until this
            // call returns.
            InitializeComponent();
        }
    }
}
