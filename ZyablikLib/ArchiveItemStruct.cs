/*
 * Holds one archive record as read from the device, with the time kept as separate byte fields and
 * Status as the raw flag byte that ArchiveItem.Get decodes. Three parsers cover different reply
 * layouts. Parse takes an eight- or nine-element list with the time packed into four bytes.
 * Parse_norm tries plain time bytes first and falls back to the packed form, while
 * ParseAsOldDevice reads plain time bytes and pre-scales the value. Every element is unboxed, so
 * its boxed type must match the cast exactly or InvalidCastException is rethrown.
 */
using System;
using System.Collections.Generic;

namespace ZyablikLib
{
    public struct ArchiveItemStruct
    {
        public int ID;
        public float Latitude;
        public float Longitude;
        public float PDoza;
        public byte Sec;
        public byte Min;
        public byte Hour;
        public byte Date;
        public byte Month;
        public byte Year;
        public byte Status;
        public static ArchiveItemStruct Parse(List<object> inData)
        {
            ArchiveItemStruct archiveItem = new ArchiveItemStruct();

            try
            {
                byte t0 = 0;
                byte t1 = 0;
                byte t2 = 0;
                byte t3 = 0;
                byte _year = 0;
                byte _month = 0;
                byte _date = 0;
                byte _hour = 0;
                byte _min = 0;
                byte _sec = 0;

                // Eight elements mean there is no ID: latitude, longitude and value, then four
                // packed time bytes and the status byte. Any other count is read as the
                // nine-element layout with a leading ID.
                if (inData.Count == 8)
                {
                    archiveItem.Latitude = (float)inData[0];
                    archiveItem.Longitude = (float)inData[1];
                    archiveItem.PDoza = (float)inData[2];

                    t0 = (byte)inData[3];
                    t1 = (byte)inData[4];
                    t2 = (byte)inData[5];
                    t3 = (byte)inData[6];
                    archiveItem.Status = (byte)inData[7];
                }
                else
                {
                    // The ID must be boxed as a ushort, so it never exceeds 65535 even though the
                    // field is an int.
                    archiveItem.ID = (ushort)inData[0];
                    archiveItem.Latitude = (float)inData[1];
                    archiveItem.Longitude = (float)inData[2];
                    archiveItem.PDoza = (float)inData[3];
                    archiveItem.Status = 0;

                    t0 = (byte)inData[4];
                    t1 = (byte)inData[5];
                    t2 = (byte)inData[6];
                    t3 = (byte)inData[7];
                    archiveItem.Status = (byte)inData[8];
                }

                // The four time bytes unpack as follows. Year is t0's low six bits, hour is t1's
                // low five, minute is t2's low six and second is t3's low six. Month takes t2's
                // top two bits as its bits 3 to 2 and t3's top two bits as bits 1 to 0. Day takes
                // t0's top two bits as bits 4 to 3 and t1's top three bits as bits 2 to 0. For
                // example, t0 0x97, t1 0x6A, t2 0x45 and t3 0x5E give year 23, day 16 + 3 = 19,
                // hour 10, month 4 + 1 = 5, minute 5 and second 30.
                _year = (byte)(t0 & 0x3F);                
                _month = (byte)(((t2 & 0xC0) >> 4) | (t3 >> 6));
                _date = (byte)(((t0 & 0xC0) >> 3) | (t1 >> 5));
                _hour = (byte)(t1 & 0x1F);
                _min = (byte)(t2 & 0x3F);
                _sec = (byte)(t3 & 0x3F);

                archiveItem.Year = _year;
                archiveItem.Month = _month;
                archiveItem.Date = _date;
                archiveItem.Hour = _hour;
                archiveItem.Min = _min;
                archiveItem.Sec = _sec;
            }
            catch (Exception e)
            {
                throw e;
            }
            return archiveItem;
        }

