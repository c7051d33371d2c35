using FileExplorer;
using PowerSeries.Common.Logging;
using System.Collections.ObjectModel;
using System.IO;

namespace PowerSeries.Core.Mvvm
{
    /// <summary>
    /// A drive, directory or file as a node of the file browser tree.
    /// </summary>
    public class DirInfo : PropertyChangedBase
    {
        private bool isExpanded;
        private bool isSelected;

        /// <summary>
        /// Creates the node for the given path.
        /// </summary>
        public DirInfo(string path, FileEnums.DirType dirType)
        {
            Path = path;
            DirType = dirType;
            Name = dirType == FileEnums.DirType.DiskDrive ? path : System.IO.Path.GetFileName(path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
            SubDirectories = new ObservableCollection<DirInfo>();
        }

        /// <summary>
        /// Gets the name shown in the tree.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the full path.
        /// </summary>
        public string Path { get; private set; }

        /// <summary>
        /// Gets what kind of node this is.
        /// </summary>
        public FileEnums.DirType DirType { get; private set; }

        /// <summary>
        /// Gets the directories below this node; filled when the node is expanded.
        /// </summary>
        public ObservableCollection<DirInfo> SubDirectories { get; private set; }

        /// <summary>
        /// Gets or sets whether the node is expanded in the tree.
        /// </summary>
        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; RaisePropertyChanged("IsExpanded"); }
        }

        /// <summary>
        /// Gets or sets whether the node is selected in the tree.
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { isSelected = value; RaisePropertyChanged("IsSelected"); }
        }

        /// <summary>
        /// Fills SubDirectories with the directories below this node, once. A directory that cannot
        /// be read shows no children.
        /// </summary>
        public void LoadSubDirectories()
        {
            if (SubDirectories.Count > 0 || DirType == FileEnums.DirType.File)
            {
                return;
            }
            try
            {
                foreach (string directory in Directory.GetDirectories(Path))
                {
                    SubDirectories.Add(new DirInfo(directory, FileEnums.DirType.Directory));
                }
            }
            catch (IOException ex)
            {
                Logger.Log(ex, ex.Message);
            }
            catch (System.UnauthorizedAccessException ex)
            {
                Logger.Log(ex, ex.Message);
            }
        }
    }
}
