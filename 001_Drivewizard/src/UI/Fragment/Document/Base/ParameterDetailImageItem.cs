namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// Parameter detail Image Item.
    /// </summary>
    public class ParameterDetailImageItem
    {
        /// <summary>
        /// Gets or sets the image.
        /// </summary>
        /// <value>
        /// The image.
        /// </value>
        public string Image { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is visible.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is visible; otherwise, <c>false</c>.
        /// </value>
        public bool IsVisible => !string.IsNullOrEmpty(Image);
    }
}
