/*
 * Pulls Google Calendar changes into the local alarm stores. RunSyncAsync holds a named mutex,
 * reloads settings and authorizes. It then runs PerformSyncAsync twice, first for the normal
 * calendar and then for the repeat calendar. Each pass asks for the events changed since that
 * calendar's stored sync token, applies them to the matching store, and saves the new token into
 * settings.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using AlarmApp.Core;

namespace AlarmApp.Persistence
{
    public class CalendarSync
    {
        /// <summary>
        /// The mutex has a name, so it is shared by every process on the machine that opens the
        /// same name, not only by this instance.
        /// </summary>
        private static readonly Mutex _syncMutex = new Mutex(false, "AlarmApp_GoogleSync_Mutex");

        private readonly CalendarSyncService _calendarService;
        private readonly AlarmStore2 _alarmStore;
        private readonly AlarmStore _repeatStore;

        public CalendarSync(CalendarSyncService calendarService, AlarmStore2 alarmStore, AlarmStore repeatStore)
        {
            _calendarService = calendarService;
            _alarmStore = alarmStore;
            _repeatStore = repeatStore;
        }

        public async Task<bool> RunSyncAsync()
        {
            try
            {
                // Waits up to 5 seconds. If another holder keeps the mutex past that, the run
                // returns false without touching settings or stores.
                if (!_syncMutex.WaitOne(TimeSpan.FromSeconds(5)))
                {
                    Console.WriteLine("API Sync Mutex timeout. Skipping.");
                    return false;
                }
            }
            catch (Exception mex)
            {
                Console.WriteLine($"API Sync Mutex error: {mex.Message}");
                return false;
            }

            try
            {
                Console.WriteLine("Starting Google Calendar Sync...");
                // Settings are reloaded from disk first, so the enabled flag, calendar ids and
                // tokens read below are the stored ones.
                SettingsStore.LoadSettings();

                if (!SettingsStore.GetSettings().GoogleSyncEnabled)
                {
                    Console.WriteLine("Sync is disabled in settings. Skipping.");
                    // A disabled sync counts as success. The finally block still releases the
                    // mutex on this early return.
                    return true;
                }

                // Each run authorizes, silently from the stored token; a failed authorization ends
                // the run before any calendar is read.
                if (!await _calendarService.AuthorizeAsync())
                {
                    Console.WriteLine("Could not authenticate with Google. Sync aborted.");
                    return false;
                }

                // Normal alarms are synced before repeat alarms; each calendar keeps its own sync
                // token, GoogleSyncToken and GoogleRepeatSyncToken.
                await PerformSyncAsync(SettingsStore.GetSettings().NormalAlarmCalendarId, false);
                await PerformSyncAsync(SettingsStore.GetSettings().RepeatAlarmCalendarId, true);

                Console.WriteLine("Google Calendar Sync completed successfully.");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Sync process failed: {ex}");
                return false;
            }
            finally
            {
                // The empty catch stops an exception from ReleaseMutex from replacing the result
                // already returned.
                try { _syncMutex.ReleaseMutex(); Console.WriteLine("Mutex released."); }
                catch { }
            }
        }

        /// <summary>
        /// An empty calendar id skips the pass and leaves its token unchanged. A null result from
        /// GetEventsAsync does the same.
        /// </summary>
        private async Task PerformSyncAsync(string calendarId, bool isRepeat)
        {
            if (string.IsNullOrEmpty(calendarId)) return;

            var result = await _calendarService.GetEventsAsync(calendarId, isRepeat ? SettingsStore.GetSettings().GoogleRepeatSyncToken : SettingsStore.GetSettings().GoogleSyncToken);
            if (result == null) return;

            var (events, nextToken) = result.Value;
            // Only updates and removals of normal alarms set this flag. AddAlarm calls and
            // removals from the repeat store do not set it.
            bool normalAlarmsChanged = false;

            foreach (var evt in events)
            {
                bool isEventRepeat = evt.Recurrence != null && evt.Recurrence.Count > 0;
                // Events with a recurrence rule belong only to the repeat pass and the rest only
                // to the normal pass; the other kind is skipped here. A cancelled event carries no
                // recurrence, so each pass looks for it among its own alarms.
                if (isEventRepeat != isRepeat && evt.Status != "cancelled") continue;

                if (evt.Status == "cancelled")
                {
                    if (isRepeat)
                    {
                        var rep = _repeatStore.GetAlarms().FirstOrDefault(a => a.GoogleCalendarEventId == evt.Id);
                        if (rep != null)
                        {
                            _repeatStore.RemoveAlarm(rep);
                        }
                    }
                    else
                    {
                        var ts = _alarmStore.GetAlarms().FirstOrDefault(a => a.GoogleCalendarEventId == evt.Id);
                        if (ts != null)
                        {
                            _alarmStore.RemoveAlarm(ts);
                            normalAlarmsChanged = true;
                        }
                    }
                    continue;
                }
                
                // Only the normal pass creates or updates alarms, and only for events whose start
                // has a date-time value. The repeat pass only removes alarms.
                if (!isRepeat && evt.Start?.DateTimeDateTimeOffset.HasValue == true)
                {
                    var matching = _alarmStore.GetAlarms().FirstOrDefault(a => a.GoogleCalendarEventId == evt.Id);
                    if (matching != null)
                    {
                        // The event's offset start is converted to local clock time before it is
                        // stored on the alarm.
                        matching.DateTime = evt.Start.DateTimeDateTimeOffset!.Value.LocalDateTime;
                        matching.Message = evt.Summary;
                        normalAlarmsChanged = true;
                    }
                    else
                    {
                        // An event id not yet in the store becomes a new alarm that carries that
                        // id, so a later change or cancellation of the event finds it.
                        var newAlarm = new Alarm 
                        { 
                            DateTime = evt.Start.DateTimeDateTimeOffset!.Value.LocalDateTime, 
                            Message = evt.Summary, 
                            GoogleCalendarEventId = evt.Id 
                        };
                        _alarmStore.AddAlarm(newAlarm);
                    }
                }
            }

            if (normalAlarmsChanged)
            {
                _alarmStore.Save();
            }

            // A null token after a 410 replaces the stored one, so the next sync is a full one.
            if (isRepeat) SettingsStore.GetSettings().GoogleRepeatSyncToken = nextToken;
            else SettingsStore.GetSettings().GoogleSyncToken = nextToken;
            // Settings are saved at the end of every pass that got a result, so the new token is
            // kept even when no alarm changed.
            SettingsStore.SaveSettings();
        }

    }
}
