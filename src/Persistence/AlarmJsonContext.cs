using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace AlarmApp.Persistence
{
    [JsonSourceGenerationOptions(WriteIndented = true)]
    [JsonSerializable(typeof(global::AlarmApp.Core.Alarm))]
    [JsonSerializable(typeof(global::AlarmApp.Core.RepeatAlarm))]
    [JsonSerializable(typeof(global::AlarmApp.Core.Settings))]
    [JsonSerializable(typeof(global::AlarmApp.Core.PomodoroStatus))]
    [JsonSerializable(typeof(global::AlarmApp.Core.PomodoroSettings))]
    [JsonSerializable(typeof(List<global::AlarmApp.Core.Alarm>))]
    [JsonSerializable(typeof(List<global::AlarmApp.Core.RepeatAlarm>))]
    [JsonSerializable(typeof(Dictionary<string, string>))]
    public partial class AlarmJsonContext : JsonSerializerContext
    {
    }
}
