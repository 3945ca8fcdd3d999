/*
 * Gives the shared core its Android file, settings, logging, network and string-encryption
 * services. Files live under the ApplicationData folder unless a caller passes an absolute path,
 * and settings are held in a private SharedPreferences store named galleria. Encrypt and Decrypt
 * derive the same key and IV from a password and a fixed salt. Text encrypted with one password
 * therefore comes back only through Decrypt with that same password.
 */
using Android.Content;
using Android.Net;
using Android.Runtime;
using GalleRia.Core;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using Xamarin.Forms;

namespace GalleRia.Android{
	[Preserve(AllMembers = true)]
	public class PlatformIO : IPlatformIO
	{
	    Context _ctx;
		ISharedPreferences _pref;
		/// <summary>
		/// Fixed salt shared by every key derivation, so the same password always yields the same
		/// key and IV.
		/// </summary>
		readonly byte[] salt = Encoding.ASCII.GetBytes("GalleRia, Inc. v1.0.41");
		public string Encrypt(string textToEncrypt, string encryptionPassword)
		{
			using (RijndaelManaged algorithm = GetAlgorithm(encryptionPassword))
			{
				// Empty or null input returns an empty string, which Decrypt maps back to an empty
				// string.
				if (string.IsNullOrEmpty(textToEncrypt))
					return "";
				byte[] encrptedText;
				using (ICryptoTransform encryptor = algorithm.CreateEncryptor(algorithm.Key, algorithm.IV))
				{
					var unencryptedBytes = Encoding.UTF8.GetBytes(textToEncrypt);
					encrptedText = InMemoryCrypt(unencryptedBytes, encryptor);
				}
				// Ciphertext is returned as Base64 so it can be stored as a string.
				return Convert.ToBase64String(encrptedText);
			}
		}
		public string Decrypt(string encryptedText, string encryptionPassword)
		{

			using (RijndaelManaged algorithm = GetAlgorithm(encryptionPassword))
			{
				if (string.IsNullOrEmpty(encryptedText))
					return "";
				byte[] unencryptedBytes;
				using (ICryptoTransform decryptor = algorithm.CreateDecryptor(algorithm.Key, algorithm.IV))
				{
					// Text that is not Base64 throws FormatException here.
					var encryptedBytes = Convert.FromBase64String(encryptedText);
					unencryptedBytes = InMemoryCrypt(encryptedBytes, decryptor);
				}
				return Encoding.UTF8.GetString(unencryptedBytes);
			}
		}

		byte[] InMemoryCrypt(byte[] data, ICryptoTransform transform)
		{
			MemoryStream memory = new MemoryStream();
			// Disposing the CryptoStream writes the final padded block into memory. ToArray is
			// read afterwards, which MemoryStream allows even when closed.
			using (Stream stream = new CryptoStream(memory, transform, CryptoStreamMode.Write))
			{
				stream.Write(data, 0, data.Length);
			}
			return memory.ToArray();
		}
				
		RijndaelManaged GetAlgorithm(string encryptionPassword)
		{
			// Create an encryption key from the encryptionPassword and salt.
			var key = new Rfc2898DeriveBytes(encryptionPassword, salt);
			// Declare that we are using the RijndaelManaged encryption algorithm.
			var algorithm = new RijndaelManaged();

			// With the RijndaelManaged defaults of a 256-bit key and a 128-bit block, this takes
			// 32 key bytes and then 16 IV bytes.
			int byteKeySize = algorithm.KeySize / 8;
			int byteBlockSize = algorithm.BlockSize / 8;
			// Key and IV come from one derived byte stream, key first, so this call order must
			// stay the same for Decrypt to rebuild the pair.
			algorithm.Key = key.GetBytes(byteKeySize);
			algorithm.IV = key.GetBytes(byteBlockSize);

			return algorithm;
		}

        public PlatformIO()
        {
            _ctx = global::Android.App.Application.Context;
            _pref = _ctx.GetSharedPreferences("galleria", FileCreationMode.Private);
            _logger = new Log();
        }