        /// <summary>
        /// Reads latitude, longitude and value, then tries the plain time layout. If elements 3 to
        /// 8 all unbox as bytes, they are taken as second, minute, hour, day, month and year,
        /// Status stays 0, and the method returns at once.
        /// </summary>
        public static ArchiveItemStruct Parse_norm(List<object> inData)
        {

            ArchiveItemStruct archiveItem = new ArchiveItemStruct();

            try
            {
                archiveItem.Latitude = (float)inData[0];
                archiveItem.Longitude = (float)inData[1];
                archiveItem.PDoza = (float)inData[2];
                archiveItem.Status = 0;

                try
                {
                    archiveItem.Sec = (byte)inData[3];
                    archiveItem.Min = (byte)inData[4];
                    archiveItem.Hour = (byte)inData[5];
                    archiveItem.Date = (byte)inData[6];
                    archiveItem.Month = (byte)inData[7];
                    archiveItem.Year = (byte)inData[8];
                    return archiveItem;
                }
                catch
                {

                }

                // This point is reached only when the plain read failed, for example for an
                // eight-element list where index 8 is out of range. Elements 3 to 6 are then
                // decoded as packed time bytes, as in Parse, and element 7 becomes Status. If
                // element 3 is not a byte, this read throws too and the outer catch rethrows it.
                byte t0 = (byte)inData[3];
                byte t1 = (byte)inData[4];
                byte t2 = (byte)inData[5];
                byte t3 = (byte)inData[6];

                byte _year = (byte)(t0 & 0x3F);
                byte _month = (byte)(((t2 & 0xC0) >> 4) | (t3 >> 6));
                byte _date = (byte)(((t0 & 0xC0) >> 3) | (t1 >> 5));
                byte _hour = (byte)(t1 & 0x1F);
                byte _min = (byte)(t2 & 0x3F);
                byte _sec = (byte)(t3 & 0x3F);

                archiveItem.Year = _year;
                archiveItem.Month = _month;
                archiveItem.Date = _date;
                archiveItem.Hour = _hour;
                archiveItem.Min = _min;
                archiveItem.Sec = _sec;

                archiveItem.Status = (byte)inData[7];

            }
            catch (Exception e)
            {
                throw e;
            }
            return archiveItem;
        }

        /// <summary>
        /// Reads plain time bytes like the first attempt in Parse_norm and leaves Status at 0, so
        /// ArchiveItem.Get applies no decoding or scaling of its own. The value is multiplied by
        /// one million here instead.
        /// </summary>
        public static ArchiveItemStruct ParseAsOldDevice(List<object> inData)
        {
            ArchiveItemStruct result = new ArchiveItemStruct();

            try
            {
                result.Latitude = (float)inData[0];
                result.Longitude = (float)inData[1];
                result.PDoza = (float)inData[2];
                result.Status = 0;
                result.Sec = (byte)inData[3];
                result.Min = (byte)inData[4];
                result.Hour = (byte)inData[5];
                result.Date = (byte)inData[6];
                result.Month = (byte)inData[7];
                result.Year = (byte)inData[8];

                result.PDoza = result.PDoza * 1000000;


            }
            catch (Exception e)
            {
                throw e;
            }

            return result;
        }


        /// <summary>
        /// Uses the same bit layout as Parse but returns a DateTime directly. The year offset is
        /// added to 2000, and month and day are added as offsets from the first month and day of
        /// that year.
        /// </summary>
        private static DateTime UnpackDateTime(byte t0, byte t1, byte t2, byte t3)
        {

            int _year = 2000 + (t0 & 0x3F);
            int _month = ((t2 & 0xC0) >> 4) | (t3 >> 6);
            int _date = ((t0 & 0xC0) >> 3) | (t1 >> 5);
            int _hour = t1 & 0x1F;
            int _min = t2 & 0x3F;
            int _sec = t3 & 0x3F;

            DateTime result = new DateTime(0);
            result = result.AddYears(_year - 1);
            result = result.AddMonths(_month - 1);
            result = result.AddDays(_date - 1);
            result = result.AddHours(_hour);
            result = result.AddMinutes(_min);
            result = result.AddSeconds(_sec);

            return result;
        }
    }
}
