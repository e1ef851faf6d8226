/*
 * Declares the call that asks for player statistics through a GoogleApiClient and a flag,
 * returning a PendingResult typed to Stats_LoadPlayerStatsResultObject.
 */
using System.Diagnostics.CodeAnalysis;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
        MessageId = "Com.Google.Android.Gms.Games.Stats.Stats")]
    public interface Stats
    {
        PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient googleApiClient, bool b);
    }
}
