using System.IO;

namespace MediaView.Tests
{
    internal static class TempFolder
    {
        /// <summary>A new empty folder under the system's temp folder.</summary>
        public static string Create()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }
    }
}
