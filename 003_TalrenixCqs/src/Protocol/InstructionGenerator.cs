/*
 * Builds the byte commands sent to the device. Each public method picks a command, type, index and
 * channel for a MessageHeader, plus a data string. GenerateInstruction frames them through
 * CommandStructure and wraps the bytes in a CqsInstruction with the handler that checks the reply.
 * In the headers shown, reads use type '0' and writes, clears and resets use type '1', with the
 * index selecting device, channel, output or input settings. Write methods also keep the settings
 * object on the returned instruction.
 */
using System.Text;
using Talrenix.Communications;
using Talrenix.Cqs.Library;
using Talrenix.Utilities;

namespace Talrenix.Cqs.Protocol
{
    public static class InstructionGenerator
    {
        /// <summary>
        /// Generates a command for the instruction set based on the parameters passed in.
        /// </summary>
        private static CqsInstruction GenerateInstruction(
            PredicateEventHandler<ResponseEventArgs> handler,
            MessageHeader header,
            string data)
        {
            // The framed message string is turned into bytes by CommOps.GetBytes, and Structure
            // keeps the pieces it was built from.
            var structure = new CommandStructure(header, data);
            return new CqsInstruction(handler)
                       {
                           Command = Communications.CommOps.GetBytes(structure.Message),
                           Structure = structure
                       };
        }

        private static void GenerateInstruction(MessageHeader header, string data, CfmInstructionCollection i)
        {
            // Fills an existing collection instead of creating a new instruction, and takes no
            // reply handler.
            var structure = new CommandStructure(header, data);
            i.Command = Communications.CommOps.GetBytes(structure.Message);
            i.Structure = structure;
        }

        public static Instruction DeleteFirmware()
        {
            var data = "DELETE FIRMWARE";
            // Uses the header's default channel of 1.
            var msg = new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.DeleteFirmware);
            return GenerateInstruction(CommHandlers.AnyResponseExpected, msg, data);
        }

