/*
 * Wraps the Google Calendar API so alarms can be mirrored as calendar events. AuthorizeAsync runs
 * the OAuth flow, caches the token on disk and stores one CalendarService in a field that every
 * other call reads. Single and repeating alarms are inserted, updated and deleted as events, and
 * GetEventsAsync pulls either a full window of events or only the changes since a stored sync
 * token. Each API call catches its own exceptions, logs them to the console and returns null or
 * false, so callers check results rather than handle errors.
 */
using AlarmApp.Core;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Oauth2.v2;
using Google.Apis.Services;
using Google.Apis.Util.Store;
using Resources;

namespace AlarmApp.Persistence
{
    public class CalendarSyncService
    {
        /// <summary>
        /// Calendar scope allows reading and writing events; the email scope is what lets
        /// GetUserEmailAsync call the userinfo endpoint with the same credential.
        /// </summary>
        private static readonly string[] Scopes = new[]
        {
            CalendarService.Scope.Calendar,
            Oauth2Service.Scope.UserinfoEmail
        };
        private static readonly string ApplicationName = StringTable.GetString6();
        /// <summary>
        /// The token store lives under the per-user application data folder, in a subfolder named
        /// with the same table string used as the application name.
        /// </summary>
        private static readonly string CredentialDirectory = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), StringTable.GetString6());

        /// <summary>
        /// Null until AuthorizeAsync succeeds, and reset by DeleteToken; the calendar methods
        /// return null or false while it is null, and only GetUserEmailAsync tries to authorize on
        /// its own.
        /// </summary>
        private CalendarService? _calendarService;

        /// <summary>
        /// Returns false on any failure, including a missing client-secrets file or a refused
        /// consent, and then leaves the field unchanged.
        /// </summary>
        public async Task<bool> AuthorizeAsync()
        {
            try
            {
                using var stream = new FileStream(StringTable.GetString145(), FileMode.Open, FileAccess.Read);
                // The broker reuses a token already saved in the FileDataStore for this user key
                // and only asks for consent when none is usable; passing true makes the store
                // treat CredentialDirectory as a full path.
                var credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                    GoogleClientSecrets.FromStream(stream).Secrets,
                    Scopes,
                    StringTable.GetString146(),
                    CancellationToken.None,
                    new FileDataStore(CredentialDirectory, true)
                );
                // The base URI comes from settings on each authorization, so changing that setting
                // only takes effect after the next AuthorizeAsync.
                _calendarService = new CalendarService(new BaseClientService.Initializer
                {
                    HttpClientInitializer = credential,
                    ApplicationName = ApplicationName,
                    BaseUri = SettingsStore.GetSettings().GoogleApiBaseUri
                });
                return _calendarService != null;
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString147() + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Removes the cached token file and drops the in-memory service; a failed delete is only
        /// logged, and the service is cleared anyway, so HasToken may still report true from the
        /// leftover file.
        /// </summary>
        public void DeleteToken()
        {
            var tokenPath = Path.Combine(CredentialDirectory, StringTable.GetString4());

            if (File.Exists(tokenPath))
            {
                try
                {
                    File.Delete(tokenPath);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(StringTable.GetString5() + ex.Message);
                }
            }

            _calendarService = null;
        }

        /// <summary>
        /// True when either an authorized service is held or a token file exists; the file is not
        /// checked for validity, so a revoked token still counts.
        /// </summary>
        public bool HasToken()
        {
            var tokenPath = Path.Combine(CredentialDirectory, StringTable.GetString4());
            return _calendarService != null || File.Exists(tokenPath);
        }

        public async Task<string?> GetUserEmailAsync()
        {
            // Authorizes on demand when no service is held, unlike the other methods, so this can
            // trigger the consent flow.
            if (_calendarService == null && !await AuthorizeAsync())
                return null;
            if (_calendarService?.HttpClientInitializer == null)
                return null;

            try
            {
                // A separate Oauth2Service is built on the calendar service's credential, so no
                // second authorization is needed to read the account email.
                var userInfo = await new Oauth2Service(new BaseClientService.Initializer
                {
                    HttpClientInitializer = ((BaseClientService)_calendarService).HttpClientInitializer,
                    ApplicationName = ApplicationName,
                    BaseUri = SettingsStore.GetSettings().GoogleApiBaseUri
                }).Userinfo.Get().ExecuteAsync();

                return userInfo.Email;
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString155() + ex.Message);
                return null;
            }
        }

        public async Task<CalendarList?> GetCalendarListAsync()
        {
            if (_calendarService == null)
                return null;

            try
            {
                return await _calendarService.CalendarList.List().ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString156() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// The event uses the alarm message as its title and a fixed table description, and lasts
        /// 30 minutes: an alarm at 07:00 becomes 07:00–07:30.
        /// </summary>
        public async Task<Event?> InsertEventAsync(string calendarId, Alarm alarm)
        {
            if (_calendarService == null || string.IsNullOrEmpty(calendarId))
                return null;

            try
            {
                Event newEvent = new()
                {
                    Summary = alarm.Message,
                    Description = StringTable.GetString148(),
                    Start = new EventDateTime
                    {
                        DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime)
                    },
                    End = new EventDateTime
                    {
                        DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime.AddMinutes(30))
                    }
                };

                return await _calendarService.Events.Insert(newEvent, calendarId).ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString149() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the same 30-minute event as InsertEventAsync but without a description; Update
        /// sends this whole object as the event body, so only the fields set here are supplied.
        /// </summary>
        public async Task<Event?> UpdateEventAsync(string calendarId, string eventId, Alarm alarm)
        {
            if (_calendarService == null || string.IsNullOrEmpty(calendarId) || string.IsNullOrEmpty(eventId))
                return null;

            try
            {
                Event updatedEvent = new()
                {
                    Summary = alarm.Message,
                    Start = new EventDateTime
                    {
                        DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime)
                    },
                    End = new EventDateTime
                    {
                        DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime.AddMinutes(30))
                    }
                };

                return await _calendarService.Events.Update(updatedEvent, calendarId, eventId).ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString159() + ex.Message);
                return null;
            }
        }

        public async Task<bool> DeleteEventAsync(string calendarId, string eventId)
        {
            if (_calendarService == null || string.IsNullOrEmpty(calendarId) || string.IsNullOrEmpty(eventId))
                return false;

            try
            {
                await _calendarService.Events.Delete(calendarId, eventId).ExecuteAsync();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString154() + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Returns null when not authorized or on an error, otherwise the events plus the token to
        /// pass back on the next call. An empty token runs a full listing; a token fetches only
        /// changes since then.
        /// </summary>
        public async Task<(List<Event> events, string? nextSyncToken)?> GetEventsAsync(string calendarId, string? syncToken)
        {
            if (_calendarService == null || string.IsNullOrEmpty(calendarId))
                return null;

            var events = new List<Event>();
            string? pageToken = null;
            string? nextSyncToken = null;

            try
            {
                if (string.IsNullOrEmpty(syncToken))
                {
                    var request = _calendarService.Events.List(calendarId);
                    // The full listing covers one month back to one year ahead of local now;
                    // called on 15 March, it spans 15 February to 15 March of next year.
                    request.TimeMinDateTimeOffset = new DateTimeOffset(DateTime.Now.AddMonths(-1));
                    request.TimeMaxDateTimeOffset = new DateTimeOffset(DateTime.Now.AddYears(1));
                    request.ShowDeleted = false;
                    // SingleEvents expands recurring series into separate instances, which OrderBy
                    // StartTime requires.
                    request.SingleEvents = true;
                    request.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;

                    // Pages are followed until NextPageToken is null, appending each page's items.
                    do
                    {
                        request.PageToken = pageToken;
                        var page = await request.ExecuteAsync();
                        if (page.Items != null)
                            events.AddRange(page.Items);
                        pageToken = page.NextPageToken;
                    }
                    while (pageToken != null);

                    // A full listing is run without a time window or SingleEvents solely to obtain
                    // a sync token, which comes only on its last page.
                    var syncRequest = _calendarService.Events.List(calendarId);
                    do
                    {
                        // Items from this listing are discarded; each iteration overwrites the
                        // token, so the value from the final page is what is returned.
                        var syncResult = await syncRequest.ExecuteAsync();
                        syncRequest.PageToken = syncResult.NextPageToken;
                        nextSyncToken = syncResult.NextSyncToken;
                    }
                    while (syncRequest.PageToken != null);
                }
                else
                {
                    var request = _calendarService.Events.List(calendarId);
                    request.SyncToken = syncToken;
                    // With a sync token, deleted events are included (as cancelled entries) so the
                    // caller can remove the matching alarms.
                    request.ShowDeleted = true;

                    do
                    {
                        request.PageToken = pageToken;
                        var page = await request.ExecuteAsync();
                        if (page.Items != null)
                            events.AddRange(page.Items);
                        pageToken = page.NextPageToken;
                        // Intermediate pages carry no sync token; the assignment on the last page
                        // leaves the usable one.
                        nextSyncToken = page.NextSyncToken;
                    }
                    while (pageToken != null);
                }

                return (events, nextSyncToken);
            }
            catch (Google.GoogleApiException ex) when (ex.Error.Code == 410)
            {
                Console.WriteLine(StringTable.GetString157());
                return (new List<Event>(), null);
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString158() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Creates one recurring event whose rule comes from the repeat settings, starting at the
        /// alarm's next trigger time.
        /// </summary>
        public async Task<Event?> InsertRepeatEventAsync(string calendarId, RepeatAlarm repeatAlarm)
        {
            if (_calendarService == null || string.IsNullOrEmpty(calendarId))
                return null;

            try
            {
                var recurrence = RepeatLabelFormatter.GetRepeatLabels(repeatAlarm);
                // A null rule means the repeat type cannot be expressed as a recurrence; the type
                // is logged and nothing is inserted.
                if (recurrence == null)
                {
                    Console.WriteLine(StringTable.GetString150() + repeatAlarm.RepeatType);
                    return null;
                }

                // The next trigger is computed from the start of yesterday rather than now; if
                // none exists, no event is created.
                var nextTrigger = AlarmStore.GetNextTrigger(repeatAlarm, DateTime.Today.AddDays(-1));
                if (!nextTrigger.HasValue)
                    return null;

                var calendar = await _calendarService.Calendars.Get(calendarId).ExecuteAsync();
                // The calendar's own time zone is fetched so the recurrence expands in that zone,
                // with a table string used when the calendar reports none.
                var timeZone = calendar.TimeZone ?? StringTable.GetString151();

                // Marking the time Unspecified keeps it as plain wall-clock time, which the
                // TimeZone fields below then anchor for the recurring series.
                var start = DateTime.SpecifyKind(nextTrigger.Value, DateTimeKind.Unspecified);

                Event newEvent = new()
                {
                    Summary = repeatAlarm.Message,
                    Description = StringTable.GetString152(),
                    Start = new EventDateTime
                    {
                        DateTimeDateTimeOffset = start,
                        TimeZone = timeZone
                    },
                    End = new EventDateTime
                    {
                        DateTimeDateTimeOffset = start.AddMinutes(30),
                        TimeZone = timeZone
                    },
                    Recurrence = recurrence
                };

                return await _calendarService.Events.Insert(newEvent, calendarId).ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString153() + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Mirrors InsertRepeatEventAsync without the description, but an unsupported repeat type
        /// returns null without logging.
        /// </summary>
        public async Task<Event?> UpdateRepeatEventAsync(string calendarId, string eventId, RepeatAlarm repeatAlarm)
        {
            if (_calendarService == null || string.IsNullOrEmpty(calendarId) || string.IsNullOrEmpty(eventId))
                return null;

            try
            {
                var recurrence = RepeatLabelFormatter.GetRepeatLabels(repeatAlarm);
                if (recurrence == null)
                    return null;

                var nextTrigger = AlarmStore.GetNextTrigger(repeatAlarm, DateTime.Today.AddDays(-1));
                if (!nextTrigger.HasValue)
                    return null;

                // The time zone is read again on each update, so a change to the calendar's zone
                // is picked up here.
                var calendar = await _calendarService.Calendars.Get(calendarId).ExecuteAsync();
                var timeZone = calendar.TimeZone ?? StringTable.GetString151();

                var start = DateTime.SpecifyKind(nextTrigger.Value, DateTimeKind.Unspecified);

                Event updatedEvent = new()
                {
                    Summary = repeatAlarm.Message,
                    Start = new EventDateTime
                    {
                        DateTimeDateTimeOffset = start,
                        TimeZone = timeZone
                    },
                    End = new EventDateTime
                    {
                        DateTimeDateTimeOffset = start.AddMinutes(30),
                        TimeZone = timeZone
                    },
                    Recurrence = recurrence
                };

                return await _calendarService.Events.Update(updatedEvent, calendarId, eventId).ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine(StringTable.GetString160() + ex.Message);
                return null;
            }
        }
    }
}
