/*
 * Holds ten alarm thresholds as floats and converts them in both directions. Parse fills them from
 * a list of values already decoded from a device reply, and ToByteArray packs them back into a
 * payload for sending. Both use the same order, so the value at list index i lands at payload byte
 * 12 + 4·i.
 */
using DiBusLib;
using System;
using System.Collections.Generic;
using System.Text;

namespace ZyablikLib
{
    public struct Alarms
    {
        public float Alarm1Alpha;                                     
        public float Alarm2Alpha;                              
        public float Alarm1Beta;                                 
        public float Alarm2Beta;                                       
        public float Alarm1Gamma;
        public float Alarm2Gamma;
        public float MAED_AlarmGamma;
        public float ED_AlarmGamma;
        public float Alarm1Neutron;
        public float Alarm2Neutron;

        /// <summary>
        /// Each list element must be a boxed float, because unboxing another boxed type such as a
        /// double throws InvalidCastException. A list shorter than ten throws
        /// ArgumentOutOfRangeException, and both exceptions leave through the catch. Elements past
        /// index 9 are ignored.
        /// </summary>
        public static Alarms Parse(List<object> inData)
        {
            Alarms result;

            try
            {
                result.Alarm1Alpha = (float)inData[0];
                result.Alarm2Alpha = (float)inData[1];
                result.Alarm1Beta = (float)inData[2];
                result.Alarm2Beta = (float)inData[3];
                result.Alarm1Gamma = (float)inData[4];
                result.Alarm2Gamma = (float)inData[5];
                result.MAED_AlarmGamma = (float)inData[6];
                result.ED_AlarmGamma = (float)inData[7];
                result.Alarm1Neutron = (float)inData[8];
                result.Alarm2Neutron = (float)inData[9];
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }

        public byte[] ToByteArray()
        {
            // The payload is 52 bytes. Byte 0 is fixed at 34 and byte 1 holds the value count 10.
            // Bytes 2 to 11 hold one float type code per value, and bytes 12 to 51 hold the ten
            // four-byte floats.
            byte[] arr = new byte[52];

            arr[0] = 34;
            arr[1] = 10;
            arr[2] = DiBusProvider.TypeFloat;
            arr[3] = DiBusProvider.TypeFloat;
            arr[4] = DiBusProvider.TypeFloat;
            arr[5] = DiBusProvider.TypeFloat;
            arr[6] = DiBusProvider.TypeFloat;
            arr[7] = DiBusProvider.TypeFloat;
            arr[8] = DiBusProvider.TypeFloat;
            arr[9] = DiBusProvider.TypeFloat;
            arr[10] = DiBusProvider.TypeFloat;
            arr[11] = DiBusProvider.TypeFloat;

            // BitConverter writes each float in the host's byte order. On a little-endian machine,
            // an Alarm1Alpha of 1.0f (0x3F800000) lands at bytes 12 to 15 as 00 00 80 3F.
            byte[] Alarm1AlphaArr = BitConverter.GetBytes(Alarm1Alpha);
            byte[] Alarm2AlphaArr = BitConverter.GetBytes(Alarm2Alpha);
            byte[] Alarm1BetaArr = BitConverter.GetBytes(Alarm1Beta);
            byte[] Alarm2BetaArr = BitConverter.GetBytes(Alarm2Beta);
            byte[] Alarm1GammaArr = BitConverter.GetBytes(Alarm1Gamma);
            byte[] Alarm2GammaArr = BitConverter.GetBytes(Alarm2Gamma);
            byte[] MAED_AlarmGammaArr = BitConverter.GetBytes(MAED_AlarmGamma);
            byte[] ED_AlarmGammaArr = BitConverter.GetBytes(ED_AlarmGamma);
            byte[] Alarm1NeutronArr = BitConverter.GetBytes(Alarm1Neutron);
            byte[] Alarm2NeutronArr = BitConverter.GetBytes(Alarm2Neutron);

            // tmp is the write offset and grows by 4 after each copy, so the last copy fills bytes
            // 48 to 51. Adding or reordering a value means changing the array size, byte 1 and the
            // type codes together.
            var tmp = 12;

            Array.Copy(Alarm1AlphaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm2AlphaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm1BetaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm2BetaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm1GammaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm2GammaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(MAED_AlarmGammaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(ED_AlarmGammaArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm1NeutronArr, 0, arr, tmp, 4);
            tmp += 4;

            Array.Copy(Alarm2NeutronArr, 0, arr, tmp, 4);

            return arr;
        }

    }
}
