namespace Talrenix.Cqs.Protocol
{
    /// <summary>
    /// This class defines the limits for the settings. The datarecorder GUI will use these values to manage min and max for textboxes, etc.
    /// </summary>
    public static class Cqs_Limits
    {
        public const int PreTriggerMin = 0;
        public const int PreTriggerMax = 50000;

        public const int TriggerTimeoutMin = 0;
        public const int TriggerTimeoutMax = 50000;

        public const int CaptureDurationMin = 0;
        public const int CaptureDurationMax = 50000;

        public const int InputTriggerCountMin = 0;
        public const int InputTriggerCountMax = 50000;

        public const int TriggerSensLimitMin = 0;
        public const int TriggerSensLimitMax = 20;

        public const int AnalysisDelayMin = 0;
        public const int AnalysisDelayMax = 50000;

        public const int ThreshLimitMin = 0;
        public const int ThreshLimitMax = 50000;

        public const int OutputDurationMin = 0;
        public const int OutputDurationMax = 50000;

        public const int OutputsMax = 4;
        public const int InputsMax = 4;
        public const int AdcVoltsMax = 255;
        public const int AdcVoltsMin = 0;

        public const int PercentMax = 100; // %
        public const int PercentMin = 0; // %

        public const float MaxPeakVoltage = 3.3F; // V
    }
}
