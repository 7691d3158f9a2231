namespace Talrenix.Cqs.Protocol
{
    public enum RelayFunction : byte
    {
        /// <summary>Relay to be disabled.</summary>
        [Key("CQS_None")]
        None = 0x0,
        /// <summary>Relay to be set when the signature passes.</summary>
        [Key("CQS_Pass")]
        Pass = 0x1,
        /// <summary>Relay to be set when the signature fails.</summary>
        [Key("CQS_Fail")]
        Fail = 0x2,
    }
}
