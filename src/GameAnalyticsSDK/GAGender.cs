/*
 * Lists gender choices, with Undefined first and so equal to zero.
 */
using System.Diagnostics.CodeAnalysis;

namespace GameAnalyticsSDK
{
    public enum GAGender
    {
        Undefined,
        male,
        female,
    }
}
