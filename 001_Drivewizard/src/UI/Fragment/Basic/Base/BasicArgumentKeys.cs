namespace DriveWizard.Constants
{
    /// <summary>
    /// 画面間で受け渡すパラメータのキー (共通)。
    /// The values are the literal keys the document screens also write, e.g. { "InverterItem", ... }.
    /// </summary>
    public static class BasicArgumentKeys
    {
        public const string BasicIndexMenuItem = "BasicIndexMenuItem";
        public const string InverterItem = "InverterItem";
        public const string SubTitle = "SubTitle";
    }
}
