/*
 * Carries the current-data reply of the device as sixteen fixed-position values, which Parse fills
 * from a list already unpacked from the reply.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    //
    //                Структура принятых данных о текущих данных
    public struct DataPC
    {
        public float fon;                       //похоже на старое слово открытия 
        public uint PtrEEPROM;                  //указатель EEPROM 
        public float fError;                    //стат. погрешность
        public float fDoza;                     //накопленная доза
        public uint WorkTime;                   //непрерывное время работы [с]
        public uint DozaTime;                   //время накопления дозы [с]
        public float Latitude;                  //широта
        public float Longitude;                 //долгота
        public float fPDoza;                    //дозовый ЭК
        /// <summary>
        /// The time arrives as six separate bytes, not in the packed four-byte form that
        /// ArchiveItemStruct.Parse decodes. YEAR is stored as read, with no century added.
        /// </summary>
        public byte SEC;                        //секунда 0-59
        public byte MIN;                        //минута 0-59
        public byte HOUR;                       //час 0-23
        public byte DATE;                       //число 1-31
        public byte MONTH;                      //месяц 1-12
        public byte YEAR;                       //год 0-x
        public byte STATUS;
        /// <summary>
        /// Element types must match exactly: indices 0, 2, 3, 6, 7 and 8 are boxed floats, 1, 4 and
        /// 5 boxed uints, and 9 to 15 boxed bytes. A mismatch, or a list shorter than sixteen,
        /// throws and is rethrown.
        /// </summary>
        public static DataPC Parse(List<object> inData)
        {
            DataPC result;

            try
            {
                result.fon = (float)inData[0];
                result.PtrEEPROM = (uint)inData[1];
                result.fError = (float)inData[2];
                result.fDoza = (float)inData[3];   
                result.WorkTime = (uint)inData[4];
                result.DozaTime = (uint)inData[5];
                result.Latitude = (float)inData[6];
                result.Longitude = (float)inData[7];
                result.fPDoza = (float)inData[8];
                result.SEC = (byte)inData[9];
                result.MIN = (byte)inData[10];
                result.HOUR = (byte)inData[11];
                result.DATE = (byte)inData[12];
                result.MONTH = (byte)inData[13];
                result.YEAR = (byte)inData[14];
                result.STATUS = (byte)inData[15];
            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }
    }
}
