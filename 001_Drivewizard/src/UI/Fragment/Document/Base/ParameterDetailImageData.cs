using System.Collections.Generic;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// The parameter detail data of image.
    /// </summary>
    /// <seealso cref="DriveWizard.UI.Fragment.Document.Base.ParameterDetailDataBase" />
    public class ParameterDetailImageData : ParameterDetailDataBase
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the image list.
        /// </summary>
        /// <value>
        /// The image list.
        /// </value>
        public List<ParameterDetailImageItem> ImageList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDetailImageData"/> class.
        /// </summary>
        public ParameterDetailImageData()
            : base()
        {
            // The kind is fixed in the constructor, like the other detail data types.
            DataType = ParameterDetailDataType.Image;
            // Always 12 blank slots. Callers write by index, so at most 12 images fit; slots left
            // empty stay hidden through IsVisible.
            ImageList = new List<ParameterDetailImageItem>(12);

            for (int i = 0; i < ImageList.Capacity; i++)
            {
                ImageList.Add(new ParameterDetailImageItem());
            }
        }
    }
}
