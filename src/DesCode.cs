/*
 * Encrypts strings with DES into Base64 text and back, using the UTF-8 bytes of the key string as
 * both key and IV. FileTool decrypts saved files with PassWord.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class DesCode
{
    // 8位DES密钥
    public static string PassWord = "Tk8x2Qp4";

    public static string EncryptDES(string plain, string key)
    {
        using (DES des = DES.Create())
        {
            // The key must encode to exactly 8 bytes because DES takes a 64-bit key; other lengths
            // make creating the transform throw.
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            ICryptoTransform encryptor = des.CreateEncryptor(keyBytes, keyBytes);
            byte[] input = Encoding.UTF8.GetBytes(plain);
            return Convert.ToBase64String(encryptor.TransformFinalBlock(input, 0, input.Length));
        }
    }

    public static string DecryptDES(string cipher, string key)
    {
        using (DES des = DES.Create())
        {
            byte[] keyBytes = Encoding.UTF8.GetBytes(key);
            ICryptoTransform decryptor = des.CreateDecryptor(keyBytes, keyBytes);
            byte[] input = Convert.FromBase64String(cipher);
            return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(input, 0, input.Length));
        }
    }
}
