// Stands in for the Google.Apis.Calendar.v3 package, which NuGet does not serve here: the service,
// its resources and requests the app calls, sent over HTTP by the served Google.Apis package.
using Google.Apis.Calendar.v3.Data;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;

namespace Google.Apis.Calendar.v3
{
    /// <summary>
    /// This stub has only the Events, CalendarList and Calendars resources, whereas the real
    /// CalendarService also exposes Acl, Channels, Colors, Freebusy and Settings.
    /// </summary>
    public class CalendarService : BaseClientService
    {
        public CalendarService(Initializer initializer) : base(initializer)
        {
            Events = new EventsResource(this);
            CalendarList = new CalendarListResource(this);
            Calendars = new CalendarsResource(this);
        }

        public override IList<string> Features => Array.Empty<string>();
        public override string Name => "calendar";
        public override string BaseUri => BaseUriOverride ?? "https://www.googleapis.com/calendar/v3/";
        public override string BasePath => "calendar/v3/";
        public override string BatchUri => "https://www.googleapis.com/batch/calendar/v3";
        public override string BatchPath => "batch/calendar/v3";

        public virtual EventsResource Events { get; }
        public virtual CalendarListResource CalendarList { get; }
        public virtual CalendarsResource Calendars { get; }

        public class Scope
        {
            public static string Calendar = "https://www.googleapis.com/auth/calendar";
        }
    }

    /// <summary>
    /// One call to the Calendar API; the ids are escaped into the path, the body is sent as JSON.
    /// </summary>
    public class CalendarRequest<TResponse> : ClientServiceRequest<TResponse>
    {
        private readonly string _httpMethod;
        private readonly string _restPath;
        private readonly object? _body;

        public CalendarRequest(IClientService service, string httpMethod, string restPath, object? body = null) : base(service)
        {
            _httpMethod = httpMethod;
            _restPath = restPath;
            _body = body;
            InitParameters();
        }

        public override string MethodName => _httpMethod + " " + _restPath;
        public override string RestPath => _restPath;
        public override string HttpMethod => _httpMethod;
        protected override object? GetBody() => _body;

        internal static string Calendar(string calendarId) => "calendars/" + Uri.EscapeDataString(calendarId);
        internal static string Event(string calendarId, string eventId) => Calendar(calendarId) + "/events/" + Uri.EscapeDataString(eventId);
    }

    public class EventsResource
    {
        private readonly IClientService _service;

        public EventsResource(IClientService service) => _service = service;

        /// <summary>
        /// The real Insert, Update and Delete return their own request classes with optional query
        /// parameters such as sendUpdates, whereas these return a plain CalendarRequest that
        /// carries none.
        /// </summary>
        public virtual CalendarRequest<Event> Insert(Event body, string calendarId) =>
            new(_service, "POST", CalendarRequest<Event>.Calendar(calendarId) + "/events", body);

        public virtual CalendarRequest<Event> Update(Event body, string calendarId, string eventId) =>
            new(_service, "PUT", CalendarRequest<Event>.Event(calendarId, eventId), body);

        public virtual CalendarRequest<string> Delete(string calendarId, string eventId) =>
            new(_service, "DELETE", CalendarRequest<string>.Event(calendarId, eventId));

        public virtual ListRequest List(string calendarId) => new(_service, calendarId);

        public class ListRequest : CalendarRequest<Data.Events>
        {
            public ListRequest(IClientService service, string calendarId)
                : base(service, "GET", Calendar(calendarId) + "/events")
            {
            }

            public enum OrderByEnum
            {
                [StringValue("startTime")] StartTime,
            }

            [RequestParameter("timeMin", RequestParameterType.Query)]
            public virtual string? TimeMinRaw { get; private set; }

            [RequestParameter("timeMax", RequestParameterType.Query)]
            public virtual string? TimeMaxRaw { get; private set; }

            public virtual DateTimeOffset? TimeMinDateTimeOffset
            {
                get => EventDateTime.ParseOffset(TimeMinRaw);
                set => TimeMinRaw = EventDateTime.FormatOffset(value);
            }

            public virtual DateTimeOffset? TimeMaxDateTimeOffset
            {
                get => EventDateTime.ParseOffset(TimeMaxRaw);
                set => TimeMaxRaw = EventDateTime.FormatOffset(value);
            }

            [RequestParameter("showDeleted", RequestParameterType.Query)]
            public virtual bool? ShowDeleted { get; set; }

            [RequestParameter("singleEvents", RequestParameterType.Query)]
            public virtual bool? SingleEvents { get; set; }

            [RequestParameter("orderBy", RequestParameterType.Query)]
            public virtual OrderByEnum? OrderBy { get; set; }

            [RequestParameter("pageToken", RequestParameterType.Query)]
            public virtual string? PageToken { get; set; }

            [RequestParameter("syncToken", RequestParameterType.Query)]
            public virtual string? SyncToken { get; set; }

            /// <summary>
            /// Only these seven query parameters are registered here, whereas the real ListRequest
            /// also takes maxResults, q, timeZone, updatedMin and others.
            /// </summary>
            protected override void InitParameters()
            {
                base.InitParameters();
                foreach (var name in new[] { "timeMin", "timeMax", "showDeleted", "singleEvents", "orderBy", "pageToken", "syncToken" })
                {
                    RequestParameters.Add(name, new Parameter { Name = name, IsRequired = false, ParameterType = "query" });
                }
            }
        }
    }

    public class CalendarListResource
    {
        private readonly IClientService _service;

        public CalendarListResource(IClientService service) => _service = service;

        public virtual CalendarRequest<Data.CalendarList> List() => new(_service, "GET", "users/me/calendarList");
    }

    public class CalendarsResource
    {
        private readonly IClientService _service;

        public CalendarsResource(IClientService service) => _service = service;

        public virtual CalendarRequest<Data.Calendar> Get(string calendarId) =>
            new(_service, "GET", CalendarRequest<Data.Calendar>.Calendar(calendarId));
    }
}
