/*
 * Lists resource flow directions Source and Sink, with Undefined as zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace GameAnalyticsSDK
{
    public enum GAResourceFlowType
    {
        Undefined = 0,
        Source = 1,
        Sink = 2
    };
}
