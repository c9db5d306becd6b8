/*
 * Turns a repeating alarm into a one-item list holding an iCalendar RRULE line. It returns null
 * when the label is unknown or Detail does not parse. Each parameterised label has its own
 * converter, while the weekday, weekend and last-weekday labels map to fixed rules. Only the
 * recurrence pattern is produced; time of day, start date and holidays are not part of the output.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;

namespace AlarmApp.Core;

public static class RruleConverter
{
    public static List<string>? ToRrule(RepeatAlarm alarm)
    {
        var rule = alarm.RepeatType switch
        {
            "毎月特定の日" => ConvertMonthlySpecificDay(alarm),
            "特定の曜日" => ConvertDayOfWeek(alarm),
            "＊週間毎" => ConvertNWeeks(alarm),
            "＊日毎" => ConvertNDays(alarm),
            "毎月第＊曜日" => ConvertNthDayOfWeek(alarm),
            "毎年特定の日" => ConvertAnnual(alarm),
            "平日毎日" => "FREQ=WEEKLY;BYDAY=MO,TU,WE,TH,FR",
            "週末毎日" => "FREQ=WEEKLY;BYDAY=SA,SU",
            "毎月最終の平日" => "FREQ=MONTHLY;BYDAY=MO,TU,WE,TH,FR;BYSETPOS=-1",
            _ => null
        };

        // Example: every 7 days gives ["RRULE:FREQ=DAILY;INTERVAL=7"].
        return rule != null ? new List<string> { $"RRULE:{rule}" } : null;
    }

    private static string? ConvertMonthlySpecificDay(RepeatAlarm alarm)
    {
        // A day such as 31 is passed through as is.
        if (!int.TryParse(alarm.Detail, out int day) || day < 1 || day > 31)
        {
            return null;
        }

        return $"FREQ=MONTHLY;BYMONTHDAY={day}";
    }

    private static string? ConvertDayOfWeek(RepeatAlarm alarm)
    {
        // ToByDay takes only full names like 月曜日, so single-character forms that
        // ParseJapaneseDayOfWeek accepts give null here.
        var byDay = ToByDay(alarm.Detail);
        if (byDay == null) return null;
        return $"FREQ=WEEKLY;BYDAY={byDay}";
    }

    private static string? ConvertNWeeks(RepeatAlarm alarm)
    {
        if (!int.TryParse(alarm.Detail, out int weeks) || weeks <= 0)
        {
            return null;
        }

        return $"FREQ=WEEKLY;INTERVAL={weeks}";
    }

    private static string? ConvertNDays(RepeatAlarm alarm)
    {
        if (!int.TryParse(alarm.Detail, out int days) || days <= 0)
        {
            return null;
        }

        return $"FREQ=DAILY;INTERVAL={days}";
    }

    private static string? ConvertNthDayOfWeek(RepeatAlarm alarm)
    {
        // Parts are trimmed and empty ones dropped. For example, "第2,火曜日" gives
        // FREQ=MONTHLY;BYDAY=TU;BYSETPOS=2, while "第5" or a bare digit returns null.
        var parts = alarm.Detail.Split(',', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
        if (parts.Count != 2) return null;

        var byDay = ToByDay(parts[1]);
        if (byDay == null) return null;

        var bySetPos = parts[0] switch
        {
            "第1" => "1",
            "第2" => "2",
            "第3" => "3",
            "第4" => "4",
            "最終" => "-1",
            _ => null
        };

        if (bySetPos == null) return null;

        return $"FREQ=MONTHLY;BYDAY={byDay};BYSETPOS={bySetPos}";
    }

    private static string? ConvertAnnual(RepeatAlarm alarm)
    {
        // Only exact yyyy-MM-dd text is accepted, and the year is dropped; month 3, day 15 gives
        // BYMONTH=3;BYMONTHDAY=15.
        if (!DateTime.TryParseExact(alarm.Detail, "yyyy-MM-dd", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out var date))
        {
            return null;
        }

        return $"FREQ=YEARLY;BYMONTH={date.Month};BYMONTHDAY={date.Day}";
    }

    private static string? ToByDay(string dayOfWeek) => dayOfWeek switch
    {
        "月曜日" => "MO",
        "火曜日" => "TU",
        "水曜日" => "WE",
        "木曜日" => "TH",
        "金曜日" => "FR",
        "土曜日" => "SA",
        "日曜日" => "SU",
        _ => null
    };
}
