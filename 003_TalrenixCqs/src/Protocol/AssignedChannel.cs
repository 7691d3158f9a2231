/*
 * AssignedChannel holds byte channel codes: 0 and 1 select single channels and 0xF selects all of
 * them. Each code is tagged with a Key string.
 */
namespace Talrenix.Cqs.Protocol
{
    public enum AssignedChannel : byte
    {
        [Key("CQS_AssignedChannel1")]
        Channel1 = 0x0,
        [Key("CQS_AssignedChannel2")]
        Channel2 = 0x1,
        [Key("CQS_AllChannels")]
        AllChannels = 0xF
    }
};
