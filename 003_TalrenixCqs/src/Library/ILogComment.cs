/*
 * ILogComment is a read-only log comment: an integer identifier with its text.
 */
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Library
{
    public interface ILogComment
    {
        int Id { get; }
        string Comment { get; }
    }
}
