/*
 * Part of the device stand-in: what the console, its detector unit and the radio modem hold,
 * and how each DiBus frame is answered. Reads answer typed data arrays with values that change
 * over time (every 45 s a few readings above the first and then the second alarm level);
 * writes are kept and confirmed with a Response carrying the checksum of the written frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DiBusLib;

namespace DeviceStandIn
{
    public enum Detector : byte { Gamma = 0, Beta = 1, Alpha = 2, Neutron = 3 }

    public class DeviceState
    {
        private static readonly byte[] broadcastAddress = { 0xFF, 0xFF, 0xFF };
        private const double DoseSpeed = 60; // the dose grows a minute's worth each second

        public Action<string> Log;

        private readonly Detector detector;
        private readonly bool old;
        private readonly Random random = new Random();
        private readonly DateTime started = DateTime.Now;

        private byte[] consoleAddress = { 0x03, 0xC8, 0xDB };
        private byte[] am1Address = { 0x29, 0x03, 0x01 };
        private byte[] am2Address = { 0x29, 0x03, 0x02 };
        private readonly byte[] modemAddress = { 0x29, 0x02, 0xFF };
        private byte modemChannel = 10;

        private TimeSpan clockOffset = TimeSpan.FromSeconds(-90);
        private double doseMicroSv;
        private DateTime doseStarted = DateTime.Now;
        private DateTime lastDoseUpdate = DateTime.Now;
        private float fluence;

        private uint timeoutWrToArchive = 60;
        private byte pultRadioChannel = 15;
        private float alarmMED = 0.5f;
        private float alarmED = 10f;
        private byte contrast = 5;
        private byte mode = 0;
        private byte status = 0x12;
        private byte archiveFlags = 0x10;
        private byte radioChannel1 = 10;
        private byte radioChannel2 = 20;
        private byte screen = 0x1F;
        private byte alphaBetaScreens = 0x0F;
        private float[] alarms = { 1f, 5f, 20f, 100f, 0.3f, 1.2f, 0.5f, 10f, 0.5f, 2f };

        private List<Record> archive;
        private bool memoryFull;
        private int archivePointer;

        private class Record
        {
            public DateTime Time;
            public float Latitude;
            public float Longitude;
            public float Value;
            public byte Status;
        }

        public DeviceState(Detector detector, bool old, int records, bool memoryFull)
        {
            this.detector = detector;
            this.old = old;
            this.memoryFull = memoryFull;
            archive = GenerateArchive(records);
        }

        public string Version { get { return old ? "1.05" : "3.07"; } }
        public int ArchiveCount { get { return archive.Count; } }

        public byte[] Handle(DiBusMessage message, byte[] frame)
        {
            if (message.PackageType == PackageType.Response)
                return null;

            byte[] to = message.ReceiverAddress;
            bool toConsole = to.SequenceEqual(consoleAddress);
            bool toModem = to.SequenceEqual(modemAddress);

            if (message.PackageType == PackageType.DeviceDetectionRequest)
            {
                if (toConsole || to.SequenceEqual(broadcastAddress))
                    return Answer(message, consoleAddress, new byte[0]);
                if (toModem)
                    return Answer(message, modemAddress, new byte[0]);
                return null;
            }

            if (message.PackageType == PackageType.ReadCommand && message.DataArray.Length > 0)
            {
                byte[] data = null;
                if (toConsole)
                    data = Read(message.DataType, message.DataArray[0]);
                else if (toModem)
                    data = TypedData.Build(0, modemChannel, (byte)10, (byte)0, (byte)3);

                if (Log != null)
                    Log(string.Format("device: read {0} reg {1} -> {2}", message.DataType, message.DataArray[0], data == null ? "no answer" : "answered"));
                return data == null ? null : Answer(message, to, data);
            }

            bool done = false;
            if (toConsole)
                done = Write(message, frame);
            else if (toModem && message.PackageType == PackageType.WriteCommand)
                done = WriteModem(frame);
            else if (to.SequenceEqual(am1Address) && message.DataArray.Length == 2 && message.DataArray[0] == 0xFE)
            {
                radioChannel1 = message.DataArray[1];
                Console.Error.WriteLine("device: MBS-3 no. 1 channel {0}", radioChannel1);
                done = true;
            }

            if (!done)
            {
                Console.Error.WriteLine("device: not answered: {0} {1} to {2}: {3}", message.PackageType, message.DataType,
                    string.Join(".", to), string.Join(" ", message.DataArray));
                return null;
            }
            return Answer(message, to, new byte[] { frame[frame.Length - 1] });
        }

        private static byte[] Answer(DiBusMessage request, byte[] from, byte[] data)
        {
            DiBusMessage answer = new DiBusMessage();
            answer.ReceiverAddress = request.SourceAddress;
            answer.SourceAddress = (byte[])from.Clone();
            answer.PackageType = PackageType.Response;
            answer.DataType = request.DataType;
            answer.DataArray = data;
            return answer.GetMessageByteArray();
        }

        #region reads

        private byte[] Read(DataType dataType, byte register)
        {
            UpdateDose();
            if (dataType == DataType.BD_BAT && (register == 23 || register == 24))
                return old ? null : TypedData.Build(register, alphaBetaScreens);

            switch (register)
            {
                case 0: return ReadGamma();
                case 1: return Battery(1, 24f, -60f, 12 * 3600, 91, 73);
                case 3: return ReadSpectrum();
                case 4: return Battery(4, 26f, -150f, 8 * 3600, 96, 88);
                case 5: return ReadArchiveRecord();
                case 17: return ReadSettings();
                case 20: return TypedData.Build(register, DeviceNow);
                case 0x21: return old ? null : TypedData.Build(register, (byte)detector);
                case 0x22: return old ? null : TypedData.Build(register, alarms.Cast<object>().ToArray());
                case 0x40: return ReadAlpha();
                case 0x60: return ReadBeta();
                case 0x80: return old ? null : TypedData.Build(register, (uint)archive.Count);
                case 0x90: return ReadNeutron();
                case 250: return TypedData.Build(register, "UPI " + Version);
                default: return null;
            }
        }

        private byte[] ReadGamma()
        {
            DateTime now = DeviceNow;
            return TypedData.Build(0,
                0f, (uint)archive.Count, Noisy(12f), (float)(doseMicroSv * 1e-6), WorkTime, DoseTime,
                Latitude, Longitude, GammaMicroSv() * 1e-6f,
                (byte)now.Second, (byte)now.Minute, (byte)now.Hour, (byte)now.Day, (byte)now.Month, (byte)(now.Year - 2000),
                (byte)(memoryFull ? 0x01 : 0x00));
        }

        private byte[] ReadSpectrum()
        {
            float med = GammaMicroSv();
            int[] shape = { 40, 65, 80, 72, 55, 38, 95, 22, 14, 9, 6, 4, 2, 1 };
            List<object> values = new List<object>();
            uint sum = 0;
            foreach (int s in shape)
            {
                uint count = (uint)Math.Max(0, Math.Round(s * med * 8 * (0.8 + 0.4 * random.NextDouble())));
                sum += count;
                values.Add(count);
            }
            values.Insert(0, sum);
            values.AddRange(new object[] { med * 1e-6f, Noisy(med) * 1e-6f, (float)(doseMicroSv * 1e-6), DoseTime,
                Noisy(10f), Noisy(24.5f), (byte)0, (byte)100 });
            return TypedData.Build(3, values.ToArray());
        }

        private byte[] Battery(int register, float temperature, float current, int lifetime, byte health, byte charge)
        {
            double minutes = (DateTime.Now - started).TotalMinutes;
            uint left = (uint)Math.Max(0, lifetime - (int)(minutes * 60));
            byte level = (byte)Math.Max(5, charge - (int)(minutes / 2));
            return TypedData.Build(register, Noisy(temperature), Noisy(current), left, health, level);
        }

        private byte[] ReadBeta()
        {
            float beta = Level(6f, alarms[2], alarms[3]);
            float gamma = Noisy(0.14f) * 1e-6f;
            fluence += beta / 60f;
            return TypedData.Build(0x60,
                beta, Noisy(20f), Noisy(beta * 0.9f), Noisy(beta / 60f * 4f),
                gamma, Noisy(15f), Noisy(11f), Noisy(0.2f),
                fluence, DoseTime, beta * 0.3f, (ushort)0, (ushort)1);
        }

        private byte[] ReadAlpha()
        {
            float alpha = Level(0.3f, alarms[0], alarms[1]);
            fluence += alpha / 60f;
            return TypedData.Build(0x40,
                alpha, Noisy(25f), Noisy(alpha * 0.9f), Noisy(alpha / 60f * 4f),
                fluence, DoseTime, alpha * 0.25f, (ushort)0, (ushort)1);
        }

        private byte[] ReadNeutron()
        {
            float neutron = Level(0.05f, alarms[8], alarms[9]);
            return TypedData.Build(0x90, neutron * 1e-6f, Noisy(18f), (byte)0, (ushort)1, (ushort)0x4E31);
        }

        private byte[] ReadSettings()
        {
            return TypedData.Build(17,
                (uint)archive.Count, (float)doseMicroSv, WorkTime, timeoutWrToArchive, WorkTime + 123456u,
                consoleAddress, pultRadioChannel, alarmMED, alarmED, contrast, mode, status, archiveFlags,
                am1Address, radioChannel1, am2Address, radioChannel2, screen);
        }

        private byte[] ReadArchiveRecord()
        {
            int index = archivePointer;
            archivePointer++;
            Record record = archive.Count > 0 ? archive[index % archive.Count] : new Record { Time = DeviceNow };
            DateTime t = record.Time;
            if (old)
            {
                return TypedData.Build(5, record.Latitude, record.Longitude, record.Value,
                    (byte)t.Second, (byte)t.Minute, (byte)t.Hour, (byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000));
            }

            int year = t.Year - 2000;
            byte t0 = (byte)((year & 0x3F) | ((t.Day >> 3) & 0x03) << 6);
            byte t1 = (byte)((t.Day & 0x07) << 5 | (t.Hour & 0x1F));
            byte t2 = (byte)(((t.Month >> 2) & 0x03) << 6 | (t.Minute & 0x3F));
            byte t3 = (byte)((t.Month & 0x03) << 6 | (t.Second & 0x3F));
            return TypedData.Build(5, (ushort)index, record.Latitude, record.Longitude, record.Value, t0, t1, t2, t3, record.Status);
        }

        #endregion

        #region writes

        private bool Write(DiBusMessage message, byte[] frame)
        {
            byte[] data = message.DataArray;
            if (data.Length == 0)
                return false;
            byte register = data[0];

            switch (message.DataType)
            {
                case DataType.Comand:
                    if (data.Length != 4)
                        return false;
                    byte[] address = { data[3], data[2], data[1] };
                    if (register == 10)
                        consoleAddress = address;
                    else if (register == 19)
                        am1Address = address;
                    else if (register == 24)
                        am2Address = address;
                    else
                        return false;
                    Console.Error.WriteLine("device: address reg {0} = {1}", register, BitConverter.ToString(address));
                    return true;

                case DataType.BD_BAT:
                    if (old || data.Length != 2 || (register != 23 && register != 24))
                        return false;
                    alphaBetaScreens = data[1];
                    Console.Error.WriteLine("device: screens = 0x{0:X2}", alphaBetaScreens);
                    return true;

                case DataType.WR_TIME:
                    if (data.Length < 7)
                        return false;
                    DateTime time = new DateTime(2000 + data[1], data[2], data[3], data[4], data[5], data[6]);
                    clockOffset = time - DateTime.Now;
                    Console.Error.WriteLine("device: clock = {0:yyyy-MM-dd HH:mm:ss}", time);
                    return true;

                case DataType.REG_PULT:
                    if (old || register != 0x82 || data.Length != 5)
                        return false;
                    archivePointer = (int)BitConverter.ToUInt32(data, 1);
                    if (Log != null)
                        Log("device: archive pointer = " + archivePointer);
                    return true;
            }

            if (register == 22 && data.Length == 2)
                return Command(data[1]);

            List<object> values;
            try
            {
                values = new DiBusProvider().ReseiveData(frame);
            }
            catch (FormatException)
            {
                return false;
            }

            if (register == 18 && values.Count == (old ? 7 : 8))
            {
                int i = 0;
                alarmMED = (float)values[i++];
                alarmED = (float)values[i++];
                if (!old)
                    timeoutWrToArchive = (uint)values[i++];
                contrast = (byte)values[i++];
                mode = (byte)values[i++];
                status = (byte)values[i++];
                archiveFlags = (byte)values[i++];
                screen = (byte)values[i++];
                Console.Error.WriteLine("device: settings MED alarm {0}, ED alarm {1}, archive interval {2}, contrast {3}, mode {4}, status 0x{5:X2}, archive 0x{6:X2}, screen 0x{7:X2}",
                    alarmMED, alarmED, timeoutWrToArchive, contrast, mode, status, archiveFlags, screen);
                return true;
            }
            if (register == 32 && values.Count == 2)
            {
                pultRadioChannel = (byte)values[0];
                radioChannel2 = (byte)values[1];
                Console.Error.WriteLine("device: radio channels {0}, {1}", pultRadioChannel, radioChannel2);
                return true;
            }
            if (register == 34 && values.Count == 10 && !old)
            {
                alarms = values.Select(v => (float)v).ToArray();
                Console.Error.WriteLine("device: alarms " + string.Join(" ", alarms));
                return true;
            }
            return false;
        }

        private bool Command(byte command)
        {
            switch (command)
            {
                case 1:
                    doseMicroSv = 0;
                    doseStarted = DateTime.Now;
                    fluence = 0;
                    Console.Error.WriteLine("device: dose reset");
                    return true;
                case 2:
                    archive.Clear();
                    memoryFull = false;
                    archivePointer = 0;
                    Console.Error.WriteLine("device: archive cleared");
                    return true;
                case 4:
                    archivePointer = 0;
                    Console.Error.WriteLine("device: archive pointer reset");
                    return true;
                default:
                    return false;
            }
        }

        private bool WriteModem(byte[] frame)
        {
            List<object> values = new DiBusProvider().ReseiveData(frame);
            if (values.Count == 0 || !(values[0] is byte))
                return false;
            modemChannel = (byte)values[0];
            Console.Error.WriteLine("device: modem channel {0}", modemChannel);
            return true;
        }

        #endregion

        #region values

        private DateTime DeviceNow { get { return DateTime.Now + clockOffset; } }
        private double Seconds { get { return (DateTime.Now - started).TotalSeconds; } }
        private uint WorkTime { get { return (uint)Seconds; } }
        private uint DoseTime { get { return (uint)(DateTime.Now - doseStarted).TotalSeconds; } }
        private float Latitude { get { return 55.7512f + 0.002f * (float)Math.Sin(Seconds / 60); } }
        private float Longitude { get { return 37.6184f + 0.002f * (float)Math.Cos(Seconds / 60); } }

        private float Noisy(float value)
        {
            return value * (float)(0.92 + 0.16 * random.NextDouble());
        }

        /// <summary>
        /// Normal background most of the time; in each 45 s, 5 s above alarm1 then 4 s above alarm2.
        /// </summary>
        private float Level(float normal, float alarm1, float alarm2)
        {
            double phase = Seconds % 45;
            if (alarm1 <= 0)
                alarm1 = normal * 3;
            if (alarm2 <= alarm1)
                alarm2 = alarm1 * 1.5f;
            if (phase >= 38)
                return Noisy(alarm2 * 1.3f);
            if (phase >= 33)
                return alarm1 + (alarm2 - alarm1) * (float)(0.3 + 0.3 * random.NextDouble());
            return Noisy(normal * (1 + 0.2f * (float)Math.Sin(Seconds / 20)));
        }

        private float GammaMicroSv()
        {
            return Level(0.12f, alarmMED, alarmMED * 2);
        }

        private void UpdateDose()
        {
            DateTime now = DateTime.Now;
            doseMicroSv += GammaMicroSv() * (now - lastDoseUpdate).TotalHours * DoseSpeed;
            lastDoseUpdate = now;
        }

        private List<Record> GenerateArchive(int count)
        {
            List<Record> records = new List<Record>();
            Random r = new Random(1);
            DateTime first = DateTime.Now.Date.AddDays(-6).AddHours(8);
            double step = 6 * 24 * 3600.0 / Math.Max(1, count);
            byte typeBits = old ? (byte)0x20 : (byte)(0x20 * ((int)detector + 1));
            float lat = 55.70f, lon = 37.55f;

            for (int i = 0; i < count; i++)
            {
                lat += (float)(r.NextDouble() - 0.5) * 0.01f;
                lon += (float)(r.NextDouble() - 0.5) * 0.01f;
                byte alarm = (byte)(i % 17 == 5 ? 0x02 : i % 7 == 3 ? 0x01 : 0x00);
                byte gps = (byte)(i % 13 == 7 ? 0x00 : 0x04);

                float normal, alarm1, alarm2;
                switch (old ? Detector.Gamma : detector)
                {
                    case Detector.Beta: normal = 6f; alarm1 = 25f; alarm2 = 120f; break;
                    case Detector.Alpha: normal = 0.3f; alarm1 = 1.5f; alarm2 = 6f; break;
                    case Detector.Neutron: normal = 0.05f; alarm1 = 0.7f; alarm2 = 2.5f; break;
                    default: normal = 0.12e-6f; alarm1 = 0.6e-6f; alarm2 = 1.3e-6f; break;
                }
                float value = alarm == 0x02 ? alarm2 : alarm == 0x01 ? alarm1 : normal;

                records.Add(new Record
                {
                    Time = first.AddSeconds(i * step + r.Next(0, 600)),
                    Latitude = lat,
                    Longitude = lon,
                    Value = value * (float)(0.85 + 0.3 * r.NextDouble()),
                    Status = (byte)(typeBits | alarm | gps)
                });
            }
            return records;
        }

        #endregion
    }
}
