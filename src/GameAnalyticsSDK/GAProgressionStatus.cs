/*
 * Lists progression states Start, Complete and Fail, with Undefined as zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus
    {
        Undefined = 0,
        Start = 1,
        Complete = 2,
        Fail = 3
    };
}
