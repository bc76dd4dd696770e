// Stand-in for Dymbrary.Utils: path classification by drive and by file extension, and the
// connection check.
using System;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;

namespace Dymbrary.Utils
{
    public static class PathCheck
    {
        /// <summary>An existing directory that is not the root of a drive.</summary>
        public static bool IsFolder(string path) => Directory.Exists(path) && DriveOf(path) == null;

        /// <summary>The root of a fixed drive.</summary>
        public static bool IsHardDrive(string path) => DriveOf(path)?.DriveType == DriveType.Fixed;

        /// <summary>The root of any drive that is not fixed (removable, network, optical...).</summary>
        public static bool IsOtherDrive(string path)
        {
            var drive = DriveOf(path);
            return drive != null && drive.DriveType != DriveType.Fixed;
        }

        public static bool IsImage(string path) => HasExtension(path, ".jpg", ".jpeg", ".png", ".bmp", ".gif", ".tif", ".tiff");
        public static bool IsVideo(string path) => HasExtension(path, ".mp4", ".avi", ".wmv", ".mov", ".mkv", ".mpg", ".mpeg", ".m4v");
        public static bool IsPdf(string path) => HasExtension(path, ".pdf");
        public static bool IsDoc(string path) => HasExtension(path, ".doc", ".docx", ".odt", ".rtf");
        public static bool IsExcel(string path) => HasExtension(path, ".xls", ".xlsx", ".ods", ".csv");
        public static bool IsNote(string path) => HasExtension(path, ".txt", ".md");
        public static bool IsThreeD(string path) => HasExtension(path, ".obj", ".fbx", ".stl", ".3ds", ".dae");
        public static bool IsWeb(string path) => HasExtension(path, ".html", ".htm", ".url");

        private static bool HasExtension(string path, params string[] extensions)
        {
            var extension = Path.GetExtension(path);
            return extensions.Any(e => string.Equals(e, extension, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>The drive whose root is this directory, or null.</summary>
        private static DriveInfo DriveOf(string path)
        {
            if (!Directory.Exists(path)) return null;
            var full = Trimmed(path);
            return DriveInfo.GetDrives().FirstOrDefault(d =>
                string.Equals(Trimmed(d.RootDirectory.FullName), full, StringComparison.OrdinalIgnoreCase));
        }

        private static string Trimmed(string path) =>
            Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
    }

    public static class Common
    {
        /// <summary>Asks the machine whether any network connection is up; no address is called.</summary>
        public static bool CheckInternetConnection(int timeoutSeconds) => NetworkInterface.GetIsNetworkAvailable();
    }
}
