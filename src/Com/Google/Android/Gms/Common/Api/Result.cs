/*
 * Declares the result contract in which each implementing value reports its outcome as a Status
 * through getStatus.
 */
using System.Diagnostics.CodeAnalysis;

namespace Com.Google.Android.Gms.Common.Api
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
        MessageId = "Com.Google.Android.Gms.Common.Api.Result")]
    public interface Result
    {
        Com.Google.Android.Gms.Common.Api.Status getStatus();
    }
}
