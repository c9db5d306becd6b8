/*
 * Persists the pomodoro status as JSON beside the executable and steps it through its cycle of
 * focus and break phases. LoadStatus falls back to a fresh PomodoroStatus when the file is
 * missing, unreadable or deserializes to null. SaveStatus replaces the file and only logs errors
 * to the console. AdvanceState changes and returns the same object without saving it, so
 * persisting the change needs a separate SaveStatus call.
 */
using System;
using System.IO;
using System.Text.Json;

namespace AlarmApp.Core;

public static class PomodoroManager
{
    /// <summary>
    /// Recomputed on each access from the application's base directory.
    /// </summary>
    private static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
        "pomodoro.json");

    public static PomodoroStatus LoadStatus()
    {
        if (!File.Exists(FilePath))
        {
            return new PomodoroStatus();
        }

        try
        {
            string json;
            // FileShare.ReadWrite lets the read proceed while another handle has the file open for
            // writing.
            using (var fileStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = new StreamReader(fileStream))
            {
                json = reader.ReadToEnd();
            }
            // Uses the source-generated JsonContext metadata; a file holding the JSON literal null
            // also yields a fresh status.
            return JsonSerializer.Deserialize(json, JsonContext.Default.PomodoroStatus) ?? new PomodoroStatus();
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] Failed to load pomodoro status file: {ex.Message}");
            return new PomodoroStatus();
        }
    }

    public static void SaveStatus(PomodoroStatus status)
    {
        try
        {
            string json = JsonSerializer.Serialize(status, JsonContext.Default.PomodoroStatus);
            // FileMode.Create truncates any existing file, and FileShare.None blocks other opens
            // while it is written.
            using (var fileStream = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None))
            using (var writer = new StreamWriter(fileStream))
            {
                writer.Write(json);
                writer.Flush();
                // Flush(true) asks the operating system to write the data through to disk, not
                // just to its cache.
                fileStream.Flush(true);
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] Failed to save pomodoro status file: {ex.Message}");
        }
    }

    public static PomodoroStatus AdvanceState(PomodoroStatus status)
    {
        DateTime now = DateTime.Now;

        switch (status.CurrentState)
        {
            case PomodoroState.Focus:
                // CycleCount counts focus sessions started since the last long break. With
                // CyclesUntilLongBreak = 4, ending the fourth focus (count 4) gives a long break
                // and resets the count to 0. The next focus then makes it 1.
                if (status.CycleCount >= status.Settings.CyclesUntilLongBreak)
                {
                    status.CurrentState = PomodoroState.LongBreak;
                    status.TargetTime = now.AddMinutes(status.Settings.LongBreakMinutes);
                    status.CycleCount = 0; // Reset cycle count after long break is started
                }
                else
                {
                    status.CurrentState = PomodoroState.ShortBreak;
                    status.TargetTime = now.AddMinutes(status.Settings.ShortBreakMinutes);
                }
                break;

            case PomodoroState.ShortBreak:
            case PomodoroState.LongBreak:
            // Idle, Paused and any unknown state also start a focus phase and bump the count, so
            // advancing from Paused begins a new full focus period rather than resuming.
            default:
                status.CurrentState = PomodoroState.Focus;
                status.CycleCount++;
                status.TargetTime = now.AddMinutes(status.Settings.FocusMinutes);
                break;
        }

        // Every transition clears the pause flag.
        status.IsPaused = false;
        return status;
    }
}
