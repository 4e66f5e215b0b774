using System.Security.Cryptography;
using System.Text;

public static class Encription
{
	// The MD5 hash of the text (UTF-8) as 32 lower-case hex digits
	public static string Md5Sum(string strToEncrypt)
	{
		byte[] bytes = Encoding.UTF8.GetBytes(strToEncrypt);
		byte[] hashBytes;
		using (MD5 md5 = MD5.Create())
		{
			hashBytes = md5.ComputeHash(bytes);
		}

		StringBuilder hashString = new StringBuilder(hashBytes.Length * 2);
		for (int i = 0; i < hashBytes.Length; i++)
		{
			hashString.Append(hashBytes[i].ToString("x2"));
		}
		return hashString.ToString();
	}
}
