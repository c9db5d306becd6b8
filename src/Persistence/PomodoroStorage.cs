/*
 * Saves the Pomodoro status to a JSON file in the application folder and reads it back, and moves
 * the timer to its next stage. Load and Save both retry on IOException up to 5 times, waiting 100
 * ms between tries. Other failures are logged and give up at once. AdvanceState changes the status
 * object it is given and returns that same object.
 */
using System;
using System.IO;
using System.Text.Json;
using AlarmApp.Core;

namespace AlarmApp.Persistence
{
    public static class PomodoroStorage
    {
        private static string GetStatusFilePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pomodoro_status.json");
        }

        public static PomodoroStatus Load()
        {
            // A missing file gives a new status with default settings.
            if (!File.Exists(GetStatusFilePath())) return new PomodoroStatus();

            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json;
                    using (var fs = new FileStream(GetStatusFilePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }
                    // A JSON body of null also gives a fresh status instead of null.
                    return JsonSerializer.Deserialize(json, AlarmJsonContext.Default.PomodoroStatus) ?? new PomodoroStatus();
                }
                catch (IOException)
                {
                    retries--;
                    if (retries == 0)
                    {
                        Console.WriteLine("Warning: Pomodoro read IO failed with all retries.");
                        return new PomodoroStatus();
                    }
                    System.Threading.Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Warning: Failed to load pomodoro status: {ex.Message}");
                    return new PomodoroStatus();
                }
            }
            return new PomodoroStatus();
        }

        /// <summary>
        /// FileMode.Create truncates the file. FileShare.None makes a Load that runs at the same
        /// moment fail with IOException and retry, so it never reads a half-written file.
        /// </summary>
        public static void Save(PomodoroStatus status)
        {
            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json = JsonSerializer.Serialize(status, AlarmJsonContext.Default.PomodoroStatus);
                    
                    // 書き込みロックをよりしっかり掛ける
                    using (var fs = new FileStream(GetStatusFilePath(), FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.Write(json);
                        sw.Flush();
                        // Flush(true) also pushes the data out of the operating system's buffers
                        // onto the disk.
                        fs.Flush(true);
                    }
                    break;
                }
                catch (IOException)
                {
                    retries--;
                    if (retries == 0)
                    {
                        Console.WriteLine("Warning: Pomodoro save IO failed with all retries.");
                        // After the fifth failure the status is not saved, and the caller is not
                        // told.
                        break;
                    }
                    System.Threading.Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"Warning: Failed to save pomodoro status: {ex.Message}");
                    break;
                }
            }
        }

        /// <summary>
        /// Each new TargetTime is counted from now, not from the old target. With the defaults,
        /// four Focus stages raise CycleCount to 4, with a short break after each of the first
        /// three. After the fourth, 4 &gt;= 4 starts a 15-minute long break and sets CycleCount
        /// back to 0.
        /// </summary>
        public static PomodoroStatus AdvanceState(PomodoroStatus status)
        {
            var now = DateTime.Now;
            switch (status.CurrentState)
            {
                case PomodoroState.Focus:
                    if (status.CycleCount >= status.Settings.CyclesUntilLongBreak)
                    {
                        status.CurrentState = PomodoroState.LongBreak;
                        status.TargetTime = now.AddMinutes(status.Settings.LongBreakMinutes);
                        status.CycleCount = 0;
                    }
                    else
                    {
                        status.CurrentState = PomodoroState.ShortBreak;
                        status.TargetTime = now.AddMinutes(status.Settings.ShortBreakMinutes);
                    }
                    break;
                // ShortBreak, LongBreak and any other state all lead back to Focus.
                default:
                    status.CurrentState = PomodoroState.Focus;
                    status.CycleCount++;
                    status.TargetTime = now.AddMinutes(status.Settings.FocusMinutes);
                    break;
            }
            // Unpauses, but PausedRemainingTime keeps its old value.
            status.IsPaused = false;
            return status;
        }
    }
}
