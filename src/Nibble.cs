/// <summary>
/// Reads and writes the two 4-bit halves of a byte; each setter clears its target half first, then
/// ORs in the value.
/// </summary>
internal static class Nibble
{
    public const byte LOW = 0x0F;
    public const byte HIGH = 0xF0;

    public static int GetHigh(byte v)
    {
        return (v >> 4) & LOW;
    }

    public static int GetLow(byte v)
    {
        return (v & LOW);
    }

    public static void SetHigh(int v, ref byte d)
    {
        d &= LOW;
        d |= (byte)(v << 4);
    }

    public static void SetLow(int v, ref byte d)
    {
        d &= HIGH;
        d |= (byte)v;
    }
}
