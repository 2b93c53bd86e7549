/*
 * Carries one decoded beta measurement record of thirteen values and fills it by position from a
 * list already unpacked from a device reply.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public struct BetaData
    {
        public float BetaF;
        public float BetaError;
        public float fNAverageB;
        public float fImpSecB;
        public float fGamma;
        public float fErrorG;
        public float fNAverageG;
        public float fImpSecG;
        public float fFluence;
        public uint fluence_time;
        public float fSurfaceActivity;
        public ushort status;
        public ushort state;

        /// <summary>
        /// Indices 0 to 8 and 10 must be boxed floats, 9 a boxed uint, and 11 and 12 boxed ushorts.
        /// Any other boxed type, or a list shorter than thirteen, throws and is rethrown; extra
        /// elements are ignored.
        /// </summary>
        public static BetaData Parse(List<object> inData)
        {
            BetaData result;

            try
            {
                result.BetaF = (float)inData[0];
                result.BetaError = (float)inData[1];
                result.fNAverageB = (float)inData[2];
                result.fImpSecB = (float)inData[3];
                result.fGamma = (float)inData[4];
                result.fErrorG = (float)inData[5];
                result.fNAverageG = (float)inData[6];
                result.fImpSecG = (float)inData[7];
                result.fFluence = (float)inData[8];
                result.fluence_time = (uint)inData[9];
                result.fSurfaceActivity = (float)inData[10];
                result.status = (ushort)inData[11];
                result.state = (ushort)inData[12];
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
