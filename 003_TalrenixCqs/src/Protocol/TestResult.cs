/*
 * TestResult holds flag results. Pass is zero, so check it by equality. InUpperEccLimit equals
 * Fail, and Optimizing is bit 7.
 */
using System;

namespace Talrenix.Cqs.Protocol
{
    [Flags]
    public enum TestResult : ushort
    {
        /// <summary>Test passed.</summary>
        [Key("CQS_Pass")]
        Pass = 0,
        /// <summary>Test failed.</summary>
        [Key("CQS_Fail")]
        Fail = 1,
        [Key("CQS_Fail")]
        InUpperEccLimit = Fail,
        [Key("CQS_Optimizing")]
        Optimizing = 128 // 1000 0000
    }
}
