/*
 * Stores snoozed alarms as a JSON list beside the executable and appends a trace of each load and
 * save to a text log. AddSnooze reloads settings for the snooze length, reads the current list,
 * appends an alarm due that many minutes from now and writes the whole list back. A failed load
 * sets a static flag that makes SaveSnoozedAlarms do nothing until a later load succeeds. The
 * PomodoroState enum used by the pomodoro status is declared here too.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace AlarmApp.Core
{
    /// <summary>
    /// Idle is the first member, so a default-valued state is Idle.
    /// </summary>
    public enum PomodoroState
    {
        Idle,
        Focus,
        ShortBreak,
        LongBreak,
        Paused
    }

    public static class SnoozeManager
    {
        /// <summary>
        /// Computed once, when the class is first used.
        /// </summary>
        private static readonly string FilePath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "snoozed_alarms.json");

        private static readonly string LogFilePath =
            Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "snooze_log.txt");

        /// <summary>
        /// True while the last load failed, so the unread file is not overwritten by a save.
        /// </summary>
        private static bool loadFailed;

        public static List<Alarm> LoadSnoozedAlarms()
        {
            Log("--- LoadSnoozedAlarms called ---");
            Log($"[PATH] Target file is: {FilePath}");
            // Reset so that a successful load re-enables saving.
            loadFailed = false;
            if (!File.Exists(FilePath))
            {
                Log("[RESULT] File does NOT exist. Returning empty list.");
                return new List<Alarm>();
            }

            Log("[INFO] File exists. Attempting to read.");
            try
            {
                var json = "";
                // 他プロセスが書き込み中でも読み込みできるようFileShare.ReadWriteを指定
                using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (var sr = new StreamReader(fs))
                {
                    json = sr.ReadToEnd();
                }

                // The full file contents go into the log on every load.
                Log("[CONTENT] Raw JSON read: [" + json + "]");

                if (string.IsNullOrWhiteSpace(json))
                {
                    Log("[RESULT] JSON is empty. Returning empty list.");
                    return new List<Alarm>();
                }

                // A file holding the JSON literal null deserializes to null and is handled below.
                var alarms = JsonSerializer.Deserialize(json, JsonContext.Default.ListAlarm);
                if (alarms == null)
                {
                    Log("[RESULT] Deserialization failed (result is null). Returning empty list.");
                    return new List<Alarm>();
                }

                Log($"[SUCCESS] Deserialized {alarms.Count} alarm(s).");
                return alarms;
            }
            catch (Exception ex)
            {
                // Any read or parse failure returns an empty list, and saves are skipped until a
                // load succeeds, so the file is not replaced with only the new entries.
                Log("[!!!EXCEPTION!!!] " + ex.ToString());
                loadFailed = true;
                return new List<Alarm>();
            }
        }

        public static void SaveSnoozedAlarms(List<Alarm> alarms)
        {
            // Skipped after a failed load so the unread file is not replaced.
            if (loadFailed) return;
            try
            {
                var options = new JsonSerializerOptions { WriteIndented = true };
                // Serialization uses the JsonContext's own options.
                var json = JsonSerializer.Serialize(alarms, JsonContext.Default.ListAlarm);
                Log($"--- SaveSnoozedAlarms called. Saving {alarms.Count} items. Content: [{json}]");
                // 書き込み中は他プロセスからアクセスされないようFileShare.Noneを指定
                using (var fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (var sw = new StreamWriter(fs))
                {
                    // FileMode.Create has already truncated the file, so the new list fully
                    // replaces the old one.
                    sw.Write(json);
                    sw.Flush();
                    fs.Flush(true);
                }

                Log("[SUCCESS] File saved and flushed to disk.");
            }
            catch (Exception ex)
            {
                Log("[!!!EXCEPTION!!!] in SaveSnoozedAlarms: " + ex.Message);
            }
        }

        public static void AddSnooze(string message, string? parentId = null)
        {
            Log($"--- AddSnooze called for message: '{message}' ---");
            // Reloads settings from disk on every call, replacing SettingsManager.Current, so the
            // current snooze length on disk is used.
            SettingsManager.LoadSettings();
            var snoozeMinutes = SettingsManager.Current.SnoozeMinutes;
            // Zero or a negative length disables snoozing, and nothing is added or saved.
            if (snoozeMinutes <= 0)
            {
                Log("Snooze minutes <= 0. Aborting.");
                return;
            }

            // Read-modify-write on the file keeps entries already stored; if this load fails, the
            // following save is skipped and the new snooze is not persisted.
            var alarms = LoadSnoozedAlarms();
            // The due time uses the local clock, and ParentId stays null when not given.
            alarms.Add(new Alarm
            {
                DateTime = DateTime.Now.AddMinutes(snoozeMinutes),
                Message = message,
                ParentId = parentId
            });

            SaveSnoozedAlarms(alarms);
        }

        private static void Log(string message)
        {
            // A log line that cannot be written is dropped silently.
            try
            {
                // A log that cannot be written is skipped, so logging never breaks the caller.
                File.AppendAllText(LogFilePath, message + Environment.NewLine);
            }
            catch
            {
            }
        }

        public static void DeleteLog()
        {
            try
            {
                // A missing log file or a failed delete is ignored.
                File.Delete(LogFilePath);
            }
            catch
            {
            }
        }
    }
}
