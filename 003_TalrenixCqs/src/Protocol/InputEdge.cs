namespace Talrenix.Cqs.Protocol
{
    public enum InputEdge : byte
    {
        /// <summary>Occurs on the rising edge.</summary>
        [Key("CQS_RisingEdge")]
        RisingEdge = 0x0,
        /// <summary>Occurs on the falling edge.</summary>
        [Key("CQS_FallingEdge")]
        FallingEdge = 0x1,
    }
}
