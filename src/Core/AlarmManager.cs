/*
 * Holds the in-memory list of one-time alarms and mirrors it to alarms.json in the application's
 * base directory, serialized through JsonContext. LoadAlarms replaces the list from the file.
 * AddAlarm, RemoveAlarm and RemovePastAlarms change the list and write all of it back through
 * SaveAlarms. A failed load blocks every save until a later load succeeds, so the unreadable file
 * stays on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace AlarmApp.Core
{
    /// <summary>
    /// 通常アラームのリストを管理し、JSON形式でファイルに保存/読み込みを行います。
    /// </summary>
    public class AlarmManager
    {
        /// <summary>
        /// LoadAlarms assigns a new list instead of clearing this one, so a caller still holding
        /// the old list reference does not see reloaded items.
        /// </summary>
        public List<Alarm> Alarms { get; private set; } = new List<Alarm>();
        private static string FilePath => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "alarms.json");
        /// <summary>
        /// 最後の読み込みに失敗した場合はtrue。読めなかったファイルを保存で上書きしないために使います。
        /// </summary>
        private bool _loadFailed;

        /// <summary>
        /// ファイルからアラームリストを読み込みます。
        /// </summary>
        public void LoadAlarms()
        {
            // If the file does not exist, the current list is kept and saving stays allowed, so
            // the first save creates the file.
            _loadFailed = false;
            if (File.Exists(FilePath))
            {
                try
                {
                    string json;
                    // FileAccess.Read, FileShare.ReadWrite を指定してファイルを読み込む
                    using (var fs = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }
                    // A file that holds JSON null deserializes to null and becomes an empty list.
                    Alarms = JsonSerializer.Deserialize(json, JsonContext.Default.ListAlarm) ?? new List<Alarm>();
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"通常アラームファイルの読み込みに失敗しました: {ex.Message}");
                    // Any read or parse failure leaves an empty list, and saves are skipped until
                    // a load succeeds, so the unread file is not overwritten.
                    Alarms = new List<Alarm>();
                    _loadFailed = true;
                }
            }
        }

        /// <summary>
        /// 現在のアラームリストをファイルに保存します。
        /// </summary>
        public void SaveAlarms()
        {
            if (_loadFailed) return;
            try
            {
                // The list is serialized before the file is opened, so a serialization error
                // leaves the existing file untouched; FileMode.Create then truncates the file, and
                // the whole list replaces what was there.
                string json = JsonSerializer.Serialize(Alarms, JsonContext.Default.ListAlarm);
                // Readのアクセス権を取り上げ、他プロセスからの読み取りを防ぐ
                using (var fs = new FileStream(FilePath, FileMode.Create, FileAccess.Write, FileShare.None))
                using (var sw = new StreamWriter(fs))
                {
                    sw.Write(json);
                    sw.Flush();
                    // Flush(true) asks the operating system to write the data through to disk
                    // before the stream is closed.
                    fs.Flush(true);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"通常アラームファイルの保存に失敗しました: {ex.Message}");
            }
        }

        /// <summary>
        /// 新しいアラームを追加し、ファイルに保存します。
        /// </summary>
        /// <param name="alarm">追加するアラーム。</param>
        public void AddAlarm(Alarm alarm)
        {
            Alarms.Add(alarm);
            this.SaveAlarms();
        }

        /// <summary>
        /// 指定されたアラームを削除し、ファイルに保存します。
        /// </summary>
        /// <param name="alarm">削除するアラーム。</param>
        public void RemoveAlarm(Alarm alarm)
        {
            // Removal matches through the list's default equality for Alarm. The list is saved
            // even when nothing was removed.
            Alarms.Remove(alarm);
            this.SaveAlarms();
        }

        /// <summary>
        /// 日時が過ぎたアラームをリストから削除します。
        /// </summary>
        public void RemovePastAlarms()
        {
            // Every alarm whose time is earlier than now is removed. The file is written only when
            // at least one was removed, so a call with nothing expired leaves the file alone.
            if (Alarms.RemoveAll(a => a.DateTime < DateTime.Now) > 0)
            {
                SaveAlarms();
            }
        }
    }
}
