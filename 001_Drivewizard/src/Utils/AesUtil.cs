/*
 * Encrypts and decrypts strings by passing them, with the fixed AesPass passphrase, to the
 * platform IAes implementation resolved through DependencyService on each call.
 */
using System;
using Xamarin.Forms;

namespace DriveWizard.Utils {
    public class AesUtil {
        private const string AesPass = "AES_PASSPHRASE_PLACEHOLDER";

        public static string EncryptString(String srcStr) {
            return DependencyService.Get<DependencyServices.IAes>().EncryptString(srcStr, AesPass);
        }

        public static string DecryptString(String srcStr) {
            return DependencyService.Get<DependencyServices.IAes>().DecryptString(srcStr, AesPass);
        }
    }
}
