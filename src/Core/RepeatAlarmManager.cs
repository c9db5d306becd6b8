/*
 * Keeps the list of repeating alarms in a JSON file beside the executable and computes when each
 * alarm fires next. LoadRepeatAlarms replaces RepeatAlarms wholesale, while AddRepeatAlarm and
 * RemoveRepeatAlarm change the list and save at once. A failed load sets a flag that turns every
 * save into a no-op until a later load succeeds. RepeatType is a Japanese label that selects both
 * the display text in GetDescription and the rule in GetNextOccurrence. GetNextOccurrence handles
 * some labels itself and passes the rest to GetNextOccurrence_Legacy, and unknown labels yield
 * null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace AlarmApp.Core;

public class RepeatAlarmManager
{
    /// <summary>
    /// Replaced by a new list on every load, so a reference taken earlier keeps pointing at the old
    /// list.
    /// </summary>
    public List<RepeatAlarm> RepeatAlarms { get; private set; } = new();

    private static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
        "repeat_alarms.json");

    /// <summary>
    /// True while the last load failed, so the unread file is not overwritten by a save.
    /// </summary>
    private bool _loadFailed;

    public void LoadRepeatAlarms()
    {
        // Cleared first so that a successful load re-enables saving after an earlier failure.
        _loadFailed = false;
        if (!File.Exists(FilePath))
        {
            RepeatAlarms = new List<RepeatAlarm>();
            return;
        }

        try
        {
            string json;
            using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var sr = new StreamReader(fs))
            {
                json = sr.ReadToEnd();
            }

            // An empty or whitespace-only file means an empty list, not an error, and leaves
            // saving enabled.
            if (string.IsNullOrWhiteSpace(json))
            {
                RepeatAlarms = new List<RepeatAlarm>();
                return;
            }

            RepeatAlarms = JsonSerializer.Deserialize(json, JsonContext.Default.ListRepeatAlarm) ?? new List<RepeatAlarm>();
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] 繰り返しアラームファイルの読み込みに失敗しました: {ex.Message}");
            RepeatAlarms = new List<RepeatAlarm>();
            _loadFailed = true;
        }
    }

    public void SaveRepeatAlarms()
    {
        // After a failed load, the in-memory list is not written, so the file on disk stays as it
        // was.
        if (_loadFailed) return;
        try
        {
            string json = JsonSerializer.Serialize(RepeatAlarms, JsonContext.Default.ListRepeatAlarm);
            using (var fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var sw = new StreamWriter(fs))
            {
                sw.Write(json);
                sw.Flush();
                fs.Flush(true);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] 繰り返しアラームファイルの保存に失敗しました: {ex.Message}");
        }
    }

    public void AddRepeatAlarm(RepeatAlarm alarm)
    {
        RepeatAlarms.Add(alarm);
        SaveRepeatAlarms();
    }

    public void RemoveRepeatAlarm(RepeatAlarm alarm)
    {
        // Remove deletes the first element equal to alarm and does nothing if none matches; the
        // file is saved either way.
        RepeatAlarms.Remove(alarm);
        SaveRepeatAlarms();
    }

    /// <summary>
    /// Builds display text from the label and Detail, falling back to the bare label when Detail
    /// cannot be parsed and to a fixed unknown text for unrecognised labels.
    /// </summary>
    public static string GetDescription(RepeatAlarm alarm)
    {
        switch (alarm.RepeatType)
        {
            case "毎月特定の日":
                return $"毎月 {alarm.Detail}日";
            case "特定の曜日":
                return $"毎週 {alarm.Detail}";
            case "＊週間毎":
                return $"{alarm.Detail} 週間毎";
            case "＊日毎":
                return $"{alarm.Detail} 日毎";
            case "毎月第＊曜日":
                // Detail is "order,weekday"; for example "第2,火曜日" gives "毎月 第2 火曜日", and any other
                // comma count returns the label.
                var parts = alarm.Detail.Split(',');
                if (parts.Length == 2)
                {
                    return $"毎月 {parts[0]} {parts[1]}";
                }
                return "毎月第＊曜日";
            case "毎年特定の日":
                // Only month and day are shown, so the year stored in Detail is dropped.
                if (DateTime.TryParse(alarm.Detail, null, DateTimeStyles.RoundtripKind, out var date))
                {
                    return $"毎年 {date:M月d日}";
                }
                return "毎年特定の日";
            case "平日毎日":
                return "平日毎日";
            case "週末毎日":
                return "週末毎日";
            case "毎月最終の平日":
                return "毎月最終の平日";
            default:
                return "不明な設定";
        }
    }

    public static DateTime? GetNextOccurrence(RepeatAlarm repeat, DateTime now)
    {
        // Today's date at the alarm's time of day, which may already be in the past.
        var todayTarget = now.Date.Add(repeat.Time);

        switch (repeat.RepeatType)
        {
            case "＊日毎":
                if (int.TryParse(repeat.Detail, out var days) && days > 0)
                {
                    // The interval is counted from the date of the last trigger, or of creation if
                    // the alarm never fired, with Time applied. Example: created on the 1st, every
                    // 3 days, now on the 5th: the candidates are the 1st, 4th and 7th, and the 7th
                    // is returned.
                    DateTime next = (repeat.LastTriggered ?? repeat.CreatedAt).Date.Add(repeat.Time);
                    while (next <= now)
                    {
                        next = next.AddDays(days);
                    }
                    return next;
                }
                break;

            case "毎月第＊曜日":
                if (repeat.Detail.Contains(","))
                {
                    var parts = repeat.Detail.Split(',');
                    // "第2" parses to 2 and "最終" becomes 5, which GetNthDayOfWeek treats as the
                    // last one. A bare "2" also parses, and "第5" also means last.
                    if (parts.Length == 2 &&
                        int.TryParse(parts[0].Replace("第", "").Replace("最終", "5"), out int weekOrder) &&
                        weekOrder >= 1 && weekOrder <= 5)
                    {
                        var dow = ParseJapaneseDayOfWeek(parts[1]);
                        if (dow.HasValue)
                        {
                            // Starts at the first of the current month and moves a month at a time
                            // past dates already gone. Every month has a first to fourth and a
                            // last of each weekday, so the loop ends by the next month.
                            var current = new DateTime(now.Year, now.Month, 1);
                            while (true)
                            {
                                var dateOpt = GetNthDayOfWeek(current.Year, current.Month, weekOrder, dow.Value);
                                if (dateOpt.HasValue)
                                {
                                    var target = dateOpt.Value.Add(repeat.Time);
                                    if (target > now)
                                    {
                                        return target;
                                    }
                                }
                                current = current.AddMonths(1);
                            }
                        }
                    }
                }
                break;

            case "毎年特定の日":
                if (DateTime.TryParse(repeat.Detail, null, DateTimeStyles.RoundtripKind, out var date))
                {
                    // Years without the date (29 February in a common year) are skipped.
                    for (var year = now.Year; ; year++)
                    {
                        // A 29 February date skips years until one whose February has 29 days.
                        if (date.Day > DateTime.DaysInMonth(year, date.Month)) continue;
                        var target = new DateTime(year, date.Month, date.Day).Add(repeat.Time);
                        if (target > now)
                        {
                            return target;
                        }
                    }
                }

                break;

            case "平日毎日":
                var pWeek = todayTarget;
                // Steps forward a day at a time, re-applying Time, past times already gone,
                // Saturdays, Sundays and days HolidayService reports as holidays.
                while (pWeek <= now || pWeek.DayOfWeek == DayOfWeek.Sunday || pWeek.DayOfWeek == DayOfWeek.Saturday || HolidayService.IsHoliday(pWeek))
                {
                    pWeek = pWeek.Date.AddDays(1).Add(repeat.Time);
                }
                return pWeek;

            case "週末毎日":
                var wEnd = todayTarget;
                // Accepts Saturdays, Sundays and holidays, so a holiday on a weekday counts as a
                // weekend day here.
                while (wEnd <= now || (wEnd.DayOfWeek != DayOfWeek.Sunday && wEnd.DayOfWeek != DayOfWeek.Saturday && !HolidayService.IsHoliday(wEnd)))
                {
                    wEnd = wEnd.Date.AddDays(1).Add(repeat.Time);
                }
                return wEnd;

            default:
                // Handles 毎月特定の日, 特定の曜日, ＊週間毎 and 毎月最終の平日.
                return GetNextOccurrence_Legacy(repeat, now);
        }

        // Reached when a label handled above has a Detail that fails to parse.
        return null;
    }

    private static DateTime? GetNextOccurrence_Legacy(RepeatAlarm repeat, DateTime now)
    {
        var todayTarget = now.Date.Add(repeat.Time);
        switch (repeat.RepeatType)
        {
            case "毎月特定の日":
                // A day outside 1-31 returns null, and a day missing from a month, such as 31 in
                // April, skips that month.
                if (!int.TryParse(repeat.Detail, out var dayOfMonth) || dayOfMonth < 1 || dayOfMonth > 31)
                {
                    return null;
                }

                var monthToCheck = now;
                while (true)
                {
                    var daysInMonth = DateTime.DaysInMonth(monthToCheck.Year, monthToCheck.Month);
                    if (dayOfMonth <= daysInMonth)
                    {
                        var candidate = new DateTime(monthToCheck.Year, monthToCheck.Month, dayOfMonth).Add(repeat.Time);
                        if (candidate > now)
                        {
                            return candidate;
                        }
                    }

                    // Moves to the first of the next month, so the next month's day count is
                    // checked afresh; with day 31 and now in April, the result is 31 May.
                    monthToCheck = new DateTime(monthToCheck.Year, monthToCheck.Month, 1).AddMonths(1);
                }
            case "特定の曜日":
                var dayOfWeek = ParseJapaneseDayOfWeek(repeat.Detail);
                if (dayOfWeek == null) return null;
                var currentDayOfWeek = todayTarget;
                // Days ahead to the target weekday; for a Monday (1) target on a Friday (5), (1 -
                // 5 + 7) % 7 = 3.
                var daysToAdd = ((int)dayOfWeek.Value - (int)currentDayOfWeek.DayOfWeek + 7) % 7;
                // On the target weekday, today is kept unless its time has already passed; a time
                // exactly equal to now is still returned.
                if (daysToAdd == 0 && currentDayOfWeek < now) daysToAdd = 7;
                return currentDayOfWeek.AddDays(daysToAdd);
            case "＊週間毎":
                if (!int.TryParse(repeat.Detail, out var weeks) || weeks <= 0)
                {
                    return null;
                }

                // Same stepping as the every-N-days case, in steps of 7 × weeks days.
                var nextWeekly = (repeat.LastTriggered ?? repeat.CreatedAt).Date.Add(repeat.Time);
                while (nextWeekly <= now)
                {
                    nextWeekly = nextWeekly.AddDays(7 * weeks);
                }

                return nextWeekly;
            case "毎月最終の平日":
                // If this month's last weekday at Time is before now, next month's is used;
                // AddMonths clamps the day, so calling it on the 31st still lands in the next
                // month.
                var lastWeekday = HolidayService.GetLastWeekdayOfMonth(now.Year, now.Month);
                var target = lastWeekday.Add(repeat.Time);
                if (target < now)
                {
                    // If it's already passed, get next month's
                    var next = now.AddMonths(1);
                    lastWeekday = HolidayService.GetLastWeekdayOfMonth(next.Year, next.Month);
                    target = lastWeekday.Add(repeat.Time);
                }
                return target;
        }

        return null;
    }

    private static DateTime? GetNthDayOfWeek(int year, int month, int n, DayOfWeek dayOfWeek)
    {
        // For n = 5, the result is the last matching weekday. For example, if the month ends on a
        // Wednesday (3) and the target is Friday (5), diff is 2, and subtracting 7 gives -5. That
        // lands on the Friday five days earlier, not one in the next month.
        if (n == 5) // 最終
        {
            var last = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            int diff = (int)dayOfWeek - (int)last.DayOfWeek;
            if (diff > 0) diff -= 7;
            return last.AddDays(diff);
        }

        var first = new DateTime(year, month, 1);
        int count = 0;
        // Counts matching weekdays from the 1st and returns null when the month has fewer than n
        // of them.
        for (var d = first; d.Month == month; d = d.AddDays(1))
        {
            if (d.DayOfWeek == dayOfWeek)
            {
                count++;
                if (count == n)
                {
                    return d;
                }
            }
        }

        return null;
    }

    public static DayOfWeek? ParseJapaneseDayOfWeek(string? input)
    {
        // Accepts the full name or the single character after trimming; null or any other text
        // gives null.
        var trimmed = input?.Trim();
        switch (trimmed)
        {
            case "日曜日" or "日":
                return DayOfWeek.Sunday;
            case "月曜日" or "月":
                return DayOfWeek.Monday;
            case "火曜日" or "火":
                return DayOfWeek.Tuesday;
            case "水曜日" or "水":
                return DayOfWeek.Wednesday;
            case "木曜日" or "木":
                return DayOfWeek.Thursday;
            case "金曜日" or "金":
                return DayOfWeek.Friday;
            case "土曜日" or "土":
                return DayOfWeek.Saturday;
            default:
                return null;
        }
    }
}
