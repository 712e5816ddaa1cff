/*
 * Decrypts Base64 text encrypted with AES/CBC/PKCS5Padding, using the Java crypto classes, as the
 * IEncryption implementation. The built-in key and IV strings are first forced to 16 characters.
 * They are then UTF-8 encoded into a 128-bit key and IV.
 */
using Android.Util;
using Java.Lang;
using Java.Security;
using Java.Security.Spec;
using Javax.Crypto;
using Javax.Crypto.Spec;
using System;
using System.Text;
using DriveWizard.Utils;
using DriveWizard.DependencyServices;

[assembly: Xamarin.Forms.Dependency(typeof(DriveWizard.Droid.Utils.Encryption_Android))]
namespace DriveWizard.Droid.Utils {
  public class Encryption_Android : IEncryption {
    private static readonly string LogTag = typeof(Encryption_Android).Name;

    private const string KEY_STR = "ENCRYPTION_KEY_PLACEHOLDER";
    private const string IV = "ENCRYPTION_IV_PLACEHOLDER";
    private const int KEY_IV_LENGTH = 16;
    private const string TRANS_FORMATION = "AES/CBC/PKCS5Padding";
    private const string CODE_UTF8 = "UTF-8";

    #region IDecrypt メンバ

    public string Decrypt(string org) {
      string result = null;

      string keyString = KEY_STR;
      string ivString = IV;

      try {
        //長さが16文字以下なら足りない分を元から持ってくる→16文字以上なら16文字で打ち切る
        if (keyString.Length > KEY_IV_LENGTH) {
          keyString = keyString.Substring(0, KEY_IV_LENGTH);
        } else if (keyString.Length < KEY_IV_LENGTH) {
          Java.Lang.StringBuilder sb = new Java.Lang.StringBuilder(keyString);
          int j = 0;
          for (int i = keyString.Length; i < KEY_IV_LENGTH; i++) {
            sb.Append(keyString.Substring(j, 1));
            j++;
          }
          keyString = sb.ToString();
        }
        if (ivString.Length > KEY_IV_LENGTH) {
          ivString = ivString.Substring(0, KEY_IV_LENGTH);
        } else if (ivString.Length < KEY_IV_LENGTH) {
          Java.Lang.StringBuilder sb = new Java.Lang.StringBuilder(ivString);
          int j = 0;
          for (int i = ivString.Length; i < KEY_IV_LENGTH; i++) {
            sb.Append(ivString.Substring(j, 1));
            j++;
          }
          ivString = sb.ToString();
        }
        Encoding encode = Encoding.GetEncoding(CODE_UTF8);
        byte[] data = encode.GetBytes(org);
        // The key and IV are 16 bytes only while every character encodes to a single UTF-8 byte.
        byte[] keyBytes = encode.GetBytes(keyString);
        byte[] ivBytes = encode.GetBytes(ivString);

        SecretKeySpec keySpec = new SecretKeySpec(keyBytes, "AES");
        IvParameterSpec ivSpec = new IvParameterSpec(ivBytes);

        Cipher cipher = Cipher.GetInstance(TRANS_FORMATION);
        cipher.Init(CipherMode.DecryptMode, keySpec, ivSpec);

        // The input is Base64 text, so its UTF-8 bytes go through Android's Base64 decoder with
        // default flags before the cipher runs.
        byte[] bytes = cipher.DoFinal(Base64.Decode(data, 0));

        result = encode.GetString(bytes);
      } catch (System.Exception e) {
        LogUtil.e(Encryption_Android.LogTag, "Decrypt() Exception:", e);
      }
      return result;
    }

    #endregion
  }
}
