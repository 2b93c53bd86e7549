/*
 * Builds the master's frames (from 1.1.1 to ReceiverAddress) and decodes typed data arrays.
 * A typed data array is: register, value count, one type code per value, then the values,
 * little-endian, in that order. Type codes:
 *   1  byte               11  uint                30  DiBus address, byte[3]
 *   6  ushort             25  float               31  byte[]: one length byte, then the bytes
 *   35 DateTime: year - 2000, month, day, hour, minute, second (one byte each)
 */
using System;
using System.Collections.Generic;

namespace DiBusLib
{
    /// <summary>
    /// Builds outgoing frames through DiBusMessage, always with source 1.1.1 and the current
    /// ReceiverAddress, and decodes answers with DiBusMessage.Parse plus the typed layout.
    /// </summary>
    public class DiBusProvider
    {
        public const byte TypeByte = 1;
        public const byte TypeUShort = 6;
        public const byte TypeUInt = 11;
        public const byte TypeFloat = 25;
        public const byte TypeAddress = 30;
        public const byte TypeByteArray = 31;
        public const byte TypeDateTime = 35;

        /// <summary>
        /// The same array is assigned to every message as its source. GetMessageByteArray copies
        /// its bytes into the frame.
        /// </summary>
        private static readonly byte[] masterAddress = new byte[3] { 0x01, 0x01, 0x01 };

        /// <summary>
        /// Can be replaced. It must hold 3 bytes, or GetMessageByteArray throws ArgumentException.
        /// </summary>
        public byte[] ReceiverAddress = new byte[3] { 0x03, 0xC8, 0xDB };

        /// <summary>
        /// The data array is only the register byte, so the frame is 13 bytes. The cast keeps the
        /// low 8 bits, so register 300 is sent as 44.
        /// </summary>
        public byte[] GetRegisterRequest(byte dataType, int register)
        {
            return GetMessage(PackageType.ReadCommand, (DataType)dataType, new byte[] { (byte)register });
        }

        public byte[] GetMessageMasterSendData(int packageType, int dataType, byte[] data)
        {
            // A null data array is sent as an empty data array, because GetMessageByteArray
            // substitutes one.
            return GetMessage((PackageType)packageType, (DataType)dataType, data);
        }

        private byte[] GetMessage(PackageType packageType, DataType dataType, byte[] data)
        {
            DiBusMessage message = new DiBusMessage();
            message.ReceiverAddress = ReceiverAddress;
            message.SourceAddress = masterAddress;
            message.PackageType = packageType;
            message.DataType = dataType;
            message.DataArray = data;
            return message.GetMessageByteArray();
        }

        /// <summary>
        /// Values of the answer's typed data array, each boxed as its own type.
        /// </summary>
        public List<object> ReseiveData(byte[] answer)
        {
            // Parse throws FormatException on a bad frame. Only the data array is used afterwards,
            // so the package type and addresses of the answer are not checked here.
            byte[] data = DiBusMessage.Parse(answer).DataArray;
            if (data.Length < 2)
                throw new FormatException("DiBus data array has no register and count");

            // Example: data 0x10, 2, 1, 6, 0x05, 0x34, 0x12 gives count 2 and values start at 4.
            // They decode as byte 5, then ushort 0x1234 = 4660. The register byte at index 0 is
            // not returned.
            int count = data[1];
            int position = 2 + count;
            if (data.Length < position)
                throw new FormatException("DiBus data array is shorter than its type codes");

            List<object> result = new List<object>();
            for (int i = 0; i < count; i++)
            {
                byte type = data[2 + i];
                // The size is taken and checked before ReadValue runs, so ReadValue never reads
                // past the array. Bytes after the last counted value are ignored.
                int size = GetSize(type, data, position);
                if (position + size > data.Length)
                    throw new FormatException("DiBus data array is shorter than its values");

                result.Add(ReadValue(type, data, position));
                position += size;
            }
            return result;
        }

        /// <summary>
        /// The size of a byte array includes its length byte. That byte has to be checked first,
        /// since it may itself lie past the end. An unknown type code throws, so ReadValue only
        /// sees known codes.
        /// </summary>
        private static int GetSize(byte type, byte[] data, int position)
        {
            switch (type)
            {
                case TypeByte: return 1;
                case TypeUShort: return 2;
                case TypeUInt: return 4;
                case TypeFloat: return 4;
                case TypeAddress: return 3;
                case TypeDateTime: return 6;
                case TypeByteArray:
                    if (position >= data.Length)
                        throw new FormatException("DiBus data array is shorter than its values");
                    return 1 + data[position];
                default:
                    throw new FormatException("Unknown DiBus type code " + type);
            }
        }

        /// <summary>
        /// Relies on GetSize having checked the bounds and the type code. The default branch is
        /// therefore reached only for TypeDateTime.
        /// </summary>
        private static object ReadValue(byte type, byte[] data, int position)
        {
            switch (type)
            {
                case TypeByte: return data[position];
                // The shift binds tighter than the OR, so bytes 0x34, 0x12 give 0x34 | 0x1200 =
                // 0x1234.
                case TypeUShort: return (ushort)(data[position] | data[position + 1] << 8);
                // The shift by 24 can make the int negative. The uint cast keeps the bits, so four
                // 0xFF bytes give int -1, which becomes 4294967295.
                case TypeUInt: return (uint)(data[position] | data[position + 1] << 8 | data[position + 2] << 16 | data[position + 3] << 24);
                case TypeFloat:
                    byte[] bytes = new byte[4];
                    Array.Copy(data, position, bytes, 0, 4);
                    // BitConverter reads in machine byte order. Reversing on a big-endian machine
                    // makes it read the wire's little-endian bytes correctly.
                    if (!BitConverter.IsLittleEndian)
                        Array.Reverse(bytes);
                    return BitConverter.ToSingle(bytes, 0);
                case TypeAddress:
                    byte[] address = new byte[3];
                    Array.Copy(data, position, address, 0, 3);
                    return address;
                case TypeByteArray:
                    byte[] array = new byte[data[position]];
                    Array.Copy(data, position + 1, array, 0, array.Length);
                    return array;
                default:
                    // DateTime throws ArgumentOutOfRangeException when a byte is out of range,
                    // such as month 0 or hour 24.
                    return new DateTime(2000 + data[position], data[position + 1], data[position + 2],
                        data[position + 3], data[position + 4], data[position + 5]);
            }
        }
    }
}
