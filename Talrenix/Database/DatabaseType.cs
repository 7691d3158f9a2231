namespace Talrenix.Database
{
    /// <summary>
    /// The database engines that DbMethods can connect to.
    /// </summary>
    public enum DatabaseType
    {
        SQLite,
    }
}
