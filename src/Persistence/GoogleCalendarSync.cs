namespace AlarmApp.Persistence { public enum Stage { First, Second, Third, Fourth, Fifth } }
