// Stand-in for DOTween's value plugins: how each kind of value is interpolated and made relative.
using System;
using UnityEngine;

namespace DG.Tweening
{
    internal static class Plugins
    {
        internal static float LerpFloat(float a, float b, float t) => a + (b - a) * t;
        internal static float AddFloat(float a, float b) => a + b;

        internal static Vector2 LerpVector2(Vector2 a, Vector2 b, float t) => a + (b - a) * t;
        internal static Vector2 AddVector2(Vector2 a, Vector2 b) => a + b;

        internal static Vector3 LerpVector3(Vector3 a, Vector3 b, float t) => Vector3.LerpUnclamped(a, b, t);
        internal static Vector3 AddVector3(Vector3 a, Vector3 b) => a + b;

        internal static Color LerpColor(Color a, Color b, float t) => Color.LerpUnclamped(a, b, t);
        internal static Color AddColor(Color a, Color b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);

        internal static Quaternion SlerpQuaternion(Quaternion a, Quaternion b, float t) => Quaternion.SlerpUnclamped(a, b, t);
        internal static Quaternion AddQuaternion(Quaternion a, Quaternion b) => a * b;

        // Fast: each euler axis turns the short way (at most 180 degrees).
        internal static Func<Vector3, Vector3, Vector3> RotateEnd(RotateMode mode)
        {
            if (mode != RotateMode.Fast) return null;
            return (from, to) => new Vector3(from.x + ShortTurn(to.x - from.x), from.y + ShortTurn(to.y - from.y), from.z + ShortTurn(to.z - from.z));
        }

        static float ShortTurn(float delta)
        {
            delta %= 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }

        // Types the end text over the start text, one more character of the end text as time goes on.
        internal static string LerpText(string from, string to, float t)
        {
            from = from ?? "";
            to = to ?? "";
            int n = Math.Max(0, Math.Min(to.Length, (int)Math.Round(to.Length * t)));
            return to.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
        }
    }
}
