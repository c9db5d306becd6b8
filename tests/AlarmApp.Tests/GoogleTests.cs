/*
 * Runs GoogleCalendarService and CalendarSyncService through the same steps against StandInServer.
 * The results are checked in the server's own listing rather than read back through the clients.
 * Each test signs both clients in from the placed token and then compares what each one wrote:
 * event summaries, times and statuses, or recurrence rules and time zones. The holiday download is
 * first tried at an address nothing listens on, where it must fall back to the cache, and then at
 * the server's holiday route.
 */
using AlarmApp.Core;
using AlarmApp.Persistence;
using GoogleStandIn;

namespace AlarmApp.Tests;

public class GoogleTests : GoogleTest
{
    [Fact]
    public async Task AccountSignsInFromTheStoredTokenAndOut()
    {
        var core = new GoogleCalendarService();
        Assert.True(await core.AuthenticateAsync());
        Assert.True(core.IsAuthenticated());
        Assert.Equal(StandInServer.Email, await core.GetAuthenticatedUserEmailAsync());
        Assert.Equal(new[] { AlarmCalendar, RepeatCalendar }, (await core.GetCalendarListAsync())!.Items!.Select(c => c.Id));
        core.SignOut();
        Assert.False(core.IsAuthenticated());

        // The token is copied in again so that the second client signs in from a stored token,
        // whatever SignOut left behind.
        PlaceToken();
        var persistence = new CalendarSyncService();
        Assert.True(await persistence.AuthorizeAsync());
        Assert.True(persistence.HasToken());
        Assert.Equal(StandInServer.Email, await persistence.GetUserEmailAsync());
        Assert.Equal(new[] { AlarmCalendar, RepeatCalendar }, (await persistence.GetCalendarListAsync())!.Items!.Select(c => c.Id));
        persistence.DeleteToken();
        Assert.False(persistence.HasToken());
        // DeleteToken must leave no token in either service's folder, not only in its own.
        Assert.All(CredentialFolders, folder => Assert.False(File.Exists(Path.Combine(folder, TokenFileName))));
    }

    [Fact]
    public async Task AlarmEventsAreCreatedUpdatedAndDeleted()
    {
        // The alarm is two days ahead at 07:00 local time; EventsAsync converts each stored start
        // back to local time so that it compares equal to these values.
        var at = DateTime.Today.AddDays(2).AddHours(7);
        var core = new GoogleCalendarService();
        await core.AuthenticateAsync();
        var persistence = new CalendarSyncService();
        await persistence.AuthorizeAsync();

        var coreId = (await core.CreateEventAsync(AlarmCalendar, new Alarm { Message = "core", DateTime = at }))!.Id!;
        var persistenceId = (await persistence.InsertEventAsync(AlarmCalendar, new Alarm { Message = "persistence", DateTime = at }))!.Id!;
        // Without ordering, the server lists events in insertion order (event1, then event2), so
        // the core client's event comes first.
        Assert.Equal(new[] { ("core", at, "confirmed"), ("persistence", at, "confirmed") }, await EventsAsync());

        await core.UpdateEventAsync(AlarmCalendar, coreId, new Alarm { Message = "core moved", DateTime = at.AddHours(1) });
        await persistence.UpdateEventAsync(AlarmCalendar, persistenceId, new Alarm { Message = "persistence moved", DateTime = at.AddHours(2) });
        Assert.Equal(new[] { ("core moved", at.AddHours(1), "confirmed"), ("persistence moved", at.AddHours(2), "confirmed") }, await EventsAsync());

        Assert.True(await core.DeleteEventAsync(AlarmCalendar, coreId));
        Assert.True(await persistence.DeleteEventAsync(AlarmCalendar, persistenceId));
        // Deleted events stay in the listing with status cancelled because ListingAsync asks for
        // showDeleted=true, and their summaries and times still show the updates.
        Assert.Equal(new[] { ("core moved", at.AddHours(1), "cancelled"), ("persistence moved", at.AddHours(2), "cancelled") }, await EventsAsync());
    }

    [Fact]
    public async Task RepeatAlarmsBecomeRecurringEventsInTheCalendarsTimeZone()
    {
        var alarm = new RepeatAlarm { RepeatType = "平日毎日", Message = "weekdays", Time = new TimeSpan(7, 0, 0) };
        var core = new GoogleCalendarService();
        await core.AuthenticateAsync();
        var persistence = new CalendarSyncService();
        await persistence.AuthorizeAsync();

        var coreId = (await core.CreateRecurringEventAsync(AlarmCalendar, alarm))!.Id!;
        var persistenceId = (await persistence.InsertRepeatEventAsync(AlarmCalendar, alarm))!.Id!;
        // The core client's event must carry exactly the rule from RruleConverter, and the other
        // client's event exactly the one from RepeatLabelFormatter, in listing order.
        var rules = new[] { RruleConverter.ToRrule(alarm)!.Single(), RepeatLabelFormatter.GetRepeatLabels(alarm).Single() };
        Assert.Equal(rules, await RecurrenceAsync());

        alarm.RepeatType = "毎年特定の日";
        alarm.Detail = "2024-02-29";
        await core.UpdateRecurringEventAsync(AlarmCalendar, coreId, alarm);
        await persistence.UpdateRepeatEventAsync(AlarmCalendar, persistenceId, alarm);
        rules = new[] { RruleConverter.ToRrule(alarm)!.Single(), RepeatLabelFormatter.GetRepeatLabels(alarm).Single() };
        Assert.Equal(rules, await RecurrenceAsync());
    }

