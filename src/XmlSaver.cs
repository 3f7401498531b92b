using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

/// <summary>
/// XML save files and server data. Files are written AES-encrypted (Base64 text) and read back as
/// plain XML; server text (levels, configs) comes encrypted the same way and goes through Decrypt.
/// </summary>
public class XmlSaver
{
	// This build's 32-byte AES key.
	private static readonly byte[] key = Encoding.UTF8.GetBytes("k1tTy5h1p-s4v3.Qz7wM2xR9vN4pL6tB");

	public static string Encrypt(string _toE)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] data = Encoding.UTF8.GetBytes(_toE);
			return Convert.ToBase64String(aes.EncryptEcb(data, PaddingMode.PKCS7));
		}
	}

	public static string Decrypt(string _toD)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = key;
			byte[] data = Convert.FromBase64String(_toD);
			return Encoding.UTF8.GetString(aes.DecryptEcb(data, PaddingMode.PKCS7));
		}
	}

	public static string SerializeObject(object _object, Type _type)
	{
		MemoryStream stream = new MemoryStream();
		XmlSerializer xs = new XmlSerializer(_type);
		XmlTextWriter writer = new XmlTextWriter(stream, new UTF8Encoding(false));
		xs.Serialize(writer, _object);
		return Encoding.UTF8.GetString(stream.ToArray());
	}

	public static object DeserializeObject(string _xml, Type _type)
	{
		XmlSerializer xs = new XmlSerializer(_type);
		MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(_xml));
		return xs.Deserialize(stream);
	}

	public static object DecryptObject(string _data, Type _type)
	{
		return DeserializeObject(Decrypt(_data), _type);
	}

	public static void CreateXML(string _fileName, string _xml)
	{
		File.WriteAllText(_fileName, Encrypt(_xml));
	}

	public static string LoadXML(string _fileName)
	{
		return Decrypt(File.ReadAllText(_fileName));
	}

	public static bool hasFile(string _fileName)
	{
		return File.Exists(_fileName);
	}
}
