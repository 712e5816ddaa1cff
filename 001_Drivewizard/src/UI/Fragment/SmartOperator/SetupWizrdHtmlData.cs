using Prism.Mvvm;

namespace DriveWizard.UI.Fragment.SmartOperator
{
    /// <seealso cref="Prism.Mvvm.BindableBase" />
    public class SetupWizrdHtmlData : BindableBase
    {
        /// <summary>
        /// Enum HtmlDataType
        /// </summary>
        public enum HtmlDataType
        {
            /// <summary>
            /// Marks an entry that has page content in HtmlDetail. The properties are plain
            /// auto-properties that do not raise change notification, so a bound view will not see
            /// later assignments.
            /// </summary>
            Html,
            /// <summary>
            /// Marks a blank entry with no page content.
            /// </summary>
            Empty
        }
        /// <summary>
        /// Datatype
        /// </summary>
        /// <value>The type of the data.</value>
        public HtmlDataType DataType { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is prein.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is prein; otherwise, <c>false</c>.
        /// </value>
        public bool IsPrein { get; set; }

        /// <summary>
        /// Gets or sets the device model.
        /// </summary>
        /// <value>The device model.</value>
        public string DeviceModel { get; set; }

        /// <summary>
        /// Gets or sets the name of the HTML.
        /// </summary>
        /// <value>The name of the HTML.</value>
        public string HtmlName { get; set; }

        /// <summary>
        /// HTML Detail
        /// </summary>
        /// <value>The HTML detail.</value>
        public string HtmlDetail { get; set; }

        /// <summary>
        /// Path
        /// </summary>
        /// <value>The path.</value>
        public string Path { get; set; }
    }
}
