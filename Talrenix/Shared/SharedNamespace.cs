namespace Talrenix.Shared
{
    // 003's CounterGraphicsCtrl.cs imports Talrenix.Shared; a namespace exists for its importers only when it holds a type.
    internal static class SharedNamespace
    {
    }
}
