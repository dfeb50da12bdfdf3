/*
 * Converts UTF-8 text to DES ciphertext in Base64 and back, keyed by the first eight characters of
 * the key string. Any exception makes the method return its input unchanged. This includes a key
 * shorter than eight characters, a key whose eight characters do not encode to eight bytes, or
 * input that is not valid Base64 or ciphertext.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

public class StringEncryption
{
	static byte[] Keys = {0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00};
	public static string EncryptDES(string encryptString, string encryptKey)
	{
		try
		{
			// DES requires exactly eight key bytes, so eight ASCII characters work and multibyte
			// characters send the call to the catch.
			byte[] rgbKey = Encoding.UTF8.GetBytes(encryptKey.Substring(0, 8));
			byte[] rgbIV = Keys;
			byte[] inputByteArray = Encoding.UTF8.GetBytes(encryptString);
			DESCryptoServiceProvider dCSP = new DESCryptoServiceProvider();
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, dCSP.CreateEncryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			// FlushFinalBlock writes the padded last block; without it, the output would be
			// incomplete.
			cStream.FlushFinalBlock();
			cStream.Close();
			return Convert.ToBase64String(mStream.ToArray());
		}
		catch
		{
			return encryptString;
		}
	}

	public static string DecryptDES(string decryptString, string decryptKey)
	{
		try
		{
			byte[] rgbKey = Encoding.UTF8.GetBytes(decryptKey.Substring(0, 8));
			byte[] rgbIV = Keys;
			byte[] inputByteArray = Convert.FromBase64String(decryptString);
			DESCryptoServiceProvider DCSP = new DESCryptoServiceProvider();
			MemoryStream mStream = new MemoryStream();
			CryptoStream cStream = new CryptoStream(mStream, DCSP.CreateDecryptor(rgbKey, rgbIV), CryptoStreamMode.Write);
			cStream.Write(inputByteArray, 0, inputByteArray.Length);
			cStream.FlushFinalBlock();
			cStream.Close();
			return Encoding.UTF8.GetString(mStream.ToArray());
		}
		catch
		{
			return decryptString;
		}
	}
}
