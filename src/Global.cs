using UnityEngine;

/// <summary>
/// Small helpers shared by the plane and the NPCs.
/// </summary>
public static class Global
{
    /// <summary>A rotation's Euler angles, each in -180..180.</summary>
    public static Vector3 FromQ2(Quaternion q)
    {
        Vector3 e = q.eulerAngles;
        return new Vector3(Signed(e.x), Signed(e.y), Signed(e.z));
    }

    static float Signed(float a) { return a > 180f ? a - 360f : a; }

    /// <summary>percent % of value, e.g. 50 % of 300 is 150.</summary>
    public static int GetPercentToValue(int value, int percent) { return value * percent / 100; }

    /// <summary>A roll of 0..99.</summary>
    public static int GetRandom() { return Random.Range(0, 100); }

    /// <summary>True with the given chance in percent.</summary>
    public static bool GetRandom(int percent) { return GetRandom() < percent; }
}
