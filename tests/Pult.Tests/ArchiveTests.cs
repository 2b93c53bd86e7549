/*
 * Checks the archive from both ends. A record packed as the device sends it must decode through
 * the frame parser. Records exported to CSV and DAF must import back unchanged past their first
 * field. The viewer's private table builder must group records by measured type and day. Records
 * builds a fresh list on each call, so one copy can be written out and another compared with what
 * comes back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DiBusLib;
using Pult;
using Xunit;
using ZyablikLib;

namespace Pult.Tests
{
    public class ArchiveTests
    {
        static List<ArchiveItem> Records()
        {
            // IDs 0 to 2 fall on 17.12.2026, and ID 3, the only beta record, falls on 18.12.2026,
            // which gives the table test its two groups.
            var day = new DateTime(2026, 12, 17, 14, 9, 27);
            return new List<ArchiveItem>
            {
                new ArchiveItem { ID = 0, DateTime = day, Value = 0.1f, Latitude = 55.5, Longitude = 37.25 },
                new ArchiveItem { ID = 1, DateTime = day.AddHours(1), Value = 0.5f, ValueStatus = ValueStatusEnum.Alarm1Exceeding, GPSValidation = GPSValidation.Invalid },
                new ArchiveItem { ID = 2, DateTime = day.AddHours(2), Value = 0.3f, ValueStatus = ValueStatusEnum.Alarm2Exceeding },
                new ArchiveItem { ID = 3, DateTime = day.AddDays(1), Value = 2f, ValueType = MeashuredValueType.Beta },
            };
        }

        [Fact]
        public void RecordPackedAsTheDevicePacksItIsDecoded()
        {
            // ushort ID, latitude, longitude and dose as floats, four packed date bytes, status
            var data = new List<byte> { 5, 9, 6, 25, 25, 25, 1, 1, 1, 1, 1, 7, 0 };
            // After register 5 and a count of nine come the type codes: 6 (ushort), three 25s
            // (float) and five 1s (byte); the first value, 7, 0, is the ID 7 low byte first.
            foreach (var f in new[] { 55.5f, 37.25f, 0.75e-6f })
                data.AddRange(BitConverter.GetBytes(f));
            // 17.12.2026 14:09:27; status: gamma, second alarm level, GPS valid
            data.AddRange(new byte[] { 154, 46, 201, 27, 0x26 });
            // Wrapping the array in a full response frame makes the decode pass through frame
            // parsing too, not only the typed-data reader.
            var answer = new DiBusMessage
            {
                ReceiverAddress = new byte[] { 1, 1, 1 }, SourceAddress = new byte[] { 3, 200, 219 },
                PackageType = PackageType.Response, DataType = DataType.RD_PULT_FULL, DataArray = data.ToArray()
            }.GetMessageByteArray();

            // ReseiveData turns the frame into typed values, ArchiveItemStruct.Parse maps them
            // onto record fields, and ArchiveItem.Get builds the item.
            var item = ArchiveItem.Get(ArchiveItemStruct.Parse(new DiBusProvider().ReseiveData(answer)));

            Assert.Equal(7, item.ID);
            Assert.Equal(new DateTime(2026, 12, 17, 14, 9, 27), item.DateTime);
            Assert.Equal(MeashuredValueType.Gamma, item.ValueType);
            // The dose goes in as 0.75e-6 and must come out as 0.75 to four decimal places.
            Assert.Equal(0.75f, item.Value, 4);
            Assert.Equal(ValueStatusEnum.Alarm2Exceeding, item.ValueStatus);
            Assert.Equal(GPSValidation.Valid, item.GPSValidation);
        }

        [Fact]
        public void CsvAndDafExportsImportBack()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string csv = Path.Combine(dir, "a.csv"), daf = Path.Combine(dir, "a.daf");
            // as MainForm's export menu items write them
            DataExporter.LinesToDAF(daf, new[] { "DATETIME     Дата и время измерения", "", "ZYABLIK", "DATETIME TYPE VALUE LATITUDE LONGITUDE VALUESTATUS GPSVALIDATION" });
            foreach (var item in Records())
            {
                DataExporter.ToCSV(csv, item.ToStringArray(), ";");
                // The DAF line leaves out the first field of ToStringArray and joins the rest with
                // two spaces.
                DataExporter.WriteLineToDAF(daf, string.Join("  ", item.ToStringArray().Skip(1)));
            }

            foreach (var file in new[] { csv, daf })
            {
                var archive = new Archive();
                Assert.True(archive.Import(Path.GetExtension(file), File.ReadAllLines(file)));
                // Text before the first semicolon of ToString is cut off on both sides, so the
                // field DAF leaves out is not compared; the rest must match record for record, in
                // order.
                Assert.Equal(Records().Select(r => r.ToString().Substring(r.ToString().IndexOf(';'))),
                             archive.ArchiveList.Select(r => r.ToString().Substring(r.ToString().IndexOf(';'))));
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TableGroupsByTypeAndDayWithStatistics()
        {
            new Translation().SetLanguage(EnabledLanguages.English);
            var listView = new ListView();
            // The builder is private and static, so reflection calls it with no instance.
            typeof(ArchiveViewerForm).GetMethod("ViewArchiveOnAListViewOrderByDateDesc", BindingFlags.NonPublic | BindingFlags.Static)
                .Invoke(null, new object[] { listView, Records() });

            var groups = listView.Groups.Cast<ListViewGroup>().ToList();
            // Newest day first: the beta group of 18.12 comes before the group of three gamma
            // records of 17.12.
            Assert.Equal(2, groups.Count);
            Assert.StartsWith("β - 18.12.2026 (1 ", groups[0].Header);
            // After the count come 0.100, 0.500 and 0.300, which equal the minimum, maximum and
            // mean of the group's values 0.1, 0.5 and 0.3.
            Assert.Matches(@"^γ - 17\.12\.2026 \(3 .*0\.100 .*0\.500 .*0\.300 ", groups[1].Header);
            Assert.Equal(3, groups[1].Items.Count);
            // Row text starts with the value to three decimals, with a point or a comma by
            // culture; the 0.500 row, which carries the first alarm level, is yellow.
            Assert.Equal(System.Drawing.Color.Yellow, groups[1].Items.Cast<ListViewItem>().Single(i => i.Text.StartsWith("0.500") || i.Text.StartsWith("0,500")).BackColor);
        }
    }
}
