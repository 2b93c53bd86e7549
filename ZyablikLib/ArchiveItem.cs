/*
 * Represents one archive record in a form shared by device downloads and text files. Get converts
 * a raw ArchiveItemStruct read from the device, rebuilding the timestamp and decoding the Status
 * byte into measurement type, alarm level and GPS flag. Parse reads the same fields back from a
 * line of text, and ToString and ToStringArray write them out in the order Parse expects. The
 * defaults are a gamma value with valid GPS, and a record with Status 0 keeps them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace ZyablikLib
{
    public class ArchiveItem
    {
        public float Value { get; set; }

        public int ID { get; set; }

        public DateTime DateTime { get; set; }        

        public double Latitude { get; set; }

        public double Longitude { get; set; }

        public MeashuredValueType ValueType = MeashuredValueType.Gamma;

        public ValueStatusEnum ValueStatus;

        public GPSValidation GPSValidation = GPSValidation.Valid;

        /// <summary>
        /// When Status is 0, all decoding is skipped, so the value stays unscaled with the Gamma
        /// and Valid defaults. Records from ArchiveItemStruct.ParseAsOldDevice arrive this way,
        /// already multiplied by one million.
        /// </summary>
        public static ArchiveItem Get(ArchiveItemStruct archiveStruct)
        {
            var result = new ArchiveItem();
            result.Latitude = archiveStruct.Latitude;
            result.Longitude = archiveStruct.Longitude;
            result.Value = archiveStruct.PDoza;
            result.ID = archiveStruct.ID;

            var date = new DateTime(0);
            // The count starts from tick 0, the first day of year 1, so adding 2000 + Year − 1
            // years gives calendar year 2000 + Year. Month and Date are then added as offsets from
            // the first month and day; for example, Month 5 adds four months and lands on the
            // fifth month.
            date = date.AddYears(2000 + archiveStruct.Year - 1);
            date = date.AddMonths(archiveStruct.Month - 1);
            date = date.AddDays(archiveStruct.Date - 1);
            date = date.AddHours(archiveStruct.Hour);
            date = date.AddMinutes(archiveStruct.Min);
            date = date.AddSeconds(archiveStruct.Sec);

            result.DateTime = date;

            if (archiveStruct.Status != 0)
            {
                result.ValueType = MeashuredValueType.Unknown;

                // The checks run in order and each later match overwrites the earlier ones. 0x60
                // needs both the 0x20 and 0x40 bits, so Status 0x61 passes all three tests and
                // ends as Alpha, and any status with bit 0x80 ends as Neutron. With none of these
                // bits set, the type stays Unknown.
                if ((archiveStruct.Status & 0x20) == 0x20)
                    result.ValueType = MeashuredValueType.Gamma;

                if ((archiveStruct.Status & 0x40) == 0x40)
                    result.ValueType = MeashuredValueType.Beta;

                if ((archiveStruct.Status & 0x60) == 0x60)
                    result.ValueType = MeashuredValueType.Alpha;

                if ((archiveStruct.Status & 0x80) == 0x80)
                    result.ValueType = MeashuredValueType.Neutron;

                // Only records whose final type is Gamma are scaled by one million; for example,
                // 0.000012 becomes 12.
                if (result.ValueType == MeashuredValueType.Gamma)
                {
                    result.Value = archiveStruct.PDoza * 1000000;
                }

                // Bit 1 is tested after bit 0, so a status with both bits set reports
                // Alarm2Exceeding. With neither set, ValueStatus keeps the enum's default.
                if (Converter.BitStatus(archiveStruct.Status, 0))
                    result.ValueStatus = ValueStatusEnum.Alarm1Exceeding;

                if (Converter.BitStatus(archiveStruct.Status, 1))
                    result.ValueStatus = ValueStatusEnum.Alarm2Exceeding;

                // Bit 2 maps to GPSValidation value 1 when set and 0 when clear.
                result.GPSValidation = (GPSValidation)(Converter.BitStatus(archiveStruct.Status, 2) ? 1 : 0);
            }

            return result;
        }

        public static ArchiveItem Parse(string data)
        {
            var result = new ArchiveItem();
            // Fields may be separated by ';', a tab or a newline, and empty pieces are dropped, so
            // the trailing ';' written by ToString adds no field. Eight fields mean a leading ID;
            // seven mean no ID, and ID stays 0. Fewer than seven fields throw
            // IndexOutOfRangeException.
            var tmp = data.Split(new string[] { ";", "\t", System.Environment.NewLine }, System.StringSplitOptions.RemoveEmptyEntries);          

            if (tmp.Length == 8)
            {
                result.ID = int.Parse(tmp[0]);
                tmp = tmp.Skip(1).ToArray();
            }

            // Dates and numbers are parsed with the current culture, the same culture ToString
            // uses to write them. Enum names are matched case-insensitively through ToEnum.
            result.DateTime = DateTime.Parse(tmp[0]);
            result.ValueType = tmp[1].ToEnum<MeashuredValueType>();
            result.Value = float.Parse(tmp[2]);
            result.Latitude = double.Parse(tmp[3]);
            result.Longitude = double.Parse(tmp[4]);
            result.ValueStatus = tmp[5].ToEnum<ValueStatusEnum>();
            result.GPSValidation = tmp[6].ToEnum<GPSValidation>();      
            
            return result;
        }

        public override string ToString()
        {
            return string.Format("{0}; {1}; {2}; {3}; {4}; {5}; {6}; {7};", ID, DateTime, ValueType, Value, Latitude, Longitude, ValueStatus, GPSValidation);
        }

        public string[] ToStringArray()
        {
            return new string[] { ID.ToString(), DateTime.ToString(), ValueType.ToString(), Value.ToString(), Latitude.ToString(), Longitude.ToString(), ValueStatus.ToString(), GPSValidation.ToString() };
        }

        /// <summary>
        /// Treats a record as empty when the value and both coordinates are exactly zero, whatever
        /// its ID or time.
        /// </summary>
        public bool IsNull()
        {
            return Value == 0 && Latitude == 0 && Longitude == 0 ? true : false;
        }

        /// <summary>
        /// Только для отладки при работе с архивом.
        /// </summary>
        public void ToLogFile()
        {
            var sb = new StringBuilder();

            sb.Append(string.Format("{0}:  Value: {1}; Lat: {2:F4}; Lon: {3:F4}; {4}", this.DateTime.ToString("dd.MM.yyyy HH:mm:ss"), this.Value, this.Latitude, this.Longitude, Environment.NewLine));
            // The relative path places archivelog.txt in the process's working directory, and each
            // call appends one line.
            File.AppendAllText("archivelog.txt", sb.ToString());
            sb.Clear();            
        }

    }
}
