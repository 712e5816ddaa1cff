/*
 * Platform AES string encryption and decryption, each keyed by a password string the caller
 * supplies.
 */
namespace DriveWizard.DependencyServices
{
    /// <summary>
    /// AES暗号化(プラットフォーム実装)
    /// </summary>
    public interface IAes
    {
        string EncryptString(string sourceString, string password);
        string DecryptString(string sourceString, string password);
    }
}
