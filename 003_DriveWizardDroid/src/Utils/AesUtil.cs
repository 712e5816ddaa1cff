/*
 * Encrypts and decrypts strings with Rijndael, using a key and IV derived from a password, as the
 * Xamarin.Forms dependency for IAes. EncryptString and DecryptString both call
 * GenerateKeyFromPassword with the same fixed salt and iteration count. So the same password
 * always gives the same key and IV, and text encrypted by one can be read back by the other.
 * Ciphertext is carried as Base64 text and plaintext as UTF-8.
 */
using DriveWizard.DependencyServices;
using System;
using System.Security.Cryptography;
using System.Text;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.AesUtil))]
namespace DriveWizard.Droid.Utils {
  internal class AesUtil : IAes {
    public string EncryptString(string sourceString, string password) {
      using (RijndaelManaged myRijndael = new RijndaelManaged()) {
        byte[] key;
        byte[] iv;
        // With the RijndaelManaged defaults of a 256-bit key and a 128-bit block, this derives a
        // 32-byte key and a 16-byte IV. Mode and padding stay at their defaults, CBC and PKCS7.
        GenerateKeyFromPassword(password, myRijndael.KeySize, out key, myRijndael.BlockSize, out iv);
        myRijndael.Key = key;
        myRijndael.IV = iv;

        byte[] inputData = Encoding.UTF8.GetBytes(sourceString);

        byte[] encryptData;
        using (ICryptoTransform transform = myRijndael.CreateEncryptor()) {
          encryptData = transform.TransformFinalBlock(inputData, 0, inputData.Length);
        }

        return Convert.ToBase64String(encryptData);
      }
    }

    public string DecryptString(string sourceString, string password) {
      using (RijndaelManaged myRijndael = new RijndaelManaged()) {
        byte[] key;
        byte[] iv;
        GenerateKeyFromPassword(password, myRijndael.KeySize, out key, myRijndael.BlockSize, out iv);
        myRijndael.Key = key;
        myRijndael.IV = iv;

        // Malformed Base64 or a wrong password raises an exception here or in TransformFinalBlock,
        // and nothing in this method catches it.
        byte[] inputData = Convert.FromBase64String(sourceString);

        byte[] decryptData;
        using (ICryptoTransform transform = myRijndael.CreateDecryptor()) {
          decryptData = transform.TransformFinalBlock(inputData, 0, inputData.Length);
        }

        return Encoding.UTF8.GetString(decryptData);
      }
    }

    private static void GenerateKeyFromPassword(string password, int keySize, out byte[] key, int blockSize, out byte[] iv) {
      var salt = Encoding.UTF8.GetBytes("DriveWizardMobile");
      Rfc2898DeriveBytes algorithm = new Rfc2898DeriveBytes(password, salt);
      algorithm.IterationCount = 1000;
      key = algorithm.GetBytes(keySize / 8);
      // Each GetBytes call continues the same derived stream, so the IV is the 16 bytes that
      // follow the key.
      iv = algorithm.GetBytes(blockSize / 8);
    }

  }
}
