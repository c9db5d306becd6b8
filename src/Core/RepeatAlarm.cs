/*
 * Stores one repeating alarm. Description and NextOccurrence are worked out by AlarmStore each
 * time they are read, and JsonIgnore keeps them out of stored files. NextOccurrence is measured
 * from the current clock.
 */
using System;
using System.Text.Json.Serialization;
using AlarmApp.Persistence;

namespace AlarmApp.Core
{
    public class RepeatAlarm
    {
        public string RepeatType { get; set; } = string.Empty;
        public string Detail { get; set; } = string.Empty;
        public string Message { get; set; } = string.Empty;    // メッセージ
        public TimeSpan Time { get; set; }                     // 時刻
        public DateTime? LastTriggered { get; set; }           // 最終発火日時
        public DateTime CreatedAt { get; set; }                // 作成日時
        
        /// <summary>
        /// Left out of the JSON when null. CalendarSync finds cancelled calendar events among the
        /// repeat alarms by this id.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string? GoogleCalendarEventId { get; set; }              // Googleカレンダー同期用ID

        [JsonIgnore]
        public string Description => AlarmStore.DescribeRepeat(this);

        [JsonIgnore]
        public DateTime? NextOccurrence => AlarmStore.GetNextTrigger(this, DateTime.Now);
    }
}
