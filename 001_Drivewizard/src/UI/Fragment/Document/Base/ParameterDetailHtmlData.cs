using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// The parameter detail data of HTML.
    /// </summary>
    /// <seealso cref="DriveWizard.UI.Fragment.Document.Base.ParameterDetailDataBase" />
    public class ParameterDetailHtmlData : ParameterDetailDataBase
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the HTML source.
        /// </summary>
        /// <value>
        /// The HTML source.
        /// </value>
        public Xamarin.Forms.HtmlWebViewSource HtmlSource { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDetailHtmlData"/> class.
        /// </summary>
        public ParameterDetailHtmlData()
            :base()
        {
            // Fixes the kind so views can choose a layout from DataType.
            DataType = ParameterDetailDataType.Html;
        }
    }
}
