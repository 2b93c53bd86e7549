/*
 * Part of the device stand-in: builds a typed data array as the console answers a register
 * read (register, value count, one type code per value, then the little-endian values).
 */
using System;
using System.Collections.Generic;
using System.Text;
using DiBusLib;

namespace DeviceStandIn
{
    public static class TypedData
    {
        /// <summary>
        /// Values are byte, ushort, uint, float, byte[3] (an address), string or byte[] (a
        /// length-prefixed array) and DateTime.
        /// </summary>
        public static byte[] Build(int register, params object[] values)
        {
            List<byte> types = new List<byte>();
            List<byte> data = new List<byte>();
            foreach (object value in values)
            {
                if (value is byte)
                {
                    types.Add(DiBusProvider.TypeByte);
                    data.Add((byte)value);
                }
                else if (value is ushort)
                {
                    types.Add(DiBusProvider.TypeUShort);
                    data.AddRange(BitConverter.GetBytes((ushort)value));
                }
                else if (value is uint)
                {
                    types.Add(DiBusProvider.TypeUInt);
                    data.AddRange(BitConverter.GetBytes((uint)value));
                }
                else if (value is float)
                {
                    types.Add(DiBusProvider.TypeFloat);
                    data.AddRange(BitConverter.GetBytes((float)value));
                }
                else if (value is byte[] && ((byte[])value).Length == 3)
                {
                    types.Add(DiBusProvider.TypeAddress);
                    data.AddRange((byte[])value);
                }
                else if (value is byte[] || value is string)
                {
                    byte[] bytes = value is string ? Encoding.ASCII.GetBytes((string)value) : (byte[])value;
                    types.Add(DiBusProvider.TypeByteArray);
                    data.Add((byte)bytes.Length);
                    data.AddRange(bytes);
                }
                else if (value is DateTime)
                {
                    DateTime time = (DateTime)value;
                    types.Add(DiBusProvider.TypeDateTime);
                    data.AddRange(new byte[] { (byte)(time.Year - 2000), (byte)time.Month, (byte)time.Day,
                        (byte)time.Hour, (byte)time.Minute, (byte)time.Second });
                }
                else
                {
                    throw new ArgumentException("No DiBus type for " + value.GetType().Name);
                }
            }

            List<byte> result = new List<byte> { (byte)register, (byte)types.Count };
            result.AddRange(types);
            result.AddRange(data);
            return result.ToArray();
        }
    }
}
