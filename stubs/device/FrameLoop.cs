/*
 * Part of the device stand-in: cuts whole DiBus frames out of the byte stream, hands each to the
 * device and writes its answer back. A bad frame costs one byte and the search for the next
 * start marker goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DiBusLib;

namespace DeviceStandIn
{
    public class FrameLoop
    {
        private const int MaxFrameLength = 1024;
        private readonly Stream stream;
        private readonly DeviceState device;

        public FrameLoop(Stream stream, DeviceState device)
        {
            this.stream = stream;
            this.device = device;
        }

        public void Run()
        {
            List<byte> pending = new List<byte>();
            byte[] chunk = new byte[256];
            while (true)
            {
                int read = stream.Read(chunk, 0, chunk.Length);
                if (read <= 0)
                {
                    System.Threading.Thread.Sleep(20);
                    continue;
                }
                for (int i = 0; i < read; i++)
                    pending.Add(chunk[i]);

                while (pending.Count >= 3)
                {
                    int length = pending[1] | pending[2] << 8;
                    if (pending[0] != DiBusMessage.StartMarker || length < DiBusMessage.MinFrameLength || length > MaxFrameLength)
                    {
                        pending.RemoveAt(0);
                        continue;
                    }
                    if (pending.Count < length)
                        break;

                    byte[] frame = pending.GetRange(0, length).ToArray();
                    DiBusMessage message;
                    try
                    {
                        message = DiBusMessage.Parse(frame);
                    }
                    catch (FormatException)
                    {
                        pending.RemoveAt(0);
                        continue;
                    }
                    pending.RemoveRange(0, length);

                    byte[] answer = null;
                    try
                    {
                        answer = device.Handle(message, frame);
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine("device: " + ex.Message);
                    }
                    if (answer != null)
                    {
                        stream.Write(answer, 0, answer.Length);
                        stream.Flush();
                    }
                }
            }
        }
    }
}
