using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    [Fact]
    public void ShuffleIndexIsAPermutation()
    {
        int[] shuffled = Shuffle.ShuffleIndex(30);
        Assert.Equal(Enumerable.Range(0, 30), shuffled.OrderBy(i => i));
    }

    [Fact]
    public void NextDayIsTheNextMidnight()
    {
        int now = TimeStemp.GetTimeStemp();
        int next = TimeStemp.GetNextDay();
        // A midnight, whole days after the stamps' first one, within the next day (a minute either
        // way for a call that straddles a minute or midnight).
        Assert.Equal(0, next % (24 * 60));
        Assert.InRange(next - now, 0, 24 * 60 + 1);
    }
}
