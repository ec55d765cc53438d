using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// The save data's encoding: AES-128 (ECB, PKCS7) keyed by the 16-character seed, as base64 text.
/// The same plain text and seed always give the same string, so stored defaults can be kept as constants.
/// </summary>
public static class EncDec
{
	public static string EncryptString(string _text, string _seed)
	{
		using(Aes aes = CreateAes(_seed))
		{
			return Convert.ToBase64String(aes.EncryptEcb(Encoding.UTF8.GetBytes(_text), PaddingMode.PKCS7));
		}
	}

	public static string DecryptString(string _text, string _seed)
	{
		using(Aes aes = CreateAes(_seed))
		{
			return Encoding.UTF8.GetString(aes.DecryptEcb(Convert.FromBase64String(_text), PaddingMode.PKCS7));
		}
	}

	private static Aes CreateAes(string _seed)
	{
		Aes aes = Aes.Create();
		aes.Key = Encoding.UTF8.GetBytes(_seed);
		return aes;
	}
}
