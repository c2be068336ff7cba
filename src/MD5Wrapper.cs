/*
 * Returns the MD5 digest of a string's UTF-8 bytes as 32 lowercase hexadecimal characters.
 */
using UnityEngine;
using System;
using System.Text;
using System.Security.Cryptography;

[NotRenamed]
[NotConverted]
public static class MD5Wrapper
{
    [NotRenamed]
    public static string Md5Sum(string strToEncrypt)
    {
        UTF8Encoding ue = new UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);

        // hash bytes
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);

        // Convert the hashed bytes back to a string (base 16)
        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte becomes one or two lowercase hex digits padded to two, e.g. byte 10 gives
            // "0a".
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        // Sixteen bytes already yield 32 characters, so this pad leaves the string as it is.
        return hashString.PadLeft(32, '0');
    }



}
