/*
 * Unit tests for the static registries in Cache, which record listing URLs, update URLs, phones
 * under a numeric key, new-house links and LP ids. The tests expect a registry to report an entry
 * only after it has been added, and to ignore an add for a key until a check on that key has
 * created the key's entry. Further tests cover concurrent adds, taking items from the monitor task
 * bag, keeping registries and keys apart, and the form of Path.AppDir.
 */
using System;
using System.Threading;
using SELVOLIN.Utli;
using Xunit;

public class CacheTests
{
    // The registries are static and shared: every test uses keys of its own.

    [Fact]
    public void ListingUrlIsSeenOnceAdded()
    {
        Assert.False(Cache.CheckExist("listing", "u1"));
        Cache.AddAlready("listing", "u1");
        Assert.True(Cache.CheckExist("listing", "u1"));
        Assert.False(Cache.CheckExist("listing", "u2"));

        // Crawler threads adding to the same web name at once lose no URL.
        Cache.CheckExist("threads", "");
        Action add = () => { for (int i = 0; i < 200000; i++) Cache.AddAlready("threads", i.ToString()); };
        var threads = new[] { new Thread(() => add()), new Thread(() => add()) };
        foreach (var t in threads) t.Start();
        foreach (var t in threads) t.Join();
        // Both threads add the same strings "0" to "199999", so 2 × 200000 = 400000 means every
        // call is kept, repeats included, and none is lost to a race.
        Assert.Equal(400000, Cache.already["threads"].Count);
    }

    [Fact]
    public void UpdateUrlIsSeenOnceAdded()
    {
        Assert.False(Cache.CheckUpdateExist("update", "u1"));
        Cache.AddUpdateAlready("update", "u1");
        Assert.True(Cache.CheckUpdateExist("update", "u1"));
    }

    [Fact]
    public void PhoneIsSeenOnceAdded()
    {
        Assert.False(Cache.CheckPhoneExist(110, "555"));
        Cache.AddAlreadyPhone(110, "555");
        Assert.True(Cache.CheckPhoneExist(110, "555"));
    }

    [Fact]
    public void NewHouseLinkIsSeenOnceAdded()
    {
        Assert.False(Cache.CheckNewHouseExist("house", "l1"));
        Cache.AddAlreadyNewHouse("house", "l1");
        Assert.True(Cache.CheckNewHouseExist("house", "l1"));
    }

    [Fact]
    public void LPIdIsSeenOnceAdded()
    {
        // Per LPCheckSeedsOnlyTheFirstId, this first check also records id 1 for the key, so the
        // later add of 2 is kept.
        Assert.False(Cache.CheckLPExist("lp", 1));
        Cache.AddAlreadyLP("lp", 2);
        Assert.True(Cache.CheckLPExist("lp", 2));
    }

    [Fact]
    public void RemoveMonitorTakesOneTask()
    {
        Cache._monitorTask.Add("t1");
        Cache._monitorTask.Add("t2");
        Cache.RemoveMonitor();
        Assert.Single(Cache._monitorTask);
        Cache.RemoveMonitor();
        Assert.Empty(Cache._monitorTask);
    }

    [Fact]
    public void RemoveMonitorOnEmptyBagChangesNothing()
    {
        // The bag is shared and static, so it is drained first so that RemoveMonitor is called on
        // an empty bag.
        while (Cache._monitorTask.TryTake(out _)) { }
        Cache.RemoveMonitor();
        Assert.Empty(Cache._monitorTask);
    }

    [Fact]
    public void AddBeforeCheckIsIgnored()
    {
        Cache.AddAlready("early", "u");
        Cache.AddUpdateAlready("early", "u");
        Cache.AddAlreadyPhone(-1, "p");
        Cache.AddAlreadyNewHouse("early", "l");
        Cache.AddAlreadyLP("early", 5);
        Assert.False(Cache.CheckExist("early", "u"));
        Assert.False(Cache.CheckUpdateExist("early", "u"));
        Assert.False(Cache.CheckPhoneExist(-1, "p"));
        Assert.False(Cache.CheckNewHouseExist("early", "l"));
        Assert.False(Cache.CheckLPExist("early", 5));
    }

    [Fact]
    public void UpdateTrackingStaysApartFromCollection()
    {
        Cache.CheckExist("apart", "u");
        Cache.AddAlready("apart", "u");
        Assert.False(Cache.CheckUpdateExist("apart", "u"));
        Cache.AddUpdateAlready("apart", "v");
        Assert.False(Cache.CheckExist("apart", "v"));
    }

    [Fact]
    public void OtherMunicipalityPhonesStayApart()
    {
        Cache.CheckPhoneExist(210, "777");
        Cache.AddAlreadyPhone(210, "777");
        Assert.False(Cache.CheckPhoneExist(211, "777"));
    }

    [Fact]
    public void LPCheckSeedsOnlyTheFirstId()
    {
        // The first LP check on a new key returns false but records its id, so 7 is found next
        // time; later checks record nothing, so 8 stays absent.
        Assert.False(Cache.CheckLPExist("seed", 7));
        Assert.True(Cache.CheckLPExist("seed", 7));
        Assert.False(Cache.CheckLPExist("seed", 8));
        Assert.False(Cache.CheckLPExist("seed", 8));
    }

    [Fact]
    public void AppDirIsParentOfBaseWithBackslash()
    {
        string dir = Path.AppDir;
        Assert.EndsWith("\\", dir);
        // Trailing separators are trimmed so GetDirectoryName returns the parent; for example
        // "C:\app\bin\" becomes "C:\app\bin", whose parent "C:\app" gives "C:\app\".
        string parent = System.IO.Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/', '\\'));
        Assert.Equal(parent + "\\", dir);
    }
}
