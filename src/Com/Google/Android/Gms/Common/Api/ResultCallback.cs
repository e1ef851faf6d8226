/*
 * Declares a callback whose onResult receives a result; the type argument must implement Result,
 * so the handler can always read its Status.
 */
using System.Diagnostics.CodeAnalysis;

namespace Com.Google.Android.Gms.Common.Api
{
    // callback = "com/google/android/gms/common/api/ResultCallback";
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
        MessageId = "Com.Google.Android.Gms.Common.Api.ResultCallback")]
    public interface ResultCallback<R> where R : Com.Google.Android.Gms.Common.Api.Result
{
        void onResult(R result);
    }
}
