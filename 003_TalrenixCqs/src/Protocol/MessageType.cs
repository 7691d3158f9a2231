namespace Talrenix.Cqs.Protocol
{
    public enum MessageType : byte
    {
        /// <summary>Message is just informational.</summary>
        Information = 0x0,

        /// <summary>Message is a warning.</summary>
        Warning = 0x1,
        /// <summary>Message is a error.</summary>
        Error = 0x2,
    }
}
