/*
 * Plays a short tone through the Windows Beep function from kernel32.
 */
using System;
using System.Runtime.InteropServices;

namespace Pult
{
    public class Beeper
    {
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool Beep(UInt32 frequency, UInt32 duration);

        /// <summary>
        /// Fixed 2000 Hz for 200 ms; the call returns only after the tone ends.
        /// </summary>
        public static void Beep()
        {
            uint frequency = 2000;
            uint duration = 200;
            Beep(frequency, duration);
        }
    }
}
