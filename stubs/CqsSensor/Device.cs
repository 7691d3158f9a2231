/*
 * Stand-in for the CQS crimp sensor's state and measurements: two channels with their settings, the output and
 * input boards, per-channel pass/fail counters and the firmware version, and the frames built from them in the
 * formats that 003_TalrenixCqs/src/Protocol parses. Crimp results and
 * real-time samples are computed from the current settings, so written settings change later results.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace CqsSensor
{
    internal class Device
    {
        // Defaults as ChannelSettings/OutputSettings/InputSettings.SetDefault write them.
        public const string DefaultChannel = "000A0050064000001F4027100000";
        public const string DefaultOutputs = "0000641000064100006410000641";
        public const string DefaultInputs = "000000000000";

        public readonly object Sync = new object();
        public readonly string[] Channels = { DefaultChannel, DefaultChannel };
        public string Outputs = DefaultOutputs, Inputs = DefaultInputs;
        public string Firmware = "1.00.00.00";
        public readonly FirmwareDownload Download;
        private readonly uint[] _pass = new uint[2], _fail = new uint[2];
        private readonly bool?[] _lastFail = new bool?[2];
        private const int Sensors = 3; // bit0 = sensor of channel 1, bit1 = channel 2
        private readonly Random _rnd = new Random();

        public Device() { Download = new FirmwareDownload(this); }

        public void ResetDefaults()
        {
            lock (Sync)
            {
                Channels[0] = Channels[1] = DefaultChannel;
                Outputs = DefaultOutputs;
                Inputs = DefaultInputs;
            }
        }

        public void ClearCounters(int channel)
        {
            lock (Sync) _pass[channel - 1] = _fail[channel - 1] = 0;
        }

        /// <summary>Firmware 10 · ProtocolVersion 2 · StatusInputs 2 · StatusOutputs 2 · StatusSensors 1.</summary>
        public string DeviceSettings()
        {
            lock (Sync) return Firmware + "02" + "00" + OutputStatus().ToString("X2") + Sensors.ToString("X");
        }

        /// <summary>Start 1 · ADC_CH1 2 · ADC_CH2 2 · InputStatus 2 · OutputStatus 2 · SensorStatus 1.</summary>
        public string HardwareStatus(bool start)
        {
            lock (Sync)
                return (start ? "1" : "0") + Baseline().ToString("X2") + Baseline().ToString("X2") + "00"
                    + OutputStatus().ToString("X2") + Sensors.ToString("X");
        }

        // An output is on when its mode (pass 1, fail 2, ready 5) matches the last result of its channel (F = any).
        private int OutputStatus()
        {
            int bits = 0;
            for (int k = 0; k < 4; k++)
            {
                char mode = Outputs[7 * k], assigned = Outputs[7 * k + 1];
                bool? fail = assigned == '0' || assigned == '1' ? _lastFail[assigned - '0']
                    : _lastFail[0] == true || _lastFail[1] == true ? true : _lastFail[0] ?? _lastFail[1];
                if (mode == '5' || (mode == '1' && fail == false) || (mode == '2' && fail == true)) bits |= 1 << k;
            }
            return bits;
        }

        private int Baseline() { return 15 + _rnd.Next(10); }

        // A crimp pulse on the baseline: a peak of 180..229 at center, width in samples.
        private byte Sample(int i, double center, double width, int amp)
        {
            double x = (i - center) / width;
            int v = Baseline() + (int)(amp * Math.Exp(-x * x));
            return (byte)Math.Min(255, v);
        }

        /// <summary>
        /// One crimp on channel 1..2 as a binary curve frame, or null while the sensor has no firmware or no sensor.
        /// ContactTime = share of samples above Sensitivity × 12.75 in tenths of %; the crimp fails when it exceeds
        /// ThresholdLimit. CaptureDurationTarget gives the capture time (ms) and the sample count (200..600),
        /// PreTrigger (ms) the trigger alignment index.
        /// </summary>
        public byte[] Crimp(int channel)
        {
            lock (Sync)
            {
                if (Download.Active || (Sensors & (1 << (channel - 1))) == 0) return null;
                string cs = Channels[channel - 1];
                int sensitivity = Hex(cs, 5, 2), limit = Hex(cs, 7, 4), preTrigger = Hex(cs, 11, 4), target = Hex(cs, 15, 4);
                int n = Math.Max(200, Math.Min(600, target));
                int captureTime = Math.Max(1, Math.Min(0xFFFF, target + _rnd.Next(-5, 6)));
                int trig = Math.Min(n - 1, (int)(preTrigger * n / (double)captureTime));
                double center = trig + (n - trig) * (0.4 + 0.1 * _rnd.NextDouble()), width = 10 + 12 * _rnd.NextDouble();
                int amp = 180 + _rnd.Next(50), above = 0, ho = -1, lo = -1;
                double level = sensitivity * 12.75;

                var frame = new byte[27 + n + 2];
                for (int i = 0; i < n; i++)
                {
                    byte v = frame[27 + i] = Sample(i, center, width, amp);
                    if (v <= level) continue;
                    above++;
                    if (ho < 0) ho = i;
                    lo = i;
                }
                if (ho < 0) ho = lo = trig;
                int contact = above * 1000 / n;
                bool fail = contact > limit;
                if (fail) _fail[channel - 1]++; else _pass[channel - 1]++;
                _lastFail[channel - 1] = fail;

                Encoding.ASCII.GetBytes("\x02" + "CF04" + channel).CopyTo(frame, 0);
                Put(frame, 6, frame.Length, 2);
                Put(frame, 8, captureTime, 2);
                Put(frame, 10, contact, 2);
                frame[12] = (byte)(fail ? 1 : 0);
                Put(frame, 13, _pass[channel - 1], 4);
                Put(frame, 17, _fail[channel - 1], 4);
                Put(frame, 21, trig, 2);
                Put(frame, 23, ho, 2);
                Put(frame, 25, lo, 2);
                return Frames.Close(frame);
            }
        }

        /// <summary>
        /// Real-time capture of ms milliseconds on channel 1..2: 400 samples/s in packets of at most 2000 samples
        /// (text frames, index '9'), a crimp pulse every second with input 1 on around it; no byte before a frame's end is 0x0D.
        /// </summary>
        public List<byte[]> RealtimePackets(int channel, int ms, bool triggered)
        {
            int total = No13(Math.Max(1, Math.Min(24000, ms * 400 / 1000)));
            int sampleTime = No13(ms), pretrigger = triggered ? No13(total / 10) : 0;
            int count = (total + 1999) / 2000;
            var packets = new List<byte[]>();
            lock (Sync)
            {
                for (int k = 0; k < count; k++)
                {
                    int first = k * 2000, size = Math.Min(2000, total - first);
                    var frame = new byte[14 + size + 2];
                    Encoding.ASCII.GetBytes("\x02" + "RF09" + channel).CopyTo(frame, 0);
                    Put(frame, 6, total, 2);
                    frame[8] = (byte)count;
                    frame[9] = (byte)(k + 1);
                    Put(frame, 10, sampleTime, 2);
                    Put(frame, 12, pretrigger, 2);
                    for (int i = 0; i < size; i++)
                    {
                        int s = first + i;
                        // low 2 bits: inputs 1 and 2; input 1 is on while the press closes
                        byte v = (byte)((Sample(s % 400, 200, 12, 200) & 0xFC) | (Math.Abs(s % 400 - 200) < 60 ? 1 : 0));
                        frame[14 + i] = v == 13 ? (byte)17 : v;
                    }
                    packets.Add(Frames.Close(frame));
                }
            }
            return packets;
        }

        private static int No13(int v)
        {
            while ((v & 0xFF) == 13 || (v >> 8) == 13) v++;
            return v;
        }

        private static int Hex(string s, int index, int length)
        {
            return int.Parse(s.Substring(index, length), NumberStyles.HexNumber);
        }

        // Big-endian, as BinaryResponse.ParseUInt16/32 read.
        private static void Put(byte[] frame, int offset, long value, int length)
        {
            for (int i = 0; i < length; i++)
                frame[offset + i] = (byte)(value >> (8 * (length - 1 - i)));
        }
    }

    internal static class Frames
    {
        /// <summary>0x40 | (sum of the bytes from STX to the last data byte & 0x3F).</summary>
        public static byte Checksum(byte[] frame, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++) sum += frame[i];
            return (byte)(0x40 | (sum & 0x3F));
        }

        /// <summary>Writes checksum and 0x0D into the last two bytes of frame.</summary>
        public static byte[] Close(byte[] frame)
        {
            frame[frame.Length - 2] = Checksum(frame, frame.Length - 2);
            frame[frame.Length - 1] = 0x0D;
            return frame;
        }

        /// <summary>STX · cmd · type · index · channel digit · data · checksum · 0x0D.</summary>
        public static byte[] Text(string cmd, char type, char index, int channel, string data)
        {
            var body = Encoding.ASCII.GetBytes("\x02" + cmd + type + index + channel + data);
            var frame = new byte[body.Length + 2];
            body.CopyTo(frame, 0);
            return Close(frame);
        }

        /// <summary>A General reply (index '5'): message type (0 info, 2 error) and text.</summary>
        public static byte[] General(int channel, string typeAndText)
        {
            return Text("PF", '2', '5', channel, typeAndText);
        }

        public static bool IsHex(string s, int length)
        {
            if (s.Length != length) return false;
            foreach (char c in s)
                if (!Uri.IsHexDigit(c) || char.IsLower(c)) return false;
            return true;
        }
    }
}
