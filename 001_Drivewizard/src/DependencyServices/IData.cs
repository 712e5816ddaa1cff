namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// データベーススクリプト(プラットフォーム実装)
    /// </summary>
    public interface IData
    {
        string GetCreateScript();
        string GetInsertScript();
    }
}
