/*
 * Checks that one-off and repeat alarms survive a save and a reload through AlarmManager and
 * RepeatAlarmManager and through AlarmStore2 and AlarmStore, which are run side by side on the
 * same inputs. Each test writes through one instance and reads through a fresh one, so it compares
 * what reached disk rather than what one object holds in memory. DataFilesTest deletes the written
 * files after each test. The tests also pin the failure rules: a missing file reads as empty, and
 * a corrupt or locked file reads as empty and is then left untouched by later saves.
 */
using AlarmApp.Core;
using AlarmApp.Persistence;

namespace AlarmApp.Tests;

public class AlarmStoreTests : DataFilesTest
{
    [Fact]
    public void OneOffAlarmsAreAddedReloadedAndRemoved()
    {
        var at = new DateTime(2030, 1, 2, 7, 30, 0);

        var manager = new AlarmManager();
        // AddAlarm writes to disk by itself: the fresh manager below sees the alarm without any
        // explicit save call.
        manager.AddAlarm(new Alarm { Message = "core", DateTime = at, GoogleCalendarEventId = "ev1" });
        var reloaded = new AlarmManager();
        reloaded.LoadAlarms();
        var alarm = Assert.Single(reloaded.Alarms);
        Assert.Equal(("core", at, "ev1"), (alarm.Message, alarm.DateTime, alarm.GoogleCalendarEventId));
        reloaded.RemoveAlarm(alarm);
        // Reloading the first manager shows that RemoveAlarm persisted the removal, not only
        // dropped the alarm from reloaded's list.
        manager.LoadAlarms();
        Assert.Empty(manager.Alarms);

        var store = new AlarmStore2();
        store.AddAlarm(new Alarm { Message = "persistence", DateTime = at });
        var reloadedStore = new AlarmStore2();
        reloadedStore.Load();
        var stored = Assert.Single(reloadedStore.GetAlarms());
        Assert.Equal(("persistence", at), (stored.Message, stored.DateTime));
        reloadedStore.RemoveAlarm(stored);
        store.Load();
        Assert.Empty(store.GetAlarms());
    }

    [Fact]
    public void OnlyPastOneOffAlarmsAreDropped()
    {
        var manager = new AlarmManager();
        // One hour either side of now leaves plenty of margin, so the clock moving on between
        // setup and RemovePastAlarms cannot change which alarm counts as past.
        manager.AddAlarm(new Alarm { Message = "past", DateTime = DateTime.Now.AddHours(-1) });
        manager.AddAlarm(new Alarm { Message = "future", DateTime = DateTime.Now.AddHours(1) });
        manager.RemovePastAlarms();
        var reloaded = new AlarmManager();
        reloaded.LoadAlarms();
        Assert.Equal("future", Assert.Single(reloaded.Alarms).Message);
        // Clears the manager's leftover future alarm from alarms.json before the store half, so
        // that half starts from no saved alarms.
        File.Delete(PathOf("alarms.json"));

        var store = new AlarmStore2();
        store.AddAlarm(new Alarm { Message = "past", DateTime = DateTime.Now.AddHours(-1) });
        store.AddAlarm(new Alarm { Message = "future", DateTime = DateTime.Now.AddHours(1) });
        store.RemoveExpired();
        var reloadedStore = new AlarmStore2();
        reloadedStore.Load();
        Assert.Equal("future", Assert.Single(reloadedStore.GetAlarms()).Message);
    }

    [Fact]
    public void CorruptAlarmFilesReadAsEmptyAndAreNotSavedOver()
    {
        var manager = new AlarmManager();
        manager.AddAlarm(new Alarm { Message = "core" });
        var store = new AlarmStore2();
        store.AddAlarm(new Alarm { Message = "persistence" });
        var repeatManager = new RepeatAlarmManager();
        repeatManager.AddRepeatAlarm(new RepeatAlarm { RepeatType = "＊日毎", Detail = "1" });
        var repeatStore = new AlarmStore();
        repeatStore.AddAlarm(new RepeatAlarm { RepeatType = "＊日毎", Detail = "1" });
        // WrittenFiles finds each class's data file whatever name it has, and every one is
        // overwritten with the same unparseable text.
        foreach (var file in WrittenFiles())
        {
            File.WriteAllText(file, "[{ not json");
        }

        manager.LoadAlarms();
        store.Load();
        repeatManager.LoadRepeatAlarms();
        repeatStore.LoadAlarms();
        Assert.Empty(manager.Alarms);
        Assert.Empty(store.GetAlarms());
        Assert.Empty(repeatManager.RepeatAlarms);
        Assert.Empty(repeatStore.GetAlarms());

        manager.AddAlarm(new Alarm { Message = "core" });
        store.AddAlarm(new Alarm { Message = "persistence" });
        repeatManager.AddRepeatAlarm(new RepeatAlarm { RepeatType = "＊日毎", Detail = "1" });
        repeatStore.AddAlarm(new RepeatAlarm { RepeatType = "＊日毎", Detail = "1" });
        // The adds after a failed load must not save over the corrupt files: each file still holds
        // exactly the text written above, so data the app could not read is not replaced by a
        // one-item list.
        Assert.All(WrittenFiles(), file => Assert.Equal("[{ not json", File.ReadAllText(file)));
    }

