// Stands in for the Google.Apis.Calendar.v3 package, which NuGet does not serve here: the Calendar
// v3 resources the app reads and writes, under their REST JSON names.
using System.Globalization;
using Newtonsoft.Json;

namespace Google.Apis.Calendar.v3.Data
{
    public class Event
    {
        [JsonProperty("id")] public virtual string? Id { get; set; }
        [JsonProperty("status")] public virtual string? Status { get; set; }
        [JsonProperty("summary")] public virtual string? Summary { get; set; }
        [JsonProperty("description")] public virtual string? Description { get; set; }
        [JsonProperty("start")] public virtual EventDateTime? Start { get; set; }
        [JsonProperty("end")] public virtual EventDateTime? End { get; set; }
        [JsonProperty("recurrence")] public virtual IList<string>? Recurrence { get; set; }
    }

    /// <summary>
    /// DateTime and DateTimeDateTimeOffset both read and write the one dateTime field (RFC 3339); a
    /// DateTime of unspecified kind is written without an offset, as wall time in TimeZone.
    /// </summary>
    public class EventDateTime
    {
        [JsonProperty("dateTime")] public virtual string? DateTimeRaw { get; set; }
        [JsonProperty("timeZone")] public virtual string? TimeZone { get; set; }

        [JsonIgnore]
        public virtual DateTimeOffset? DateTimeDateTimeOffset
        {
            get => ParseOffset(DateTimeRaw);
            set => DateTimeRaw = FormatOffset(value);
        }

        [JsonIgnore]
        public virtual DateTime? DateTime
        {
            get => DateTimeRaw == null ? null : System.DateTime.Parse(DateTimeRaw, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
            set => DateTimeRaw = value?.ToString("yyyy-MM-dd'T'HH:mm:ssK", CultureInfo.InvariantCulture);
        }

        internal static DateTimeOffset? ParseOffset(string? raw) =>
            raw == null ? null : DateTimeOffset.Parse(raw, CultureInfo.InvariantCulture);

        internal static string? FormatOffset(DateTimeOffset? value) =>
            value?.ToString("yyyy-MM-dd'T'HH:mm:sszzz", CultureInfo.InvariantCulture);
    }

    public class Events
    {
        [JsonProperty("items")] public virtual IList<Event>? Items { get; set; }
        [JsonProperty("nextPageToken")] public virtual string? NextPageToken { get; set; }
        [JsonProperty("nextSyncToken")] public virtual string? NextSyncToken { get; set; }
    }

    public class CalendarList
    {
        [JsonProperty("items")] public virtual IList<CalendarListEntry>? Items { get; set; }
    }

    public class CalendarListEntry
    {
        [JsonProperty("id")] public virtual string? Id { get; set; }
        [JsonProperty("summary")] public virtual string? Summary { get; set; }
    }

    public class Calendar
    {
        [JsonProperty("timeZone")] public virtual string? TimeZone { get; set; }
    }
}
