/*
 * Base for the XML data classes. It gives each one a header object that the constructor creates,
 * so the header is never null at the start.
 */
using DriveWizard.Component.Utils;

namespace DriveWizard.Component.Xml.Data
{
    /// <summary>
    /// ヘッダー情報
    /// </summary>
    public class HeaderXmlData
    {
        // Xmlの値をフィールドとして持つ
        public Header header;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public HeaderXmlData()
        {
            this.header = new Header();
        }
    }
}
