/*
 * Carries one decoded alpha measurement record and fills it by fixed position from a list of
 * values already unpacked from a device reply.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public struct AlphaData
    {        
        public float AlphaQ;                                     
        public float AlphaError;                              
        public float AlpgaV_sred;                                 
        public float AlphaV_mgnov;                                       
        public float fFluence;
        public uint fluenceTime;
        public float fSurfaceActivity;
        public ushort status;
        public ushort state;

        /// <summary>
        /// Expects nine elements in wire order: indices 0 to 4 and 6 as boxed floats, 5 as a boxed
        /// uint, and 7 and 8 as boxed ushorts. A wrong boxed type or a short list throws and is
        /// rethrown.
        /// </summary>
        public static AlphaData Parse(List<object> inData)
        {
            AlphaData result;

            try
            {
                result.AlphaQ = (float)inData[0];
                result.AlphaError = (float)inData[1];
                result.AlpgaV_sred = (float)inData[2];
                result.AlphaV_mgnov = (float)inData[3];
                result.fFluence = (float)inData[4];
                result.fluenceTime = (uint)inData[5];
                result.fSurfaceActivity = (float)inData[6];
                result.status = (ushort)inData[7];
                result.state = (ushort)inData[8];
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
