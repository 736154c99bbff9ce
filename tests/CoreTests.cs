using System;
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    class TestManager : SingletonGO2<TestManager>
    {
        public bool loaded;

        protected override IEnumerator Load(bool loadAll = true)
        {
            yield return null;
            yield return new WaitForEndOfFrame();
            loaded = true;
        }
    }

    class Loader : MonoBehaviour
    {
        public bool done;

        IEnumerator Start()
        {
            yield return StartCoroutine(TestManager.LoadManager());
            done = TestManager.Instance.loaded;
        }
    }

    [Fact]
    public void LoadManagerSetsInstanceAndWaitsForLoad()
    {
        GameHost.Start(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
        Loader loader = new GameObject("loader").AddComponent<Loader>();
        GameHost.Execute("frames 1");
        Assert.NotNull(TestManager.Instance);
        Assert.False(loader.done);
        GameHost.Execute("frames 3");
        Assert.True(loader.done);
    }

    [Fact]
    public void ShuffleIndexIsAPermutation()
    {
        int[] shuffled = Shuffle.ShuffleIndex(30);
        Assert.Equal(Enumerable.Range(0, 30), shuffled.OrderBy(i => i));
    }

    [Fact]
    public void NextDayIsTheNextMidnight()
    {
        int expected = (int)(DateTime.Today.AddDays(1) - new DateTime(2016, 4, 1).ToLocalTime()).TotalMinutes;
        Assert.Equal(expected, TimeStemp.GetNextDay());
    }
}
