/*
 * Encrypts and decrypts strings with DES, writing the cipher text as Base64, using a key string
 * held in the instance. GetEncrypt and GetDecrypt pass that key to private routines, which shape
 * it to 16 characters and split it into a DES key and an IV. Decrypt returns text that is not
 * Base64 unchanged, and returns an empty string when decryption fails.
 */
using System;
using System.Security.Cryptography;
using System.Text;
namespace TAWindowsService
{
	public class clsEncryptionDecryption
	{
		private string keyString = "ENCRYPTION-KEY-PLACEHOLDER-0000000000";

		public clsEncryptionDecryption()
		{
		}

		public string GetEncrypt(string value)
		{
			return Encrypt(keyString, value);
		}

		public string GetDecrypt(string value)
		{
			return Decrypt(keyString, value);
		}

		private string Encrypt(string strKey, string strData)
		{
			string Result = "";
			// An empty key skips encryption and returns the data as given.
			if (strKey != "")
			{
				if (strKey.Length < 16)
				{
					strKey = strKey.PadRight((16 - strKey.Length), 'X').Substring(0, 16);
				}
				else if (strKey.Length > 16)
				{
					strKey = strKey.Substring(0, 16);
				}
				// The first 8 characters supply the DES key and the rest supply the IV, so Decrypt
				// must shape the key in exactly the same way to reverse the result.
				byte[] dvbKey = Encoding.UTF8.GetBytes(strKey.Substring(0, 8));
				byte[] dvbIV = Encoding.UTF8.GetBytes(strKey.Substring(8));
				byte[] dvbData = Encoding.UTF8.GetBytes(strData);
				DESCryptoServiceProvider cryptoSvcProv = new DESCryptoServiceProvider();
				System.IO.MemoryStream oStream = new System.IO.MemoryStream();
				CryptoStream oCStream = new CryptoStream(oStream, cryptoSvcProv.CreateEncryptor(dvbKey, dvbIV), CryptoStreamMode.Write);
				oCStream.Write(dvbData, 0, dvbData.Length);
				oCStream.FlushFinalBlock();
				// Base64 turns the cipher bytes into text, which is the form Decrypt expects.
				Result = Convert.ToBase64String(oStream.ToArray());
				cryptoSvcProv.Clear();
				oCStream.Clear();
				oCStream.Close();
			}
			else Result = strData;
			return (Result);
		}

		private string Decrypt(string strKey, string strData)
		{
			string Result = "";
			// Null or empty input is returned as is, without decryption.
			if (strData != "" && strData != null)
			{
				if (strKey.Length < 16)
				{
					strKey = strKey.PadRight((16 - strKey.Length), 'X').Substring(0, 16);
				}
				else if (strKey.Length > 16)
				{
					strKey = strKey.Substring(0, 16);
				}
				byte[] dvbKey = Encoding.UTF8.GetBytes(strKey.Substring(0, 8));
				byte[] dvbIV = Encoding.UTF8.GetBytes(strKey.Substring(8));
				byte[] dvbData = new byte[strData.Length + 1];
				try
				{
					dvbData = Convert.FromBase64String(strData);
				}
				catch
				{
					// Input that is not Base64 is taken as plain text and returned unchanged, and
					// the non-empty Result then skips the decryption block.
					Result = strData;
				}
				if (Result == "")
				{
					try
					{
						DESCryptoServiceProvider cryptoSvcProv = new DESCryptoServiceProvider();
						System.IO.MemoryStream oStream = new System.IO.MemoryStream();
						CryptoStream oCStream = new CryptoStream(oStream, cryptoSvcProv.CreateDecryptor(dvbKey, dvbIV), CryptoStreamMode.Write);
						oCStream.Write(dvbData, 0, dvbData.Length);
						oCStream.FlushFinalBlock();
						UTF8Encoding oEcodeType = new UTF8Encoding();
						Result = oEcodeType.GetString(oStream.ToArray());
						cryptoSvcProv.Clear();
						oCStream.Clear();
						oCStream.Close();
					}
					catch
					{
						// Any decryption failure, such as bad padding, yields an empty string
						// rather than an exception.
						Result = "";
					}
				}
			}
			else Result = strData;
			return (Result);
		}
	}
}
