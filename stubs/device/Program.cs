/*
 * Stand-in for the real hardware: the console (firmware 3.x at 3.200.219, or 1.x with --old)
 * with one plugged-in detector unit, and the radio modem at 0x29 0x02 0xFF. It speaks DiBus on a
 * pty (one end of a socat pair whose other end the program opens as its serial port).
 *
 *   mono DeviceStandIn.exe --port PATH [--detector gamma|beta|alpha|neutron] [--old] [--full]
 *                          [--records N] [--verbose]
 *
 * --old: firmware 1.x, gamma only: no detector-type, alarm, screen, archive-count or
 * archive-pointer registers, the 7-value settings write and the old archive record layout, read
 * one record after another. --full: archive memory full (902 records, STATUS bit 0).
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace DeviceStandIn
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string port = null;
            string detector = "gamma";
            bool old = false, full = false, verbose = false;
            int records = 64;

            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--port": port = args[++i]; break;
                    case "--detector": detector = args[++i].ToLowerInvariant(); break;
                    case "--old": old = true; break;
                    case "--full": full = true; break;
                    case "--records": records = int.Parse(args[++i]); break;
                    case "--verbose": verbose = true; break;
                    default:
                        Console.Error.WriteLine("device: unknown argument " + args[i]);
                        return 2;
                }
            }

            if (port == null)
            {
                Console.Error.WriteLine("usage: DeviceStandIn.exe --port PATH [--detector gamma|beta|alpha|neutron] [--old] [--full] [--records N] [--verbose]");
                return 2;
            }

            Detector type;
            switch (detector)
            {
                case "gamma": type = Detector.Gamma; break;
                case "beta": type = Detector.Beta; break;
                case "alpha": type = Detector.Alpha; break;
                case "neutron": type = Detector.Neutron; break;
                default:
                    Console.Error.WriteLine("device: unknown detector " + detector);
                    return 2;
            }
            if (old)
                type = Detector.Gamma;

            DeviceState device = new DeviceState(type, old, full ? 902 : records, full);
            device.Log = verbose ? new Action<string>(Console.Error.WriteLine) : null;
            Console.Error.WriteLine("device: console {0} firmware {1}, detector {2}, {3} archive records{4}, on {5}",
                "3.200.219", device.Version, type, device.ArchiveCount, full ? " (memory full)" : "", port);

            using (FileStream stream = new FileStream(port, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                new FrameLoop(stream, device).Run();
            }
            return 0;
        }
    }
}
