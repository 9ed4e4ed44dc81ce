// Stand-in for the CameraPlay screen effects (nothing is rendered): the calls the scripts make, which do nothing.
public static class CameraPlay
{
    public enum Drunk_Preset
    {
        Drunk_Burn,
        Drunk_To_Much
    }

    public static void Glitch(float time)
    {
    }

    public static void Glitch3(float time)
    {
    }

    public static void FishEye(float sx, float sy, float time, float size)
    {
    }

    public static void DropWater(float sx, float sy, float time, float size)
    {
    }

    public static void Radial(float sx, float sy, float time, float size)
    {
    }

    public static void Drunk_ON(Drunk_Preset preset, float time = 1f)
    {
    }

    public static void Drunk_OFF(float time = 1f)
    {
    }
}
