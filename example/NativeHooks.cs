// The host's hooks into the native stand-ins (stubs/native): what the simulation hands back, and the window.
using System;
using System.Globalization;
using System.Runtime.InteropServices;

public static class NativeHooks
{
    const string Simulation = "PS2KatamariSimulation";
    const string User32 = "user32";

    [DllImport(Simulation)] static extern void Stub_SetPropCount(int count);
    [DllImport(Simulation)] static extern void Stub_SetPropStatus(int idx, int flags, int anim, int vis);
    [DllImport(Simulation)] static extern void Stub_SetPropMatrix(int idx, float[] m16);
    [DllImport(Simulation)] static extern void Stub_CollectProp(int idx);
    [DllImport(Simulation)] static extern void Stub_RequestAnimation(int player, int anim, float speed, int repeat);
    [DllImport(Simulation)] static extern void Stub_SetPlacementName(int idx, string name);
    [DllImport(Simulation)] static extern void Stub_SetHitOffsetGround(int idx, float offset);
    [DllImport(Simulation)] static extern void Stub_SetMapRollMatrix(float[] m9);
    [DllImport(User32)] static extern void Stub_SetMinimized(int minimized);

    public static void SetMinimized(bool minimized)
    {
        Stub_SetMinimized(minimized ? 1 : 0);
    }

    /// <summary>
    /// One `native ...` script line, without the word "native": count N, status IDX FLAGS ANIM VIS,
    /// matrix IDX f*16, collect IDX, anim PLAYER ANIM SPEED REPEAT, name IDX NAME, offset IDX F, roll x|y|z DEG.
    /// </summary>
    public static string Command(string[] args)
    {
        try
        {
            switch (args[0])
            {
                case "count": Stub_SetPropCount(I(args[1])); break;
                case "status": Stub_SetPropStatus(I(args[1]), I(args[2]), I(args[3]), I(args[4])); break;
                case "matrix": Stub_SetPropMatrix(I(args[1]), Floats(args, 2, 16)); break;
                case "collect": Stub_CollectProp(I(args[1])); break;
                case "anim": Stub_RequestAnimation(I(args[1]), I(args[2]), F(args[3]), I(args[4])); break;
                case "name": Stub_SetPlacementName(I(args[1]), args[2]); break;
                case "offset": Stub_SetHitOffsetGround(I(args[1]), F(args[2])); break;
                case "roll": Stub_SetMapRollMatrix(Roll(args[1], F(args[2]))); break;
                default: return "native: unknown command " + args[0];
            }
            return "native: " + string.Join(" ", args);
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is OverflowException)
        {
            return "native: bad arguments: " + string.Join(" ", args);
        }
    }

    /// <summary>The 3x3 rotation about one axis, rows m00 m01 m02, m10 m11 m12, m20 m21 m22 (column vectors).</summary>
    static float[] Roll(string axis, float degrees)
    {
        float c = (float)Math.Cos(degrees * Math.PI / 180), s = (float)Math.Sin(degrees * Math.PI / 180);
        switch (axis)
        {
            case "x": return new[] { 1, 0, 0, 0, c, -s, 0, s, c };
            case "y": return new[] { c, 0, s, 0, 1, 0, -s, 0, c };
            case "z": return new[] { c, -s, 0, s, c, 0, 0, 0, 1 };
            default: throw new FormatException();
        }
    }

    static float[] Floats(string[] args, int first, int count)
    {
        if (args.Length != first + count)
            throw new FormatException();
        float[] f = new float[count];
        for (int i = 0; i < count; i++)
            f[i] = F(args[first + i]);
        return f;
    }

    static int I(string s)
    {
        return s.StartsWith("0x") ? Convert.ToInt32(s.Substring(2), 16) : int.Parse(s, CultureInfo.InvariantCulture);
    }

    static float F(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
