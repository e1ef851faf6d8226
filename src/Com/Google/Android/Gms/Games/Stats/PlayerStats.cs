/*
 * Declares read-only accessors for a player's statistics: floats for session length, percentiles,
 * probabilities and projected spend, and integers for days since last play, purchases and
 * sessions; implementers set the ranges and units.
 */
using System.Diagnostics.CodeAnalysis;

namespace Com.Google.Android.Gms.Games.Stats
{
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords",
            MessageId = "Com.Google.Android.Gms.Games.Stats.PlayerStats")]
    public interface PlayerStats
    {
        float getAverageSessionLength();

        float getChurnProbability();

        int getDaysSinceLastPlayed();

        int getNumberOfPurchases();

        int getNumberOfSessions();

        float getSessionPercentile();

        float getSpendPercentile();

        float getSpendProbability();

        float getHighSpenderProbability();

        float getTotalSpendNext28Days();
    }
}
