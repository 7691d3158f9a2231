/*
 * There are three distinct log states. On, Started and Finished equal Logging, and LogNoMemory
 * equals Viewing.
 */
using Talrenix.Cqs.Library;

namespace Talrenix.Cqs.Library
{
    // Log states
    public enum CfmLogState
    {
        Off,
        Logging,
        Viewing,
        On = Logging,
        Started = Logging,
        Finished = Logging,
        LogNoMemory = Viewing,
    };
}
