namespace Talrenix.Cqs.Protocol
{
    public enum Trigger : byte
    {
        /// <summary>CQS will capture immediately after power up.</summary>
        Immediate = 0x0,
        /// <summary>CQS will capture with external input after power up.</summary>
        External = 0x1
    }
}
