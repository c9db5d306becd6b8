/*
 * Exercises the paired settings, snooze and Pomodoro stores through their files. Settings
 * round-trip, with defaults on missing or bad files. Snoozes append an alarm SnoozeMinutes ahead
 * to one list that both sides read. The snooze log is written and removed, and Pomodoro status
 * advances and persists alike on both sides.
 */
using AlarmApp.Core;
using AlarmApp.Persistence;

namespace AlarmApp.Tests;

public class SettingsTests : DataFilesTest
{
    [Fact]
    public void SettingsAreSavedAndLoaded()
    {
        SettingsManager.Current.SnoozeMinutes = 12;
        SettingsManager.Current.NormalAlarmCalendarId = "core-calendar";
        SettingsManager.SaveSettings();
        SettingsManager.Current.SnoozeMinutes = 1;
        SettingsManager.LoadSettings();
        Assert.Equal((12, "core-calendar"), (SettingsManager.Current.SnoozeMinutes, SettingsManager.Current.NormalAlarmCalendarId));
        // Each side saves only its own calendar ID, so the other ID's property name must be absent
        // from the file.
        Assert.DoesNotContain(nameof(Settings.RepeatAlarmCalendarId), File.ReadAllText(WrittenFiles().Single()));
        // Deleting the first file lets the later Single() see only the persistence-side file.
        File.Delete(WrittenFiles().Single());

        SettingsStore.GetSettings().SnoozeMinutes = 9;
        SettingsStore.GetSettings().RepeatAlarmCalendarId = "persistence-calendar";
        SettingsStore.SaveSettings();
        SettingsStore.GetSettings().SnoozeMinutes = 1;
        SettingsStore.LoadSettings();
        Assert.Equal((9, "persistence-calendar"), (SettingsStore.GetSettings().SnoozeMinutes, SettingsStore.GetSettings().RepeatAlarmCalendarId));
        Assert.DoesNotContain(nameof(Settings.NormalAlarmCalendarId), File.ReadAllText(WrittenFiles().Single()));
    }

    [Theory]
    [InlineData(null)]
    [InlineData("  ")]
    [InlineData("{ not json")]
    public void MissingBlankOrCorruptSettingsGiveDefaults(string? content)
    {
        // Both sides first save 12, then every written file is deleted or overwritten, so a load
        // returning the saved value would fail the check for the default of 5.
        SettingsManager.Current.SnoozeMinutes = 12;
        SettingsManager.SaveSettings();
        SettingsStore.GetSettings().SnoozeMinutes = 12;
        SettingsStore.SaveSettings();
        foreach (var file in WrittenFiles())
        {
            if (content == null) File.Delete(file); else File.WriteAllText(file, content);
        }

        SettingsManager.LoadSettings();
        SettingsStore.LoadSettings();
        Assert.Equal(5, SettingsManager.Current.SnoozeMinutes);
        Assert.Equal(5, SettingsStore.GetSettings().SnoozeMinutes);
    }

    [Fact]
    public void SnoozeAddsAnAlarmSnoozeMinutesAhead()
    {
        SettingsManager.Current.SnoozeMinutes = 10;
        SettingsManager.SaveSettings();
        // A prior snoozed alarm shows that AddSnooze appends to the list rather than replacing it.
        SnoozeManager.SaveSnoozedAlarms(new List<Alarm> { new() { Message = "earlier" } });

        SnoozeManager.AddSnooze("core", "parent-1");
        var snoozed = SnoozeManager.LoadSnoozedAlarms();
        Assert.Equal(new[] { "earlier", "core" }, snoozed.Select(a => a.Message));
        Assert.Equal("parent-1", snoozed[1].ParentId);
        // The range sits one minute under the setting because DateTime.Now is read after the
        // snooze was stamped.
        Assert.InRange(snoozed[1].DateTime, DateTime.Now.AddMinutes(9), DateTime.Now.AddMinutes(10));

        // Loading first carries over the saved settings; the list that follows holds both sides'
        // snoozes in one stored list.
        SettingsStore.LoadSettings();
        SettingsStore.GetSettings().SnoozeMinutes = 20;
        SettingsStore.SaveSettings();
        AlarmStorage.SnoozeAlarm("persistence", "parent-2");
        var stored = AlarmStorage.LoadAlarms();
        Assert.Equal(new[] { "earlier", "core", "persistence" }, stored.Select(a => a.Message));
        Assert.Equal("parent-2", stored[2].ParentId);
        Assert.InRange(stored[2].DateTime, DateTime.Now.AddMinutes(19), DateTime.Now.AddMinutes(20));
    }

