/*
 * Turns a received frame into the matching response type by looking at the message-index character
 * at byte offset 4. Capture and realtime data frames stay binary, and every other handled kind is
 * converted to a string with CommOps.GetString before reaching its text parser. The remaining
 * methods are thin factories that callers can use directly when they already know the kind;
 * AutoParse never returns an ErrorCodeResponse.
 */
using System;
using System.Text;
using Talrenix.Communications;
using Talrenix.Utilities;

namespace Talrenix.Cqs.Protocol
{
    public static class ResponseParser
    {
        public static IResponse AutoParse(byte[] data)
        {
            #region DELIMIT ASCII/BINARY
            // Any exception is swallowed and yields null, including one from a null frame or from
            // a response constructor given a malformed frame. An index character with no case also
            // yields null.
            try
            {
                // A frame needs at least five bytes to carry the index byte at offset 4; shorter
                // ones yield null.
                if (data.Length > 4)
                {
                    // The fifth byte, read as a char, is compared with the MessageIndex constants.
                    switch ((char)data[4])
                    {
                        case MessageIndex.Capture:
                            {
                                return Curve(data);
                            }
                        case MessageIndex.Device:
                            {
                                return DeviceSettings(CommOps.GetString(data));
                            }
                        case MessageIndex.Settings:
                            {
                                return ChannelSettings(CommOps.GetString(data));
                            }
                        case MessageIndex.Inputs:
                            {
                                return InputSettings(CommOps.GetString(data));
                            }
                        case MessageIndex.Outputs:
                            {
                                return OutputSettings(CommOps.GetString(data));
                            }
                        case MessageIndex.Reset:
                            {
                                // Reset frames are decoded as GeneralResponse: a hex type digit
                                // followed by text.
                                return General(CommOps.GetString(data));
                            }
                        case MessageIndex.HardwareStatus:
                            {
                                return HardwareStatus(CommOps.GetString(data));
                            }
                        case MessageIndex.RealtimeMode:
                            {
                                return RealtimeInfo(CommOps.GetString(data));
                            }
                        case MessageIndex.RealtimeData:
                            {
                                return RealtimePacket(data);
                            }
                        default: break;
                    }
                  
                }
            }
            catch (Exception) { }
            #endregion
            return null;
        }

        public static BinaryCurveResponse Curve(byte[] data)
        {
            return new BinaryCurveResponse(data);
        }

        /// <summary>
        /// Converts the text to bytes with CommOps.GetBytes and parses the result as a binary
        /// curve.
        /// </summary>
        public static BinaryCurveResponse Curve(string data)
        {
            return new BinaryCurveResponse(CommOps.GetBytes(data));
        }

        public static ChannelSettingsResponse ChannelSettings(string data)
        {
            return new ChannelSettingsResponse(data);
        }

        public static DeviceSettingsResponse DeviceSettings(string data)
        {
            return new DeviceSettingsResponse(data);
        }

        public static OutputSettingsResponse OutputSettings(string data)
        {
            return new OutputSettingsResponse(data);
        }

        public static InputSettingsResponse InputSettings(string data)
        {
            return new InputSettingsResponse(data);
        }

        public static HardwareStatusResponse HardwareStatus(string data)
        {
            return new HardwareStatusResponse(data);
        }

        public static RealtimeInfoResponse RealtimeInfo(string data)
        {
            return new RealtimeInfoResponse(data);
        }

        public static RealtimePacketResponse RealtimePacket(byte[] data)
        {
            return new RealtimePacketResponse(data);
        }

        public static GeneralResponse General(string data)
        {
            return new GeneralResponse(data);
        }

        public static ErrorCodeResponse ErrorCode(string data)
        {
            return new ErrorCodeResponse(data);
        }
    }
}
