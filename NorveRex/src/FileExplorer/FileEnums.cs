namespace FileExplorer
{
    /// <summary>
    /// Enumerations of the file browser.
    /// </summary>
    public class FileEnums
    {
        /// <summary>
        /// Kinds of node in the file browser tree.
        /// </summary>
        public enum DirType
        {
            DiskDrive,
            Directory,
            File
        }
    }
}
