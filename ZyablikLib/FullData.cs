/*
 * Carries a full measurement reply of twenty-three values, including fourteen counter readings,
 * and fills it by position from a list already unpacked from the reply.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public struct FullData
    {
        public uint NimpSbuf;                       //первый аргумент    
        public uint[] countV;                       //счет с ФЭУ 
        public float MED_FEU;                       //дозовыей Гамма 
        public float MED_GM;                        //МЭД Гамма 
        public float ED;                            //накопленная Доза 
        public uint DozaTime;                       //время накопления дозы
        public float Error;                         //Погрешность
        public float Temperatura;                   //температура СБРС
        public byte status;
        public byte resurs;

        /// <summary>
        /// Indices 0 to 14 and 18 must be boxed uints, 15 to 17, 19 and 20 boxed floats, and 21 and
        /// 22 boxed bytes. A wrong boxed type, or a list shorter than twenty-three, throws and is
        /// rethrown.
        /// </summary>
        public static FullData Parse(List<object> inData)
        {
            FullData result;

            try
            {
                result.NimpSbuf = (uint)inData[0];
                // Elements 1 to 14 are copied into a new fourteen-element array on each call, so
                // parsed records never share a countV array.
                uint[] countV = new uint[] { (uint)inData[1],
                    (uint)inData[2],(uint)inData[3],(uint)inData[4],(uint)inData[5],
                    (uint)inData[6],(uint)inData[7],(uint)inData[8],(uint)inData[9],
                    (uint)inData[10],(uint)inData[11],(uint)inData[12],(uint)inData[13],
                    (uint)inData[14]};
                result.countV = countV;
                result.MED_FEU = (float)inData[15];
                result.MED_GM = (float)inData[16];
                result.ED = (float)inData[17];
                result.DozaTime = (uint)inData[18];
                result.Error = (float)inData[19];
                result.Temperatura = (float)inData[20];
                result.status = (byte)inData[21];
                result.resurs = (byte)inData[22];
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
