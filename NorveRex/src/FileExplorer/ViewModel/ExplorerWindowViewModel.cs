using PowerSeries.Core.Mvvm;

namespace FileExplorer.ViewModel
{
    /// <summary>
    /// The file browser: a tree of drives and directories and the directory the user is in.
    /// Selecting a directory in the tree makes it the current directory.
    /// </summary>
    public class ExplorerWindowViewModel : PropertyChangedBase
    {
        private DirInfo currentDirectory;

        /// <summary>
        /// Builds the tree with the drives of this machine.
        /// </summary>
        public ExplorerWindowViewModel()
        {
            FileTreeVM = new DirectoryTreeViewModel(this);
        }

        /// <summary>
        /// Gets the tree of drives and directories.
        /// </summary>
        public DirectoryTreeViewModel FileTreeVM { get; private set; }

        /// <summary>
        /// Gets or sets the directory the user is in.
        /// </summary>
        public DirInfo CurrentDirectory
        {
            get { return currentDirectory; }
            set { currentDirectory = value; RaisePropertyChanged("CurrentDirectory"); }
        }
    }
}
