/*
 * Declares the database hooks: a getter for the main SQLite connection, and getters for the create
 * and insert script strings.
 */
using SQLite;

namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// データベーススクリプト(プラットフォーム実装)
    /// </summary>
    public interface IData
    {
        SQLiteConnection GetMainDatabase();
        string GetCreateScript();
        string GetInsertScript();
    }
}
