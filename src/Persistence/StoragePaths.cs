namespace AlarmApp.Persistence
{
    /// <summary>
    /// File names beside the executable shared by the snoozed alarm list and its log.
    /// </summary>
    public static class StoragePaths
    {
        public const string AlarmFileName = "snoozed_alarms.json";
        public const string AlarmLockFileName = "snooze_log.txt";
    }
}
