/*
 * Declares a Result that carries the loaded player statistics as a PlayerStats value, besides the
 * Status it inherits.
 */
using System.Diagnostics.CodeAnalysis;
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
        MessageId = "Com.Google.Android.Gms.Games.Stats.Stats_LoadPlayerStatsResult")]
    public interface Stats_LoadPlayerStatsResult : Result
    {
        PlayerStats getPlayerStats();

    }
}
