namespace Talrenix.Cqs.Protocol
{
    public enum OutputMode : byte
    {
        /// <summary>Disables the output.</summary>
        [Key("CQS_Disabled")]
        None = 0,
        /// <summary>Outputs high when a acquisition results are within test limits.</summary>
        [Key("CQS_Pass")]
        PassOutput = 1,
        /// <summary>Outputs high when a acquisition results in failure.</summary>
        [Key("CQS_Fail")]
        FailOutput = 2,
        /// <summary>Outputs high when a acquisition results are within test limits.</summary>
        [Key("CQS_DataValid")]
        DataValid = 3,
        /// <summary>Output high during the capture.</summary>
        [Key("CQS_Capture")]
        Capture = 4,
        /// <summary>Output high when device is ready to start a new aquisition.</summary>
        [Key("CQS_Ready")]
        Ready = 5,
    }
}
