using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts what is sent to the game's server (the id token): AES, Base64 out.
/// </summary>
public class Encryptation {
	private static readonly byte[] key = Encoding.UTF8.GetBytes("k7Qp2Lx9Vb4Nc8Rz");
	private static readonly byte[] iv = Encoding.UTF8.GetBytes("t3Wm6Yh1Jd5Fs0Ga");

	public static string Encrypt(string text) {
		using (Aes aes = Aes.Create()) {
			aes.Key = key;
			aes.IV = iv;
			byte[] plain = Encoding.UTF8.GetBytes(text);
			return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
		}
	}
}