    [Fact]
    public void AlarmFilesLockedThroughEveryRetryAreNotSavedOver()
    {
        var store = new AlarmStore2();
        store.AddAlarm(new Alarm { Message = "persistence" });
        var repeatStore = new AlarmStore();
        repeatStore.AddAlarm(new RepeatAlarm { RepeatType = "＊日毎", Detail = "1" });
        // Snoozed alarms go through the static AlarmStorage; only .json files are kept, which
        // leaves out other written files such as snooze_log.txt.
        AlarmStorage.SaveAlarms(new List<Alarm> { new() { Message = "snoozed" } });
        var saved = WrittenFiles().Where(f => f.EndsWith(".json")).ToDictionary(f => f, File.ReadAllText);

        // FileShare.None makes every other open of these files fail until the streams are
        // disposed, so each load has to give up after its retries and come back empty.
        var locks = saved.Keys.Select(f => new FileStream(f, FileMode.Open, FileAccess.ReadWrite, FileShare.None)).ToList();
        store.Load();
        repeatStore.LoadAlarms();
        Assert.Empty(AlarmStorage.LoadAlarms());
        // With the locks released, the saves below still must not write over the files after those
        // failed loads, and the dictionary comparison checks this text for text.
        locks.ForEach(l => l.Dispose());

        store.AddAlarm(new Alarm { Message = "new" });
        repeatStore.AddAlarm(new RepeatAlarm { RepeatType = "＊日毎", Detail = "2" });
        AlarmStorage.SaveAlarms(new List<Alarm> { new() { Message = "new" } });
        Assert.Equal(saved, saved.Keys.ToDictionary(f => f, File.ReadAllText));
    }

    [Fact]
    public void RepeatAlarmsAreAddedReloadedAndRemoved()
    {
        var alarm = new RepeatAlarm
        {
            RepeatType = "＊日毎", Detail = "3", Message = "water", Time = new TimeSpan(7, 15, 0),
            LastTriggered = new DateTime(2025, 4, 6, 7, 15, 0), CreatedAt = new DateTime(2025, 4, 1, 9, 0, 0),
            GoogleCalendarEventId = "ev1",
        };

        var manager = new RepeatAlarmManager();
        manager.AddRepeatAlarm(alarm);
        var reloaded = new RepeatAlarmManager();
        reloaded.LoadRepeatAlarms();
        // AssertSame compares the seven fields as one tuple, so a reloaded copy passes even though
        // it is a different object.
        AssertSame(alarm, Assert.Single(reloaded.RepeatAlarms));
        reloaded.RemoveRepeatAlarm(reloaded.RepeatAlarms[0]);
        manager.LoadRepeatAlarms();
        Assert.Empty(manager.RepeatAlarms);

        var store = new AlarmStore();
        store.AddAlarm(alarm);
        var reloadedStore = new AlarmStore();
        reloadedStore.LoadAlarms();
        AssertSame(alarm, Assert.Single(reloadedStore.GetAlarms()));
        reloadedStore.RemoveAlarm(reloadedStore.GetAlarms()[0]);
        store.LoadAlarms();
        Assert.Empty(store.GetAlarms());
    }

    [Fact]
    public void MissingRepeatFileGivesAnEmptyList()
    {
        var manager = new RepeatAlarmManager();
        // The item added in memory must be gone after the load: with no file, loading replaces the
        // list with an empty one instead of keeping what was there.
        manager.RepeatAlarms.Add(new RepeatAlarm());
        manager.LoadRepeatAlarms();
        Assert.Empty(manager.RepeatAlarms);

        var store = new AlarmStore();
        store.GetAlarms().Add(new RepeatAlarm());
        store.LoadAlarms();
        Assert.Empty(store.GetAlarms());
    }

    private static void AssertSame(RepeatAlarm expected, RepeatAlarm actual)
    {
        Assert.Equal(
            (expected.RepeatType, expected.Detail, expected.Message, expected.Time, expected.LastTriggered, expected.CreatedAt, expected.GoogleCalendarEventId),
            (actual.RepeatType, actual.Detail, actual.Message, actual.Time, actual.LastTriggered, actual.CreatedAt, actual.GoogleCalendarEventId));
    }
}
