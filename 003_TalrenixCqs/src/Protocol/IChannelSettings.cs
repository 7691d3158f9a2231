using System;

namespace Talrenix.Cqs.Protocol
{
    public interface IChannelSettings : ISettings
    {
        IChannelSettings Clone();
        void SetDefault();

        // These settings can not be changed. -------
        byte Channel { get; }
        uint AnalysisDelay { get; set; } // uint16 ADELAY 45
        byte AutoSensitivity { get; set; }// uint8 ASENS -autosensitivity
        ushort Sensitivity { get; set; }// uint16 SENS -manual sensitivity 0.. 3.3V 
        uint ThresholdLimit  { get; set; }// uint16 THRESHLIM -max threshold
        uint PreTrigger  { get; set; }// uint16 PRETRIG // V1.3 -sample memory to save before tirgger 

        //  v1.2 
        // # may range from 1000 to 65535 ms (16 bits)0xffff is infinity 
        uint CaptureDurationTarget { get; set; }
        // v1.3
        // The number of sync pulses specified in this setting needs to be output before data sampling starts. 
        // In this way, the start of data sampling can occur at a specific time “offset” from a specific 
        // output pulse.This is particularly useful in the following two scenarios: 
        // 1.In the case of Single Channel configurations where the macro sends a carrier signal perpetually of a certain duration before pulsing to initiate the test signal. 
        // 2. In Multi - channel setups where you might want to desynchronize channels so that one channel does not interfere with the other channel signatures. 
        byte SyncPulseCount { get; set; }          // 0..2 0=also none, 1=1 pulse, 2=2 pulse
        uint SyncPulseTimeout { get; set; }        // 0..50000, sync pulse timeout
        uint FirePulseTimeout { get; set; } // 0..50000, port may pulse out a firing pulse
    }
}
