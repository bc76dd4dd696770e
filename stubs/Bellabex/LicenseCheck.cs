// Stand-in for the Bellabex licence server client: the server always refuses, whatever the key
// (Success false, error 2, "invalid key"). Key storage is real: the key is kept encrypted for the
// current user in a file under the user's application data.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Bellabex.LicenseCheck.Rights;

namespace Bellabex.LicenseCheck.Rights
{
    public class MediaViewRights
    {
        public bool Success { get; internal set; }
        public int ErrorNumber { get; internal set; }
    }
}

namespace Bellabex.LicenseCheck
{
    public static class LicenseManager
    {
        public static T CheckRights<T>(string key) where T : MediaViewRights, new() => Refused<T>();
        public static T SubscribeToUnlimitedDevices<T>(string key) where T : MediaViewRights, new() => Refused<T>();
        public static T UnSubscribe<T>(string key) where T : MediaViewRights, new() => Refused<T>();

        private static T Refused<T>() where T : MediaViewRights, new() => new T { Success = false, ErrorNumber = 2 };
    }

    public static class Utils
    {
        private static readonly string KeyFile = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "MediaView", "licence.key");

        /// <summary>The stored key, or null when none is stored or it cannot be read.</summary>
        public static string DecryptAndGetMediaViewKey()
        {
            try
            {
                if (!File.Exists(KeyFile)) return null;
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(File.ReadAllBytes(KeyFile), null, DataProtectionScope.CurrentUser));
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        public static bool SaveAndEncryptMediaViewKey(string key)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(KeyFile));
                File.WriteAllBytes(KeyFile, ProtectedData.Protect(Encoding.UTF8.GetBytes(key), null, DataProtectionScope.CurrentUser));
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is CryptographicException)
            {
                return false;
            }
        }

        public static void CheckAndDeleteMediaViewKey()
        {
            if (File.Exists(KeyFile)) File.Delete(KeyFile);
        }
    }
}
