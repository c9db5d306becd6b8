// Stands in for Google's Calendar v3 and OAuth2 v2 user-info servers and for the holiday server,
// on loopback: state in memory, requests and replies in the REST references' JSON shapes.
using System.Text.Json.Nodes;

GoogleStandIn.StandInServer.Build(args).Run();

namespace GoogleStandIn
{
    public static class StandInServer
    {
        /// <summary>
        /// The access token of the stored token that stubs/sign-in ships.
        /// </summary>
        public const string AccessToken = "stand-in-access-token";
        public const string Email = "stand-in.user@example.com";
        private const int PageSize = 250;

        private static readonly (string Id, string Summary, string TimeZone)[] Calendars =
        {
            ("alarms@stand-in", "Alarms", "Asia/Tokyo"),
            ("repeat-alarms@stand-in", "Repeat alarms", "UTC"),
        };

        private sealed record StoredEvent(string CalendarId, JsonObject Body, long Change);

        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(args);
            builder.Services.AddRequestDecompression();
            var app = builder.Build();
            app.UseRequestDecompression();

            var gate = new object();
            var events = new Dictionary<string, StoredEvent>();
            // Each sync token belongs to the calendar that issued it, and holds the change count then.
            var issuedTokens = new Dictionary<string, (string CalendarId, long Change)>();
            long changes = 0;

            // Any bearer token other than the fixed AccessToken gets 401, unlike the real servers,
            // which validate issued OAuth tokens.
            app.Use(async (context, next) =>
            {
                if (!context.Request.Path.StartsWithSegments("/api/v1") &&
                    context.Request.Headers.Authorization.ToString() != "Bearer " + AccessToken)
                {
                    await Error(401, "Invalid Credentials").ExecuteAsync(context);
                    return;
                }
                await next(context);
            });

            app.MapGet("/api/v1/date.json", () => Results.File(Path.Combine(AppContext.BaseDirectory, "holiday-data.json"), "application/json"));

            app.MapGet("/oauth2/v2/userinfo", () => Results.Json(new { id = "1", email = Email, verified_email = true }));

            app.MapGet("/users/me/calendarList", () => Results.Json(new
            {
                kind = "calendar#calendarList",
                items = Calendars.Select(c => new { kind = "calendar#calendarListEntry", id = c.Id, summary = c.Summary, timeZone = c.TimeZone }),
            }));

            app.MapGet("/calendars/{calendarId}", (string calendarId) =>
                Calendars.Any(c => c.Id == calendarId)
                    ? Results.Json(Calendars.Where(c => c.Id == calendarId).Select(c => new { kind = "calendar#calendar", id = c.Id, summary = c.Summary, timeZone = c.TimeZone }).First())
                    : Error(404, "Not Found"));

            app.MapPost("/calendars/{calendarId}/events", (string calendarId, JsonObject body) =>
            {
                if (Calendars.All(c => c.Id != calendarId)) return Error(404, "Not Found");
                lock (gate)
                {
                    // Ids here are event1, event2 and so on, whereas the real API generates its
                    // own ids. The reply here is the sent body plus id and status only, without
                    // the etag, created and updated fields the real API adds.
                    body["id"] = "event" + (events.Count + 1);
                    body["status"] = "confirmed";
                    events[body["id"]!.ToString()] = new StoredEvent(calendarId, body, ++changes);
                    return Results.Json(body);
                }
            });

            app.MapPut("/calendars/{calendarId}/events/{eventId}", (string calendarId, string eventId, JsonObject body) =>
            {
                lock (gate)
                {
                    if (!events.TryGetValue(eventId, out var stored) || stored.CalendarId != calendarId) return Error(404, "Not Found");
                    body["id"] = eventId;
                    body["status"] ??= "confirmed";
                    events[eventId] = stored with { Body = body, Change = ++changes };
                    return Results.Json(body);
                }
            });

            app.MapDelete("/calendars/{calendarId}/events/{eventId}", (string calendarId, string eventId) =>
            {
                lock (gate)
                {
                    // Deleting an event that is already cancelled gives 204 again here, where the
                    // real API answers 410.
                    if (!events.TryGetValue(eventId, out var stored) || stored.CalendarId != calendarId) return Error(404, "Not Found");
                    stored.Body["status"] = "cancelled";
                    events[eventId] = stored with { Change = ++changes };
                    return Results.NoContent();
                }
            });

            app.MapGet("/calendars/{calendarId}/events", (string calendarId, string? syncToken, bool? showDeleted, bool? singleEvents,
                DateTimeOffset? timeMin, DateTimeOffset? timeMax, string? orderBy, string? pageToken) =>
            {
                if (Calendars.All(c => c.Id != calendarId)) return Error(404, "Not Found");
                lock (gate)
                {
                    var items = events.Values.Where(e => e.CalendarId == calendarId);
                    // With a sync token this server ignores the other filters, whereas the real
                    // API rejects timeMin, timeMax or orderBy alongside one.
                    if (syncToken != null)
                    {
                        // Every change after the token was handed out; another calendar's token is unknown here.
                        if (!issuedTokens.TryGetValue(syncToken, out var issued) || issued.CalendarId != calendarId)
                            return Error(410, "Sync token is no longer valid, a full sync is required.");
                        items = items.Where(e => e.Change > issued.Change);
                    }
                    else
                    {
                        if (showDeleted != true) items = items.Where(e => Status(e) != "cancelled");
                        // A series expands into no instances here, so single events leave it out.
                        if (singleEvents == true) items = items.Where(e => e.Body["recurrence"] == null);
                        if (timeMin != null) items = items.Where(e => Start(e) >= timeMin);
                        if (timeMax != null) items = items.Where(e => Start(e) < timeMax);
                        // Ordering by startTime works here even without singleEvents=true, which
                        // the real API rejects.
                        if (orderBy == "startTime") items = items.OrderBy(Start);
                    }

                    // A deleted event comes back in an incremental listing with only its id and status.
                    var bodies = items.Select(e => syncToken != null && Status(e) == "cancelled"
                        ? new JsonObject { ["kind"] = "calendar#event", ["id"] = e.Body["id"]!.ToString(), ["status"] = "cancelled" }
                        : e.Body).ToList();
                    // Pages of 250 events, the listing's default; only the last page carries the sync token.
                    var start = pageToken == null ? 0 : int.Parse(pageToken);
                    var page = bodies.Skip(start).Take(PageSize).ToList();
                    if (start + PageSize < bodies.Count)
                        return Results.Json(new { kind = "calendar#events", items = page, nextPageToken = (start + PageSize).ToString() });

                    var nextSyncToken = "sync-" + (issuedTokens.Count + 1);
                    issuedTokens[nextSyncToken] = (calendarId, changes);
                    return Results.Json(new { kind = "calendar#events", items = page, nextSyncToken });
                }
            });

            return app;
        }

        private static string? Status(StoredEvent e) => e.Body["status"]?.ToString();

        private static DateTimeOffset? Start(StoredEvent e) =>
            DateTimeOffset.TryParse(e.Body["start"]?["dateTime"]?.ToString(), out var start) ? start : null;

        private static IResult Error(int code, string message) => Results.Json(new
        {
            error = new { code, message, errors = new[] { new { domain = "global", reason = code == 410 ? "fullSyncRequired" : "error", message } } },
        }, statusCode: code);
    }
}
