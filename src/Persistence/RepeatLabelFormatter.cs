/*
 * Builds a one-element list holding a prefixed, human-readable label for an alarm's repeat rule.
 * It returns null when RepeatType is unknown or Detail does not validate. It compares against the
 * same RepeatType strings as AlarmStore, and each formatter checks Detail and returns null on bad
 * input, which makes the whole result null. The yearly formatter is stricter than AlarmStore: it
 * needs one exact date format.
 */
using AlarmApp.Core;
using Resources;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace AlarmApp.Persistence
{
    public static class RepeatLabelFormatter
    {
        public static List<string> GetRepeatLabels(RepeatAlarm alarm)
        {
            string label = alarm.RepeatType switch
            {
                var type when type == StringTable.GetString61() => FormatMonthly(alarm),
                var type when type == StringTable.GetString64() => FormatWeekly(alarm),
                var type when type == StringTable.GetString65() => FormatWeekInterval(alarm),
                var type when type == StringTable.GetString68() => FormatDayInterval(alarm),
                var type when type == StringTable.GetString62() => FormatNthWeekday(alarm),
                var type when type == StringTable.GetString63() => FormatYearly(alarm),
                var type when type == StringTable.GetString66() => StringTable.GetString90(),
                var type when type == StringTable.GetString67() => StringTable.GetString91(),
                var type when type == StringTable.GetString69() => StringTable.GetString92(),
                _ => null,
            };
            // Returns null and not an empty list, so callers must check for null before using the
            // result.
            if (label == null) return null;
            return new List<string> { StringTable.GetString93() + label };
        }

        private static string FormatMonthly(RepeatAlarm alarm)
        {
            // Uses the same 1–31 range that GetNextSimpleTrigger accepts for the day-of-month
            // rule.
            if (!int.TryParse(alarm.Detail, out int day) || day < 1 || day > 31) return null;
            return StringTable.GetString94() + day;
        }

        private static string FormatWeekly(RepeatAlarm alarm)
        {
            var dayName = GetDayName(alarm.Detail);
            if (dayName == null) return null;
            return StringTable.GetString95() + dayName;
        }

        private static string FormatWeekInterval(RepeatAlarm alarm)
        {
            if (!int.TryParse(alarm.Detail, out int weeks) || weeks <= 0) return null;
            return StringTable.GetString96() + weeks;
        }

        private static string FormatDayInterval(RepeatAlarm alarm)
        {
            if (!int.TryParse(alarm.Detail, out int days) || days <= 0) return null;
            return StringTable.GetString97() + days;
        }

        private static string FormatNthWeekday(RepeatAlarm alarm)
        {
            // Empty entries are dropped and each part is trimmed, so "a,,b" still yields two
            // parts. AlarmStore's Split keeps empty entries and would reject that input.
            var parts = alarm.Detail.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select((string part) => part.Trim()).ToList();
            if (parts.Count != 2) return null;
            string dayName = GetDayName(parts[1]);
            if (dayName == null) return null;
            // The first part must equal one of five StringTable strings exactly. Unlike
            // AlarmStore, no integer parsing is done, so any other text gives null.
            string ordinal = parts[0] switch
            {
                var nth when nth == StringTable.GetString98() => StringTable.GetString102(),
                var nth when nth == StringTable.GetString99() => StringTable.GetString103(),
                var nth when nth == StringTable.GetString100() => StringTable.GetString104(),
                var nth when nth == StringTable.GetString101() => StringTable.GetString105(),
                var nth when nth == StringTable.GetString81() => StringTable.GetString106(),
                _ => null
            };
            if (ordinal == null) return null;
            return StringTable.GetString107() + dayName + StringTable.GetString108() + ordinal;
        }

        private static string FormatYearly(RepeatAlarm alarm)
        {
            // Detail must match the StringTable.GetString10() format under the invariant culture.
            // Text that AlarmStore's looser DateTime.TryParse accepts can still give null here.
            if (!DateTime.TryParseExact(alarm.Detail, StringTable.GetString10(), CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime date))
                return null;
            // Month and day are written as plain integers without zero padding, for example 3 and
            // 7.
            return StringTable.GetString109() + date.Month + StringTable.GetString110() + date.Day;
        }

        /// <summary>
        /// Accepts the same inputs as AlarmStore.ParseDayOfWeek and maps each day to its display
        /// name from StringTable.
        /// </summary>
        private static string GetDayName(string text) => text?.Trim() switch
        {
            var day when day == "月" || day == StringTable.GetString84() => StringTable.GetString111(),
            var day when day == "火" || day == StringTable.GetString85() => StringTable.GetString112(),
            var day when day == "水" || day == StringTable.GetString86() => StringTable.GetString113(),
            var day when day == "木" || day == StringTable.GetString87() => StringTable.GetString114(),
            var day when day == "金" || day == StringTable.GetString88() => StringTable.GetString115(),
            var day when day == "土" || day == StringTable.GetString89() => StringTable.GetString116(),
            var day when day == "日" || day == StringTable.GetString83() => StringTable.GetString117(),
            _ => null
        };
    }
}
