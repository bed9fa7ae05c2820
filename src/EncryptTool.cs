using System;
using System.Text;

/// <summary>
/// Obfuscates text the game saves to local files (Tools.WriteEncryptStringToFile): Base64 of the
/// UTF-8 bytes; Decrypt reads it back (Tools.ReadDecryptStringFromFile).
/// </summary>
public static class EncryptTool
{
    public static string Encrypt(string text)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    public static string Decrypt(string text)
    {
        return Encoding.UTF8.GetString(Convert.FromBase64String(text));
    }
}
