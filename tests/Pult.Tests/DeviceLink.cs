using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ZyablikLib;

namespace Pult.Tests
{
    /// <summary>
    /// A socat pty pair in a temp folder with the device stand-in on one end; PortName is the
    /// other end, for the program's own serial code. Needs LD_PRELOAD and DEVICE_STANDIN_EXE as
    /// stubs/test.sh sets them.
    /// </summary>
    public class DeviceLink : IDisposable
    {
        /// <summary>
        /// A folder per instance lets a second link run beside the shared one without name clashes.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "pult-link-" + Guid.NewGuid().ToString("N"));
        Process socat;
        Process device;

        public string PortName { get { return Path.Combine(folder, "pult"); } }

        public DeviceLink(params string[] deviceArgs)
        {
            string exe = Environment.GetEnvironmentVariable("DEVICE_STANDIN_EXE");
            if (string.IsNullOrEmpty(exe) || !File.Exists(exe))
                throw new InvalidOperationException("DEVICE_STANDIN_EXE is not set to the built device stand-in: run the tests with stubs/test.sh");

            Directory.CreateDirectory(folder);
            string deviceEnd = Path.Combine(folder, "device");
            // raw and echo=0 pass bytes through unchanged and send nothing back to the writer;
            // link= puts each pty under a fixed name in the folder.
            socat = Start("socat", $"pty,raw,echo=0,link={PortName} pty,raw,echo=0,link={deviceEnd}");
            WaitFor(() => File.Exists(PortName) && File.Exists(deviceEnd), "socat ptys");

            device = Start("mono", $"\"{exe}\" --port \"{deviceEnd}\" {string.Join(" ", deviceArgs)}");
            byte[] address = new byte[3];
            // Probed every 100 ms for up to 20 s; the address found here is not used.
            WaitFor(() => SerialPortOperator.TestSerialPort(ref address, PortName), "answer from the device stand-in (is LD_PRELOAD set to libptyserial.so, as stubs/test.sh does?)");
        }

        static Process Start(string file, string arguments)
        {
            var info = new ProcessStartInfo(file, arguments) { UseShellExecute = false, RedirectStandardError = true };
            var process = Process.Start(info);
            // Standard error is redirected and drained by an empty handler, so the child's logging
            // is dropped and the pipe never fills up and blocks it.
            process.ErrorDataReceived += (s, e) => { };
            process.BeginErrorReadLine();
            return process;
        }

        static void WaitFor(Func<bool> ready, string what)
        {
            DateTime deadline = DateTime.Now.AddSeconds(20);
            while (!ready())
            {
                if (DateTime.Now > deadline)
                    throw new TimeoutException("No " + what);
                Thread.Sleep(100);
            }
        }

        public void Dispose()
        {
            foreach (Process process in new[] { device, socat })
            {
                // Kill throws InvalidOperationException if the process exits in the meantime;
                // cleanup then goes on with the next process.
                try
                {
                    if (process != null && !process.HasExited)
                    {
                        process.Kill();
                        process.WaitForExit(2000);
                    }
                }
                catch (InvalidOperationException)
                {
                }
            }
            try { Directory.Delete(folder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// The console with a gamma spectrometric detector and new firmware, shared by a test collection.
    /// </summary>
    public class GammaDeviceLink : DeviceLink
    {
        /// <summary>
        /// xUnit creates a collection fixture through a parameterless constructor, so the detector
        /// argument is fixed here.
        /// </summary>
        public GammaDeviceLink() : base("--detector", "gamma") { }
    }
}
