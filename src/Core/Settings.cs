/*
 * Holds the user's options as a plain property bag for System.Text.Json. Property initializers
 * supply the defaults, so members missing from a saved file keep those values. The nullable
 * strings marked WhenWritingNull are left out of the JSON while null, so a saved file only carries
 * the calendar IDs, sync tokens and endpoint overrides that were actually set.
 */
using System.Text.Json.Serialization;

namespace AlarmApp.Core
{
    public class Settings
    {
        public bool AutoFetchHolidays { get; set; } = true;

        public bool GoogleSyncEnabled { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? NormalAlarmCalendarId { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? RepeatAlarmCalendarId { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? GoogleSyncToken { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? GoogleRepeatSyncToken { get; set; }

        /// <summary>
        /// Null means Google's own endpoints and the holiday URL the code names.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? GoogleApiBaseUri { get; set; }

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? HolidayApiUrl { get; set; }

        public string DefaultAlarmSoundPath { get; set; } = string.Empty;

        /// <summary>
        /// Defaults to 5 when the loaded JSON has no value for this member.
        /// </summary>
        public int SnoozeMinutes { get; set; } = 5;

        public bool PlayPomodoroSound { get; set; } = true;

        public string PomodoroSoundPath { get; set; } = string.Empty;

        public bool IsPremiumActivated { get; set; } = false;

        public string? LicenseKey { get; set; }
    }
}
