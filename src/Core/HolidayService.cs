/*
 * Keeps a process-wide set of holiday dates that IsHoliday and GetLastWeekdayOfMonth consult.
 * LoadHolidaysAsync downloads a JSON object keyed by yyyy-MM-dd dates from the URL in settings, or
 * from a built-in default when that is null. It saves the response as holidays.json beside the
 * executable and parses it, and on any failure it falls back to that cached file. Each parse
 * clears the set first. Until a load has run, no date counts as a holiday.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace AlarmApp.Core
{
    public static class HolidayService
    {
        /// <summary>
        /// Holds dates at midnight, so lookups compare by day only.
        /// </summary>
        private static readonly HashSet<DateTime> holidays = new HashSet<DateTime>();
        private const string HolidayApiUrl = "https://holidays-jp.github.io/api/v1/date.json";
        private static string HolidayCacheFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "holidays.json");

        public static async Task LoadHolidaysAsync()
        {
            try
            {
                using (var client = new HttpClient())
                {
                    var json = await client.GetStringAsync(SettingsManager.Current.HolidayApiUrl ?? HolidayApiUrl);
                    // A malformed response throws here, before the cache is overwritten, and the
                    // cache is read instead.
                    JsonSerializer.Deserialize(json, JsonContext.Default.DictionaryStringString);
                    // The cache is written before parsing, so a later offline start reads this
                    // same response.
                    File.WriteAllText(HolidayCacheFile, json);
                    ParseHolidayJson(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ERROR] 祝日データの取得に失敗しました: " + ex.Message);
                // オフラインやエラーの場合はキャッシュから読み込む
                LoadHolidaysFromCache();
            }
        }

        public static void LoadHolidaysFromCache()
        {
            try
            {
                if (File.Exists(HolidayCacheFile))
                {
                    string json;
                    using (var fs = new FileStream(HolidayCacheFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }
                    ParseHolidayJson(json);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("[ERROR] 祝日キャッシュの読み込みに失敗しました: " + ex.Message);
            }
        }

        private static void ParseHolidayJson(string json)
        {
            holidays.Clear();
            // Blank input leaves the set empty, and so does a JSON null, because the set was
            // already cleared.
            if (string.IsNullOrWhiteSpace(json)) return;

            try
            {
                // APIからの応答の型はDictionary<string, string>です
                var data = JsonSerializer.Deserialize<Dictionary<string, string>>(json, JsonContext.Default.DictionaryStringString);
                if (data == null) return;

                // Only the keys are read and the values are not used. A key not in exact
                // yyyy-MM-dd form is skipped.
                foreach (var dateString in data.Keys)
                {
                    // APIからの日付文字列はyyyy-MM-ddのInvariantCulture形式であることが想定される
                    if (DateTime.TryParseExact(dateString, "yyyy-MM-dd",
                        CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
                    {
                        holidays.Add(date.Date);
                    }
                }
            }
            catch (JsonException ex)
            {
                // Only JSON errors are caught here; other exceptions go on to the handlers in the
                // loading methods.
                Console.WriteLine("[ERROR] 祝日JSONの解析に失敗しました: " + ex.Message);
            }
        }

        public static bool IsHoliday(DateTime date)
        {
            return holidays.Contains(date.Date);
        }

        public static DateTime GetLastWeekdayOfMonth(int year, int month)
        {
            // Starts on the month's last day and steps back over Saturdays, Sundays and loaded
            // holidays. A month ending on a Sunday gives the Friday two days earlier, or the
            // Thursday if that Friday is a holiday.
            var date = new DateTime(year, month, DateTime.DaysInMonth(year, month));
            while (date.DayOfWeek == DayOfWeek.Saturday || date.DayOfWeek == DayOfWeek.Sunday || IsHoliday(date))
            {
                date = date.AddDays(-1);
            }
            return date;
        }
    }
}
