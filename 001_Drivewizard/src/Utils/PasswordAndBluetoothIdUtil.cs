
/*
 * Declares only constants: a public MaxSavePass limit of 100, and private settings naming AES in
 * CBC mode with PKCS5 padding, UTF-8 text and a 16-character key and IV.
 */
namespace DriveWizard.Utils
{
    internal class PasswordAndBluetoothIdUtil
    {
        private const string LogTag = "PasswordAndBluetoothIdUtil";
        public const int MaxSavePass = 100;
        private const string KeyStr = "KEY_PLACEHOLDER";
        private const string Iv = "IV_PLACEHOLDER";
        /// <summary>
        /// 16 is the AES block size in bytes, which is the length a CBC IV must have.
        /// </summary>
        private const int KeyIvLength = 16;
        private const string CodeUtf8 = "UTF-8";
        private const string TransFormation = "AES/CBC/PKCS5Padding";
        private const string Algorithm = "AES";
    }
}
