/*
 * Checks that the paired holiday and licence types agree. Holidays come only from a loaded cache,
 * and a failed load clears them. The last-workday search steps over weekends and holidays, and a
 * refused licence key leaves both settings objects untouched.
 */
using AlarmApp.Core;
using AlarmApp.Persistence;

namespace AlarmApp.Tests;

public class HolidayLicenseTests : DataFilesTest
{
    [Fact]
    public void CachedHolidaysAreLoaded()
    {
        // Only the ISO-dated key becomes a holiday; the "May 6" key is skipped, so 6 May stays a
        // workday.
        LoadHolidays("{\"2025-05-05\": \"holiday\", \"May 6\": \"skipped\"}");

        // Time of day is ignored: 09:00 on a holiday date still counts.
        Assert.True(HolidayService.IsHoliday(new DateTime(2025, 5, 5, 9, 0, 0)));
        Assert.True(HolidayCalendar.IsHoliday(new DateTime(2025, 5, 5)));
        Assert.False(HolidayService.IsHoliday(new DateTime(2025, 5, 6)));
        Assert.False(HolidayCalendar.IsHoliday(new DateTime(2025, 5, 6)));
    }

    [Fact]
    public void MalformedCacheLeavesNoHolidays()
    {
        LoadHolidays("{\"2025-05-05\": \"holiday\"}");
        // The malformed second load must clear the holiday from the first load rather than keep
        // it.
        LoadHolidays("{ not json");

        Assert.False(HolidayService.IsHoliday(new DateTime(2025, 5, 5)));
        Assert.False(HolidayCalendar.IsHoliday(new DateTime(2025, 5, 5)));
    }

    [Fact]
    public void LastWeekdayStepsBackOverWeekendAndHoliday()
    {
        // 31 May 2025 is a Saturday.
        LoadHolidays("{\"2025-05-30\": \"holiday\"}");

        // Stepping back from 31 May: Saturday 31 is a weekend and Friday 30 a holiday, so Thursday
        // 29 is returned.
        Assert.Equal(new DateTime(2025, 5, 29), HolidayService.GetLastWeekdayOfMonth(2025, 5));
        Assert.Equal(new DateTime(2025, 5, 29), HolidayCalendar.GetLastWorkdayOfMonth(2025, 5));
    }

    [Theory]
    [InlineData("")]
    [InlineData("bm90LWEta2V5")]
    [InlineData("!!!.###")]
    [InlineData("eyJ1c2VyIjoiYSJ9.AAECAwQFBgcICQoLDA0ODxAREhMUFRYXGBkaGxwdHh8")]
    public void ForgedLicenceKeysAreRefused(string key)
    {
        // Both settings objects get a prior key first, so a refusal that wrote the key or set the
        // premium flag would show in the last two asserts.
        SettingsManager.Current.LicenseKey = "earlier";
        SettingsStore.GetSettings().LicenseKey = "earlier";

        Assert.False(new LicenseManager().VerifyLicenseKey(key));
        Assert.False(new LicenseManager().ActivateLicense(key));
        Assert.False(new LicenseValidator().VerifyLicenseKey(key));
        Assert.False(new LicenseValidator().Activate(key));
        Assert.Equal((false, "earlier"), (SettingsManager.Current.IsPremiumActivated, SettingsManager.Current.LicenseKey));
        Assert.Equal((false, "earlier"), (SettingsStore.GetSettings().IsPremiumActivated, SettingsStore.GetSettings().LicenseKey));
    }
}
