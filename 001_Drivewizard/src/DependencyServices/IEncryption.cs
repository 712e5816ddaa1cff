/*
 * Declares one call that turns a given string into its decrypted string.
 */
namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// 復号(プラットフォーム実装)
    /// </summary>
    public interface IEncryption
    {
        string Decrypt(string org);
    }
}