    [Fact]
    public async Task EmptyOrUnknownCalendarGivesNothing()
    {
        var alarm = new Alarm { Message = "nowhere", DateTime = DateTime.Today.AddDays(1) };
        var repeat = new RepeatAlarm { RepeatType = "週末毎日", Time = new TimeSpan(8, 0, 0) };
        var core = new GoogleCalendarService();
        await core.AuthenticateAsync();
        var persistence = new CalendarSyncService();
        await persistence.AuthorizeAsync();

        // StandInServer answers 404 for an unknown calendar, and both clients must turn that into
        // null or false instead of throwing.
        Assert.Null(await core.CreateEventAsync("", alarm));
        Assert.Null(await core.CreateEventAsync("unknown", alarm));
        Assert.Null(await core.CreateRecurringEventAsync("unknown", repeat));
        Assert.False(await core.DeleteEventAsync("unknown", "event1"));
        Assert.Null(await persistence.InsertEventAsync("", alarm));
        Assert.Null(await persistence.InsertEventAsync("unknown", alarm));
        Assert.Null(await persistence.InsertRepeatEventAsync("unknown", repeat));
        Assert.False(await persistence.DeleteEventAsync("unknown", "event1"));
    }

    [Fact]
    public async Task HolidaysAreDownloadedElseReadFromTheCache()
    {
        // Starting and then stopping a listener reserves a port number with nothing listening on
        // it, so the download fails with a refused connection.
        var closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        closed.Start();
        var closedUrl = $"http://127.0.0.1:{((System.Net.IPEndPoint)closed.LocalEndpoint).Port}/api/v1/date.json";
        closed.Stop();
        // Both files get the same marker day, which covers whichever file each holiday class
        // reads.
        File.WriteAllText(PathOf("holidays.json"), "{\"2025-01-02\": \"cached\"}");
        File.WriteAllText(PathOf("holidays_cache.json"), "{\"2025-01-02\": \"cached\"}");

        SettingsManager.Current.HolidayApiUrl = closedUrl;
        SettingsStore.GetSettings().HolidayApiUrl = closedUrl;
        await HolidayService.LoadHolidaysAsync();
        await HolidayCalendar.DownloadHolidaysAsync();
        Assert.True(HolidayService.IsHoliday(new DateTime(2025, 1, 2)));
        Assert.True(HolidayCalendar.IsHoliday(new DateTime(2025, 1, 2)));

        SettingsManager.Current.HolidayApiUrl = Url + "api/v1/date.json";
        SettingsStore.GetSettings().HolidayApiUrl = Url + "api/v1/date.json";
        await HolidayService.LoadHolidaysAsync();
        await HolidayCalendar.DownloadHolidaysAsync();
        // 5 May is Children's Day.
        Assert.True(HolidayService.IsHoliday(new DateTime(2026, 5, 5)));
        Assert.True(HolidayCalendar.IsHoliday(new DateTime(2026, 5, 5)));
        // A successful download replaces the cached days instead of merging with them, so the
        // marker day is gone.
        Assert.False(HolidayService.IsHoliday(new DateTime(2025, 1, 2)));
        Assert.Contains("2026-05-05", File.ReadAllText(PathOf("holidays.json")));
        Assert.Contains("2026-05-05", File.ReadAllText(PathOf("holidays_cache.json")));
    }

    /// <summary>
    /// Each event becomes (summary, local start time, status), in listing order.
    /// </summary>
    private async Task<(string, DateTime, string)[]> EventsAsync() =>
        (await ListingAsync(AlarmCalendar)).Select(e => (
            e!["summary"]!.ToString(),
            DateTimeOffset.Parse(e["start"]!["dateTime"]!.ToString()).LocalDateTime,
            e["status"]!.ToString())).ToArray();

    private async Task<string[]> RecurrenceAsync()
    {
        var events = await ListingAsync(AlarmCalendar);
        // Every start must carry the alarm calendar's zone, Asia/Tokyo on this server, and Single
        // requires exactly one recurrence line per event.
        Assert.All(events, e => Assert.Equal("Asia/Tokyo", e!["start"]!["timeZone"]!.ToString()));
        return events.Select(e => e!["recurrence"]!.AsArray().Single()!.ToString()).ToArray();
    }
}
