namespace Polenter.TwinFolders.Editing
{
    /// <summary>
    /// Creates RootFolderSetWrappers.
    /// </summary>
    public class RootFolderSetWrapperFactory
    {
    }
}
