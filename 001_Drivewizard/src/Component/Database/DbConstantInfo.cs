namespace DriveWizard.Component.Database
{
    /// <summary>
    /// 定数情報クラス
    /// </summary>
    /// 
    public sealed class DbConstantInfo
    {
        #region public constants

        /// <summary>
        /// This history limit is unused in this file; the connection history cap reuses
        /// MaxTroubleshootHistory instead.
        /// </summary>
        public const int MaxOperationParameterHistory = 100;

        public const int MaxResultSearch = 100;

        /// <summary>
        /// This value also serves as the 100-row cap on inverter_connection_history_manager.
        /// </summary>
        public const int MaxTroubleshootHistory = 100;

        /// <summary>
        /// Japanese
        /// </summary>
        public const string LanguageIso639Jpn = "jpn";

        /// <summary>
        /// English
        /// </summary>
        public const string LanguageIso639Eng = "eng";

        /// <summary>
        /// Database data that registered at the first
        /// </summary>
        public const string DbDummyData = "dummy";

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        private DbConstantInfo()
        {
        }

        /// <summary>
        /// Parameter type
        /// </summary>
        public class ParameterType
        {
            /// <summary>
            /// These are static readonly rather than const, so they cannot be used as case labels
            /// in a switch.
            /// </summary>
            public static readonly int MonitorParameter = 0;
            public static readonly int Parameter = 1;
            public ParameterType()
            {
            }
        }

        /// <summary>
        /// 文書区別定数
        /// </summary>
        public class DocumentType
        {
            /// <summary>
            /// DOCUMENT_NONE
            /// </summary>
            public const int DocumentTypeNone = -1;

            /// <summary>
            /// DOCUMENT_ALARM
            /// </summary>
            public const int DocumentTypeAlarm = 1;

            /// <summary>
            /// DOCUMENT_PARAMETER
            /// </summary>
            public const int DocumentTypeParameter = 2;

            /// <summary>
            /// DOCUMENT_STATE
            /// </summary>
            public const int DocumentTypeState = 3;

            /// <summary>
            /// DOCUMENT_MONITOR
            /// </summary>
            public const int DocumentTypeMonitor = 4;

            /// <summary>
            /// DOCUMENT_HTML5HELP
            /// </summary>
            public const int DocumentTypeHtml5help = 5;
        }

        /// <summary>
        /// Column index of product information
        /// </summary>
        public class ProductInfo
        {
            /// <summary>
            /// Product internal ID(product_id)
            /// </summary>
            public const int ProductId = 0;

            /// <summary>
            /// series name
            /// </summary>
            /// product_items_serial
            public const int ProductItemSerial = 1;

            /// <summary>
            /// model
            /// </summary>
            public const int ProductModel = 2;

            /// <summary>
            /// series name
            /// </summary>
            public const int ProductSeriesName = 3;

            /// <summary>
            /// voltage class
            /// </summary>
            public const int ProductVoltageClass = 4;

            /// <summary>
            /// size
            /// </summary>
            public const int ProductSize = 5;

            /// <summary>
            /// Shipped version
            /// </summary>
            public const int ProductShippedFirmVersion = 6;

            /// <summary>
            /// Common version
            /// </summary>
            public const int ProductCurrentFirmVersion = 0;

            /// <summary>
            /// Update date and time
            /// </summary>
            public const int ProductUpdateTime = 1;

            /// <summary>
            /// Update Account
            /// </summary>
            public const int ProductUpdateUser = 2;

            /// <summary>
            /// Product Name
            /// </summary>
            public const int ProductName = 3;

            /// <summary>
            /// Direction
            /// </summary>
            public const int ProductComment = 4;

            /// <summary>
            /// application name
            /// </summary>
            public const int ProductApplicationName = 5;

            /// <summary>
            /// application code
            /// </summary>
            public const int ProductApplicationCode = 6;
        }

        /// <summary>
        /// Download Status
        /// </summary>
        public static class DownloadStatusInfo
        {
            /// <summary>
            /// Never logged in
            /// </summary>
            public const int NOT_NEVER_LOGIN = -2;

            /// <summary>
            /// No model
            /// </summary>
            public const int NOT_MODEL = -1;

            /// <summary>
            /// Not Downloaded
            /// </summary>
            public const int NOT_DOWNLOADED = 0;

            /// <summary>
            /// Downloaded
            /// </summary>
            public const int DOWNLOADED = 1;

            /// <summary>
            /// Multilanguage Downloaded
            /// </summary>
            public const int ANOTHERLANGUAGE_DOWNLOADED = 2;

            /// <summary>
            /// Update
            /// </summary>
            public const int UPDATE = 3;
        }

        /// <summary>
        /// Updatet Status
        /// </summary>
        public static class UpdateStatusInfo
        {
            /// <summary>
            /// Not Downloaded
            /// </summary>
            public const int NOT_DOWNLOAD = 0;

            /// <summary>
            /// Version UP
            /// </summary>
            public const int UPDATE = 1;

            /// <summary>
            /// Downloaded
            /// </summary>
            public const int DOWNLOADED = 2;
        }
    }
}
