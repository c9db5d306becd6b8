/*
 * Pins the paired repeat-rule functions to the same results over a table of rule types and
 * details: display text, next firing time from a given moment, and RRULE line. Unparsable details
 * fall back to the bare type name in text. Out-of-range details and unknown types give null times
 * and RRULEs.
 */
using AlarmApp.Core;
using AlarmApp.Persistence;

namespace AlarmApp.Tests;

public class RepeatRuleTests : DataFilesTest
{
    /// <summary>
    /// A detail such as "第2" with no weekday, or "someday", leaves the description as the rule type
    /// itself; an unknown type gives "不明な設定".
    /// </summary>
    [Theory]
    [InlineData("毎月特定の日", "15", "毎月 15日")]
    [InlineData("特定の曜日", "月曜日", "毎週 月曜日")]
    [InlineData("＊週間毎", "2", "2 週間毎")]
    [InlineData("＊日毎", "3", "3 日毎")]
    [InlineData("毎月第＊曜日", "第2,火曜日", "毎月 第2 火曜日")]
    [InlineData("毎月第＊曜日", "第2", "毎月第＊曜日")]
    [InlineData("毎年特定の日", "2024-03-05", "毎年 3月5日")]
    [InlineData("毎年特定の日", "someday", "毎年特定の日")]
    [InlineData("平日毎日", "", "平日毎日")]
    [InlineData("週末毎日", "", "週末毎日")]
    [InlineData("毎月最終の平日", "", "毎月最終の平日")]
    [InlineData("毎時", "", "不明な設定")]
    public void DescriptionNamesTheRule(string type, string detail, string expected)
    {
        var alarm = new RepeatAlarm { RepeatType = type, Detail = detail };

        // Three routes must agree: the manager, the store and the alarm's own Description
        // property.
        Assert.Equal(expected, RepeatAlarmManager.GetDescription(alarm));
        Assert.Equal(expected, AlarmStore.DescribeRepeat(alarm));
        Assert.Equal(expected, alarm.Description);
    }

    /// <summary>
    /// Day 31 from 10 April: April has no 31st, so 31 May. Every 3 days from 1 April runs 1, 4, 7,
    /// 10. With a last trigger on 6 April the count runs from there, giving 9 April. April's second
    /// Tuesday (8th) has passed, so 13 May. A 29 February rule waits for 2028. A holiday on Monday
    /// 14 April moves weekdays to the 15th. Wednesday 16's holiday counts as a weekend day.
    /// </summary>
    [Theory]
    [InlineData("毎月特定の日", "31", "2025-04-10 10:00", null, null, null, "2025-05-31 07:00")]
    [InlineData("特定の曜日", "水曜日", "2025-04-09 10:00", null, null, null, "2025-04-16 07:00")]
    [InlineData("＊日毎", "3", "2025-04-08 10:00", "2025-04-01 09:00", null, null, "2025-04-10 07:00")]
    [InlineData("＊日毎", "3", "2025-04-08 10:00", "2025-04-01 09:00", "2025-04-06 07:00", null, "2025-04-09 07:00")]
    [InlineData("＊週間毎", "2", "2025-04-08 10:00", "2025-03-26 09:00", null, null, "2025-04-09 07:00")]
    [InlineData("毎月第＊曜日", "第2,火曜日", "2025-04-09 10:00", null, null, null, "2025-05-13 07:00")]
    [InlineData("毎月第＊曜日", "最終,金曜日", "2025-04-09 10:00", null, null, null, "2025-04-25 07:00")]
    [InlineData("毎年特定の日", "2020-03-05", "2025-04-09 10:00", null, null, null, "2026-03-05 07:00")]
    [InlineData("毎年特定の日", "2024-02-29", "2025-04-09 10:00", null, null, null, "2028-02-29 07:00")]
    [InlineData("平日毎日", "", "2025-04-11 10:00", null, null, "2025-04-14", "2025-04-15 07:00")]
    [InlineData("週末毎日", "", "2025-04-14 10:00", null, null, "2025-04-16", "2025-04-16 07:00")]
    [InlineData("毎月最終の平日", "", "2025-04-09 10:00", null, null, "2025-04-30", "2025-04-29 07:00")]
    [InlineData("毎月特定の日", "32", "2025-04-09 10:00", null, null, null, null)]
    [InlineData("毎月第＊曜日", "第6,火曜日", "2025-04-09 10:00", null, null, null, null)]
    [InlineData("毎日", "", "2025-04-09 10:00", null, null, null, null)]
    public void NextOccurrenceFollowsTheRule(string type, string detail, string now, string? created, string? lastTriggered, string? holiday, string? expected)
    {
        if (holiday != null) LoadHolidays($"{{\"{holiday}\": \"holiday\"}}");
        var alarm = new RepeatAlarm
        {
            RepeatType = type, Detail = detail, Time = new TimeSpan(7, 0, 0),
            CreatedAt = created == null ? default : DateTime.Parse(created),
            LastTriggered = lastTriggered == null ? null : DateTime.Parse(lastTriggered),
        };
        var expectedTime = expected == null ? (DateTime?)null : DateTime.Parse(expected);

        Assert.Equal(expectedTime, RepeatAlarmManager.GetNextOccurrence(alarm, DateTime.Parse(now)));
        Assert.Equal(expectedTime, AlarmStore.GetNextTrigger(alarm, DateTime.Parse(now)));
    }

