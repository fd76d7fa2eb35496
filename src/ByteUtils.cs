/// <summary>
/// Reads and writes 32-bit integers in little-endian order: GetInt32 adds the four bytes lowest
/// first, and WriteInt32 stores the low byte first and returns 4, the number of bytes written, so
/// callers can advance their offset.
/// </summary>
public class ByteUtils
{
    /// <summary>
    /// 从指定位置开始读取 32Int
    /// </summary>
    public static int GetInt32(byte[] bytes, int startIndex)
    {
        int val = 0;
        val += bytes[startIndex];
        val += bytes[startIndex + 1] << 8;
        val += bytes[startIndex + 2] << 16;
        val += bytes[startIndex + 3] << 24;
        return val;
    }

    /// <summary>
    /// 写入32Int
    /// </summary>
    public static int WriteInt32(byte[] bytes, int startIndex, int value)
    {
        bytes[startIndex] = (byte)value;
        bytes[startIndex + 1] = (byte)(value >> 8);
        bytes[startIndex + 2] = (byte)(value >> 16);
        bytes[startIndex + 3] = (byte)(value >> 24);
        return 4;
    }
}
