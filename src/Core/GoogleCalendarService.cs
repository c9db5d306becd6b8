/*
 * Wraps a Google Calendar CalendarService that AuthenticateAsync builds and keeps in _service; the
 * other calendar methods check it first and treat null as not signed in. Sign-in reads
 * client_secret.json from the working directory and keeps the OAuth token in a FileDataStore under
 * the user's application data folder, so a later run can reuse it; SignOut deletes that token file
 * and drops the service. The event methods map an Alarm or RepeatAlarm to an event that starts at
 * the alarm time and lasts 30 minutes. Failures are printed and returned as null or false rather
 * than thrown; SyncEventsAsync also tells a rejected sync token apart from other errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Calendar.v3;
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Oauth2.v2;
using Google.Apis.Services;
using Google.Apis.Util.Store;

namespace AlarmApp.Core
{
    /// <summary>
    /// Google Calendar API と連携するための機能を提供します。
    /// </summary>
    public class GoogleCalendarService
    {
        /// <summary>
        /// The calendar scope allows reading and writing events. The email scope is what lets
        /// GetAuthenticatedUserEmailAsync read the signed-in user's address.
        /// </summary>
        private static readonly string[] Scopes = { CalendarService.Scope.Calendar, Oauth2Service.Scope.UserinfoEmail };
        private static readonly string ApplicationName = "RemindAlarm";
        /// <summary>
        /// AuthenticateAsync stores the token here, and SignOut and IsAuthenticated look for the
        /// token file in this folder. The true passed to FileDataStore makes this a full path
        /// rather than a name relative to the store's default location.
        /// </summary>
        private static readonly string CredentialFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "RemindAlarm");

        /// <summary>
        /// Null until AuthenticateAsync succeeds, and null again after SignOut.
        /// </summary>
        private CalendarService? _service;

        /// <summary>
        /// client_secret.jsonを使用してGoogle認証を行います。
        /// </summary>
        /// <returns>認証が成功した場合はtrue、失敗した場合はfalse。</returns>
        public async Task<bool> AuthenticateAsync()
        {
            try
            {
                using (var stream = new FileStream("client_secret.json", FileMode.Open, FileAccess.Read))
                {
                    // The broker reuses a token already stored for the fixed "user" key; with none
                    // stored it asks the user to sign in, then saves the new token under that key.
                    UserCredential credential = await GoogleWebAuthorizationBroker.AuthorizeAsync(
                        GoogleClientSecrets.FromStream(stream).Secrets,
                        Scopes,
                        "user",
                        CancellationToken.None,
                        new FileDataStore(CredentialFolderPath, true));

                    // BaseUri comes from settings, so requests can be pointed at another endpoint.
                    // GetAuthenticatedUserEmailAsync uses the same value for its Oauth2Service.
                    _service = new CalendarService(new BaseClientService.Initializer()
                    {
                        HttpClientInitializer = credential,
                        ApplicationName = ApplicationName,
                        BaseUri = SettingsManager.Current.GoogleApiBaseUri,
                    });
                }
                return _service != null;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Google認証エラー: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// サインアウトし、認証情報を削除します。
        /// </summary>
        public void SignOut()
        {
            // This is the file FileDataStore writes for the "user" key, named after the stored
            // token type. Deleting it makes the next AuthenticateAsync ask the user to sign in
            // again.
            var tokenFile = Path.Combine(CredentialFolderPath, "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user");
            if (File.Exists(tokenFile))
            {
                try
                {
                    File.Delete(tokenFile);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("トークンファイルの削除に失敗: " + ex.Message);
                }
            }
            // The service is cleared even when the delete fails, so the methods that need it
            // return null or false until the next sign-in.
            _service = null;
        }

        /// <summary>
        /// 現在ログイン状態かどうかを確認します。
        /// </summary>
        /// <returns>認証状態であればtrue、そうでなければfalse。</returns>
        public bool IsAuthenticated()
        {
            // トークンファイルが存在するかどうかで判断する
            var tokenFile = Path.Combine(CredentialFolderPath, "Google.Apis.Auth.OAuth2.Responses.TokenResponse-user");
            // A token file alone counts as signed in. This can therefore be true while _service is
            // still null, and the event methods keep refusing until AuthenticateAsync runs.
            return _service != null || File.Exists(tokenFile);
        }


        /// <summary>
        /// 認証済みユーザーのメールアドレスを取得します。
        /// </summary>
        /// <returns>ユーザーのメールアドレス。失敗した場合はnull。</returns>
        public async Task<string?> GetAuthenticatedUserEmailAsync()
        {
            // Signs in on demand, so calling this method alone is enough to get an address.
            if (_service == null)
            {
                if (!await AuthenticateAsync()) return null;
            }

            // The user-info request reuses the calendar service's credential, so no second sign-in
            // takes place.
            if (_service?.HttpClientInitializer == null) return null;

            try
            {
                var oauth2Service = new Oauth2Service(new BaseClientService.Initializer()
                {
                    HttpClientInitializer = _service.HttpClientInitializer,
                    ApplicationName = ApplicationName,
                    BaseUri = SettingsManager.Current.GoogleApiBaseUri,
                });
                var userInfo = await oauth2Service.Userinfo.Get().ExecuteAsync();
                return userInfo.Email;
            }
            catch (Exception ex)
            {
                Console.WriteLine("ユーザー情報の取得に失敗: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 認証済みユーザーがアクセス可能なカレンダーの一覧を取得します。
        /// </summary>
        /// <returns>カレンダーのリスト。失敗した場合はnull。</returns>
        public async Task<CalendarList?> GetCalendarListAsync()
        {
            // Unlike GetAuthenticatedUserEmailAsync, this does not sign in on demand; it returns
            // null until AuthenticateAsync has run.
            if (_service == null) return null;

            try
            {
                var request = _service.CalendarList.List();
                return await request.ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("カレンダーリストの取得に失敗: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Googleカレンダーにイベントを作成します。
        /// </summary>
        /// <param name="calendarId">カレンダーのID。</param>
        /// <param name="alarm">登録するアラームの情報。</param>
        /// <returns>作成されたイベント。失敗した場合はnull。</returns>
        public async Task<Event?> CreateEventAsync(string calendarId, Alarm alarm)
        {
            if (_service == null || string.IsNullOrEmpty(calendarId))
            {
                return null;
            }

            // new DateTimeOffset takes its offset from the value's Kind, and a local or
            // unspecified time gets the machine's zone offset, so 09:00 on a UTC+9 machine is sent
            // as 09:00+09:00. The end is fixed 30 minutes later, so that alarm becomes a 09:00 to
            // 09:30 event.
            var newEvent = new Event()
            {
                Summary = alarm.Message,
                Description = "RemindAlarmによって作成されたアラームです。",
                Start = new EventDateTime()
                {
                    // DateTimeDateTimeOffset プロパティを使用して、ローカルタイムゾーンで正確な日時を指定する
                    DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime)
                },
                End = new EventDateTime()
                {
                    DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime.AddMinutes(30))
                }
            };

            try
            {
                var request = _service.Events.Insert(newEvent, calendarId);
                return await request.ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("イベントの作成に失敗: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Googleカレンダーのイベントを更新します。
        /// </summary>
        /// <param name="calendarId">カレンダーのID。</param>
        /// <param name="eventId">イベントのID。</param>
        /// <param name="alarm">更新するアラームの情報。</param>
        /// <returns>更新されたイベント。失敗した場合はnull。</returns>
        public async Task<Event?> UpdateEventAsync(string calendarId, string eventId, Alarm alarm)
        {
            if (_service == null || string.IsNullOrEmpty(calendarId) || string.IsNullOrEmpty(eventId))
            {
                return null;
            }

            // Same start and 30-minute end as in CreateEventAsync; this body carries no
            // Description.
            var existingEvent = new Event()
            {
                Summary = alarm.Message,
                Start = new EventDateTime()
                {
                    DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime)
                },
                End = new EventDateTime()
                {
                    DateTimeDateTimeOffset = new DateTimeOffset(alarm.DateTime.AddMinutes(30))
                }
            };

            try
            {
                var request = _service.Events.Update(existingEvent, calendarId, eventId);
                return await request.ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("イベントの更新に失敗: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Googleカレンダーのイベントを削除します。
        /// </summary>
        /// <param name="calendarId">カレンダーのID。</param>
        /// <param name="eventId">イベントのID。</param>
        /// <returns>成功した場合はtrue、失敗した場合はfalse。</returns>
        public async Task<bool> DeleteEventAsync(string calendarId, string eventId)
        {
            if (_service == null || string.IsNullOrEmpty(calendarId) || string.IsNullOrEmpty(eventId))
            {
                return false;
            }

            try
            {
                // Success means only that the call did not throw; the response is not used.
                var request = _service.Events.Delete(calendarId, eventId);
                await request.ExecuteAsync();
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("イベントの削除に失敗: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// 指定されたカレンダーからイベントの差分を同期します。
        /// </summary>
        /// <param name="calendarId">カレンダーのID。</param>
        /// <param name="syncToken">前回の同期時に取得したトークン。</param>
        /// <returns>変更されたイベントのリストと、次回のための新しいトークンのタプル。失敗時はnull。</returns>
        public async Task<(List<Event> Events, string? NewSyncToken)?> SyncEventsAsync(string calendarId, string? syncToken)
        {
            // Null is returned for a missing service, an empty calendar id, or any failure other
            // than a rejected token. GoogleSyncManager then keeps its stored token unchanged.
            if (_service == null || string.IsNullOrEmpty(calendarId)) return null;

            var allEvents = new List<Event>();
            string? nextPageToken = null;

            try
            {
                // With no stored token the whole window is listed; otherwise only the changes
                // since that token are fetched.
                if (string.IsNullOrEmpty(syncToken))
                {
                    // Full sync
                    var request = _service.Events.List(calendarId);
                    // A full sync covers one month before now to one year after. SingleEvents asks
                    // the API to expand recurring series into separate instances, and ordering is
                    // by start time.
                    request.TimeMinDateTimeOffset = new DateTimeOffset(DateTime.Now.AddMonths(-1));
                    request.TimeMaxDateTimeOffset = new DateTimeOffset(DateTime.Now.AddYears(1));
                    request.ShowDeleted = false;
                    request.SingleEvents = true;
                    request.OrderBy = EventsResource.ListRequest.OrderByEnum.StartTime;

                    // Pages are read until NextPageToken comes back null. The first request sends
                    // a null PageToken, which asks for the first page.
                    do
                    {
                        request.PageToken = nextPageToken;
                        var events = await request.ExecuteAsync();
                        if (events.Items != null) allEvents.AddRange(events.Items);
                        nextPageToken = events.NextPageToken;
                    } while (nextPageToken != null);

                    // The sync token comes from a second, unfiltered list call, paged through to
                    // its last page, since only the last page of a listing returns a NextSyncToken.
                    var finalRequest = _service.Events.List(calendarId);
                    Events finalResponse;
                    do
                    {
                        finalResponse = await finalRequest.ExecuteAsync();
                        finalRequest.PageToken = finalResponse.NextPageToken;
                    } while (finalResponse.NextPageToken != null);
                    // Only events from the filtered listing are returned; the second listing
                    // supplies nothing but the token.
                    return (allEvents, finalResponse.NextSyncToken);
                }
                else
                {
                    // Incremental sync
                    var request = _service.Events.List(calendarId);
                    request.SyncToken = syncToken;
                    // ShowDeleted makes removed events arrive with status "cancelled", which
                    // SyncAlarmsAsync uses to delete local alarms.
                    request.ShowDeleted = true;

                    do
                    {
                        request.PageToken = nextPageToken;
                        var events = await request.ExecuteAsync();
                        if (events.Items != null) allEvents.AddRange(events.Items);
                        nextPageToken = events.NextPageToken;
                        // Pages before the last carry no NextSyncToken, so after the loop
                        // syncToken holds the value from the last page.
                        syncToken = events.NextSyncToken;
                    } while (nextPageToken != null);

                    return (allEvents, syncToken);
                }
            }
            catch (Google.GoogleApiException ex) when (ex.Error.Code == 410) // Gone
            {
                // Sync token is invalid; return an empty list and a null token.
                Console.WriteLine("Sync token is invalid. Clearing token and forcing full sync.");
                // This result differs from the plain null of other failures: it gives the caller
                // an empty change list and a null token to store.
                return (new List<Event>(), null);
            }
            catch (Exception ex)
            {
                Console.WriteLine("イベントの同期に失敗: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Googleカレンダーに繰り返しイベントを作成します。
        /// </summary>
        public async Task<Event?> CreateRecurringEventAsync(string calendarId, RepeatAlarm alarm)
        {
            if (_service == null || string.IsNullOrEmpty(calendarId))
            {
                return null;
            }

            // When the converter returns null, the repeat type is logged and the method ends
            // before any request is sent.
            var rrules = RruleConverter.ToRrule(alarm);
            if (rrules == null)
            {
                Console.WriteLine("RRULEの生成に失敗しました: " + alarm.RepeatType);
                return null;
            }

            // GetNextOccurrence is given the start of yesterday as its reference time. If it finds
            // no occurrence, no event is created.
            var firstOccurrenceUnspecified = RepeatAlarmManager.GetNextOccurrence(alarm, DateTime.Today.AddDays(-1));
            if (!firstOccurrenceUnspecified.HasValue) return null;

            try
            {
                // The series is set in the calendar's own time zone, read with one extra request.
                // "Asia/Tokyo" is used only when the calendar reports none.
                var calendarInfo = await _service.Calendars.Get(calendarId).ExecuteAsync();
                var calendarTimeZone = calendarInfo.TimeZone ?? "Asia/Tokyo";

                // Kind is set to Unspecified, so the clock time is sent together with the TimeZone
                // set below.
                var occurrenceDateTime = DateTime.SpecifyKind(firstOccurrenceUnspecified.Value, DateTimeKind.Unspecified);

                var newEvent = new Event()
                {
                    Summary = alarm.Message,
                    Description = "RemindAlarmによって作成された繰り返しアラームです。",
                    Start = new EventDateTime()
                    {
                        DateTime = occurrenceDateTime,
                        TimeZone = calendarTimeZone
                    },
                    End = new EventDateTime()
                    {
                        DateTime = occurrenceDateTime.AddMinutes(30),
                        TimeZone = calendarTimeZone
                    },
                    Recurrence = rrules
                };

                var request = _service.Events.Insert(newEvent, calendarId);
                return await request.ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("繰り返しイベントの作成に失敗: " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Googleカレンダーの繰り返しイベントを更新します。
        /// </summary>
        public async Task<Event?> UpdateRecurringEventAsync(string calendarId, string eventId, RepeatAlarm alarm)
        {
            if (_service == null || string.IsNullOrEmpty(calendarId) || string.IsNullOrEmpty(eventId))
            {
                return null;
            }

            // Unlike CreateRecurringEventAsync, this returns null without logging when no RRULE
            // can be built.
            var rrules = RruleConverter.ToRrule(alarm);
            if (rrules == null) return null;

            var firstOccurrenceUnspecified = RepeatAlarmManager.GetNextOccurrence(alarm, DateTime.Today.AddDays(-1));
            if (!firstOccurrenceUnspecified.HasValue) return null;

            try
            {
                var calendarInfo = await _service.Calendars.Get(calendarId).ExecuteAsync();
                var calendarTimeZone = calendarInfo.TimeZone ?? "Asia/Tokyo";
                var occurrenceDateTime = DateTime.SpecifyKind(firstOccurrenceUnspecified.Value, DateTimeKind.Unspecified);

                // Built the same way as in CreateRecurringEventAsync, without a Description.
                var existingEvent = new Event()
                {
                    Summary = alarm.Message,
                    Start = new EventDateTime()
                    {
                        DateTime = occurrenceDateTime,
                        TimeZone = calendarTimeZone
                    },
                    End = new EventDateTime()
                    {
                        DateTime = occurrenceDateTime.AddMinutes(30),
                        TimeZone = calendarTimeZone
                    },
                    Recurrence = rrules
                };

                var request = _service.Events.Update(existingEvent, calendarId, eventId);
                return await request.ExecuteAsync();
            }
            catch (Exception ex)
            {
                Console.WriteLine("繰り返しイベントの更新に失敗: " + ex.Message);
                return null;
            }
        }
    }
}
