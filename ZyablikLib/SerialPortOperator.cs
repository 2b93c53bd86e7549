/*
 * Exchanges whole DiBus frames over a serial port. The console, the radio modem and the UI all
 * share one port, so every exchange holds a lock on the SerialPort itself: operators wrapping
 * the same port wait for each other.
 */
using DiBusLib;
using System;
using System.IO.Ports;
using System.Linq;

namespace ZyablikLib
{
    /// <summary>
    /// Sends a request frame and returns exactly one answer frame. GetData clears the input,
    /// writes, and hands off to ReadFrame. ReadFrame finds the start marker, reads the
    /// little-endian length, then reads the rest of the frame, all against one shared deadline.
    /// ReadExactly enforces that deadline by setting ReadTimeout to the time left before each read,
    /// and GetData restores the caller's timeout afterwards. The static Detect opens a temporary
    /// port and sends a device detection request from the master address; TestSerialPort and
    /// PingDevice judge its returned responder address.
    /// </summary>
    public class SerialPortOperator
    {
        private const int DefaultTimeout = 500;
        private const int BaudRate = 115200;
        private static readonly byte[] masterAddress = new byte[3] { 0x01, 0x01, 0x01 };
        private static readonly byte[] broadcastAddress = new byte[3] { 0xFF, 0xFF, 0xFF };

        private readonly SerialPort serialPort;

        public bool IsOpen { get { return serialPort.IsOpen; } }

        public SerialPortOperator(SerialPort sp)
        {
            if (sp == null)
                throw new ArgumentNullException("sp");
            serialPort = sp;
        }

        /// <summary>
        /// Writes the request and returns the whole answer frame; a missing or incomplete answer
        /// throws TimeoutException.
        /// </summary>
        public byte[] GetData(byte[] request)
        {
            lock (serialPort)
            {
                // Saved because ReadExactly overwrites ReadTimeout on every read. A value of zero
                // or below, such as SerialPort.InfiniteTimeout (-1), falls back to DefaultTimeout
                // of 500 ms.
                int readTimeout = serialPort.ReadTimeout;
                try
                {
                    // Drops leftover bytes, so a late answer to an earlier request is not read as
                    // the answer to this one.
                    serialPort.DiscardInBuffer();
                    serialPort.Write(request, 0, request.Length);
                    return ReadFrame(readTimeout > 0 ? readTimeout : DefaultTimeout);
                }
                finally
                {
                    serialPort.ReadTimeout = readTimeout;
                }
            }
        }

        /// <summary>
        /// True when the addressed device answers with a Response that carries the checksum of
        /// this frame.
        /// </summary>
        public bool SendDiBusMessageWitnConfirm(byte[] frame)
        {
            try
            {
                DiBusMessage sent = DiBusMessage.Parse(frame);
                DiBusMessage answer = DiBusMessage.Parse(GetData(frame));
                // The answer must come from the address the frame was sent to. Any parse error or
                // timeout in these steps is caught below and gives false.
                return answer.PackageType == PackageType.Response
                    && answer.SourceAddress.SequenceEqual(sent.ReceiverAddress)
                    && answer.DataArray.Length > 0
                    && answer.DataArray[0] == frame[frame.Length - 1];
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Asks whoever listens on the broadcast address; the console answers from its own address.
        /// </summary>
        public static bool TestSerialPort(ref byte[] address, string portName)
        {
            byte[] found = Detect(broadcastAddress, portName);
            if (found == null)
                return false;

            address = found;
            return true;
        }

        public static bool PingDevice(byte[] address, string portName)
        {
            if (address == null || address.Length != 3)
                return false;

            byte[] found = Detect(address, portName);
            // A reply from some other address means the asked device did not answer, so only an
            // exact address match counts.
            return found != null && found.SequenceEqual(address);
        }

        private static byte[] Detect(byte[] address, string portName)
        {
            if (string.IsNullOrEmpty(portName))
                return null;

            SerialPort sp = new SerialPort(portName, BaudRate, Parity.None, 8, StopBits.One);
            // GetData sees this positive timeout, so detection waits at most 300 ms for the whole
            // answer frame.
            sp.ReadTimeout = 300;
            sp.WriteTimeout = 200;
            try
            {
                sp.Open();
                DiBusMessage request = new DiBusMessage();
                request.ReceiverAddress = address;
                request.SourceAddress = masterAddress;
                request.PackageType = PackageType.DeviceDetectionRequest;
                request.DataType = DataType.RequestResponse;

                // A missing port, a timeout, a malformed answer or a non-Response answer all end
                // with Detect returning null.
                DiBusMessage answer = DiBusMessage.Parse(new SerialPortOperator(sp).GetData(request.GetMessageByteArray()));
                if (answer.PackageType == PackageType.Response)
                    return answer.SourceAddress;
            }
            catch (Exception)
            {
            }
            finally
            {
                // Close is wrapped separately so a failure while closing cannot replace the result
                // already chosen.
                try
                {
                    sp.Close();
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        private byte[] ReadFrame(int timeout)
        {
            // One deadline covers the whole frame, so a device trickling bytes slowly cannot
            // stretch the wait beyond the timeout.
            DateTime deadline = DateTime.Now.AddMilliseconds(timeout);

            byte[] header = new byte[3];
            do
            {
                // Bytes before the start marker are discarded one at a time; each of these reads
                // still counts against the deadline.
                ReadExactly(header, 0, 1, deadline);
            }
            while (header[0] != DiBusMessage.StartMarker);

            ReadExactly(header, 1, 2, deadline);
            // The length is little-endian and counts the whole frame, header included. For
            // example, bytes 0x10 0x00 give 16, so 13 more bytes are read after the three header
            // bytes.
            int length = header[1] | header[2] << 8;
            if (length < DiBusMessage.MinFrameLength)
                throw new FormatException("DiBus frame length is too small");

            byte[] frame = new byte[length];
            Array.Copy(header, frame, 3);
            ReadExactly(frame, 3, length - 3, deadline);
            return frame;
        }

        private void ReadExactly(byte[] buffer, int offset, int count, DateTime deadline)
        {
            while (count > 0)
            {
                // Read may return fewer bytes than asked, so the loop repeats with the remaining
                // time. When the deadline has passed, it throws TimeoutException instead of
                // reading again.
                int left = (int)(deadline - DateTime.Now).TotalMilliseconds;
                if (left <= 0)
                    throw new TimeoutException("No complete DiBus answer");

                serialPort.ReadTimeout = left;
                int read = serialPort.Read(buffer, offset, count);
                offset += read;
                count -= read;
            }
        }
    }
}