        public static Instruction ClearCounters(int chanNumber)
        {
            // ClearCounters and ResetDefaults share the "PF", '1', '5' header and differ only in
            // data: "10" on the given channel here, "01" on channel 1 in ResetDefaults.
            var data = "10";
            var header = new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.Reset, chanNumber);
            return GenerateInstruction(CommHandlers.AnyResponseExpected, header, data);
        }

        public static Instruction ResetDefaults()
        {
            var data = "01";
            var header = new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.Reset, 1);
            return GenerateInstruction(CommHandlers.AnyResponseExpected, header, data);
        }

        public static Instruction ReadDeviceSettings()
        {
            var header = new MessageHeader(CommandID.PF, CommandStatus.ReadData, MessageIndex.Device);
            return GenerateInstruction(CommHandlers.DeviceSettingsExpected, header, "");
        }

        public static Instruction ReadLastRunCurveData(int channel)
        {
            var header = new MessageHeader(CommandID.CF, CommandStatus.ReadData, MessageIndex.Capture, channel);
            return GenerateInstruction(CommHandlers.EitherCurveExpected, header, "");
        }

        public static Instruction ReadChannelSettings(int channel)
        {
            var header = new MessageHeader(CommandID.PF, CommandStatus.ReadData, MessageIndex.Settings, channel);
            return GenerateInstruction(CommHandlers.ChannelSettingsExpected, header, "");
        }

        /// <summary>
        /// Reads the Output board of the device.
        /// </summary>
        /// <returns></returns>
        public static Instruction ReadOutputSettings()
        {
            var header = new MessageHeader(CommandID.PF, CommandStatus.ReadData, MessageIndex.Outputs);
            return GenerateInstruction(CommHandlers.OutputSettingsExpected, header, "");
        }

        /// <summary>
        /// Reads the Input board of the device.
        /// </summary>
        /// <returns></returns>
        public static Instruction ReadInputSettings()
        {
            var header = new MessageHeader(CommandID.PF, CommandStatus.ReadData, MessageIndex.Inputs);
            return GenerateInstruction(CommHandlers.InputSettingsExpected, header, "");
        }

        public static Instruction ReadHardwareStatus(int start = 1)
        {
            var header = new MessageHeader(CommandID.RF, CommandStatus.WriteData, MessageIndex.HardwareStatus);
            // start defaults to 1 and is sent as decimal text.
            return GenerateInstruction(CommHandlers.HardwareStatusExpected, header, start.ToString());
        }

        public static Instruction StopRealtimeMode(int channel)
        {
            return SetRealtimeMode(channel, 0, false, true);
        }

        public static Instruction StartRealtimeMode(int channel, int sampleTime, bool waitTrigger)
        {
            return SetRealtimeMode(channel, sampleTime, waitTrigger, false);
        }

        private static Instruction SetRealtimeMode(int channel, int sampleTime, bool waitTrigger, bool stop)
        {
            // Data is the run flag ('1' start, '0' stop), the trigger flag, then sampleTime×1000
            // as at least four upper-case hex digits. Example: starting with trigger wait and
            // sampleTime 5 gives 5000 = "1388", so the data is "111388"; StopRealtimeMode sends
            // "000000". A sampleTime above 65 exceeds 0xFFFF and gives five digits.
            var trigger = waitTrigger ? "1" : "0";
            var run = stop ? "0" : "1";

            var sb = new StringBuilder();
            sb.Append(run);
            sb.Append(trigger);
            sb.Append(string.Format("{0:X4}", sampleTime * 1000)); // convert ms to us

            var header = new MessageHeader(CommandID.RF, CommandStatus.WriteData, MessageIndex.RealtimeMode, channel);
            return GenerateInstruction(CommHandlers.AnyResponseExpected, header, sb.ToString());
        }

        public static Instruction RealtimeAcknowledgment(uint samplesRemaining)
        {
            // Uses the same "RF", '1', '6' header as ReadHardwareStatus, but the remaining count
            // is both the header channel and the data in hex; 200 gives channel 200 and data "C8".
            // MessageHeader's byte conversion throws for counts above 255.
            var header = new MessageHeader(CommandID.RF, CommandStatus.WriteData, MessageIndex.HardwareStatus, (int)samplesRemaining);
            return GenerateInstruction(CommHandlers.AnyResponseExpected, header, samplesRemaining.ToString("X"));
        }
        
        public static Instruction WriteChannelSettings(IChannelSettings settings)
        {
            // The header channel comes from the settings, the body is settings.ToString(), and the
            // settings object is kept on the instruction's Settings property.
            var header = new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.Settings, settings.Channel);
            var instruction = GenerateInstruction(CommHandlers.ChannelSettingsExpected, header, settings.ToString());
            instruction.Settings = settings;
            return instruction;
        }

        public static Instruction WriteOutputSettings(IOutputSettings os)
        {
            // Output and input writes put the output or input count in the header's channel field
            // and store the settings object in Tag.
            var header = new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.Outputs, os.OutputCount);
            var instruction = GenerateInstruction(CommHandlers.OutputSettingsExpected, header, os.ToString());
            instruction.Tag = os;
            return instruction;
        }

        public static Instruction WriteInputSettings(IInputSettings ins)
        {
            var header = new MessageHeader(CommandID.PF, CommandStatus.WriteData, MessageIndex.Inputs, ins.InputCount);
            var instruction = GenerateInstruction(CommHandlers.InputSettingsExpected, header, ins.ToString());
            instruction.Tag = ins;
            return instruction;
        }
    }

    /// <summary>
    /// Adds to Instruction the CommandStructure it was built from and, for channel writes, the
    /// settings sent; both setters are internal, so only this assembly sets them.
    /// </summary>
    public class CqsInstruction : Instruction
    {
        public CqsInstruction(PredicateEventHandler<ResponseEventArgs> handler) :
            base(handler)
        { }

        public CommandStructure Structure { get; internal set; }
        public ISettings Settings { get; internal set; }
    }
}
