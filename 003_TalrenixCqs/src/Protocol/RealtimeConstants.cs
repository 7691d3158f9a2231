/*
 * RealtimeConstants holds UInt16 marker values for realtime data: Pulse1 is 1, Pulse2 is 2 and
 * Point is 0xFF.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    public static class RealtimeConstants
    {
        public const UInt16 Pulse1 = 1;     /// pulse1 number
        public const UInt16 Pulse2 = 2;     /// pvalue1
        public const UInt16 Point = 0xFF;   /// point value
    }
}
