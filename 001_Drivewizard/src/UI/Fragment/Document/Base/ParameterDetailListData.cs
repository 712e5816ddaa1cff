using System.Collections.Generic;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// The parameter detail data of list.
    /// </summary>
    /// <seealso cref="DriveWizard.UI.Fragment.Document.Base.ParameterDetailDataBase" />
    public class ParameterDetailListData : ParameterDetailDataBase
    {
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the sub data list.
        /// </summary>
        /// <value>
        /// The sub data list.
        /// </value>
        public List<ParameterDetailSubData> SubDataList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterDetailListData" /> class.
        /// </summary>
        public ParameterDetailListData()
            : base()
        {
            // SubDataList is not created here; the creator must assign it before use.
            DataType = ParameterDetailDataType.List;
        }
    }
}
