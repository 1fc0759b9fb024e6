namespace ZalsaBex.AzureSystem
{
    /// <summary>
    /// What to do with a file that already exists at the destination. OVERWRITE asks for each
    /// file; a choice ending in ALL, SKIPALL or CANCEL then holds for the files that follow.
    /// </summary>
    public enum ENUM_OVERWRITEKIND
    {
        OVERWRITE,
        OVERWRITEALL,
        OVERWRITEIFNEW,
        OVERWRITEIFNEWALL,
        SKIP,
        SKIPALL,
        CANCEL
    }
}
