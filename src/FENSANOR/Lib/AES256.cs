using System;
using System.Security.Cryptography;
using System.Text;

namespace FENSANOR.Lib {
	/// <summary>
	/// AES-256 (CBC, PKCS7) with the key made from the SHA-256 of the key text; base64 text out.
	/// Without an iv a random one is made and sent in front of the cipher bytes.
	/// </summary>
	public class AES256 {
		public static string Encrypt(string value, string key) {
			byte[] iv = RandomNumberGenerator.GetBytes(16);
			byte[] enc = Crypt(Encoding.UTF8.GetBytes(value), key, iv, true);
			byte[] result = new byte[16 + enc.Length];
			Buffer.BlockCopy(iv, 0, result, 0, 16);
			Buffer.BlockCopy(enc, 0, result, 16, enc.Length);
			return Convert.ToBase64String(result);
		}

		public static string Decrypt(string value, string key) {
			byte[] data = Convert.FromBase64String(value);
			byte[] iv = new byte[16];
			Buffer.BlockCopy(data, 0, iv, 0, 16);
			byte[] enc = new byte[data.Length - 16];
			Buffer.BlockCopy(data, 16, enc, 0, enc.Length);
			return Encoding.UTF8.GetString(Crypt(enc, key, iv, false));
		}

		public static string Encrypt(string value, string key, byte[] iv) {
			return Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(value), key, iv, true));
		}

		public static string Decrypt(string value, string key, byte[] iv) {
			return Encoding.UTF8.GetString(Crypt(Convert.FromBase64String(value), key, iv, false));
		}

		static byte[] Crypt(byte[] data, string key, byte[] iv, bool encrypt) {
			using (Aes aes = Aes.Create()) {
				aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
				aes.IV = iv;
				ICryptoTransform t = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor();
				return t.TransformFinalBlock(data, 0, data.Length);
			}
		}
	}
}
