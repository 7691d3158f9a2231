/*
 * IChannelResponses exposes a curve response together with the matching channel settings as
 * read-only properties.
 */
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Library
{
    public interface IChannelResponses
    {
        ICurveResponse RunCurve { get; }
        IChannelSettings ChannelSettings { get; }
    }
}
