/*
 * Lists error severities from Debug to Critical, with Undefined held at zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace GameAnalyticsSDK
{
    public enum GAErrorSeverity
    {
        Undefined = 0,
        Debug = 1,
        Info = 2,
        Warning = 3,
        Error = 4,
        Critical = 5
    };
}
