/*
 * Runs each calendar sync scenario against both sync implementations, chosen by the InlineData
 * flag. A separately authenticated service edits the calendars, a sync runs, and freshly loaded
 * stores show what was saved. Cases cover pulled creates, updates and deletes, deleted recurring
 * events, full syncs longer than one page, disabled sync and a dead token. Tokens are always read
 * back through the core settings.
 */
using AlarmApp.Core;
using AlarmApp.Persistence;
using Nito.AsyncEx;

namespace AlarmApp.Tests;

/// <summary>
/// Each sync runs on one thread with a synchronization context, as on the app's UI thread, through a
/// fresh manager over a fresh service that has only the stored token on disk.
/// </summary>
public class SyncTests : GoogleTest
{
    /// <summary>
    /// Bundles one side's sync call, alarm and repeat lists, and repeat-adding action, so each test
    /// body runs unchanged for either side.
    /// </summary>
    private record Twin(Func<Task<bool>> Sync, List<Alarm> Alarms, List<RepeatAlarm> Repeats, Action<RepeatAlarm> AddRepeat);

    /// <summary>
    /// Builds every object anew and loads from disk, so nothing carries over in memory between
    /// calls.
    /// </summary>
    private static Twin Fresh(bool core)
    {
        if (core)
        {
            var alarms = new AlarmManager();
            alarms.LoadAlarms();
            var repeats = new RepeatAlarmManager();
            repeats.LoadRepeatAlarms();
            var manager = new GoogleSyncManager(new GoogleCalendarService(), alarms, repeats);
            return new Twin(manager.PerformSafeSyncAsync, alarms.Alarms, repeats.RepeatAlarms, repeats.AddRepeatAlarm);
        }

        var store = new AlarmStore2();
        store.Load();
        var repeatStore = new AlarmStore();
        repeatStore.LoadAlarms();
        var sync = new CalendarSync(new CalendarSyncService(), store, repeatStore);
        return new Twin(sync.RunSyncAsync, store.GetAlarms(), repeatStore.GetAlarms(), repeatStore.AddAlarm);
    }

    private static async Task<List<Alarm>> SyncAsync(bool core)
    {
        var twin = Fresh(core);
        Assert.True(await twin.Sync());
        // The result comes from a second fresh load, so only what the sync saved to disk is
        // checked.
        return Fresh(core).Alarms;
    }

    private static string? SavedToken(bool repeat = false)
    {
        // Reloads from disk so the token either side saved is seen through the core settings.
        SettingsManager.LoadSettings();
        return repeat ? SettingsManager.Current.GoogleRepeatSyncToken : SettingsManager.Current.GoogleSyncToken;
    }

    private static void SaveSyncSettings(string? normalCalendar, string? repeatCalendar, bool enabled = true, string? token = null)
    {
        SettingsManager.Current.GoogleSyncEnabled = enabled;
        SettingsManager.Current.NormalAlarmCalendarId = normalCalendar;
        SettingsManager.Current.RepeatAlarmCalendarId = repeatCalendar;
        // Clears any stored token unless one is passed in.
        SettingsManager.Current.GoogleSyncToken = token;
        SettingsManager.SaveSettings();
    }

