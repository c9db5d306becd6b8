using AlarmApp.Core;
using AlarmApp.Persistence;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace AlarmApp.Tests;

/// <summary>
/// The data files live in the program's base directory: each test removes every file it wrote
/// there, and leaves no holidays loaded.
/// </summary>
public abstract class DataFilesTest : IDisposable
{
    protected static readonly string BaseDir = AppDomain.CurrentDomain.BaseDirectory;
    private readonly HashSet<string> _before = Directory.GetFiles(BaseDir).ToHashSet();

    protected static string PathOf(string name) => Path.Combine(BaseDir, name);

    /// <summary>
    /// The files written since the test began, whatever names the classes under test gave them.
    /// </summary>
    protected IEnumerable<string> WrittenFiles() => Directory.GetFiles(BaseDir).Except(_before);

    protected static void LoadHolidays(string json)
    {
        File.WriteAllText(PathOf("holidays.json"), json);
        File.WriteAllText(PathOf("holidays_cache.json"), json);
        HolidayService.LoadHolidaysFromCache();
        HolidayCalendar.LoadHolidays();
    }

    public virtual void Dispose()
    {
        LoadHolidays("{}");
        foreach (var file in WrittenFiles()) File.Delete(file);
        SettingsManager.LoadSettings();
        SettingsStore.LoadSettings();
    }
}
