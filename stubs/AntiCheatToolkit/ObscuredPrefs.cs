// Stands in for Anti-Cheat Toolkit's ObscuredPrefs: PlayerPrefs under the same keys, unencrypted, plus Vector3.
using System.Globalization;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetFloat(string key, float value)
        {
            PlayerPrefs.SetFloat(key, value);
        }

        public static float GetFloat(string key, float defaultValue)
        {
            return PlayerPrefs.GetFloat(key, defaultValue);
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public static string GetString(string key)
        {
            return PlayerPrefs.GetString(key, "");
        }

        public static void SetVector3(string key, Vector3 value)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            // The vector is written as readable "x|y|z" text with round-trip floats, while the
            // real ObscuredPrefs stores an encrypted value under an encrypted key.
            PlayerPrefs.SetString(key, value.x.ToString("R", c) + "|" + value.y.ToString("R", c) + "|" + value.z.ToString("R", c));
        }

        public static Vector3 GetVector3(string key, Vector3 defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
                return defaultValue;

            string[] parts = PlayerPrefs.GetString(key, "").Split('|');
            float x, y, z;
            if (parts.Length != 3
                || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
                || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)
                || !float.TryParse(parts[2], NumberStyles.Float, CultureInfo.InvariantCulture, out z))
                return defaultValue;

            return new Vector3(x, y, z);
        }

        public static void Save()
        {
            PlayerPrefs.Save();
        }

        public static void DeleteAll()
        {
            PlayerPrefs.DeleteAll();
        }
    }
}
