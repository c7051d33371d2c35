/*
 * Opens the selected directory entry. A file is passed to Process.Start. Any other entry becomes
 * the explorer window's current directory, and the file tree expands to show it.
 */
using System.Diagnostics;
using PowerSeries.Core.Mvvm;

namespace FileExplorer.ViewModel
{
    public class DirectoryViewerViewModel : PropertyChangedBase
    {
        private ExplorerWindowViewModel _evm;
        public DirectoryViewerViewModel(ExplorerWindowViewModel evm)
        {
            _evm = evm;
        }

        private DirInfo _currentItem;
        public DirInfo CurrentItem
        {
            get { return _currentItem; }
            set
            {
                _currentItem = value;
            }
        }

        /// <summary>
        /// CurrentItem must be set before this is called. The file branch returns early, so opening
        /// a file leaves the window's current directory unchanged.
        /// </summary>
        public void OpenCurrentObject()
        {
            if (CurrentItem.DirType == FileEnums.DirType.File)
            {
                Process.Start(CurrentItem.Path);
                return;
            }
            _evm.CurrentDirectory = CurrentItem;
            _evm.FileTreeVM.ExpandToCurrentNode(_evm.CurrentDirectory);
        }
    }
}