    /// <summary>
    /// Each rule must give exactly one RRULE line, since Single throws otherwise; "第5" and the
    /// unknown type give no rule at all.
    /// </summary>
    [Theory]
    [InlineData("毎月特定の日", "15", "RRULE:FREQ=MONTHLY;BYMONTHDAY=15")]
    [InlineData("特定の曜日", "月曜日", "RRULE:FREQ=WEEKLY;BYDAY=MO")]
    [InlineData("＊週間毎", "2", "RRULE:FREQ=WEEKLY;INTERVAL=2")]
    [InlineData("＊日毎", "3", "RRULE:FREQ=DAILY;INTERVAL=3")]
    [InlineData("毎月第＊曜日", "第2,火曜日", "RRULE:FREQ=MONTHLY;BYDAY=TU;BYSETPOS=2")]
    [InlineData("毎月第＊曜日", "最終,金曜日", "RRULE:FREQ=MONTHLY;BYDAY=FR;BYSETPOS=-1")]
    [InlineData("毎年特定の日", "2024-03-05", "RRULE:FREQ=YEARLY;BYMONTH=3;BYMONTHDAY=5")]
    [InlineData("平日毎日", "", "RRULE:FREQ=WEEKLY;BYDAY=MO,TU,WE,TH,FR")]
    [InlineData("週末毎日", "", "RRULE:FREQ=WEEKLY;BYDAY=SA,SU")]
    [InlineData("毎月最終の平日", "", "RRULE:FREQ=MONTHLY;BYDAY=MO,TU,WE,TH,FR;BYSETPOS=-1")]
    [InlineData("毎月第＊曜日", "第5,火曜日", null)]
    [InlineData("毎日", "", null)]
    public void RruleFollowsTheRule(string type, string detail, string? expected)
    {
        var alarm = new RepeatAlarm { RepeatType = type, Detail = detail };

        // The ?. lets a null result match a null expectation without calling Single.
        Assert.Equal(expected, RruleConverter.ToRrule(alarm)?.Single());
        Assert.Equal(expected, RepeatLabelFormatter.GetRepeatLabels(alarm)?.Single());
    }

    [Fact]
    public void SingleCharacterWeekdayKeepsEachTwinsRule()
    {
        // The one-character weekday "月" is where the two sides part: the converter gives no rule,
        // while the label formatter still maps it to Monday.
        var alarm = new RepeatAlarm { RepeatType = "特定の曜日", Detail = "月" };

        Assert.Null(RruleConverter.ToRrule(alarm));
        Assert.Equal("RRULE:FREQ=WEEKLY;BYDAY=MO", RepeatLabelFormatter.GetRepeatLabels(alarm)?.Single());
    }
}
