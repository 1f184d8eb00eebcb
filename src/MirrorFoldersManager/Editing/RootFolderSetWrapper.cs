namespace Polenter.TwinFolders.Editing
{
    /// <summary>
    /// Wraps a RootFolderSet.
    /// </summary>
    public class RootFolderSetWrapper
    {
    }
}
