using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES with a fixed key, Base64 output, so the text stays ASCII. Decrypt gives "" for text it
/// cannot read.
/// </summary>
public static class Crypt
{
    private static readonly byte[] Key = Encoding.ASCII.GetBytes("qs-settings-key-0123456789abcdef");
    private static readonly byte[] IV = Encoding.ASCII.GetBytes("qs-settings-iv-0");

    public static string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            byte[] data = Encoding.UTF8.GetBytes(text);
            return Convert.ToBase64String(aes.CreateEncryptor(Key, IV).TransformFinalBlock(data, 0, data.Length));
        }
    }

    public static string Decrypt(string text)
    {
        try
        {
            using (Aes aes = Aes.Create())
            {
                byte[] data = Convert.FromBase64String(text);
                return Encoding.UTF8.GetString(aes.CreateDecryptor(Key, IV).TransformFinalBlock(data, 0, data.Length));
            }
        }
        catch (Exception)
        {
            return string.Empty;
        }
    }
}
