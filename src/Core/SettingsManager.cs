/*
 * Holds the application settings in the static Current instance and moves them to and from
 * settings.json beside the executable. LoadSettings replaces Current with the file's contents, or
 * with defaults when the file is missing, empty, unreadable or deserializes to null. SaveSettings
 * writes Current back, replacing the file. A failed load does not block later saves, so saving
 * after one writes the defaults over the file.
 */
using System;
using System.IO;
using System.Text.Json;

namespace AlarmApp.Core;

public static class SettingsManager
{
    private const string FileName = "settings.json";

    /// <summary>
    /// Starts as defaults, so anything read before LoadSettings sees default values.
    /// </summary>
    public static Settings Current { get; private set; } = new();

    public static void LoadSettings()
    {
        var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
        try
        {
            if (File.Exists(filePath))
            {
                string json;
                using (var fs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var sr = new StreamReader(fs))
                    {
                        json = sr.ReadToEnd();
                    }
                }
                // A whitespace-only file falls through to defaults without an error.
                if (!string.IsNullOrWhiteSpace(json))
                {
                    Current = JsonSerializer.Deserialize(json, JsonContext.Default.Settings) ?? new Settings();
                    return;
                }
            }
            Current = new Settings();
        }
        catch (Exception ex)
        {
            Console.WriteLine($"[ERROR] 設定ファイルの読み込みに失敗しました: {ex.Message}");
            Current = new Settings();
        }
    }

    public static void SaveSettings()
    {
        var filePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, FileName);
        try
        {
            var json = JsonSerializer.Serialize(Current, JsonContext.Default.Settings);
            using (var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                using (var sw = new StreamWriter(fs))
                {
                    sw.Write(json);
                    sw.Flush();
                    // Flush(true) pushes the written bytes through the operating system cache to
                    // disk.
                    fs.Flush(true);
                }
            }
        }
        catch (Exception ex)
        {
            // Save errors are only logged, and the caller gets no signal that the write failed.
            Console.WriteLine($"[ERROR] 設定ファイルの保存に失敗しました: {ex.Message}");
        }
    }
}
