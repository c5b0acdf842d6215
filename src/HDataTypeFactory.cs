using System;

// Keys and slots of the in-memory value hiding of HInt/HFloat (EncryptData.cs): each write stores the value XORed with a
// fresh random key in the next of ValueArraySize cells.
public static class HDataTypeFactory
{
    public const int ValueArraySize = 4;

    public static int RandomValueIndex { get { return Random.Shared.Next(ValueArraySize); } }
    public static int IntXORKey { get { return Random.Shared.Next(); } }
    public static byte ByteXORKey { get { return (byte)Random.Shared.Next(256); } }

    public static uint GetFloatEncValue(float value, byte key)
    {
        return BitConverter.SingleToUInt32Bits(value) ^ (key * 0x01010101u);
    }

    public static float GetFloatDecValue(uint value, byte key)
    {
        return BitConverter.UInt32BitsToSingle(value ^ (key * 0x01010101u));
    }
}
