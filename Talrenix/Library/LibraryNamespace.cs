namespace Talrenix.Library
{
    // 003's TimeSeriesGraphs.cs imports Talrenix.Library; a namespace exists for its importers only when it holds a type.
    internal static class LibraryNamespace
    {
    }
}
