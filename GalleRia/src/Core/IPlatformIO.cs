/*
 * Declares platform storage: typed key-value settings, files in a chosen storage area, an asset
 * base URL, a network check, and password-based string encryption. It extends ILog, so any
 * implementation also acts as a logger.
 */
using System;
using System.Collections.Generic;

namespace GalleRia.Core
{
    /// <summary>
    /// Chooses where a file name is resolved; AbsolutePath treats the name as a full path.
    /// </summary>
    public enum FilePersistence {
        Cache, Permenant, AbsolutePath
    }

    public interface IPlatformIO : ILog
    {
        string GetSettingString(string key);
        void PutSetting(string key, string value);
        /// <summary>
        /// The int and bool readers take a default of 0 or false; the string and date readers take
        /// none.
        /// </summary>
        int GetSettingInt(string key, int defaultValue = 0);
        void PutSetting(string key, int value);
        DateTime GetSettingDate(string key);
        void PutSetting(string key, DateTime value);
        bool GetSettingBool(string key, bool defaultValue = false);
        void PutSetting(string key, bool value);

        byte[] ReadFile(string fileName, FilePersistence persistence);
        void WriteFile(string fileName, FilePersistence persistence, byte[] bytes);
        void DeleteFile(string fileName, FilePersistence persistence);
        FileAttributes GetFileAttributes(string fileName, FilePersistence persistence);
        List<string> ListFiles(FilePersistence persistence, string prefix);

        string GetBaseAssetUrl();
        bool NetworkIsAvailable();

        /// <summary>
        /// Decrypt is meant to reverse Encrypt when given the same password.
        /// </summary>
        string Encrypt(string textToEncrypt, string encryptionPassword);
        string Decrypt(string encryptedText, string encryptionPassword);
    }
}
