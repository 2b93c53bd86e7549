/*
 * Static helpers for testing a bit and for converting between byte arrays and hex or decimal text.
 */
using System;
using System.Linq;

namespace Pult
{
    public class Converter
    {
        public static bool BitStatus(byte reg, byte bit)
        {
            // Masks the chosen bit and shifts it back to position 0: reg 0x04 with bit 2 gives 4
            // >> 2 = 1, so true.
            return (reg & (1 << bit)) >> bit == 1;
        }

        public static Byte[] StringToByteArray(String hex)
        {
            // Reads two hex characters at each even index: "0A1F" gives 0x0A, 0x1F; an odd-length
            // input makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        public static Byte[] DecimalStringToByteArray(String dec)
        {
            // Comma, dot and space all separate numbers and empty pieces are dropped, so "10,
            // 20.30" gives 10, 20, 30; a piece above 255 throws.
            string[] decs = dec.Split(new string[] { ",", ".", " " }, StringSplitOptions.RemoveEmptyEntries);

            return Enumerable.Range(0, decs.Length)
                             .Select(x => Convert.ToByte(decs[x]))
                             .ToArray();
        }

        public static string ByteArrayToString(byte[] arr)
        {
            // Two uppercase hex digits per byte with no separators, the format StringToByteArray
            // reads back.
            return string.Concat(arr.Select(b => b.ToString("X2")).ToArray());
        }
    }
}
