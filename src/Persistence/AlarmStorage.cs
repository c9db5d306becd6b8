/*
 * Keeps a list of alarms as JSON in a file in the application's base directory, and appends
 * diagnostic text to a second file in the same directory. Loading and saving each retry up to five
 * times on IOException, sleeping 100 ms between tries. They share a static flag: a failed load
 * sets it, and every later save then returns without writing until a load succeeds. Snoozing reads
 * the snooze length from settings, loads the list, appends one alarm and saves it, so it is also
 * affected by that flag. Diagnostic writes ignore errors, and DeleteAlarms removes that same
 * diagnostic file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using AlarmApp.Core;

namespace AlarmApp.Persistence
{
    /// <summary>
    /// Handles the shared storage of alarms.
    /// </summary>
    public static class AlarmStorage
    {
        /// <summary>
        /// Both paths are fixed once, when the type is initialized, from the base directory.
        /// </summary>
        private static readonly string StoragePath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, StoragePaths.AlarmFileName);
        private static readonly string LockPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, StoragePaths.AlarmLockFileName);

        /// <summary>
        /// True while the last load failed, so the unread file is not overwritten by a save.
        /// </summary>
        private static bool loadFailed;

        public static List<Alarm> LoadAlarms()
        {
            DebugLog($"[AlarmStore] Starting GetMessages operation...");
            DebugLog($"[AlarmStore] Storage path: {StoragePath}");
            // Resetting the flag first means any load that does not fail, including one that finds
            // a missing or empty file, allows saves again.
            loadFailed = false;

            // A missing file counts as having no alarms, not as a failure.
            if (!File.Exists(StoragePath))
            {
                DebugLog($"[AlarmStore] Storage file doesn't exist, returning empty list");
                return new List<Alarm>();
            }

            DebugLog($"[AlarmStore] Storage file exists, attempting to read...");

            // Retry logic for reading with file locking
            int maxRetries = 5;
            // Each IOException uses up one of five attempts. For example, four lock failures
            // followed by a good read return the list after about 400 ms of sleeps, while a fifth
            // failure sets loadFailed and returns an empty list.
            while (maxRetries > 0)
            {
                try
                {
                    string json = "[]";
                    // FileShare.ReadWrite lets this read open the file even while another handle
                    // holds it open for writing.
                    using (var fs = new FileStream(StoragePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }
                    DebugLog($"[AlarmStore] Successfully read storage file. Raw content: {json}");
                    
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        DebugLog($"[AlarmStore] File is empty, returning empty list");
                        return new List<Alarm>();
                    }

                    // The source-generated AlarmJsonContext metadata is used. A file whose content
                    // is the JSON literal null deserializes to null, which is handled below.
                    var list = JsonSerializer.Deserialize<List<Alarm>>(json, AlarmJsonContext.Default.ListAlarm);
                    if (list == null)
                    {
                        DebugLog($"[AlarmStore] Deserialization returned null, returning empty list");
                        return new List<Alarm>();
                    }
                    
                    DebugLog($"[AlarmStore] Successfully loaded {list.Count} alarms from storage");
                    return list;
                }
                catch (IOException)
                {
                    maxRetries--;
                    if (maxRetries == 0)
                    {
                        DebugLog($"[AlarmStore] Failed to read alarms after retries (File locked)");
                        loadFailed = true;
                        return new List<Alarm>();
                    }
                    System.Threading.Thread.Sleep(100);
                    continue;
                }
                catch (Exception ex)
                {
                    // Any other error, such as malformed JSON, fails at once without a retry and
                    // blocks later saves.
                    DebugLog($"[AlarmStore] Error reading alarms: {ex.ToString()}");
                    loadFailed = true;
                    return new List<Alarm>();
                }
            }

            return new List<Alarm>();
        }

        public static void SaveAlarms(List<Alarm> alarms)
        {
            // The method returns silently here, so the caller gets no sign that nothing was
            // written.
            if (loadFailed) return;
            int maxRetries = 5;
            while (maxRetries > 0)
            {
                try
                {
                    var json = JsonSerializer.Serialize(alarms, AlarmJsonContext.Default.ListAlarm);
                    DebugLog($"[AlarmStore] Saving {alarms.Count} alarms to storage... JSON content to be saved: {json}");
                    
                    // Use explicit write mode to ensure we overwrite properly
                    using (var fs = new FileStream(StoragePath, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var sw = new StreamWriter(fs))
                    {
                        // The stream above uses FileMode.Create, which truncates the existing
                        // file, and FileShare.None, so a concurrent reader or writer gets an
                        // IOException and goes into its own retry loop.
                        sw.Write(json);
                        sw.Flush();
                        fs.Flush(true); // FlushToDisk
                    }
                    
                    DebugLog($"[AlarmStore] Successfully saved alarms to disk");
                    break;
                }
                catch (IOException)
                {
                    maxRetries--;
                    if (maxRetries == 0)
                    {
                        DebugLog($"[AlarmStore] Failed to save alarms after retries");
                        // After five failed attempts the save is dropped without throwing.
                        break; 
                    }
                    System.Threading.Thread.Sleep(100);
                    continue;
                }
                catch (Exception ex)
                {
                    DebugLog($"[AlarmStore] Error saving alarms: {ex.Message}");
                    break;
                }
            }
        }

        public static void SnoozeAlarm(string message, string? parentId = null)
        {
            DebugLog("[AlarmStore] Snooze requested for: " + message + " - checking snooze settings...");

            // Settings are reloaded on every snooze, so a changed SnoozeMinutes takes effect right
            // away.
            SettingsStore.LoadSettings();
            int snoozeMinutes = SettingsStore.GetSettings().SnoozeMinutes;

            // If snooze is disabled (0 minutes), don't create a repeat alarm
            if (snoozeMinutes <= 0)
            {
                DebugLog("[AlarmStore] Snooze is disabled (SnoozeMinutes = 0) - no snooze alarm created");
                return;
            }

            var list = LoadAlarms();
            // For example, a snooze at 10:00 local time with SnoozeMinutes of 5 adds an alarm for
            // 10:05 that carries parentId as given, which may be null.
            list.Add(new Alarm { DateTime = DateTime.Now.AddMinutes(snoozeMinutes), Message = message, ParentId = parentId });
            // If the load above failed, the list holds only the new alarm and this save is
            // skipped.
            SaveAlarms(list);
        }

        private static void DebugLog(string message)
        {
            // Appends to the file DeleteAlarms removes; a failed write is swallowed.
            try
            {
                File.AppendAllText(LockPath, message + Environment.NewLine);
            }
            catch {}
        }

        /// <summary>
        /// Deletes the lock file.
        /// </summary>
        public static void DeleteAlarms()
        {
             try
             {
                // File.Delete does not throw when the file is absent, and any other error is
                // swallowed.
                File.Delete(LockPath);
             }
             catch {}
        }
    }
}
