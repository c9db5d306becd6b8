// The caller's part, as an app uses the library: dotnet run --project example [stand-in URL]
using AlarmApp.Core;
using Nito.AsyncEx;

// The app's UI thread: one thread with a synchronization context.
AsyncContext.Run(async () =>
{
    // The settings are loaded into SettingsManager.Current before anything below reads or changes
    // them.
    SettingsManager.LoadSettings();
    Console.WriteLine($"Settings: snooze {SettingsManager.Current.SnoozeMinutes} min, premium {SettingsManager.Current.IsPremiumActivated}");
    var standIn = args.Length > 0 ? args[0].TrimEnd('/') + "/" : null;
    if (standIn != null)
    {
        SettingsManager.Current.GoogleApiBaseUri = standIn;
        // The holiday URL is built by plain concatenation onto the same server, which is why
        // standIn must end in a slash. Both URLs are saved before the download.
        SettingsManager.Current.HolidayApiUrl = standIn + "api/v1/date.json";
        SettingsManager.SaveSettings();
        await HolidayService.LoadHolidaysAsync();
    }
    else
    {
        // Offline, the holidays come from the cache file that an earlier download wrote.
        HolidayService.LoadHolidaysFromCache();
    }
    Console.WriteLine($"Holidays: 2026-05-05 is a holiday: {HolidayService.IsHoliday(new DateTime(2026, 5, 5))}");

    var alarms = new AlarmManager();
    alarms.LoadAlarms();
    // The alarm is due at 09:00 tomorrow, so it lies in the future during the run.
    var alarm = new Alarm { Message = "Dentist", DateTime = DateTime.Today.AddDays(1).AddHours(9) };
    alarms.AddAlarm(alarm);
    Console.WriteLine($"One-off alarms: {alarms.Alarms.Count}, added {alarm.Message} at {alarm.DateTime:yyyy-MM-dd HH:mm}");

    var repeats = new RepeatAlarmManager();
    repeats.LoadRepeatAlarms();
    var repeat = new RepeatAlarm { RepeatType = "平日毎日", Message = "Wake up", Time = new TimeSpan(7, 0, 0), CreatedAt = DateTime.Now };
    repeats.AddRepeatAlarm(repeat);
    Console.WriteLine($"Repeat alarms: {repeats.RepeatAlarms.Count}, added {repeat.Message}: {RepeatAlarmManager.GetDescription(repeat)}");
    // ToRrule may return null, hence the ?.; Single() expects exactly one rule for this repeat
    // type.
    Console.WriteLine($"  next: {RepeatAlarmManager.GetNextOccurrence(repeat, DateTime.Now):yyyy-MM-dd HH:mm}, {RruleConverter.ToRrule(repeat)?.Single()}");

    // The snooze is keyed by the alarm's message. [^1] takes the last entry of the reloaded list
    // and throws if that list is empty.
    SnoozeManager.AddSnooze(alarm.Message);
    var snoozed = SnoozeManager.LoadSnoozedAlarms();
    Console.WriteLine($"Snoozed: {snoozed.Count}, the last until {snoozed[^1].DateTime:HH:mm:ss}");

    // Loads the saved Pomodoro status, moves it one step and saves the result, so each run of the
    // example advances it once more.
    var pomodoro = PomodoroManager.AdvanceState(PomodoroManager.LoadStatus());
    PomodoroManager.SaveStatus(pomodoro);
    Console.WriteLine($"Pomodoro: {pomodoro.CurrentState}, cycle {pomodoro.CycleCount}, until {pomodoro.TargetTime:HH:mm:ss}");

    // Offline runs stop here, because everything below talks to the Google API at standIn.
    if (standIn == null) return;
    var google = new GoogleCalendarService();
    Console.WriteLine($"Signed in: {await google.AuthenticateAsync()}, as {await google.GetAuthenticatedUserEmailAsync()}");
    var calendars = await google.GetCalendarListAsync();
    // A null list or null Items prints no calendars instead of throwing.
    foreach (var calendar in calendars?.Items ?? new List<Google.Apis.Calendar.v3.Data.CalendarListEntry>())
    {
        Console.WriteLine($"  calendar {calendar.Id}: {calendar.Summary}");
    }

    // The alarm goes to the first listed calendar. With no calendars, the empty id makes
    // CreateEventAsync give null, so created?.Id stays null.
    var calendarId = calendars?.Items?.FirstOrDefault()?.Id ?? "";
    var created = await google.CreateEventAsync(calendarId, alarm);
    Console.WriteLine($"Pushed {alarm.Message} as event {created?.Id} ({created?.Status})");
    // Storing the event id on the alarm and saving it links the local alarm to its calendar event
    // for the sync below.
    alarm.GoogleCalendarEventId = created?.Id;
    alarms.SaveAlarms();

    // The sync is enabled and given the one-off alarm calendar, and both are saved before it runs.
    SettingsManager.Current.GoogleSyncEnabled = true;
    SettingsManager.Current.NormalAlarmCalendarId = calendarId;
    SettingsManager.SaveSettings();
    // The sync gets both managers, and the alarm list and GoogleSyncToken are printed afterwards
    // to show its effect.
    var synced = await new GoogleSyncManager(google, alarms, repeats).PerformSafeSyncAsync();
    Console.WriteLine($"Synced: {synced}, token {SettingsManager.Current.GoogleSyncToken}");
    foreach (var a in alarms.Alarms)
    {
        Console.WriteLine($"  alarm {a.DateTime:yyyy-MM-dd HH:mm} {a.Message} event {a.GoogleCalendarEventId}");
    }
    Console.WriteLine($"  repeat alarms: {repeats.RepeatAlarms.Count}");
});
