/*
 * Input settings for up to four hardware inputs, each with an assigned channel, a mode and an
 * edge. Every value is reachable through a numbered property or by index through the getter and
 * setter methods. InputCount reports how many inputs the hardware has, and Clone and SetDefault
 * come on top of the ISettings members.
 */
using Talrenix.Cqs.Protocol;

namespace Talrenix.Cqs.Protocol
{
    /// <summary>
    /// input settings response
    /// </summary>
    public interface IInputSettings : ISettings
    {
        IInputSettings Clone();
        void SetDefault();
        // These settings can not be changed. -------
        ushort InputCount { get; } // max numer of inputs available for the hardware

        #region Interface properties
        /// <summary>
        /// Each input has three properties, and the four groups match Cqs_Limits.InputsMax of 4.
        /// </summary>
        AssignedChannel Input1_Channel { get; set; }
        InputMode Input1_Mode { get; set; }
        InputEdge Input1_Edge { get; set; }
        AssignedChannel Input2_Channel { get; set; }
        InputMode Input2_Mode { get; set; }
        InputEdge Input2_Edge { get; set; }
        AssignedChannel Input3_Channel { get; set; }
        InputMode Input3_Mode { get; set; }
        InputEdge Input3_Edge { get; set; }
        AssignedChannel Input4_Channel { get; set; }
        InputMode Input4_Mode { get; set; }
        InputEdge Input4_Edge { get; set; }
        #endregion
        #region Methods
        /// <summary>
        /// These are index-based counterparts of the numbered properties, so inputs can be handled
        /// in a loop instead of one name at a time.
        /// </summary>
        AssignedChannel Channel(int index);

        InputMode GetInputMode(int index);
        InputEdge GetInputEdge(int index);

        void SetChannel(int index, AssignedChannel channel);
        void SetInputMode(int index, InputMode mode);
        void SetInputEdge(int index, InputEdge edge);
        #endregion
    }
}
