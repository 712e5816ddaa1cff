/*
 * Code-behind for the inverter selection page. Its XAML is compiled ahead of time, and the class
 * adds nothing to ContentBase except loading that layout in its constructor.
 */
using static DriveWizard.Application.ResourceDefine;
using DriveWizard.UI.Control;
using DriveWizard.UI.Fragment.Document.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Ixbeza.Xamarin.Framework.Base;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// InverterModelSelectIndex.xaml の相互作用ロジック
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InverterModelSelectIndex : ContentBase
    {
        public InverterModelSelectIndex()
        {
            this.InitializeComponent();
        }
    }
}
