namespace Polenter.TwinFolders.Editing
{
    /// <summary>
    /// The result of checking a folder set for conflicts with other folder sets.
    /// </summary>
    public enum FolderConflictResult
    {
    }
}
