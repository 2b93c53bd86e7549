/*
 * Tests DiBus framing and typed data with no device attached. A request frame built by
 * DiBusProvider must parse back field for field. Broken frames must fail with FormatException in
 * both readers. Each type code must decode, and the program's write payloads must decode to the
 * values they carry. Frame wraps any data array in a console response.
 */
using System;
using System.Collections.Generic;
using DiBusLib;
using Xunit;
using ZyablikLib;

namespace Pult.Tests
{
    public class DiBusTests
    {
        static byte[] Frame(byte[] data)
        {
            var message = new DiBusMessage
            {
                ReceiverAddress = new byte[] { 1, 1, 1 },
                SourceAddress = new byte[] { 0x03, 0xC8, 0xDB },
                PackageType = PackageType.Response,
                DataType = DataType.RD_PULT_FULL,
                DataArray = data
            };
            return message.GetMessageByteArray();
        }

        [Fact]
        public void FrameRoundTripsThroughParse()
        {
            // A master request to the radio modem's address; the parsed source 1.1.1 is expected
            // to be the provider's own address.
            byte[] frame = new DiBusProvider { ReceiverAddress = new byte[] { 0x29, 2, 0xFF } }
                .GetMessageMasterSendData((int)PackageType.WriteCommand, (int)DataType.ResetInfo, new byte[] { 0, 1, 1, 7 });

            DiBusMessage parsed = DiBusMessage.Parse(frame);

            // Bytes 1 and 2 hold the whole frame length, low byte first, the same reading
            // FrameLoop uses to cut frames.
            Assert.Equal(frame.Length, frame[1] | frame[2] << 8);
            Assert.Equal(new byte[] { 0x29, 2, 0xFF }, parsed.ReceiverAddress);
            Assert.Equal(new byte[] { 1, 1, 1 }, parsed.SourceAddress);
            Assert.Equal(PackageType.WriteCommand, parsed.PackageType);
            Assert.Equal(DataType.ResetInfo, parsed.DataType);
            Assert.Equal(new byte[] { 0, 1, 1, 7 }, parsed.DataArray);
        }

        [Theory]
        [InlineData("checksum")]
        [InlineData("short")]
        [InlineData("length")]
        [InlineData("marker")]
        public void ParseRejectsBrokenFrame(string fault)
        {
            // Register 17, one value, type code 1 (byte), value 5.
            byte[] frame = Frame(new byte[] { 17, 1, 1, 5 });
            switch (fault)
            {
                // Each case spoils one part: the last byte, which the case name takes as the
                // checksum; the frame cut to five bytes; the length; or the start marker.
                case "checksum": frame[frame.Length - 1] ^= 0x55; break;
                case "short": frame = new byte[] { frame[0], frame[1], frame[2], 1, 1 }; break;
                case "length": frame[1]++; break;
                case "marker": frame[0] = 0; break;
            }

            Assert.Throws<FormatException>(() => DiBusMessage.Parse(frame));
            // ReseiveData must pass the error on rather than return values.
            Assert.Throws<FormatException>(() => new DiBusProvider().ReseiveData(frame));
        }

        [Fact]
        public void TypedDataDecodesEachTypeCode()
        {
            // Register 5, seven values, then codes 1 byte, 6 ushort, 11 uint, 25 float, 30
            // address, 31 byte array and 35 date. 0x34, 0x12 reads as 0x1234 and 0x78, 0x56, 0x34,
            // 0x12 as 0x12345678, low byte first.
            var data = new List<byte> { 5, 7, 1, 6, 11, 25, 30, 31, 35, 0xAB, 0x34, 0x12, 0x78, 0x56, 0x34, 0x12 };
            data.AddRange(BitConverter.GetBytes(1.5f));
            // The byte array is length-prefixed (3, then "1.5"). The six date bytes are years past
            // 2000, month, day, hour, minute and second, so 24, 2, 29, 13, 45, 30 is 29.02.2024
            // 13:45:30.
            data.AddRange(new byte[] { 0x03, 0xC8, 0xDB, 3, (byte)'1', (byte)'.', (byte)'5', 24, 2, 29, 13, 45, 30 });

            List<object> values = new DiBusProvider().ReseiveData(Frame(data.ToArray()));

            Assert.Equal((byte)0xAB, values[0]);
            Assert.Equal((ushort)0x1234, values[1]);
            Assert.Equal(0x12345678u, values[2]);
            Assert.Equal(1.5f, values[3]);
            Assert.Equal(new byte[] { 0x03, 0xC8, 0xDB }, values[4]);
            Assert.Equal(new byte[] { (byte)'1', (byte)'.', (byte)'5' }, values[5]);
            Assert.Equal(new DateTime(2024, 2, 29, 13, 45, 30), values[6]);
        }

        /// <summary>
        /// Rows: type code 99, which matches no type; two uints with only four value bytes; a count
        /// of three with one code; a register with no count.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 17, 1, 99, 0 })]
        [InlineData(new byte[] { 17, 2, 11, 11, 1, 0, 0, 0 })]
        [InlineData(new byte[] { 17, 3, 1 })]
        [InlineData(new byte[] { 17 })]
        public void TypedDataRejectsUnknownCodeOrMissingValues(byte[] data)
        {
            Assert.Throws<FormatException>(() => new DiBusProvider().ReseiveData(Frame(data)));
        }

        [Fact]
        public void WritersDataArraysDecodeToTheirValues()
        {
            var settings = new Params { AlarmMED = 0.75f, AlarmED = 12f, TimeoutWrToArchive = 90, cCONTRAST = 4, cSCREEN = 0x1F };
            var alarms = new Alarms { Alarm1Beta = 20f, Alarm2Neutron = 2.5f };
            var provider = new DiBusProvider();

            List<object> newLayout = provider.ReseiveData(Frame(settings.GetDataForSetParams()));
            List<object> oldLayout = provider.ReseiveData(Frame(settings.GetDataForSetParamsForOldDevice()));
            List<object> alarmValues = provider.ReseiveData(Frame(alarms.ToByteArray()));
            List<object> channels = provider.ReseiveData(Frame(new Params { PultRadioChannel = 15, RadioChanel2 = 20 }.GetDataForSetRadioChannels()));

            // The new layout carries the archive timeout as uint 90 between the two floats and the
            // contrast byte; the old layout drops it, leaving seven values.
            Assert.Equal(new object[] { 0.75f, 12f, 90u, (byte)4, (byte)0, (byte)0, (byte)0, (byte)0x1F }, newLayout);
            Assert.Equal(new object[] { 0.75f, 12f, (byte)4, (byte)0, (byte)0, (byte)0, (byte)0x1F }, oldLayout);
            // Ten alarm values, with Alarm1Beta third and Alarm2Neutron last.
            Assert.Equal(10, alarmValues.Count);
            Assert.Equal(20f, alarmValues[2]);
            Assert.Equal(2.5f, alarmValues[9]);
            Assert.Equal(new object[] { (byte)15, (byte)20 }, channels);
        }
    }
}
