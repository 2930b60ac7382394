/*
 * Stores cooldown end times in obscured prefs and formats the time left. Each key is saved as UTC
 * ticks under "CoolTime_" plus the key, and a new cooldown replaces the old one.
 */
using System;
using CodeStage.AntiCheat.ObscuredTypes;

public static class CoolTimeManager
{
    private const string KEY_FORMAT = "CoolTime_{0}";

    public static void AddCooltimeSecondFromNow(string key, int second)
    {
        DateTime endTime = DateTime.UtcNow.AddSeconds(second);
        ObscuredPrefs.SetString(string.Format(KEY_FORMAT, key), endTime.Ticks.ToString());
        ObscuredPrefs.Save();
    }

    public static string GetLeftCoolTime(string key)
    {
        string saved = ObscuredPrefs.GetString(string.Format(KEY_FORMAT, key));
        long ticks;
        if (string.IsNullOrEmpty(saved) || !long.TryParse(saved, out ticks))
        {
            return "00:00";
        }

        TimeSpan left = new DateTime(ticks, DateTimeKind.Utc) - DateTime.UtcNow;
        // Rounded up, so 0.2 s left shows 00:01, while an expired or missing cooldown shows 00:00.
        int leftSecond = (int)Math.Ceiling(left.TotalSeconds);
        if (leftSecond <= 0)
        {
            return "00:00";
        }

        // Hours appear only when nonzero: 3725 s gives 01:02:05, and 125 s gives 02:05.
        int hour = leftSecond / 3600;
        int minute = leftSecond / 60 % 60;
        int second = leftSecond % 60;
        if (hour > 0)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
        }
        return string.Format("{0:00}:{1:00}", minute, second);
    }
}
