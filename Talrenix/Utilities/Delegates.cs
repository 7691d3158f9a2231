namespace Talrenix.Utilities
{
    // The result type comes first. There is no one-parameter Action<T>: callers use System.Action<T> unqualified.
    public delegate TResult Func<TResult>();
    public delegate TResult Func<TResult, T>(T a);
    public delegate TResult Func<TResult, T1, T2>(T1 a, T2 b);
    public delegate TResult Func<TResult, T1, T2, T3, T4>(T1 a, T2 b, T3 c, T4 d);
    public delegate void Action<T1, T2>(T1 a, T2 b);
    public delegate void Action<T1, T2, T3>(T1 a, T2 b, T3 c);

    public delegate void TypedEventHandler<T>(object sender, T e);
}
