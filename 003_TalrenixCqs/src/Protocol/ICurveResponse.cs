/*
 * ICurveResponse is a read-only capture response: sample count, timings, result, pass and fail
 * counters, alignment and capture indexes, and the raw ushort samples in Data.
 */
namespace Talrenix.Cqs.Protocol
{
    public interface ICurveResponse : IResponse
    {
        ushort SampleCount { get; }
        ushort CaptureTime { get; }
        ushort ContactTime { get; }
        TestResult TestResult { get; }
        uint CtrPass { get; }
        uint CtrFail { get; }
        ushort TrigAlignOffset { get; }
        ushort CaptureIndexHo { get; }
        ushort CaptureIndexLo { get; }
        ushort[] Data { get; }
    }
}
