/*
 * Carries a decoded neutron reading with its error, a status byte and two 16-bit fields, filled by
 * position from a list of unpacked values.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public struct NeutronData
    {

        public float fNeutron;                       //дозовыей Нетрон и ошибка 
        public float fError;                                     
        public byte Staus;
        public ushort State;
        public ushort Signature;

        /// <summary>
        /// Expects boxed floats at indices 0 and 1, a boxed byte at 2, and boxed ushorts at 3 and
        /// 4. A wrong type or a short list throws and is rethrown.
        /// </summary>
        public static NeutronData Parse(List<object> inData)
        {
            NeutronData result;

            try
            {
                result.fNeutron = (float)inData[0];
                result.fError = (float)inData[1];
                result.Staus = (byte)inData[2];
                result.State = (ushort)inData[3];
                result.Signature = (ushort)inData[4];
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
