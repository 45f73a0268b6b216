// Stand-in for the outside screen-fade helper EasyFader: FadeIn (to opaque) and FadeOut (to clear)
// report the fade as a line, "fade in COLOUR SECONDS" or "fade out COLOUR SECONDS".
using System.Globalization;
using UnityEngine;

public static class EasyFader
{
    public static void FadeIn(Color color, float seconds) { Say("in", color, seconds); }
    public static void FadeOut(Color color, float seconds) { Say("out", color, seconds); }

    static void Say(string way, Color color, float seconds)
    {
        Runtime.Say("fade " + way + " " + new Color(color.r, color.g, color.b).Describe() + " " + seconds.ToString("0.##", CultureInfo.InvariantCulture));
    }
}
