/*
 * Keeps the repeating alarms in one in-memory list and stores the whole list as JSON in a file in
 * the application base directory. It also turns an alarm's RepeatType and Detail into display text
 * and next fire times. LoadAlarms replaces the list, while AddAlarm and RemoveAlarm change it and
 * then call SaveAlarms to rewrite the file. The loadFailed flag links load and save, so that a
 * failed read blocks later writes. GetNextTrigger picks a rule by comparing RepeatType with
 * StringTable strings, and uses HolidayCalendar for the workday, holiday and last-workday rules.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.IO;
using System.Threading;
using System.Linq;
using AlarmApp.Core;
using Resources;

namespace AlarmApp.Persistence
{
    public class AlarmStore
    {
        /// <summary>
        /// GetAlarms hands out this same instance, so callers can change it directly. LoadAlarms
        /// swaps in a new list, and any reference taken before that no longer tracks the store.
        /// </summary>
        private List<RepeatAlarm> alarms = new List<RepeatAlarm>();

        /// <summary>
        /// The path is rebuilt on every call from the base directory and the name in
        /// StringTable.GetString57().
        /// </summary>
        private static string GetFilePath() => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString57());

        public List<RepeatAlarm> GetAlarms() => alarms;

        private void SetAlarms(List<RepeatAlarm> value) => alarms = value;

        /// <summary>
        /// True while the last load failed, so the unread file is not overwritten by a save.
        /// </summary>
        private bool loadFailed;

        /// <summary>
        /// A missing file gives an empty list. A file still locked after five attempts, about 100
        /// ms apart, also gives an empty list, as does any other failure such as malformed JSON.
        /// After a failure, saves are skipped until a load succeeds.
        /// </summary>
        public void LoadAlarms()
        {
            // Reset first, so a later successful load allows saving again.
            loadFailed = false;
            // A missing file is not a failure, so loadFailed stays false and the next save creates
            // the file.
            if (!File.Exists(GetFilePath()))
            {
                SetAlarms(new List<RepeatAlarm>());
                return;
            }

            // Allows five attempts with at most four 100 ms sleeps between them, so a lock is
            // waited out for roughly 400 ms.
            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json;
                    // FileShare.ReadWrite lets the read go ahead while another handle has the file
                    // open for writing.
                    using (var fs = new FileStream(GetFilePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }

                    // An empty or whitespace-only file counts as a successful load of zero alarms.
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        SetAlarms(new List<RepeatAlarm>());
                        break;
                    }
                    else
                    {
                        var typeInfo = AlarmJsonContext.Default.ListRepeatAlarm;
                        // A JSON literal null makes Deserialize return null, so the list falls
                        // back to empty.
                        SetAlarms(JsonSerializer.Deserialize<List<RepeatAlarm>>(json, typeInfo) ?? new List<RepeatAlarm>());
                    }
                    
                    break;
                }
                catch (IOException)
                {
                    // IOException, such as a sharing violation, is the only error that is retried.
                    retries--;
                    if (retries == 0)
                    {
                        SetAlarms(new List<RepeatAlarm>()); // 読み込めなければ空リストにする
                        loadFailed = true;
                        break;
                    }
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    // Any other exception, such as malformed JSON, is not retried; it is logged
                    // and treated as a failed load.
                    Console.WriteLine(StringTable.GetString58() + ex.Message);
                    SetAlarms(new List<RepeatAlarm>());
                    loadFailed = true;
                    break;
                }
            }
        }

        public void SaveAlarms()
        {
            // While loadFailed is set, changes from AddAlarm and RemoveAlarm stay in memory only
            // and are not written.
            if (loadFailed) return;
            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    // Serializing inside the try sends serializer errors to the general catch, and
                    // each retry serializes the list again.
                    string json = JsonSerializer.Serialize(GetAlarms(), AlarmJsonContext.Default.ListRepeatAlarm);
                    // FileMode.Create truncates the old file. FileShare.None makes a concurrent
                    // LoadAlarms fail with IOException, which it then retries.
                    using (var fs = new FileStream(GetFilePath(), FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.Write(json);
                        sw.Flush();
                        // Flush(true) asks the OS to push the data to disk and not just to its
                        // cache.
                        fs.Flush(true);
                    }
                    break;
                }
                catch (IOException)
                {
                    retries--;
                    if (retries == 0)
                    {
                        // After the fifth IOException the save is dropped with only a console
                        // message. The caller is not told, and memory and file now differ.
                        Console.WriteLine(StringTable.GetString59());
                        break;
                    }
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(StringTable.GetString60() + ex.Message);
                    break;
                }
            }
        }

        public void AddAlarm(RepeatAlarm alarm)
        {
            // The whole list is rewritten on every add. If the save is skipped or fails, the alarm
            // still stays in memory.
            GetAlarms().Add(alarm);
            SaveAlarms();
        }

        public void RemoveAlarm(RepeatAlarm alarm)
        {
            // List.Remove takes out the first element equal to the argument under default
            // equality. If none matches, the list is unchanged but the file is still rewritten.
            GetAlarms().Remove(alarm);
            SaveAlarms();
        }

        /// <summary>
        /// Builds a display string from RepeatType, testing the cases from top to bottom. Several
        /// cases splice Detail in as it is, without validating it. When Detail cannot be read, the
        /// nth-weekday and yearly cases fall back to the bare type string, and an unknown type
        /// gives StringTable.GetString78().
        /// </summary>
        public static string DescribeRepeat(RepeatAlarm alarm)
        {
            switch (alarm.RepeatType)
            {
                case var type when type == StringTable.GetString61():
                    return StringTable.GetString70() + alarm.Detail + StringTable.GetString71();
                case var type when type == StringTable.GetString64():
                    return StringTable.GetString72() + alarm.Detail;
                case var type when type == StringTable.GetString65():
                    return alarm.Detail + StringTable.GetString73();
                case var type when type == StringTable.GetString68():
                    return alarm.Detail + StringTable.GetString74();
                case var type when type == StringTable.GetString62():
                    // Exactly two comma-separated parts are needed. Any other count shows only the
                    // type name.
                    var parts = alarm.Detail.Split(',');
                    if (parts.Length == 2)
                        return StringTable.GetString70() + parts[0] + StringTable.GetString75() + parts[1];
                    return StringTable.GetString62();
                case var type when type == StringTable.GetString63():
                    // RoundtripKind keeps the DateTimeKind implied by the text, for example a
                    // trailing Z gives a UTC value.
                    if (DateTime.TryParse(alarm.Detail, null, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime date))
                        return StringTable.GetString76() + date.ToString(StringTable.GetString77());
                    return StringTable.GetString63();
                case var type when type == StringTable.GetString66():
                    return StringTable.GetString66();
                case var type when type == StringTable.GetString67():
                    return StringTable.GetString67();
                case var type when type == StringTable.GetString69():
                    return StringTable.GetString69();
                default:
                    return StringTable.GetString78();
            }
        }

        /// <summary>
        /// Returns the first fire time strictly after baseTime. It returns null when Detail fails
        /// validation for the interval, nth-weekday or yearly types, or when RepeatType matches no
        /// case.
        /// </summary>
        public static DateTime? GetNextTrigger(RepeatAlarm alarm, DateTime now)
        {
            // After an alarm has fired, the search starts from LastTriggered and not from now. The
            // result can therefore lie before now if LastTriggered is old.
            DateTime baseTime = alarm.LastTriggered ?? now;

            switch (alarm.RepeatType)
            {
                // These four types are handled by GetNextSimpleTrigger, which works out the same
                // baseTime again by itself.
                case var type when type == StringTable.GetString61() || type == StringTable.GetString64() || type == StringTable.GetString65() || type == StringTable.GetString69():
                    return GetNextSimpleTrigger(alarm, now);

                case var type when type == StringTable.GetString68():
                    // The intervalDays > 0 check is what lets the stepping loop end. A non-numeric
                    // or non-positive Detail breaks out and gives null.
                    if (int.TryParse(alarm.Detail, out int intervalDays) && intervalDays > 0)
                    {
                        // The schedule is anchored at the date of the last firing, or of creation,
                        // at alarm.Time. For example, with Time 08:00, an interval of 3, creation
                        // on day 1 and now at 09:00 on day 5, the steps go day 1, day 4, day 7,
                        // and 08:00 on day 7 is returned.
                        DateTime start = alarm.LastTriggered ?? alarm.CreatedAt;
                        DateTime next = start.Date.Add(alarm.Time);
                        DateTime limit = alarm.LastTriggered ?? now;
                        while (next <= limit)
                        {
                            next = next.AddDays(intervalDays);
                        }
                        return next;
                    }
                    break;

                case var type when type == StringTable.GetString62():
                    if (alarm.Detail.Contains(','))
                    {
                        var detailParts = alarm.Detail.Split(',');
                        // Detail must be "N,weekday". The first part goes through the two Replace
                        // calls before int.TryParse, and N must be from 1 to 5.
                        if (detailParts.Length == 2 && int.TryParse(detailParts[0].Replace(StringTable.GetString79(), StringTable.GetString80()).Replace(StringTable.GetString81(), StringTable.GetString82()), out int nth) && nth >= 1 && nth <= 5)
                        {
                            if (ParseDayOfWeek(detailParts[1]) is DayOfWeek dayOfWeek)
                            {
                                // Starting at the first day of baseTime's month lets this month's
                                // occurrence win if it is still ahead.
                                DateTime monthCursor = new DateTime(baseTime.Year, baseTime.Month, 1);
                                // This loop ends because, for nth from 1 to 5, some later month
                                // always has the weekday.
                                while (true)
                                {
                                    var nthDay = GetNthWeekdayOfMonth(monthCursor.Year, monthCursor.Month, nth, dayOfWeek);
                                    if (nthDay.HasValue)
                                    {
                                        DateTime candidate = nthDay.Value.Add(alarm.Time);
                                        // A candidate at or before baseTime moves the cursor on to
                                        // the next month.
                                        if (candidate > baseTime)
                                            return candidate;
                                    }
                                    monthCursor = monthCursor.AddMonths(1);
                                }
                            }
                        }
                    }
                    break;

                case var type when type == StringTable.GetString63():
                    // Only the month and day of the parsed Detail are used, and its year is
                    // ignored.
                    if (DateTime.TryParse(alarm.Detail, null, System.Globalization.DateTimeStyles.RoundtripKind, out DateTime yearlyDate))
                    {
                        int year = baseTime.Year;
                        // For February 29 the year moves forward to the next leap year. For
                        // example, a baseTime in the year just after a leap year skips ahead three
                        // years.
                        if (yearlyDate.Month == 2 && yearlyDate.Day == 29)
                        {
                            while (!DateTime.IsLeapYear(year)) year++;
                        }
                        DateTime date = new DateTime(year, yearlyDate.Month, yearlyDate.Day);
                        DateTime trigger = date.Add(alarm.Time);
                        // If this year's occurrence is at or before baseTime, the next qualifying
                        // year is used, skipping again to a leap year for February 29.
                        if (trigger <= baseTime)
                        {
                            year++;
                            if (yearlyDate.Month == 2 && yearlyDate.Day == 29)
                            {
                                while (!DateTime.IsLeapYear(year)) year++;
                            }
                            date = new DateTime(year, yearlyDate.Month, yearlyDate.Day);
                            trigger = date.Add(alarm.Time);
                        }
                        return trigger;
                    }
                    break;

                case var type when type == StringTable.GetString66():
                    {
                        // Starts on baseTime's day at alarm.Time and moves one day at a time. It
                        // stops at the first time that is strictly after baseTime, falls Monday to
                        // Friday, and is not a HolidayCalendar holiday.
                        DateTime workdayTrigger = baseTime.Date.Add(alarm.Time);
                        while (workdayTrigger <= baseTime || !((workdayTrigger.DayOfWeek >= DayOfWeek.Monday && workdayTrigger.DayOfWeek <= DayOfWeek.Friday) && !HolidayCalendar.IsHoliday(workdayTrigger)))
                        {
                            workdayTrigger = workdayTrigger.Date.AddDays(1).Add(alarm.Time);
                        }
                        return workdayTrigger;
                    }

                case var type when type == StringTable.GetString67():
                    {
                        // The opposite of the workday rule: it stops at the first later time that
                        // falls on Saturday, on Sunday or on a HolidayCalendar holiday.
                        DateTime holidayTrigger = baseTime.Date.Add(alarm.Time);
                        while (holidayTrigger <= baseTime || !(holidayTrigger.DayOfWeek == DayOfWeek.Saturday || holidayTrigger.DayOfWeek == DayOfWeek.Sunday || HolidayCalendar.IsHoliday(holidayTrigger)))
                        {
                            holidayTrigger = holidayTrigger.Date.AddDays(1).Add(alarm.Time);
                        }
                        return holidayTrigger;
                    }
            }
            return null;
        }

        private static DateTime? GetNextSimpleTrigger(RepeatAlarm alarm, DateTime now)
        {
            DateTime baseTime = alarm.LastTriggered ?? now;
            DateTime next, lastWorkday;

            switch (alarm.RepeatType)
            {
                case var type when type == StringTable.GetString61():
                    // The day of the month must be from 1 to 31. Months too short for it are
                    // skipped and not clamped, so day 31 seen in April moves on to May 31.
                    if (int.TryParse(alarm.Detail, out int dayOfMonth) && dayOfMonth >= 1 && dayOfMonth <= 31)
                    {
                        // Only the cursor's Year and Month are read. Moving it to the first of the
                        // month before AddMonths keeps each step at exactly one month.
                        DateTime monthCursor = baseTime;
                        while (true)
                        {
                            int daysInMonth = DateTime.DaysInMonth(monthCursor.Year, monthCursor.Month);
                            if (dayOfMonth <= daysInMonth)
                            {
                                DateTime candidate = new DateTime(monthCursor.Year, monthCursor.Month, dayOfMonth).Add(alarm.Time);
                                if (candidate > baseTime)
                                    return candidate;
                            }
                            monthCursor = new DateTime(monthCursor.Year, monthCursor.Month, 1).AddMonths(1);
                        }
                    }
                    break;

                case var type when type == StringTable.GetString64():
                    if (ParseDayOfWeek(alarm.Detail) is DayOfWeek targetDay)
                    {
                        next = baseTime.Date.Add(alarm.Time);
                        // (target − today + 7) % 7 gives the days ahead, from 0 to 6. For example,
                        // target Monday (1) from Friday (5) gives (1 − 5 + 7) % 7 = 3.
                        int offset = ((int)(targetDay - next.DayOfWeek) + 7) % 7;
                        // When today is the target day but its time is already at or before
                        // baseTime, the next week is used. Otherwise today itself can be returned.
                        if (offset == 0 && next <= baseTime) offset = 7;
                        return next.AddDays(offset);
                    }
                    break;

                case var type when type == StringTable.GetString65():
                    // Same stepping as the day-interval rule, anchored at the last firing or
                    // creation date, with a step of 7 × N days.
                    if (int.TryParse(alarm.Detail, out int intervalWeeks) && intervalWeeks > 0)
                    {
                        next = (alarm.LastTriggered ?? alarm.CreatedAt).Date.Add(alarm.Time);
                        DateTime limit = alarm.LastTriggered ?? now;
                        while (next <= limit)
                        {
                            next = next.AddDays(7 * intervalWeeks);
                        }
                        return next;
                    }
                    break;

                case var type when type == StringTable.GetString69():
                    lastWorkday = HolidayCalendar.GetLastWorkdayOfMonth(baseTime.Year, baseTime.Month);
                    DateTime trigger = lastWorkday.Add(alarm.Time);
                    // If this month's last workday at alarm.Time has passed, the next month's last
                    // workday is used.
                    if (trigger <= baseTime)
                    {
                        DateTime nextMonth = baseTime.AddMonths(1);
                        lastWorkday = HolidayCalendar.GetLastWorkdayOfMonth(nextMonth.Year, nextMonth.Month);
                        trigger = lastWorkday.Add(alarm.Time);
                    }
                    return trigger;
            }
            return null;
        }

        /// <summary>
        /// An nth of 5 gives the last occurrence of the weekday in the month, which may be the
        /// fourth. An nth from 1 to 4 always finds a match, since every month has at least 28 days,
        /// so null is never returned for nth from 1 to 5.
        /// </summary>
        private static DateTime? GetNthWeekdayOfMonth(int year, int month, int nth, DayOfWeek dayOfWeek)
        {
            if (nth == 5)
            {
                DateTime day = new DateTime(year, month, DateTime.DaysInMonth(year, month));
                // Steps back from the month's last day by 0 to 6 days. For example, if the last
                // day is a Wednesday (3) and Friday (5) is wanted, offset 2 becomes −5, which
                // lands on the Friday five days earlier.
                int offset = ((int)dayOfWeek - (int)day.DayOfWeek);
                if (offset > 0) offset -= 7;
                return day.AddDays(offset);
            }
            else
            {
                DateTime day = new DateTime(year, month, 1);
                int count = 0;
                while (day.Month == month)
                {
                    if (day.DayOfWeek == dayOfWeek)
                    {
                        count++;
                        if (count == nth)
                            return day;
                    }
                    day = day.AddDays(1);
                }
            }
            return null;
        }

        /// <summary>
        /// Trims the text and accepts either the single-character form or the matching StringTable
        /// string for each day. Null input or an unknown text gives null.
        /// </summary>
        public static DayOfWeek? ParseDayOfWeek(string text)
        {
            switch (text?.Trim())
            {
                case var day when day == "日" || day == StringTable.GetString83(): return DayOfWeek.Sunday;
                case var day when day == "月" || day == StringTable.GetString84(): return DayOfWeek.Monday;
                case var day when day == "火" || day == StringTable.GetString85(): return DayOfWeek.Tuesday;
                case var day when day == "水" || day == StringTable.GetString86(): return DayOfWeek.Wednesday;
                case var day when day == "木" || day == StringTable.GetString87(): return DayOfWeek.Thursday;
                case var day when day == "金" || day == StringTable.GetString88(): return DayOfWeek.Friday;
                case var day when day == "土" || day == StringTable.GetString89(): return DayOfWeek.Saturday;
                default: return null;
            }
        }
    }
}
