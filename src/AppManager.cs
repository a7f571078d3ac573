/*
 * Detects edits to the saved hero profile by storing an MD5 hex digest of heroprofile.xml under
 * the Integrity preference and later comparing it with a fresh digest. IsIntegrityValid passes
 * when no digest was ever recorded, when the digests match, or when the file is absent.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

[System.Serializable]
public class AppManager : MonoBehaviour{
	
	[System.NonSerialized]
	static string profileToCheck = "heroprofile.xml";
	
	public static void RecordIntegrity(){
		string hash = GetProfileHash();
		PlayerPrefs.SetString("Integrity", hash);
	}
	
	public static bool IsIntegrityValid(){
		if (!PlayerPrefs.HasKey("Integrity"))
			return true;
		
		if (PlayerPrefs.GetString("Integrity") == GetProfileHash())
			return true;
		
		if (GetProfileHash() == null)
			return true;
		
		return false;
	}
	
	static string GetProfileHash(){
		string path = null;
		path = Path.Combine(Application.persistentDataPath, "Data");
		path = Path.Combine(path, profileToCheck);
		if (File.Exists(path)){
			MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
			Stream stream = File.OpenRead(path);
			string hash = ToHex(md5.ComputeHash(stream));
			stream.Close();
			return hash;
		}
		return null;
	}
	
	static string ToHex(byte[] bytes){
		StringBuilder builder = new StringBuilder(bytes.Length * 2);
		// Each byte becomes two lowercase hex digits, so a 16-byte MD5 gives a 32-character
		// string.
		for (int i = 0; i < bytes.Length; i ++)
			builder.Append(bytes[i].ToString("x2"));
		
		return builder.ToString();
	}

}
