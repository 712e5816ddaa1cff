// Stands for javax.crypto and java.security(.spec) (Mono.Android binding) over System.Security.Cryptography:
// Cipher "AES/CBC/PKCS5Padding" with SecretKeySpec and IvParameterSpec.
using System;
using System.Security.Cryptography;

namespace Java.Security
{
    public interface IKey
    {
        byte[] GetEncoded();
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec
    {
    }
}

namespace Javax.Crypto.Spec
{
    public class SecretKeySpec : Java.Lang.Object, Java.Security.IKey
    {
        private readonly byte[] key;

        public SecretKeySpec(byte[] key, string algorithm)
        {
            this.key = (byte[])key.Clone();
            Algorithm = algorithm;
        }

        public string Algorithm { get; }

        public byte[] GetEncoded() => (byte[])key.Clone();
    }

    public class IvParameterSpec : Java.Lang.Object, Java.Security.Spec.IAlgorithmParameterSpec
    {
        public IvParameterSpec(byte[] iv)
        {
            IV = (byte[])iv.Clone();
        }

        public byte[] IV { get; }
    }
}

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
    }

    public class Cipher : Java.Lang.Object
    {
        private CipherMode mode;
        private ICryptoTransform transform;

        private Cipher()
        {
        }

        public static Cipher GetInstance(string transformation)
        {
            if (!string.Equals(transformation, "AES/CBC/PKCS5Padding", StringComparison.OrdinalIgnoreCase))
            {
                // Java reports an unknown transformation with NoSuchAlgorithmException or
                // NoSuchPaddingException, not NotSupportedException.
                throw new NotSupportedException("Cannot find any provider supporting " + transformation);
            }
            return new Cipher();
        }

        public void Init(CipherMode opmode, Java.Security.IKey key, Java.Security.Spec.IAlgorithmParameterSpec @params)
        {
            var aes = Aes.Create();
            aes.Mode = System.Security.Cryptography.CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key.GetEncoded();
            aes.IV = ((Spec.IvParameterSpec)@params).IV;
            mode = opmode;
            transform = opmode == CipherMode.EncryptMode ? aes.CreateEncryptor() : aes.CreateDecryptor();
        }

        public byte[] DoFinal(byte[] input)
        {
            try
            {
                return transform.TransformFinalBlock(input, 0, input.Length);
            }
            catch (CryptographicException e)
            {
                // A bad padding or block length ends in InvalidOperationException here, whereas
                // Java's doFinal throws BadPaddingException or IllegalBlockSizeException.
                throw new InvalidOperationException(mode + ": " + e.Message, e);
            }
        }
    }
}
