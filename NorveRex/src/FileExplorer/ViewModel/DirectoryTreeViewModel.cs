using PowerSeries.Core.Mvvm;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace FileExplorer.ViewModel
{
    /// <summary>
    /// The directory tree of the file browser. Its roots are the ready drives; a node loads its
    /// directories when it is expanded, and a selected node becomes the explorer's current
    /// directory.
    /// </summary>
    public class DirectoryTreeViewModel : PropertyChangedBase
    {
        private readonly ExplorerWindowViewModel explorer;

        /// <summary>
        /// Creates the tree for the given explorer.
        /// </summary>
        public DirectoryTreeViewModel(ExplorerWindowViewModel explorer)
        {
            this.explorer = explorer;
            RootItems = new ObservableCollection<DirInfo>();
            foreach (DriveInfo drive in DriveInfo.GetDrives().Where(x => x.IsReady))
            {
                RootItems.Add(Track(new DirInfo(drive.RootDirectory.FullName, FileEnums.DirType.DiskDrive)));
            }
        }

        /// <summary>
        /// Gets the drives at the top of the tree.
        /// </summary>
        public ObservableCollection<DirInfo> RootItems { get; private set; }

        /// <summary>
        /// Expands the tree down to the node of the given directory and selects that node.
        /// </summary>
        public void ExpandToCurrentNode(DirInfo directory)
        {
            string target = WithSeparator(directory.Path);
            var items = RootItems;
            while (items != null)
            {
                DirInfo next = items.FirstOrDefault(x => target.StartsWith(WithSeparator(x.Path), StringComparison.OrdinalIgnoreCase));
                if (next == null)
                {
                    return;
                }
                if (string.Equals(WithSeparator(next.Path), target, StringComparison.OrdinalIgnoreCase))
                {
                    next.IsSelected = true;
                    return;
                }
                next.IsExpanded = true;
                items = next.SubDirectories;
            }
        }

        private static string WithSeparator(string path)
        {
            return path.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        }

        private DirInfo Track(DirInfo item)
        {
            item.PropertyChanged += Item_PropertyChanged;
            return item;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var item = (DirInfo)sender;
            if (e.PropertyName == "IsExpanded" && item.IsExpanded)
            {
                item.LoadSubDirectories();
                foreach (DirInfo child in item.SubDirectories)
                {
                    child.PropertyChanged -= Item_PropertyChanged;
                    Track(child);
                }
            }
            else if (e.PropertyName == "IsSelected" && item.IsSelected && explorer.CurrentDirectory != item)
            {
                explorer.CurrentDirectory = item;
            }
        }
    }
}
