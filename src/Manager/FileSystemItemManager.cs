/*
 * Classifies a path into an ItemType and says whether that type can be browsed into. GetItemType
 * runs the container checks first, so folders and drives are never given a file type. Only other
 * paths reach the extension checks in GetFileType.
 */
using Dymbrary.Utils;
using MediaView.Model;

namespace MediaView.Manager
{
    public static class FileSystemItemManager
    {
        private static ItemType GetFileType(string path)
        {
            // The first match wins in this fixed order; a path that no check accepts is Unknown.
            if (PathCheck.IsDoc(path)) return ItemType.Doc;
            if (PathCheck.IsExcel(path)) return ItemType.Excel;
            if (PathCheck.IsImage(path)) return ItemType.Image;
            if (PathCheck.IsNote(path)) return ItemType.Note;
            if (PathCheck.IsPdf(path)) return ItemType.Pdf;
            if (PathCheck.IsThreeD(path)) return ItemType.ThreeD;
            if (PathCheck.IsVideo(path)) return ItemType.Video;
            if (PathCheck.IsWeb(path)) return ItemType.Web;

            return ItemType.Unknown;
        }

        public static ItemType GetItemType(string path)
        {
            if (PathCheck.IsFolder(path))
            {
                return ItemType.Folder;
            }
            else
            {
                if (PathCheck.IsHardDrive(path))
                {
                    return ItemType.HardDrive;
                }
                else
                {
                    if (PathCheck.IsOtherDrive(path)) return ItemType.OtherDrive;
                    else return GetFileType(path);
                }
            }
        }

        /// <summary>
        /// Only the three container types are explorable; every file type, Unknown included, is
        /// not.
        /// </summary>
        public static bool IsExplorable(ItemType type)
        {
            return (type == ItemType.HardDrive
                    || type == ItemType.OtherDrive
                    || type == ItemType.Folder);
        }
    }
}
