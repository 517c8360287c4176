/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding. Both directions build the
 * cipher from the fixed key and IV constants, and the ciphertext is carried as Base64 text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

public static class AesCrypto
{
    public const string Key = "Typing-Question-Key-2024-AES-256";
    public const string IV = "Typing-IV-16byte";

    public static string EncryptString(string plainText)
    {
        // Null and empty input come back unchanged, so both directions pass them through without
        // building a cipher.
        if (string.IsNullOrEmpty(plainText))
        {
            return plainText;
        }
        using (var aes = Create())
        using (var encryptor = aes.CreateEncryptor())
        {
            var bytes = Encoding.UTF8.GetBytes(plainText);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    public static string DecryptString(string cipherText)
    {
        if (string.IsNullOrEmpty(cipherText))
        {
            return cipherText;
        }
        using (var aes = Create())
        using (var decryptor = aes.CreateDecryptor())
        {
            // Input that is not Base64 throws FormatException here, and data that does not decrypt
            // to valid padding makes TransformFinalBlock throw; neither is caught in this class.
            var bytes = Convert.FromBase64String(cipherText);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
        }
    }

    private static Aes Create()
    {
        var aes = Aes.Create();
        aes.Key = Encoding.UTF8.GetBytes(Key);
        aes.IV = Encoding.UTF8.GetBytes(IV);
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        return aes;
    }
}
