/*
 * Runs one sync pass between Google Calendar and the local alarm lists, guarded so that only one
 * process syncs at a time. PerformSafeSyncAsync takes a named system mutex, reloads settings and
 * signs in. It then syncs the normal-alarm calendar and the repeat-alarm calendar in that order,
 * each with its own stored sync token. SyncAlarmsAsync applies the returned events to the
 * AlarmManager or RepeatAlarmManager it was given, changing their lists in place, then writes the
 * new token into settings and saves them.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Calendar.v3.Data;

namespace AlarmApp.Core
{
    /// <summary>
    /// Googleカレンダーとの同期処理を堅牢に実行します。
    /// </summary>
    public class GoogleSyncManager
    {
        /// <summary>
        /// The Global\ prefix places the mutex in the machine-wide namespace, so instances running
        /// in different sessions also exclude each other. False means the mutex is created without
        /// being owned.
        /// </summary>
        private static readonly Mutex GoogleSyncMutex = new Mutex(false, @"Global\RemindAlarmGoogleSyncMutex_A8B4C1D9");
        private readonly GoogleCalendarService _googleService;
        private readonly AlarmManager _alarmManager;
        private readonly RepeatAlarmManager _repeatAlarmManager;

        public GoogleSyncManager(GoogleCalendarService googleService, AlarmManager alarmManager, RepeatAlarmManager repeatAlarmManager)
        {
            _googleService = googleService;
            _alarmManager = alarmManager;
            _repeatAlarmManager = repeatAlarmManager;
        }

        /// <summary>
        /// 安全な方法でGoogleカレンダーとの同期を実行します。
        /// </summary>
        /// <returns>成功した場合はtrue、他のプロセスが実行中の場合などはfalse。</returns>
        public async Task<bool> PerformSafeSyncAsync()
        {
            // 5秒以内にMutexを取得できなければ、処理は行わない
            if (!GoogleSyncMutex.WaitOne(TimeSpan.FromSeconds(5)))
            {
                Console.WriteLine("[SYNC SKIP] Mutex lock could not be acquired. Another sync process is likely running.");
                return false;
            }

            try
            {
                Console.WriteLine("[SYNC START] Mutex lock acquired. Starting synchronization.");
                // Settings are reloaded on every run, so the enabled flag, calendar ids and tokens
                // written by another process are picked up.
                SettingsManager.LoadSettings();
                if (!SettingsManager.Current.GoogleSyncEnabled)
                {
                    Console.WriteLine("[SYNC SKIP] Google Sync is disabled in settings.");
                    return true; // 成功扱い
                }

                // A stored token alone leaves no live service, so each run signs in, silently from
                // that token.
                if (!await _googleService.AuthenticateAsync())
                {
                    Console.WriteLine("[SYNC FAIL] Authentication failed.");
                    return false;
                }

                // 通常アラームの同期
                await SyncAlarmsAsync(SettingsManager.Current.NormalAlarmCalendarId, false);

                // 繰り返しアラームの同期
                await SyncAlarmsAsync(SettingsManager.Current.RepeatAlarmCalendarId, true);

                Console.WriteLine("[SYNC SUCCESS] Synchronization completed successfully.");
                return true;
            }
            catch (Exception ex)
            {
                // 予期せぬエラー
                Console.WriteLine((string)$"[SYNC FATAL ERROR] An unhandled exception occurred during sync: {ex}");
                // Any exception that escapes the steps above ends here as false; the finally block
                // still releases the mutex.
                return false;
            }
            finally
            {
                // 必ずMutexを解放する
                GoogleSyncMutex.ReleaseMutex();
                Console.WriteLine("[SYNC END] Mutex lock released.");
            }
        }

        /// <summary>
        /// 指定されたカレンダーのイベントをローカルのアラームと同期します。
        /// </summary>
        private async Task SyncAlarmsAsync(string calendarId, bool isRepeat)
        {
            // With no calendar configured for this kind, the pass is skipped and its stored token
            // is left as it is.
            if (string.IsNullOrEmpty(calendarId)) return;

            var result = await _googleService.SyncEventsAsync(calendarId, isRepeat ? SettingsManager.Current.GoogleRepeatSyncToken : SettingsManager.Current.GoogleSyncToken);
            // A null result (no service or a failed request) also leaves the stored token
            // untouched, so the next run retries from the same point.
            if (result == null) return;

            var (events, newSyncToken) = result.Value;
            bool alarmsChanged = false;

            foreach (var ev in events)
            {
                var isThisRecurring = ev.Recurrence != null && ev.Recurrence.Count > 0;
                // Events whose recurrence kind does not match this pass are skipped; a cancelled
                // event carries no recurrence, so each pass looks for it among its own alarms.
                if (isRepeat != isThisRecurring && ev.Status != "cancelled") continue;

                // In the repeat pass only cancellations change local data. Other recurring events
                // do nothing, because the branch below requires !isRepeat.
                if (ev.Status == "cancelled")
                {
                    if (isRepeat)
                    {
                        // Matching is by GoogleCalendarEventId; a cancelled event with no linked
                        // local alarm is ignored.
                        var alarmToRemove = _repeatAlarmManager.RepeatAlarms.FirstOrDefault(a => a.GoogleCalendarEventId == ev.Id);
                        if (alarmToRemove != null) _repeatAlarmManager.RemoveRepeatAlarm(alarmToRemove);
                    }
                    else
                    {
                        var alarmToRemove = _alarmManager.Alarms.FirstOrDefault(a => a.GoogleCalendarEventId == ev.Id);
                        if (alarmToRemove != null)
                        {
                            _alarmManager.RemoveAlarm(alarmToRemove);
                            alarmsChanged = true;
                        }
                    }
                }
                else if (!isRepeat && ev.Start?.DateTimeDateTimeOffset.HasValue == true)
                {
                    // Only timed events reach here, since all-day events have no
                    // DateTimeDateTimeOffset. A linked alarm takes the event's start converted to
                    // local time, so 00:00Z becomes 09:00 on a UTC+9 machine, and it takes the
                    // event's summary.
                    var alarmToUpdate = _alarmManager.Alarms.FirstOrDefault(a => a.GoogleCalendarEventId == ev.Id);
                    if (alarmToUpdate != null)
                    {
                        alarmToUpdate.DateTime = ev.Start.DateTimeDateTimeOffset!.Value.LocalDateTime;
                        alarmToUpdate.Message = ev.Summary;
                        alarmsChanged = true;
                    }
                    else
                    {
                        // New alarms go through AddAlarm, which saves at once, so they do not set
                        // alarmsChanged.
                        var newAlarm = new Alarm { DateTime = ev.Start.DateTimeDateTimeOffset!.Value.LocalDateTime, Message = ev.Summary, GoogleCalendarEventId = ev.Id };
                        _alarmManager.AddAlarm(newAlarm);
                    }
                }
            }

            // Alarms updated in place are written here once, after all events have been applied.
            if (alarmsChanged) _alarmManager.SaveAlarms();
            // A null token after a 410 replaces the stored one, so the next sync is a full one.
            if (isRepeat) SettingsManager.Current.GoogleRepeatSyncToken = newSyncToken;
            else SettingsManager.Current.GoogleSyncToken = newSyncToken;
            SettingsManager.SaveSettings();
        }
    }
}