        public byte[] ReadFile(string fileName,
            FilePersistence persistence)
        {
            string fullName = getFullName(fileName, persistence);
            // A missing file gives null rather than an exception.
            if (!File.Exists(fullName)) return null;
            return File.ReadAllBytes(fullName);
        }
        public void WriteFile(string fileName,
                FilePersistence persistence,
            byte[] bytes)
        {
            // An existing file is overwritten.
            File.WriteAllBytes(getFullName(fileName, persistence), bytes);
        }
        public void DeleteFile(string fileName, FilePersistence persistence)
        {
            if (!File.Exists(getFullName(fileName, persistence))) return;
            File.Delete(getFullName(fileName, persistence));
        }
        public GalleRia.Core.FileAttributes GetFileAttributes(string fileName, FilePersistence persistence)
        {
            if (!File.Exists(getFullName(fileName, persistence))) return null;
            return new GalleRia.Core.FileAttributes
            {
                dateUpdated = File.GetLastWriteTime(getFullName(fileName, persistence)),
                path = getFullName(fileName, persistence)
            };
        }
        public System.Collections.Generic.List<string> ListFiles(FilePersistence persistence, string prefix)
        {
            var dirPath = getDirectoryName(persistence);
            var dir = new DirectoryInfo(dirPath);
            var names = new System.Collections.Generic.List<string>();
            // The prefix starts a file-name pattern, so prefix "tour" matches "tour1.dat" and
            // "tours.dat"; only names, not paths, are returned.
            foreach (var fileInfo in dir.GetFiles(prefix + "*"))
            {
                names.Add(fileInfo.Name);
            }
            return names;
        }

        public string GetBaseAssetUrl()
        {
            return "file:///android_asset/";
        }

        string getFullName(string fileName, FilePersistence persistence)
        {
            // AbsolutePath names are used unchanged; any other persistence is combined with its
            // folder.
            if (persistence != FilePersistence.AbsolutePath)
                return System.IO.Path.Combine(getDirectoryName(persistence), fileName);
            return fileName;
        }

        string getDirectoryName(FilePersistence persistence)
        {
            switch (persistence)
            {
                // Cache and all other values resolve to the same ApplicationData folder.
                case FilePersistence.Cache: return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
                default: return System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
            }
        }

		//
		// Logging
		//
		ILog _logger;
	
		public void Error (string msg)
		{
			_logger.Error(msg);
		}
		public void Warn (string msg)
		{
			_logger.Warn(msg);
		}
		public void Info (string msg)
		{
			_logger.Info(msg);
		}
		public bool NetworkIsAvailable(){
			var networkstatus= (ConnectivityManager) global::Android.App.Application.Context.GetSystemService(Context.ConnectivityService);
			var networkInfo = networkstatus.ActiveNetworkInfo;
			// A network that is still connecting counts as available.
			bool isNetworkAvailable= networkInfo != null && networkInfo.IsConnectedOrConnecting;

			return isNetworkAvailable;
		}
        public string GetSettingString(string key)
        {
            // A missing key reads as an empty string.
            return _pref.GetString(key, "");
        }
        public void PutSetting(string key, string value)
        {
            ISharedPreferencesEditor editor = _pref.Edit();
            editor.PutString(key, value);
            // Apply updates the in-memory store at once and writes to disk in the background.
            editor.Apply();
        }

        public int GetSettingInt(string key,int defaultValue=0)
        {
            return _pref.GetInt(key, defaultValue);
        }
        public void PutSetting(string key, int value)
        {
            ISharedPreferencesEditor editor = _pref.Edit();
            editor.PutInt(key, value);
            editor.Apply();
        }
        public bool GetSettingBool(string key,bool defaultValue=false)
        {
            return _pref.GetBoolean(key, defaultValue);
        }
        public void PutSetting(string key, bool value)
        {
            ISharedPreferencesEditor editor = _pref.Edit();
            editor.PutBoolean(key, value);
            editor.Apply();
        }
        public DateTime GetSettingDate(string key)
        {
            // A missing key reads as zero ticks, that is DateTime.MinValue.
            return new DateTime(_pref.GetLong(key, 0));
        }
        public void PutSetting(string key, DateTime value)
        {
            ISharedPreferencesEditor editor = _pref.Edit();
            // Only Ticks are stored, so the DateTimeKind is lost and values read back as
            // Unspecified.
            editor.PutLong(key, value.Ticks);
            editor.Apply();
        }
    }
}
