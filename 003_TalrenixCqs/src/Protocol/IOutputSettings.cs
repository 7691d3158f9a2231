/*
 * Output settings for up to four hardware outputs, each with a mode, an assigned channel, a pulse
 * duration and a relay state. Every value is reachable through a numbered property or by index
 * through paired Get and Set methods. OutputCount reports how many outputs the hardware has, and
 * Clone and SetDefault come on top of the ISettings members.
 */
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Protocol
{
    /// <summary>
    /// ouput settings response
    /// </summary>
    public interface IOutputSettings : ISettings
    {
        IOutputSettings Clone();
        void SetDefault();

        // These settings can not be changed. -------
        ushort OutputCount { get; }  // max numer of outputs available for the hardware

        #region Interface properties
        /// <summary>
        /// The four groups of four properties match Cqs_Limits.OutputsMax of 4. Pulse durations are
        /// uint, while Cqs_Limits bounds output duration at OutputDurationMax of 50000.
        /// </summary>
        OutputMode Output1_Mode { get; set; }
        AssignedChannel Output1_AssignedChannel { get; set; }
        uint Output1_PulseDuration { get; set; }
        RelayState Output1_RelayState { get; set; }
        OutputMode Output2_Mode { get; set; }
        AssignedChannel Output2_AssignedChannel { get; set; }
        uint Output2_PulseDuration { get; set; }
        RelayState Output2_RelayState { get; set; }
        OutputMode Output3_Mode { get; set; }
        AssignedChannel Output3_AssignedChannel { get; set; }
        uint Output3_PulseDuration { get; set; }
        RelayState Output3_RelayState { get; set; }
        OutputMode Output4_Mode { get; set; }
        AssignedChannel Output4_AssignedChannel { get; set; }
        uint Output4_PulseDuration { get; set; }
        RelayState Output4_RelayState { get; set; }
        #endregion

        #region Methods
        /// <summary>
        /// These are index-based counterparts of the numbered properties. Each Get has a matching
        /// Set for the same field.
        /// </summary>
        OutputMode GetOutputMode(int index);
        AssignedChannel GetAssignedChannel(int index);
        uint GetPulseDuration(int index);
        RelayState GetRelayState(int index);

        void SetOutputMode(int index, OutputMode mode);
        void SetAssignedChannel(int index, AssignedChannel channel);
        void SetPulseDuration(int index, uint pulseDuration);
        void SetRelayState(int index, RelayState relayState);
        #endregion
    }
}
