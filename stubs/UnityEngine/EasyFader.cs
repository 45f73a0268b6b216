// Stand-in for the outside screen-fade helper EasyFader: a full-screen overlay colour that moves
// to opaque (FadeIn) or to clear (FadeOut) over the given seconds, advanced by the host's frames.
using System.Globalization;
using UnityEngine;

public static class EasyFader
{
    static Color from = Color.clear, to = Color.clear;
    static float duration, elapsed;

    // The overlay as a player sees it now.
    public static Color Current { get; private set; } = Color.clear;

    public static void FadeIn(Color color, float seconds) { Start(new Color(color.r, color.g, color.b, 1f), seconds, "in", color); }
    public static void FadeOut(Color color, float seconds) { Start(new Color(color.r, color.g, color.b, 0f), seconds, "out", color); }

    static void Start(Color target, float seconds, string way, Color asked)
    {
        // A clear overlay starts from the fade's own colour, so only its opacity changes.
        from = Current.a <= 0f ? new Color(target.r, target.g, target.b, 0f) : Current;
        to = target;
        duration = System.Math.Max(0f, seconds);
        elapsed = 0f;
        if (duration == 0f) Current = to;
        Runtime.Say("fade " + way + " " + new Color(asked.r, asked.g, asked.b).Describe() + " " + seconds.ToString("0.##", CultureInfo.InvariantCulture));
    }

    internal static void Tick(float dt)
    {
        if (elapsed >= duration) return;
        elapsed += dt;
        Current = Color.Lerp(from, to, duration > 0f ? elapsed / duration : 1f);
    }

    internal static void Reset() { from = to = Current = Color.clear; duration = elapsed = 0f; }
}
