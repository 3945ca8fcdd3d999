namespace GalleRia.Core
{
    /// <summary>
    /// Store and licence keys, and the built-in account (u, p) as ciphertext made with the
    /// platform's Encrypt and passphrase.
    /// </summary>
    public class Keys
    {
        public string AppStoreID;
        public string GooglePlayStoreLicenseKey;
        public string OpenCycleMapLicenseKey;
        public string u;
        public string p;
        public string passphrase = "GalleRia built-in account";
    }
}
