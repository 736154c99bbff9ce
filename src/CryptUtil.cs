using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the lines of a table for CSVTool: AES with a key and IV drawn from the key string,
/// the result in Base64.
/// </summary>
public static class CryptUtil
{
    public static string AESEncryptString(string plain, string key)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(key));
            byte[] data = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
        }
    }
}
