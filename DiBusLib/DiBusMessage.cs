/*
 * One DiBus frame:
 *   0      start marker 0x7E
 *   1..2   length of the whole frame, little-endian
 *   3..5   receiver address
 *   6..8   source address
 *   9      package type
 *   10     data type
 *   11..   data array
 *   last   checksum: low byte of the sum of all bytes before it
 */
using System;

namespace DiBusLib
{
    /// <summary>
    /// Serializes its fields into one frame and parses a frame back into fields. A frame built by
    /// GetMessageByteArray passes every check in Parse, and Parse gives back the same addresses,
    /// types and data bytes.
    /// </summary>
    public class DiBusMessage
    {
        public const byte StartMarker = 0x7E;
        /// <summary>
        /// The 11 header bytes are indexes 0..10, before the data. The minimum frame length adds
        /// the checksum byte, so a frame with an empty data array is 12 bytes long.
        /// </summary>
        private const int HeaderLength = 11;
        public const int MinFrameLength = HeaderLength + 1;

        /// <summary>
        /// The address fields are public and can be swapped for other arrays. GetMessageByteArray
        /// throws ArgumentException unless each one is exactly 3 bytes.
        /// </summary>
        public byte[] ReceiverAddress = new byte[3];
        public byte[] SourceAddress = new byte[3];
        public PackageType PackageType;
        public DataType DataType;
        /// <summary>
        /// GetMessageByteArray treats a null data array as empty.
        /// </summary>
        public byte[] DataArray = new byte[0];

        public byte[] GetMessageByteArray()
        {
            if (ReceiverAddress == null || ReceiverAddress.Length != 3 || SourceAddress == null || SourceAddress.Length != 3)
                throw new ArgumentException("DiBus address must be 3 bytes");

            byte[] data = DataArray ?? new byte[0];
            // The length counts the whole frame. With 4 data bytes it is 12 + 4 = 16, and the
            // longest data array that fits the two length bytes is 65535 - 12 = 65523 bytes.
            int length = MinFrameLength + data.Length;
            if (length > ushort.MaxValue)
                throw new ArgumentException("DiBus data array too long");

            byte[] frame = new byte[length];
            frame[0] = StartMarker;
            // The low byte goes first, so a length of 16 is written as 0x10, 0x00.
            frame[1] = (byte)length;
            frame[2] = (byte)(length >> 8);
            Array.Copy(ReceiverAddress, 0, frame, 3, 3);
            Array.Copy(SourceAddress, 0, frame, 6, 3);
            frame[9] = (byte)PackageType;
            frame[10] = (byte)DataType;
            Array.Copy(data, 0, frame, HeaderLength, data.Length);
            // The checksum covers every byte before it, including the start marker and the length,
            // so it has to be written last, after all other bytes are set.
            frame[length - 1] = Checksum(frame, length - 1);
            return frame;
        }

        /// <summary>
        /// The checks run in this order: size, start marker, declared length, checksum. Each
        /// failure throws FormatException. The declared length must equal the array length exactly,
        /// so trailing bytes after a frame also fail.
        /// </summary>
        public static DiBusMessage Parse(byte[] frame)
        {
            if (frame == null || frame.Length < MinFrameLength)
                throw new FormatException("DiBus frame too short");
            if (frame[0] != StartMarker)
                throw new FormatException("DiBus frame has no start marker");
            // Bytes 0x10, 0x00 give 16 + (0 << 8) = 16.
            if (frame[1] + (frame[2] << 8) != frame.Length)
                throw new FormatException("DiBus frame length does not match");
            if (Checksum(frame, frame.Length - 1) != frame[frame.Length - 1])
                throw new FormatException("DiBus frame checksum is wrong");

            DiBusMessage message = new DiBusMessage();
            Array.Copy(frame, 3, message.ReceiverAddress, 0, 3);
            Array.Copy(frame, 6, message.SourceAddress, 0, 3);
            // The enum casts do not check the codes. A code that the enum does not name is kept as
            // its number.
            message.PackageType = (PackageType)frame[9];
            message.DataType = (DataType)frame[10];
            message.DataArray = new byte[frame.Length - MinFrameLength];
            Array.Copy(frame, HeaderLength, message.DataArray, 0, message.DataArray.Length);
            return message;
        }

        /// <summary>
        /// The int sum cannot overflow, since 65535 bytes of 255 stay below int.MaxValue. The byte
        /// cast keeps the low 8 bits, so a sum of 0x17E gives 0x7E.
        /// </summary>
        private static byte Checksum(byte[] frame, int count)
        {
            int sum = 0;
            for (int i = 0; i < count; i++)
                sum += frame[i];
            return (byte)sum;
        }
    }
}
