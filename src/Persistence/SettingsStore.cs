/*
 * Keeps one process-wide Settings instance in a static field and reads and writes it as JSON in
 * the application base directory. It uses the same five-attempt, 100 ms retry loop as AlarmStore.
 * GetSettings returns the live instance, so callers change it in place and then call SaveSettings.
 * There is no load-failure guard: after any failed load the defaults are in use, and the next
 * SaveSettings overwrites the file with them.
 */
using System;
using System.Text.Json;
using System.IO;
using System.Threading;
using AlarmApp.Core;
using Resources;

namespace AlarmApp.Persistence
{

    public static class SettingsStore
    {
        private const string SettingsFileName = "settings.json";
        /// <summary>
        /// Starts with defaults, so GetSettings called before LoadSettings returns a usable object
        /// and not null.
        /// </summary>
        private static Settings settings = new Settings();

        public static Settings GetSettings() => settings;

        private static void SetSettings(Settings value) => settings = value;

        public static void LoadSettings()
        {
            // The file name comes from StringTable.GetString118().
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString118());
            if (!File.Exists(path))
            {
                SetSettings(new Settings());
                return;
            }

            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json;
                    using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }

                    if (!string.IsNullOrWhiteSpace(json))
                    {
                        var typeInfo = AlarmJsonContext.Default.Settings;
                        // A JSON literal null deserializes to null and falls back to defaults.
                        SetSettings(JsonSerializer.Deserialize<Settings>(json, typeInfo) ?? new Settings());
                    }
                    else
                    {
                        SetSettings(new Settings());
                    }
                    break;
                }
                catch (IOException)
                {
                    retries--;
                    // After five IOExceptions the defaults are used, and a later save writes them
                    // over the unread file.
                    if (retries == 0) { Console.WriteLine(StringTable.GetString119()); SetSettings(new Settings()); break; }
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(StringTable.GetString120() + ex.Message);
                    SetSettings(new Settings());
                    break;
                }
            }
        }

        public static void SaveSettings()
        {
            string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString118());
            int retries = 5;
            while (retries > 0)
            {
                try
                {
                    string json = JsonSerializer.Serialize(GetSettings(), AlarmJsonContext.Default.Settings);
                    // FileMode.Create truncates the existing file, and FileShare.None makes
                    // concurrent readers hit IOException and retry.
                    using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
                    using (var sw = new StreamWriter(fs))
                    {
                        sw.Write(json);
                        sw.Flush();
                        fs.Flush(true);
                    }
                    break;
                }
                catch (IOException)
                {
                    retries--;
                    // After five IOExceptions the save is dropped with only a console message, and
                    // the caller is not told.
                    if (retries == 0) { Console.WriteLine(StringTable.GetString121()); break; }
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(StringTable.GetString122() + ex.Message);
                    break;
                }
            }
        }
    }
}
