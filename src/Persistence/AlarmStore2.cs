/*
 * Keeps a list of alarms in memory and mirrors it to a JSON file in the application's base
 * directory. Load fills the list from that file and retries when the file is busy. AddAlarm and
 * RemoveAlarm always rewrite the whole file through Save, while RemoveExpired rewrites it only
 * when something was removed. After a failed load, Save writes nothing.
 */
using System.Text.Json;

namespace AlarmApp.Persistence
{
    public class AlarmStore2
    {
        private List<AlarmApp.Core.Alarm> alarms = new List<AlarmApp.Core.Alarm>();

        private static string GetFilePath() => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Resources.StringTable.GetString0());
        /// <summary>
        /// Returns the live list rather than a copy, so changes a caller makes through it are not
        /// saved until Save runs.
        /// </summary>
        public List<AlarmApp.Core.Alarm> GetAlarms() => alarms;
        private void SetAlarms(List<AlarmApp.Core.Alarm> value) => alarms = value;

        /// <summary>
        /// True while the last load failed, so the unread file is not overwritten by a save.
        /// </summary>
        private bool loadFailed;

        public void Load()
        {
            // Clearing the flag first lets a later successful load turn saving back on.
            loadFailed = false;
            // A missing file counts as an empty list and leaves saving enabled, so the first Save
            // creates the file.
            if (!File.Exists(GetFilePath()))
            {
                this.SetAlarms(new List<AlarmApp.Core.Alarm>());
                return;
            }

            // Allows up to five attempts with a 100 ms pause between them.
            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json;
                    // FileShare.ReadWrite lets the file open even while another handle is writing
                    // to it.
                    using (var stream = new FileStream(GetFilePath(), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var reader = new StreamReader(stream))
                    {
                        json = reader.ReadToEnd();
                    }
                    if (string.IsNullOrWhiteSpace(json))
                    {
                        this.SetAlarms(new List<AlarmApp.Core.Alarm>());
                        break;
                    }
                    // A file containing JSON null deserializes to null, which becomes an empty
                    // list.
                    this.SetAlarms(JsonSerializer.Deserialize<List<AlarmApp.Core.Alarm>>(json, AlarmJsonContext.Default.ListAlarm) ?? new List<AlarmApp.Core.Alarm>());
                }
                catch (IOException)
                {
                    retries--;
                    // Setting loadFailed here stops Save from truncating the file that could not
                    // be read.
                    if (retries == 0) { this.SetAlarms(new List<AlarmApp.Core.Alarm>()); loadFailed = true; break; }
                    System.Threading.Thread.Sleep(100);
                    continue;
                }
                catch (Exception ex)
                {
                    // Other errors, such as malformed JSON, are not retried.
                    Console.WriteLine(Resources.StringTable.GetString1() + ex.Message);
                    this.SetAlarms(new List<AlarmApp.Core.Alarm>());
                    loadFailed = true;
                }
                break;
            }
        }

        public void Save()
        {
            if (loadFailed) return;
            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json = JsonSerializer.Serialize(GetAlarms(), AlarmJsonContext.Default.ListAlarm);
                    // FileMode.Create truncates the file, and FileShare.None blocks other readers
                    // while it is written.
                    using (var stream = new FileStream(GetFilePath(), FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var writer = new StreamWriter(stream))
                    {
                        writer.Write(json);
                        writer.Flush();
                        // Flush(true) also asks the OS to write its buffers to disk.
                        stream.Flush(true);
                    }
                }
                catch (IOException)
                {
                    retries--;
                    if (retries == 0) { System.Console.WriteLine(Resources.StringTable.GetString2()); break; }
                    System.Threading.Thread.Sleep(100);
                    continue;
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(Resources.StringTable.GetString3() + ex.Message);
                }
                break;
            }
        }

        public void AddAlarm(AlarmApp.Core.Alarm alarm)
        {
            GetAlarms().Add(alarm);
            Save();
        }

        public void RemoveAlarm(AlarmApp.Core.Alarm alarm)
        {
            // Alarm does not override Equals, so this matches by reference, and the file is
            // rewritten even when nothing matched.
            GetAlarms().Remove(alarm);
            Save();
        }

        public void RemoveExpired()
        {
            // Alarms whose time equals DateTime.Now are kept, because the test is strictly
            // earlier.
            if (GetAlarms().RemoveAll(alarm => alarm.DateTime < DateTime.Now) > 0)
            {
                Save();
            }
        }
    }
}
