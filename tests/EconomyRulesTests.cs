/*
 * Checks that EconomyStore.MidnightsBetween counts calendar midnights crossed, not elapsed days:
 * 23:50 to 00:10 the next day gives 1, while a same-day span gives 0.
 */
using System;
using Xunit;

public class EconomyRulesTests
{
    [Fact]
    public void MidnightsBetweenCountsCalendarDaysNotHours()
    {
        Assert.Equal(0, EconomyStore.MidnightsBetween(new DateTime(2026, 3, 4, 0, 5, 0), new DateTime(2026, 3, 4, 23, 55, 0)));
        Assert.Equal(1, EconomyStore.MidnightsBetween(new DateTime(2026, 3, 4, 23, 50, 0), new DateTime(2026, 3, 5, 0, 10, 0)));
        Assert.Equal(2, EconomyStore.MidnightsBetween(new DateTime(2026, 3, 4, 12, 0, 0), new DateTime(2026, 3, 6, 8, 0, 0)));
    }
}
