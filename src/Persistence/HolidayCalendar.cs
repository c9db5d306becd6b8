/*
 * Keeps an in-memory set of holiday dates and answers holiday and last-workday questions from it.
 * DownloadHolidaysAsync fetches the JSON, checks that it parses, writes it to a cache file and
 * loads it into the set. If any step fails, it falls back to LoadHolidays, which reads the cache.
 * Both paths end in ParseHolidays, which replaces the whole set.
 */
using System;
using System.Threading.Tasks;
using System.Text.Json;
using System.Collections.Generic;
using System.IO;

namespace AlarmApp.Persistence
{
    public static class HolidayCalendar
    {
        private const string HolidayApiUrl = "https://holidays-jp.github.io/api/v1/date.json";
        /// <summary>
        /// Shared static state. It stores dates only, with the time of day stripped, and IsHoliday
        /// compares against it.
        /// </summary>
        private static readonly HashSet<DateTime> _holidays = new();
        private static string GetCacheFilePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "holidays_cache.json");
        }

        public static async Task DownloadHolidaysAsync()
        {
            try
            {
                using var httpClient = new System.Net.Http.HttpClient();
                // A non-null HolidayApiUrl in settings is used in place of the built-in address.
                string txt = await httpClient.GetStringAsync(SettingsStore.GetSettings().HolidayApiUrl ?? HolidayApiUrl);
                // A malformed response throws here, so the cache is kept and read instead.
                JsonSerializer.Deserialize(txt, AlarmJsonContext.Default.DictionaryStringString);
                
                // Up to 5 write attempts, 100 ms apart. An IOException on the fifth attempt is
                // rethrown, so the outer catch reloads whatever cache file was there before.
                int retries = 5;
                while (retries > 0)
                {
                    try
                    {
                        File.WriteAllText(GetCacheFilePath(), txt);
                        break;
                    }
                    catch (IOException)
                    {
                        retries--;
                        if (retries == 0) throw;
                        await Task.Delay(100);
                    }
                }

                ParseHolidays(txt);
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to fetch holidays from web: " + ex.Message);
                // フォールバック
                LoadHolidays();
            }
        }

        /// <summary>
        /// If no cache file exists, the set is left exactly as it was. FileShare.ReadWrite lets the
        /// read go ahead while another handle has the file open for writing.
        /// </summary>
        public static void LoadHolidays()
        {
            try
            {
                string path = GetCacheFilePath();
                if (File.Exists(path))
                {
                    string txt;
                    using (var fs = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        txt = sr.ReadToEnd();
                    }
                    ParseHolidays(txt);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Failed to load holidays from cache: " + ex.Message);
            }
        }

        private static void ParseHolidays(string jsonTxt)
        {
            // The set is cleared first, so blank, null-valued or unparseable JSON leaves no
            // holidays at all.
            _holidays.Clear();
            if (string.IsNullOrWhiteSpace(jsonTxt)) return;

            try
            {
                var dict = JsonSerializer.Deserialize(jsonTxt, AlarmJsonContext.Default.DictionaryStringString);

                if (dict == null) return;

                foreach (var key in dict.Keys)
                {
                    // Only keys in exact yyyy-MM-dd form are kept. The dictionary values are
                    // ignored.
                    if (DateTime.TryParseExact(key, "yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out var dt))
                    {
                        _holidays.Add(dt.Date);
                    }
                }
            }
            catch (JsonException ex)
            {
                Console.WriteLine("Failed to parse holidays json: " + ex.Message);
            }
        }

        public static bool IsHoliday(DateTime date)
        {
            return _holidays.Contains(date.Date);
        }

        /// <summary>
        /// Walks back from the month's last day past weekends and holidays. For example, if the
        /// 31st is a Sunday and the 30th is a Saturday, the result is Friday the 29th, or an
        /// earlier day if the 29th is a holiday.
        /// </summary>
        public static DateTime GetLastWorkdayOfMonth(int year, int month)
        {
            DateTime lastDay = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            while (lastDay.DayOfWeek == DayOfWeek.Saturday || lastDay.DayOfWeek == DayOfWeek.Sunday || IsHoliday(lastDay))
            {
                lastDay = lastDay.AddDays(-1);
            }
            return lastDay;
        }
    }
}
