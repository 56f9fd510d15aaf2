using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Reversible encryption of save text: AES with a key made from a fixed phrase and the given key
/// (an empty key uses the phrase alone), written as Base64.
/// </summary>
public static class Encrypter
{
    private const string KeyPhrase = "GE_UserData_Save";

    public static string EncryptToString(string data, string key)
    {
        using (Aes aes = CreateAes(key))
        using (ICryptoTransform encryptor = aes.CreateEncryptor())
        {
            byte[] plain = Encoding.UTF8.GetBytes(data ?? string.Empty);
            byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
            return Convert.ToBase64String(cipher);
        }
    }

    /// <summary>
    /// Empty for text that was not written by EncryptToString with the same key; never throws.
    /// </summary>
    public static string DecryptFromString(string data, string key)
    {
        if (string.IsNullOrEmpty(data))
            return string.Empty;

        try
        {
            using (Aes aes = CreateAes(key))
            using (ICryptoTransform decryptor = aes.CreateDecryptor())
            {
                byte[] cipher = Convert.FromBase64String(data);
                byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }

    private static Aes CreateAes(string key)
    {
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(KeyPhrase + (key ?? string.Empty)));
        byte[] iv = new byte[16];
        Array.Copy(MD5.HashData(hash), iv, 16);

        Aes aes = Aes.Create();
        aes.Key = hash;
        aes.IV = iv;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }
}
