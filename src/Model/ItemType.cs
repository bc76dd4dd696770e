namespace MediaView.Model
{
    /// <summary>
    /// Kind of a browser entry, as FileSystemItemManager classifies a path.
    /// </summary>
    public enum ItemType
    {
        HardDrive,
        OtherDrive,
        Folder,
        Image,
        Video,
        Pdf,
        Doc,
        Excel,
        Note,
        ThreeD,
        Web,
        Unknown
    }
}
