/*
 * Mode holds the byte operating modes: Stop 0, Idle 1, Run 2 and Send 3.
 */
namespace Talrenix.Cqs.Protocol
{
    public enum Mode : byte
    {
        Stop = 0x0,
        Idle = 0x1,
        Run = 0x2,
        Send = 0x3,
    }
}
