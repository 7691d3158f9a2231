namespace Talrenix.Cqs.Protocol
{
    public interface IResponse
    {
        /// <summary>Start text.</summary>
        char STX { get; }

        /// <summary>The checksum.</summary>
        char Checksum { get; }

        /// <summary>The header.</summary>
        MessageHeader Header { get; }
        
        /// <summary>The command</summary>
        string Command { get; }
        
        /// <summary>Message index</summary>
        char MsgIndex { get; }
        
        /// <summary>The channel.</summary>
        byte Channel { get; }

        /// <summary>Message as a string.</summary>
        string ToString();

        /// <summary>Message as a set of values.</summary>
        byte[] ToBytes();

        /// <summary>Message data as a string.</summary>
        string MessageData { get; }
    }
}