    [Fact]
    public void ZeroSnoozeMinutesAddsNothing()
    {
        SettingsManager.Current.SnoozeMinutes = 0;
        SettingsManager.SaveSettings();
        // The persistence side loads the saved 0, so both sides see a zero delay and neither adds
        // an alarm.
        SettingsStore.LoadSettings();

        SnoozeManager.AddSnooze("core");
        AlarmStorage.SnoozeAlarm("persistence");
        Assert.Empty(SnoozeManager.LoadSnoozedAlarms());
        Assert.Empty(AlarmStorage.LoadAlarms());
    }

    [Theory]
    [InlineData("", 2)]
    [InlineData("[{ not json", 0)]
    public void BlankOrCorruptSnoozeListReadsAsEmpty(string content, int snoozedAfter)
    {
        // A blank file reads as empty and can be added to, giving 2. A corrupt one also reads as
        // empty, but neither snooze writes to it, so the count stays 0 and its text is unchanged.
        File.WriteAllText(PathOf("snoozed_alarms.json"), content);

        Assert.Empty(SnoozeManager.LoadSnoozedAlarms());
        Assert.Empty(AlarmStorage.LoadAlarms());

        SnoozeManager.AddSnooze("core");
        AlarmStorage.SnoozeAlarm("persistence");
        Assert.Equal(snoozedAfter, SnoozeManager.LoadSnoozedAlarms().Count);
        if (snoozedAfter == 0) Assert.Equal(content, File.ReadAllText(PathOf("snoozed_alarms.json")));
    }

    [Fact]
    public void SnoozeLogIsWrittenAndDeleted()
    {
        var log = PathOf("snooze_log.txt");

        // Loading snoozes logs a line naming the call, and DeleteLog removes the file. The
        // persistence side tags its lines "[AlarmStore]", and its DeleteAlarms also removes the
        // log.
        SnoozeManager.LoadSnoozedAlarms();
        Assert.Contains("LoadSnoozedAlarms", File.ReadAllText(log));
        SnoozeManager.DeleteLog();
        Assert.False(File.Exists(log));

        AlarmStorage.LoadAlarms();
        Assert.Contains("[AlarmStore]", File.ReadAllText(log));
        AlarmStorage.DeleteAlarms();
        Assert.False(File.Exists(log));
    }

    [Fact]
    public void PausedPomodoroResumesAndAdvancesThroughFocusAndBreaks()
    {
        // With two cycles until a long break, Focus counts the cycle up and a short break keeps
        // it. The long break after cycle 2 resets it to 0.
        var settings = new PomodoroSettings { FocusMinutes = 20, ShortBreakMinutes = 3, LongBreakMinutes = 10, CyclesUntilLongBreak = 2 };
        var advances = new Func<PomodoroStatus, PomodoroStatus>[] { PomodoroManager.AdvanceState, PomodoroStorage.AdvanceState };
        foreach (var advance in advances)
        {
            // Each advance function gets a fresh paused status; leaving Paused starts Focus at
            // cycle 1 and clears IsPaused.
            var status = new PomodoroStatus { Settings = settings, CurrentState = PomodoroState.Paused, IsPaused = true };
            var steps = new List<(PomodoroState, int, int)>();
            for (var i = 0; i < 4; i++)
            {
                advance(status);
                // TargetTime should lie the phase length ahead of now; rounding absorbs the
                // moments elapsed since the advance.
                steps.Add((status.CurrentState, status.CycleCount, (int)Math.Round((status.TargetTime - DateTime.Now).TotalMinutes)));
            }

            Assert.Equal(new[]
            {
                (PomodoroState.Focus, 1, 20), (PomodoroState.ShortBreak, 1, 3),
                (PomodoroState.Focus, 2, 20), (PomodoroState.LongBreak, 0, 10),
            }, steps);
            Assert.False(status.IsPaused);
        }
    }

    [Fact]
    public void PomodoroStatusIsSavedAndLoaded()
    {
        var status = new PomodoroStatus { CurrentState = PomodoroState.LongBreak, CycleCount = 3, Settings = { FocusMinutes = 40 } };

        PomodoroManager.SaveStatus(status);
        PomodoroStorage.Save(status);
        // The state must be stored by name, not number, in every written file.
        foreach (var file in WrittenFiles()) Assert.Contains("\"LongBreak\"", File.ReadAllText(file));
        var core = PomodoroManager.LoadStatus();
        var persistence = PomodoroStorage.Load();
        Assert.Equal((PomodoroState.LongBreak, 3, 40), (core.CurrentState, core.CycleCount, core.Settings.FocusMinutes));
        Assert.Equal((PomodoroState.LongBreak, 3, 40), (persistence.CurrentState, persistence.CycleCount, persistence.Settings.FocusMinutes));
    }
}
