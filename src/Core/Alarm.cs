/*
 * Holds one alarm's message, time and parent id; JSON output omits the calendar event id when it
 * is null.
 */
using System.Text.Json.Serialization;

namespace AlarmApp.Core
{
    public class Alarm
    {
        public string Message { get; set; } = string.Empty;
        public DateTime DateTime { get; set; }
        public string ParentId { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string GoogleCalendarEventId { get; set; }
    }
}
