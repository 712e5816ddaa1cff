/*
 * Alarm detail screen that, each time it becomes active, assigns its ConfirmationMethod HTML
 * source again.
 */
namespace DriveWizard.UI.Fragment.Document
{
    using System;
    using Ixbeza.Xamarin.Framework.Base;
    using DriveWizard.UI.Control;
    using DriveWizard.Utils;


    using Xamarin.Forms;
    using OxyPlot;
    using DriveWizard.Model.Document;
    using DriveWizard.UI.Fragment.Document.Base;
    using DriveWizard.UI.Fragment.Header;
    using static DriveWizard.Application.ResourceDefine;
    using static DriveWizard.Application.ApplicationEnum;
    using DriveWizard.Model.Basic;

    public class ArarmDetailViewModel : ReferenceDocumentDetailViewModelBase
    {
        /// <summary>
        /// 表示
        /// </summary>
        /// <param name="responce">レスポンス</param>
        public override void Active(Object responce)
        {
            // Assigning null and then the saved value makes the setter run with two changes.
            // Anything reacting to a change of this property is triggered again, while the value
            // ends up the same.
            HtmlWebViewSource confirmationMethod = this.ConfirmationMethod;
            this.ConfirmationMethod = null;
            this.ConfirmationMethod = confirmationMethod;
        }
    }
}
