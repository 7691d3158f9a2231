namespace Talrenix.Cqs.Protocol
{
    public enum InputMode : byte
    {
        /// <summary>Disables the input.</summary>
        [Key("CQS_Disabled")]
        Disable = 0x0,
        /// <summary>Input is used to trigger a capture.</summary>
        [Key("CQS_Capture")]
        Capture = 0x1,
        /// <summary>Input is used to trigger a firing pulse.</summary>
        [Key("CQS_FiringPulse")]
        FiringPulse = 0x2,
        /// <summary>Input is used to trigger to achive a synchronized capture.</summary>
        [Key("CQS_Synchronized")]
        Synchronize = 0x3
    }
}
