using System;
using System.Security.Cryptography;
using System.Text;

namespace MsgViewer
{
	public static class Security
	{
		// Each line of the config file is base64 of AES (ECB, PKCS7) under the SHA-256 hash of the key.
		public static string Decrypt (string line, string key)
		{
			using (Aes aes = Aes.Create ()) {
				aes.Key = SHA256.HashData (Encoding.UTF8.GetBytes (key));
				return Encoding.UTF8.GetString (aes.DecryptEcb (Convert.FromBase64String (line), PaddingMode.PKCS7));
			}
		}
	}
}
