/*
 * Converts strings to Base64 ciphertext and back using Rijndael, with the key and IV both derived
 * from one class-wide password. The public overloads supply that password, and the private ones do
 * the work. Text is encoded as UTF-16 before encryption and decoded the same way after decryption.
 * Decryption reports any failure by returning null instead of throwing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Security.Cryptography;
using System.Text;
using System;
using System.IO;

public class SecureIO : MonoBehaviour {
	private static string Password = "YOUR_ENCRYPTION_PASSWORD";

	public static string EncryptString(string InputText)
	{
		return EncryptString(InputText, Password);
	}
	public static string DecryptString(string InputText)
	{
		return DecryptString(InputText, Password);
	}

	private static string EncryptString(string InputText, string Password)
	{
		RijndaelManaged RijndaelCipher = new RijndaelManaged();
							
		byte[] PlainText = System.Text.Encoding.Unicode.GetBytes(InputText);
		// The salt is the ASCII digits of the password's length; for example, a 12-character
		// password gives the bytes of "12". Both methods must derive it the same way or decryption
		// fails.
		byte[] Salt = System.Text.Encoding.ASCII.GetBytes(Password.Length.ToString());
		
		PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

		// Two successive GetBytes(16) calls yield different bytes. The first becomes the 128-bit
		// key and the second the IV, and the decryptor repeats the same order.
		ICryptoTransform Encryptor = RijndaelCipher.CreateEncryptor(SecretKey.GetBytes(16), SecretKey.GetBytes(16));
		MemoryStream memoryStream = new MemoryStream();
		CryptoStream cryptoStream = new CryptoStream(memoryStream, Encryptor, CryptoStreamMode.Write);
		cryptoStream.Write(PlainText, 0, PlainText.Length);
		// FlushFinalBlock writes the padded last block, so the ciphertext is complete before the
		// stream is read.
		cryptoStream.FlushFinalBlock();

		byte[] CipherBytes = memoryStream.ToArray();

		memoryStream.Close();
		cryptoStream.Close();

		return Convert.ToBase64String(CipherBytes);
	}

	private static string DecryptString(string InputText, string Password)
	{
		try
		{
			RijndaelManaged RijndaelCipher = new RijndaelManaged();

			byte[] EncryptedData = Convert.FromBase64String(InputText);
			byte[] Salt = Encoding.ASCII.GetBytes(Password.Length.ToString());
			PasswordDeriveBytes SecretKey = new PasswordDeriveBytes(Password, Salt);

			ICryptoTransform Decryptor = RijndaelCipher.CreateDecryptor(SecretKey.GetBytes(16), SecretKey.GetBytes(16));

			MemoryStream memoryStream = new MemoryStream(EncryptedData);

			CryptoStream cryptoStream = new CryptoStream(memoryStream, Decryptor, CryptoStreamMode.Read);

			// The ciphertext length is enough, because padding means the plaintext is never longer
			// than the ciphertext.
			byte[] PlainText = new byte[EncryptedData.Length];

			// Reads until the buffer is full or the stream ends, without throwing on end of
			// stream. DecryptedCount is the number of real plaintext bytes, excluding the removed
			// padding.
			int DecryptedCount = cryptoStream.ReadAtLeast(PlainText, PlainText.Length, false);

			memoryStream.Close();
			cryptoStream.Close();

			return Encoding.Unicode.GetString(PlainText, 0, DecryptedCount);
		}
		catch(Exception)
		{
			// Bad Base64, a wrong password and corrupt data all end here and yield null, so
			// callers must check for it.
			return null;
		}
	}
}
