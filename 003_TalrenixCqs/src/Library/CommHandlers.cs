/*
 * Glue between a Connection and the CQS protocol. It sends instructions with retries and splits
 * the incoming byte stream into framed responses. It also supplies predicate handlers that decide
 * whether a parsed response answers the pending instruction. BufferHandler feeds each received
 * chunk into the connection's ByteBuilder; FindResponsesEx then extracts complete frames, parses
 * them and raises ResponseParsed. The Expected handlers store a matching response in
 * Instruction.Tag. Binary curve frames carry 'C','F' at offsets 1–2 and a 16-bit length at offset
 * 6. Text frames end at byte 13 and are checksum-checked unless IgnoreChecksum is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Talrenix.Utilities;
using Talrenix.Communications;

using Talrenix.Cqs.Protocol;
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Library
{
	//handles event throwing and parsing of all CqsProtocol responses
	public static class CommHandlers
	{
		/// <summary>
		/// When true, text frames are parsed without the checksum test.
		/// </summary>
		public static bool IgnoreChecksum = false;
		public static event TypedEventHandler<IResponse> ResponseParsed;
		public static event TypedEventHandler<Instruction> InstructionSent;

		internal static bool Process(Connection c, Instruction i)
		{
			ProcessError unused;
			return Process(c, i, out unused);
		}

		// to eliminate random noise in communications recovery
		// (c) == connection
		// (i) == instruction to send
		internal static bool Process(Connection c, Instruction i, out ProcessError pe)
		{
			// Makes up to three attempts. InstructionSent fires after every attempt, failed ones
			// included. pe holds the last attempt's error, or None when the connection is null or
			// disconnected.
			pe = ProcessError.None;
			if( c != null && c.Connected )
			{
				const int ATTEMPTS = 3;
				for(int x = 1; x <= ATTEMPTS; x++) //retry until processed without error
				{
					pe = c.Process(i);
					if(InstructionSent != null) InstructionSent(c, i);
					if(pe == ProcessError.None) return true;
				}
			}
			return false;
		}

		//creates all the default response matching handlers
		public static readonly BufferEventHandler BufferHandler = delegate(object sender, BufferEventArgs e)
		{
			// sender must be a Connection; its Builder keeps partial frames between chunks.
			// FindResponsesEx is an iterator, so even the Append runs only once the result is
			// enumerated.
			return FindResponsesEx((sender as Connection), ((sender as Connection).Builder), e);
		};

		/// <summary>
		/// Binary frame header size; the frame length occupies header bytes 6–7.
		/// </summary>
		const ushort EX_HEADER_LENGTH = 8;

		private static void WrongChecksum(byte[] data)
		{
			foreach(byte b  in data){}
        }

		public static IEnumerable FindResponsesEx(Connection connection, ByteBuilder builder, BufferEventArgs e)
		{
			builder.Append(e.Bytes, e.Offset, e.Count);
			do
			{
				// Comparing with this length stops the loop when a pass consumes nothing, leaving
				// an incomplete frame for the next chunk.
				int old = builder.Length;
				//check for EX array prefix...
				if(builder.Length > 2 && builder[1] == 'C' && builder[2] == 'F')
				{
					// At least nine bytes must be buffered before the length field is read.
					if(builder.Length > EX_HEADER_LENGTH) //continue
					{
						// The length covers the whole frame from offset 0. For example, a length
						// of 300 with 200 bytes buffered waits for more data.
						ushort length = BinaryResponse.ParseUInt16(builder.ToBytes(6, 2), 0);
						if(length > 0 && length <= builder.Length)
						{
							byte[] data = Remove(builder, 0, length);

							IResponse response = ResponseParser.Curve(data);
							if(response != null)
							{
								ResponseParsedEventThrower(connection, response);
								yield return response;
							}
						}

						// A length of 0 or above 8192 discards the entire buffer. A length within
						// that range but larger than the buffer just waits.
						if(length == 0 || length > 8192)
						{
							builder.Remove(0, builder.Length);
						}
					}
				}
				else
				{
					// A text frame runs up to and including the first byte 13.
					int eot = FindEtxIndex(builder, 13);
					if(eot > -1)
					{
						byte[] data = Remove(builder, 0, eot + 1);
						IResponse response = null;

						// A frame that fails the checksum is still removed from the buffer, so it
						// cannot block later frames.
						if(IgnoreChecksum || Connection.DefaultTextChecksum(data))
						{
							response = ResponseParser.AutoParse(data);

							if(response != null)
							{
								ResponseParsedEventThrower(connection, response);
								yield return response;
							}
						}
						else
						{WrongChecksum(data);}
					}
				}

				if(old == builder.Length) break;
			}
			while(builder.Length > 0);
		}

		private static byte[] Remove(ByteBuilder bb, int index, int length)
		{
			// Copies the bytes out before removing them from the builder.
			byte[] data = bb.ToBytes(index, length);
			bb.Remove(index, length);
			return data;
		}

		private static void ResponseParsedEventThrower(Connection c, IResponse r)
		{
			if(ResponseParsed != null)
			{
				ResponseParsed(c, r);
			}
		}

		private static int FindEtxIndex(ByteBuilder bb, byte b)
		{
			for(int x = 0; x < bb.Length; x++)
			{
				if(bb[x] == b) return x;
			}
			return -1;
		}

		private static int FindCharPairIndex(ByteBuilder bb, char b1, char b2)
		{   // 'char' assigned to byte as cast...
			// The scan stops one byte short of the end, so bb[y + 1] stays in range. It returns
			// the first index where b1 is followed by b2.
			for(int x = bb.Length - 1, y = 0; y < x; y++) // y = y + 1
			{
				if(bb[y] == b1 && bb[y + 1] == b2) return y;
			}
			return -1;
		}

		private static int FindCurveCmdIndex(ByteBuilder bb, byte stx)
		{
			// 'char' assigned to byte as cast...
			for(int x = bb.Length - 1, y = 1; y < x; y++) // y = y + 1
			{
				if(bb[y] == 'C' && bb[y + 1] == 'F' && bb[y - 3] == stx) return y - 3;
			}
			return -1;
		}

		private static int FindCmdIndex(ByteBuilder bb)
		{
			// 'char' assigned to byte as cast...
			for(int x = bb.Length - 2, y = 0; y < x; y++) // y = y + 1
			{
				// Matches byte 2 followed by two uppercase ASCII letters (65–90 exclusive bounds
				// 64 and 91). The scan limit keeps bb[y + 2] in range.
				if(bb[y] == 2 && bb[y + 1] > 64 && bb[y + 1] < 91
					&& bb[y + 2] > 64 && bb[y + 2] < 91
					) return y;
			}
			return -1;
		}

		public static readonly PredicateEventHandler<ResponseEventArgs> ResetDefaultHandler = delegate(object sender, ResponseEventArgs e)
		{
			IResponse response = e.Object as IResponse;
			CfmInstructionCollection old_style = e.Instruction as CfmInstructionCollection;
			// Only a CfmInstructionCollection collects responses; any other instruction gets
			// false.
			if(old_style == null) return false; //!! must be Realtime; don't stop processing, but don't expand either

			if(response != null)
			{
				if(response is ErrorCodeResponse)
				{
					// An error code is the only response that makes this handler return true.
					old_style.Add(response);
					return true;
				}

				// A response implementing several of these types is added once per match.
				if(response is ICurveResponse)
					old_style.Add(response);

				if(response is IDeviceSettings)
					old_style.Add(response);

				if(response is IInputSettings)
					old_style.Add(response);

				if(response is IOutputSettings)
					old_style.Add(response);

				if(response is IChannelResponses)
					old_style.Add(response);

				if(response is HardwareStatusResponse)
					old_style.Add(response);

				if(response is RealtimeInfoResponse)
					old_style.Add(response);

				if(response is RealtimePacketResponse)
					old_style.Add(response);
			}

			return false;
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> AnyResponseExpected = delegate(object sender, ResponseEventArgs e)
		{
			// Accepts any non-null IResponse.
			return TagIfMatched(e.Object as IResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> ErrorCodeExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as ErrorCodeResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> DeviceSettingsExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as DeviceSettingsResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> InputSettingsExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as InputSettingsResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> OutputSettingsExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as OutputSettingsResponse, ref e);
		};

		public static PredicateEventHandler<ResponseEventArgs> ChannelSettingsExpected = delegate(object sender, ResponseEventArgs e)
		{
            return TagIfMatched(e.Object as ChannelSettingsResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> HardwareStatusExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as HardwareStatusResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> RealtimeInfoExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as RealtimeInfoResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> RealtimeDataExpected = delegate(object sender, ResponseEventArgs e)
		{
			return TagIfMatched(e.Object as RealtimePacketResponse, ref e);
		};

		public static readonly PredicateEventHandler<ResponseEventArgs> EitherCurveExpected = delegate(object sender, ResponseEventArgs e)
		{
			// Matches only BinaryCurveResponse.
			return TagIfMatched(e.Object as BinaryCurveResponse, ref e);
		};

		private static bool TagIfMatched(object casted, ref ResponseEventArgs e)
		{
			if(casted != null)
			{
				// On a match the response becomes the instruction's Tag. On a miss, Tag keeps its
				// previous value.
				e.Instruction.Tag = casted; //assign whatever resoponse type checked for to Tag
				return true;
			}
			return false;
		}
	} //CommHandlers
} //Talrenix.Cqs.Library
