using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Static helpers that turn a password into a 128-bit AES key and encrypt or decrypt whole buffers
/// in one call; each method builds its own cipher with identical settings, so output from Encrypt
/// or EncryptString decrypts only with the matching method and the same password.
/// </summary>
public class AESCrypt
{
    public static byte[] Decrypt(byte[] src, string password)
    {
        var rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;
        // 2 * 8 * 8 is 128 bits, so the key assigned below must be exactly 16 bytes.
        rijndael.KeySize = 2 * 8 * 8;
        rijndael.BlockSize = 128;
        rijndael.FeedbackSize = 128;

        // The key is the password's UTF-8 bytes cut or zero-filled to 16 bytes: "abc" gives 61 62
        // 63 then 13 zero bytes, and two passwords whose first 16 bytes match give the same key.
        byte[] pasBytes = Encoding.UTF8.GetBytes(password);
        byte[] pas = new byte[16];

        for (int i = 0; i < 16; i++)
        {
            if (i < pasBytes.Length)
            {
                pas[i] = pasBytes[i];
            }
            else
            {
                pas[i] = 0;
            }
        }

        rijndael.Key = pas;

        ICryptoTransform transform = rijndael.CreateDecryptor();
        // The whole input is processed at once and the PKCS7 padding is stripped; a wrong password
        // or damaged data usually fails here with a CryptographicException.
        byte[] bytes = transform.TransformFinalBlock(src, 0, src.Length);

        return bytes;
    }

	public static byte[] Encrypt(byte[] src, string password)
	{
		var rijndael = new RijndaelManaged();
		rijndael.Mode = CipherMode.ECB;
		rijndael.Padding = PaddingMode.PKCS7;
		rijndael.KeySize = 2 * 8 * 8;
		rijndael.BlockSize = 128;
		rijndael.FeedbackSize = 128;

		byte[] pasBytes = Encoding.UTF8.GetBytes(password);
		byte[] pas = new byte[16];

		for (int i = 0; i < 16; i++)
		{
			if (i < pasBytes.Length)
			{
				pas[i] = pasBytes[i];
			}
			else
			{
				pas[i] = 0;
			}
		}

		rijndael.Key = pas;

		ICryptoTransform transform = rijndael.CreateEncryptor();
		// PKCS7 always adds padding, so a 20-byte input yields 32 bytes and a 16-byte input also
		// yields 32.
		byte[] bytes = transform.TransformFinalBlock(src, 0, src.Length);

		return bytes;
	}
	public static string EncryptString(string sourceString, string password)
	{
		var rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.KeySize = 2 * 8 * 8;
        rijndael.BlockSize = 128;
        rijndael.FeedbackSize = 128;

        byte[] pasBytes = Encoding.UTF8.GetBytes(password);
        byte[] pas = new byte[16];

		for (int i = 0; i < 16; i++)
		{
			if (i < pasBytes.Length)
			{
				pas[i] = pasBytes[i];
			}
			else
			{
				pas[i] = 0;
			}
		}

		rijndael.Key = pas;

		// Text is encrypted as UTF-8 and returned as Base64 so the result can be stored as a
		// string.
		byte[] src = Encoding.UTF8.GetBytes(sourceString);
        ICryptoTransform transform = rijndael.CreateEncryptor();
		byte[] bytes = transform.TransformFinalBlock(src, 0, src.Length);

		return Convert.ToBase64String(bytes);
	}
	public static string DecryptString(string sourceString, string password)
	{
		var rijndael = new RijndaelManaged();
        rijndael.Mode = CipherMode.ECB;
        rijndael.Padding = PaddingMode.PKCS7;
        rijndael.KeySize = 2 * 8 * 8;
        rijndael.BlockSize = 128;
        rijndael.FeedbackSize = 128;

        byte[] pasBytes = Encoding.UTF8.GetBytes(password);
        byte[] pas = new byte[16];

		for (int i = 0; i < 16; i++)
		{
			if (i < pasBytes.Length)
			{
				pas[i] = pasBytes[i];
			}
			else
			{
				pas[i] = 0;
			}
		}

		rijndael.Key = pas;

		// Expects Base64 from EncryptString; other text throws FormatException before decryption
		// starts.
		byte[] src = Convert.FromBase64String(sourceString);
        ICryptoTransform transform = rijndael.CreateDecryptor();
		byte[] bytes = transform.TransformFinalBlock(src, 0, src.Length);

		return Encoding.UTF8.GetString(bytes);
		
	}
}
