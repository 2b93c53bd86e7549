/*
 * Provides hex string and byte array conversions and a single-bit test on a register byte.
 */
using System;
using System.Linq;

namespace ZyablikLib
{
    public class Converter
    {
        // преобразование строки в массив байт
        public static byte[] StringToByteArray(string hex)
        {
            // Reads two characters at each even index, so "0A1f" gives {0x0A, 0x1F}. An odd length
            // makes the last Substring throw.
            return Enumerable.Range(0, hex.Length)
                             .Where(x => x % 2 == 0)
                             .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                             .ToArray();
        }

        // преобразование массива байт в строку
        public static string ByteArrayToString(byte[] arr)
        {
            return String.Concat(arr.Select(b => b.ToString("X2")).ToArray());
        }

        //определяет побитово состояние регистра
        public static bool BitStatus(byte reg, byte bit)
        {
            // Masks the chosen bit and shifts it down to position 0; for example, reg 0x24 with
            // bit 2 gives true.
            return ((reg & (1 << bit)) >> bit) == 1;
        }
    }
}
