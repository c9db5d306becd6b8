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
        manager.AddAlarm(new Alarm { Message = "core", DateTime = at, GoogleCalendarEventId = "ev1" });
        var reloaded = new AlarmManager();
        reloaded.LoadAlarms();
        var alarm = Assert.Single(reloaded.Alarms);
        Assert.Equal(("core", at, "ev1"), (alarm.Message, alarm.DateTime, alarm.GoogleCalendarEventId));
        reloaded.RemoveAlarm(alarm);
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
}
