/*
 * Holds the Pomodoro timer's stored state and its stage durations. PomodoroStorage writes this
 * object to JSON and reads it back, and its AdvanceState reads Settings to move CurrentState,
 * CycleCount and TargetTime to the next stage.
 */
using System;
using System.Text.Json.Serialization;
using AlarmApp.Core;
using AlarmApp.Persistence;

namespace AlarmApp.Core
{
    public class PomodoroSettings
    {
        public int FocusMinutes { get; set; } = 25;
        public int ShortBreakMinutes { get; set; } = 5;
        public int LongBreakMinutes { get; set; } = 15;
        public int CyclesUntilLongBreak { get; set; } = 4;
    }

    public class PomodoroStatus
    {
        public bool IsEnabled { get; set; }
        
        /// <summary>
        /// Saved as the stage name rather than its number, so reordering PomodoroState does not
        /// change what stored files mean.
        /// </summary>
        [JsonConverter(typeof(JsonStringEnumConverter<PomodoroState>))]
        public PomodoroState CurrentState { get; set; }
        
        /// <summary>
        /// AdvanceState adds one each time a Focus stage starts and sets it back to 0 when a long
        /// break starts.
        /// </summary>
        public int CycleCount { get; set; }
        public DateTime TargetTime { get; set; }
        public bool IsPaused { get; set; }               // 一時停止中か
        public TimeSpan PausedRemainingTime { get; set; } // 一時停止時に保持する残り時間
        public int FlashTrigger { get; set; }
        public bool IsPopupOpen { get; set; }            // UI側のポップアップ状態

        public PomodoroSettings Settings { get; set; } = new();

        /// <summary>
        /// Both popup coordinates start at -1 until a value is assigned.
        /// </summary>
        public double PopupTop { get; set; } = -1;
        public double PopupLeft { get; set; } = -1;
    }
}
