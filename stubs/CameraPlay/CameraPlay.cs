// Stand-in for the CameraPlay screen effects (nothing is rendered): records the last effect started and the drunk state.
using UnityEngine;

public static class CameraPlay
{
    public enum Drunk_Preset
    {
        Drunk_Burn,
        Drunk_To_Much
    }

    private static string lastEffect;
    private static float lastEffectStart;
    private static float lastEffectDuration;
    private static Vector2 lastEffectCenter;
    private static float lastEffectSize;
    private static bool drunkOn;
    private static Drunk_Preset drunkPreset;

    // Name of the last effect started ("Glitch", "Glitch3", "FishEye", "DropWater", "Radial"), or null.
    public static string LastEffect
    {
        get { return lastEffect; }
    }

    public static float LastEffectStartTime
    {
        get { return lastEffectStart; }
    }

    public static float LastEffectDuration
    {
        get { return lastEffectDuration; }
    }

    public static Vector2 LastEffectCenter
    {
        get { return lastEffectCenter; }
    }

    public static float LastEffectSize
    {
        get { return lastEffectSize; }
    }

    // True while the last effect is still within its duration.
    public static bool EffectPlaying
    {
        get { return lastEffect != null && Time.time < lastEffectStart + lastEffectDuration; }
    }

    public static bool DrunkOn
    {
        get { return drunkOn; }
    }

    public static Drunk_Preset DrunkPreset
    {
        get { return drunkPreset; }
    }

    public static void Glitch(float time)
    {
        Record("Glitch", 0.5f, 0.5f, time, 0f);
    }

    public static void Glitch3(float time)
    {
        Record("Glitch3", 0.5f, 0.5f, time, 0f);
    }

    public static void FishEye(float sx, float sy, float time, float size)
    {
        Record("FishEye", sx, sy, time, size);
    }

    public static void DropWater(float sx, float sy, float time, float size)
    {
        Record("DropWater", sx, sy, time, size);
    }

    public static void Radial(float sx, float sy, float time, float size)
    {
        Record("Radial", sx, sy, time, size);
    }

    public static void Drunk_ON(Drunk_Preset preset, float time = 1f)
    {
        drunkOn = true;
        drunkPreset = preset;
    }

    public static void Drunk_OFF(float time = 1f)
    {
        drunkOn = false;
    }

    private static void Record(string effect, float sx, float sy, float time, float size)
    {
        lastEffect = effect;
        lastEffectStart = Time.time;
        lastEffectDuration = time;
        lastEffectCenter = new Vector2(sx, sy);
        lastEffectSize = size;
    }
}
