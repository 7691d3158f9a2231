/*
 * TriggerLine holds flags for trigger lines: PreTrig, Delay and SensLev combine bitwise.
 */
using System;
using System.Runtime.CompilerServices;

namespace Talrenix.Cqs.Imaging
{
    [Flags]
    public enum TriggerLine
    {
        None = 0, PreTrig = 1, Delay = 2, SensLev = 4,
    }
}
