/*
 * Transforms data by XOR with an eight-byte key that repeats by position, for whole files or for
 * byte arrays. Encrypt and decrypt call the same routine, because applying the same XOR twice
 * gives back the input. CheckFolder creates each directory along a backslash-separated path so
 * that a file can be written at its end.
 */
using System;
using System.IO;

internal class FileEncoder {

	private const int MAX_KEY_SIZE = 8;
	/// <summary>
	/// Key byte k is used for every input byte whose index modulo MAX_KEY_SIZE equals k, so the
	/// array must hold at least MAX_KEY_SIZE bytes.
	/// </summary>
	private static byte[] ENC_KEY = { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

	public FileEncoder() {
	}

	public static void EncryptFile(string originalFile, string encryptedFile)
	{
		TransformFile(originalFile, encryptedFile);
	}

	public static void DecryptFile(string encryptedFile, string decryptedFile)
	{
		TransformFile(encryptedFile, decryptedFile);
	}

	public static byte[] DecryptByte(byte[] encryptedBytes)
	{
		byte[] result = new byte[encryptedBytes.Length];
		DoXor(encryptedBytes, ref result);
		return result;
	}

	private static void TransformFile(string srcFile, string dstFile)
	{
		byte[] source;
		using(FileStream fsIn = new FileStream(srcFile, FileMode.Open))
		{
			source = new byte[fsIn.Length];
			// The whole source file is read into one array sized to the stream length, so the file
			// must fit in memory.
			fsIn.Read(source, 0, source.Length);
		}

		byte[] result = new byte[source.Length];
		DoXor(source, ref result);

		using(FileStream fsOut = new FileStream(dstFile, FileMode.Create))
		{
			fsOut.Write(result, 0, result.Length);
		}
	}

	private static void DoXor(byte[] inBytes, ref byte[] outBytes)
	{
		for(int i = 0; i < inBytes.Length; i++)
		{
			// The key repeats every MAX_KEY_SIZE bytes; for example, input index 9 uses key byte 9
			// % 8 = 1.
			outBytes[i] = (byte)(inBytes[i] ^ ENC_KEY[i % MAX_KEY_SIZE]);
		}
	}

	public static void CheckFolder(string strFullPath)
	{
		// For example, "a\\b\\c.txt" splits into "a", "b" and "c.txt"; the loop stops before the
		// last piece, so it creates "a" and then "a\\b", and treats the last piece as a file name.
		string[] folders = strFullPath.Split(GameDefine.FOLDER_SPLITTER, StringSplitOptions.None);
		string strPath = string.Empty;
		int last = folders.Length - 1;
		for(int i = 0; i < last; i++)
		{
			strPath += folders[i];
			// A directory is not created where a file already has that path.
			if(!File.Exists(strPath)) Directory.CreateDirectory(strPath);
			strPath += "\\";
		}
	}
}