    private static async Task<GoogleCalendarService> PusherAsync()
    {
        // A separate authenticated service acts as another client editing the calendar.
        var pusher = new GoogleCalendarService();
        Assert.True(await pusher.AuthenticateAsync());
        return pusher;
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void CalendarChangesArePulledIntoTheAlarms(bool core) => AsyncContext.Run(async () =>
    {
        SaveSyncSettings(AlarmCalendar, RepeatCalendar);
        var at = DateTime.Today.AddDays(3).AddHours(8);
        var pusher = await PusherAsync();
        var eventId = (await pusher.CreateEventAsync(AlarmCalendar, new Alarm { Message = "dentist", DateTime = at }))!.Id!;

        var alarm = Assert.Single(await SyncAsync(core));
        Assert.Equal(("dentist", at, eventId), (alarm.Message, alarm.DateTime, alarm.GoogleCalendarEventId));
        Assert.NotNull(SavedToken());

        await pusher.UpdateEventAsync(AlarmCalendar, eventId, new Alarm { Message = "dentist moved", DateTime = at.AddHours(2) });
        alarm = Assert.Single(await SyncAsync(core));
        Assert.Equal(("dentist moved", at.AddHours(2), eventId), (alarm.Message, alarm.DateTime, alarm.GoogleCalendarEventId));
        Assert.NotNull(SavedToken());

        await pusher.DeleteEventAsync(AlarmCalendar, eventId);
        // Deleting the event removes its alarm, and each sync still leaves a saved token.
        Assert.Empty(await SyncAsync(core));
        Assert.NotNull(SavedToken());
    });

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeletedRecurringEventRemovesTheRepeatAlarm(bool core) => AsyncContext.Run(async () =>
    {
        SaveSyncSettings(AlarmCalendar, RepeatCalendar);
        var pusher = await PusherAsync();
        var alarm = new RepeatAlarm { RepeatType = "週末毎日", Message = "run", Time = new TimeSpan(6, 30, 0) };
        alarm.GoogleCalendarEventId = (await pusher.CreateRecurringEventAsync(RepeatCalendar, alarm))!.Id;
        // The repeat alarm linked to the recurring event is stored first, and the next sync must
        // keep it.
        Fresh(core).AddRepeat(alarm);
        await SyncAsync(core);
        Assert.Single(Fresh(core).Repeats);

        await pusher.CreateEventAsync(AlarmCalendar, new Alarm { Message = "dentist", DateTime = DateTime.Today.AddDays(2) });
        // A recurring event is deleted while a one-off event appears, so one sync must apply both
        // calendars' changes and save both tokens.
        await pusher.DeleteEventAsync(RepeatCalendar, alarm.GoogleCalendarEventId!);
        Assert.Equal("dentist", Assert.Single(await SyncAsync(core)).Message);
        Assert.Empty(Fresh(core).Repeats);
        Assert.NotNull(SavedToken());
        Assert.NotNull(SavedToken(repeat: true));
    });

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void FullSyncOfACalendarLongerThanAPageKeepsItsToken(bool core) => AsyncContext.Run(async () =>
    {
        SaveSyncSettings(AlarmCalendar, null);
        var pusher = await PusherAsync();
        // A listing page holds 250 events; these lie past the full sync's one-year window.
        for (var i = 0; i < 250; i++) await pusher.CreateEventAsync(AlarmCalendar, new Alarm { Message = "later", DateTime = DateTime.Today.AddYears(2) });
        // Only this event lies inside the window, behind a full page of far-future events; it must
        // still be pulled and a token saved.
        await pusher.CreateEventAsync(AlarmCalendar, new Alarm { Message = "dentist", DateTime = DateTime.Today.AddDays(1) });

        Assert.Equal("dentist", Assert.Single(await SyncAsync(core)).Message);
        Assert.NotNull(SavedToken());
    });

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DisabledSyncChangesNoFile(bool core) => AsyncContext.Run(async () =>
    {
        SaveSyncSettings(AlarmCalendar, RepeatCalendar, enabled: false);
        await (await PusherAsync()).CreateEventAsync(AlarmCalendar, new Alarm { Message = "ignored", DateTime = DateTime.Today.AddDays(1) });
        // With sync off, the call must still report success yet leave every written file's name
        // and text as in this snapshot.
        var before = WrittenFiles().ToDictionary(f => f, File.ReadAllText);

        Assert.True(await Fresh(core).Sync());
        Assert.Equal(before, WrittenFiles().ToDictionary(f => f, File.ReadAllText));
    });

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void DeadTokenIsDroppedAndTheNextSyncIsFull(bool core) => AsyncContext.Run(async () =>
    {
        SaveSyncSettings(AlarmCalendar, RepeatCalendar);
        await SyncAsync(core);
        Assert.NotNull(SavedToken(repeat: true));
        // Only the normal calendar's token is made dead; the repeat token from the first sync
        // stays.
        SaveSyncSettings(AlarmCalendar, RepeatCalendar, token: "dead-token");
        await (await PusherAsync()).CreateEventAsync(AlarmCalendar, new Alarm { Message = "gym", DateTime = DateTime.Today.AddDays(1) });

        // The dead token makes this sync pull nothing and clear that token, while the repeat token
        // survives. SyncAsync still asserts success.
        Assert.Empty(await SyncAsync(core));
        Assert.Null(SavedToken());
        Assert.NotNull(SavedToken(repeat: true));
        // With no token left, the next sync is full and picks up the event.
        Assert.Equal("gym", Assert.Single(await SyncAsync(core)).Message);
        Assert.NotNull(SavedToken());
    });
}
