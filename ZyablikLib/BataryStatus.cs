/*
 * Carries a decoded battery status record and fills it by position from a five-element list of
 * already unpacked values.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public struct BataryStatus
    {
        public float BAT_temp;
        public float Current;
        public uint TimeToEnd;
        public byte Health;
        public byte Charge;

        public static BataryStatus Parse(List<object> inData)
        {
            BataryStatus result;

            try
            {
                result.BAT_temp = (float)inData[0];
                result.Current = (float)inData[1];
                result.TimeToEnd = (uint)inData[2];
                result.Health = (byte)inData[3];
                result.Charge = 1;

                // Element 4 must be a boxed byte. A charge of 0 is stored as 1, so Charge is never
                // 0 after a successful parse, while a charge of 57 stays 57. The earlier
                // assignment of 1 is overwritten here on every successful parse.
                var charge = (byte)inData[4];
                if(charge == 0)
                {
                    charge = 1;
                }

                result.Charge = charge;
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
