/*
 * RelayState holds the byte relay states NO 0 and NC 1, each tagged with a Key string.
 */
namespace Talrenix.Cqs.Protocol
{
    public enum RelayState : byte
    {
        /// <summary>Relay not activated.</summary>
        [Key("CQS_RelayStateNO")]
        NO = 0x0,
        /// <summary>Relay activated.</summary>
        [Key("CQS_RelayStateNC")]
        NC = 0x1,
    }
}
