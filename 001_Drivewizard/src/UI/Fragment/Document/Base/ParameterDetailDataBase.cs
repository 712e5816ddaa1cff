using System.Collections.Generic;
using Xamarin.Forms;

namespace DriveWizard.UI.Fragment.Document.Base
{
    /// <summary>
    /// Base class of parameter detail data.
    /// </summary>
    public abstract class ParameterDetailDataBase
    {
        /// <summary>
        /// Parameter detail data type.
        /// </summary>
        public enum ParameterDetailDataType
        {
            /// <summary>
            /// Html
            /// </summary>
            Html = 1,

            /// <summary>
            /// Image
            /// </summary>
            Image,

            /// <summary>
            /// List
            /// </summary>
            List,
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        public ParameterDetailDataType DataType { get; set; }
    }
}
