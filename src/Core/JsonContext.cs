namespace AlarmApp.Core
{
    [global::System.Text.Json.Serialization.JsonSourceGenerationOptionsAttribute(WriteIndented = true)]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::AlarmApp.Core.Alarm))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::AlarmApp.Core.RepeatAlarm))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::AlarmApp.Core.Settings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::AlarmApp.Core.PomodoroStatus))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::AlarmApp.Core.PomodoroSettings))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.List<global::AlarmApp.Core.Alarm>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.List<global::AlarmApp.Core.RepeatAlarm>))]
    [global::System.Text.Json.Serialization.JsonSerializableAttribute(typeof(global::System.Collections.Generic.Dictionary<string, string>))]
    public partial class JsonContext : global::System.Text.Json.Serialization.JsonSerializerContext
    {
    }
}
