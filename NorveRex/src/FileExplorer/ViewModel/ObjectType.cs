/*
 * Lists four object kinds, with implicit values 0 to 3 in declaration order.
 */
namespace FileExplorer.ViewModel
{
    public enum ObjectType
    {
        MyComputer,
        DiskDrive,
        Directory,
        File
    }
}
