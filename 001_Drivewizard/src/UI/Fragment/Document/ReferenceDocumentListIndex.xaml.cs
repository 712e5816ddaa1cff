using Ixbeza.Xamarin.Framework.Base;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DriveWizard.UI.Control;

namespace DriveWizard.UI.Fragment.Document
{
    /// <summary>
    /// 리스트 인덱스 형식에서 사용하는 ContentView이다.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReferenceDocumentListIndex : ContentBase
	{
        /// <summary>
        /// ReferenceDocumentListIndex의 생성자
        /// </summary>
		public ReferenceDocumentListIndex ()
		{
			// Loads the XAML, creating the converter, row templates and template selector before
			// the list that looks them up by StaticResource.
			InitializeComponent ();
		}
    }
}
