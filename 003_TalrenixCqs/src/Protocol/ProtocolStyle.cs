/*
 * ProtocolStyle chooses the protocol: Both, Serial or Network, numbered 0 to 2.
 */
namespace Talrenix.Cqs.Protocol
{
    public enum ProtocolStyle
    {
        Both,
        Serial,
        Network
    }
}
