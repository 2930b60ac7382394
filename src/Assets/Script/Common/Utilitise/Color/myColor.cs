/*
 * Builds Colors from 0–255 channel values, and blends along an array of colors with one 0–1
 * parameter.
 */
using UnityEngine;

public static class myColor
{

    const float multiple = 1f / 255f;

    /// <summary>
    /// Channels are scaled, not clamped: 128 gives about 0.502 and 300 gives about 1.18. Alpha
    /// defaults to 255, which is fully opaque.
    /// </summary>
    public static Color GetColor(int r, int g, int b, int a = 255)
    {
        Color c = new Color();
        c.r = r * multiple;
        c.g = g * multiple;
        c.b = b * multiple;
        c.a = a * multiple;


        return c;
    }

    /// <summary>
    /// t is clamped, and the array is split into c - 1 equal segments; index picks the segment and
    /// m is the position inside it. With three colors and t = 0.7, n is 0.5, index is 1 and m is
    /// 0.4, so the result is 40% of the way from colorArr[1] to colorArr[2]. At the endpoints the
    /// first or last color is returned directly. Fewer than two colors logs a message and returns
    /// white.
    /// </summary>
    public static Color LerpArray(float t, params Color[] colorArr)
    {
        int c = colorArr.Length;

        t = Mathf.Clamp01(t);

        Color cc = Color.white;

        if (c >= 2)
        {
            // 100 / 2 = 50
            float n = 1.0f / (c - 1);

            // 0.7 % 0.5 = 0.2
            float s = t % n;

            // 2 / 5 = 0.4
            float m = s / n;

            int index = 0;

            if (t > 0 && t < 1)
            {
                // 0.7 / 0.5 = 1
                index = (int)(t / n);
            }
            else
            {
                if (t >= 1)
                {
                    cc = colorArr[(c - 1)];
                    return cc;
                }
                else if (t <= 0)
                {
                    cc = colorArr[(0)];
                    return cc;
                }
            }

            if (index + 1 < c && index >= 0)
            {
                cc = Color.Lerp(colorArr[index], colorArr[index + 1], m);
            }

            return cc;
        }
        else
        {
            Debug.Log("반드시!! 2개 이상의 컬러배열");
            return Color.white;
        }
    }

}
