/*
 * Displays a list of archive readings in a grouped ListView: readings are bucketed by value type
 * and calendar day, each bucket gets a header with its count, minimum, maximum and average, and
 * every reading becomes a row with value, time and GPS position. The form receives the list in its
 * constructor but fills the view only when Shown fires, after column captions are replaced by any
 * translations found in Translation.TableRef. Group keys are built from the type name and a date
 * string, and each row must rebuild the key in exactly the same format to find its group.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ZyablikLib;
using static ZyablikLib.EnumExtentions;



namespace Pult
{
    public class ArchiveViewerForm : Form
    {
        /// <summary>
        /// The readings shown by this form; the list reference is stored, so its contents are read
        /// when the form is shown, not when it is built.
        /// </summary>
        List<ArchiveItem> Archive;

        private System.ComponentModel.IContainer components = null;
        private ListView lvArchive;
        private ColumnHeader columnHeaderMeashureValue;
        private ColumnHeader columnHeaderDateTime;
        private ColumnHeader columnHeaderCoordinates;

        public ArchiveViewerForm(List<ArchiveItem> archive)
        {
            InitializeComponent();
            Archive = archive;
        }


        #region Основные функции

        /// <summary>
        /// Fills lv in list order, with statistics per type and day. For a group with values 3, 1
        /// and 2 the descending sort gives 3, 2, 1, so First is the maximum 3 and Last the minimum
        /// 1. Every group comes from at least one reading, so First, Last and Average never see an
        /// empty sequence.
        /// </summary>
        static void ViewArchiveOnAListView(ListView lv, List<ArchiveItem> archive)
        {
            // Clearing both collections first lets the method run again without duplicating rows
            // or groups.
            lv.Items.Clear();
            lv.Groups.Clear();

            foreach (var gr in archive.GroupBy(a => new { a.ValueType, a.DateTime.Date }).Select(gr => new { Type = gr.Key.ValueType, gr.Key.Date, Count = gr.Count() }))
            {
                var groupKey = $"{gr.Type} - {gr.Date.ToString("dd MMM yyyy")}";
                // The query is deferred, so Last, First and Average each run the filter and sort
                // again.
                var ArchOnDay = archive.Where(s => s.DateTime.Date == gr.Date && s.ValueType == gr.Type).OrderByDescending(s => s.Value).Select(s => s.Value);
                var minValue = ArchOnDay.Last();
                var maxValue = ArchOnDay.First();

                var avarageValue = ArchOnDay.Average();
                // Replace turns a comma decimal separator into a dot, so a culture that writes
                // 2,50 still shows 2.50.
                var infoHeader = $"{EnumExtentions.GetDescriptionAttr(gr.Type)} - {gr.Date.ToString("dd MMM yyyy")}" +
                                 $" ({gr.Count} измерений, Минимальное {minValue.ToString("F2").Replace(",", ".")}, Максимальное {maxValue.ToString("F2").Replace(",", ".")}, Среднее {avarageValue.ToString("F2").Replace(",", ".")})";
                // The key uses the enum's ToString and a dd MMM yyyy date, while the header shows
                // the description text; the row lookup below must rebuild this exact key.
                lv.Groups.Add(groupKey, infoHeader);
            }

            int rowcounter = 0;
            foreach (var a in archive)
            {
                ListViewItem lvi = new ListViewItem(a.Value.ToString("F3"));
                // Every second row gets a light tint to stripe the list; a status colour set below
                // replaces the stripe.
                if (rowcounter % 2 == 1)
                {
                    lvi.BackColor = Color.FromArgb(230, 240, 245);
                }
                lvi.SubItems.Add(a.DateTime.ToString("HH:mm:ss"));

                // Coordinates are shown only for fixes marked Valid, with five decimals each.
                var gpsString = "Not Valid";
                if (a.GPSValidation == GPSValidation.Valid)
                {
                    gpsString = $"{a.Latitude.ToString("F5")}, {a.Longitude.ToString("F5")}";
                }

                //Окрашиваем плохие и альтернативные значения в другой цвет
                if (a.ValueStatus == ValueStatusEnum.Alarm1Exceeding)
                {
                    lvi.BackColor = Color.Yellow;
                }
                else
                if (a.ValueStatus == ValueStatusEnum.Alarm2Exceeding)
                {
                    lvi.BackColor = Color.FromArgb(100, 255, 100, 100);
                }

                lvi.SubItems.Add(gpsString);
                lvi.Group = lv.Groups[$"{a.ValueType} - {a.DateTime.Date.ToString("dd MMM yyyy")}"];
                lv.Items.Add(lvi);
                rowcounter++;
            }
        }


        /// <summary>
        /// Same layout as ViewArchiveOnAListView, but groups are added newest day first, rows are
        /// added from the end of the list to the start, labels come from the translation table and
        /// the header date format differs. Any exception is logged by message instead of reaching
        /// the caller, which can leave the view partly filled.
        /// </summary>
        static void ViewArchiveOnAListViewOrderByDateDesc(ListView lv, List<ArchiveItem> archive)
        {
            try
            {
                lv.Items.Clear();
                lv.Groups.Clear();
                // Two types measured on the same day form two separate groups; groups appear in
                // the order they are added, so this sort decides the on-screen order.
                var groupsByDate = archive.GroupBy(a => new { a.ValueType, a.DateTime.Date })
                     .OrderByDescending(gr => gr.Key.Date)
                     .Select(gr => new { Type = gr.Key.ValueType, gr.Key.Date, Count = gr.Count() });
                foreach (var gr in groupsByDate)
                {
                    var groupKey = $"{gr.Type} - {gr.Date.ToString("dd MMM yyyy")}";
                    // The time ordering does not change the statistics, since Min, Max and Average
                    // scan the whole sequence.
                    var ArchOnDay = archive.Where(s => s.DateTime.Date == gr.Date && s.ValueType == gr.Type).OrderByDescending(s => s.DateTime).Select(s => s.Value);
                    var minValue = ArchOnDay.Min();
                    var maxValue = ArchOnDay.Max();
                    var avarageValue = ArchOnDay.Average();

                    // Russian defaults stay in place for any label the translation table lacks.
                    var strMeashuresCount = "измерений";
                    var strMinValue = "Минимальное";
                    var strMaxValue = "Максимальное";
                    var strAvarage = "Среднее";
                    if (Translation.TableRef.ContainsKey("strMeashures"))
                    {
                        strMeashuresCount = Translation.TableRef["strMeashures"];
                    }
                    if (Translation.TableRef.ContainsKey("strMin"))
                    {
                        strMinValue = Translation.TableRef["strMin"];
                    }
                    if (Translation.TableRef.ContainsKey("strMax"))
                    {
                        strMaxValue = Translation.TableRef["strMax"];
                    }
                    if (Translation.TableRef.ContainsKey("strAvarage"))
                    {
                        strAvarage = Translation.TableRef["strAvarage"];
                    }
                    // Values show three decimals with the number before its label, e.g. 0.1234
                    // becomes "0.123 Минимальное"; the shown date is dd.MM.yyyy while the group
                    // key keeps dd MMM yyyy.
                    var infoHeader = $"{EnumExtentions.GetDescriptionAttr(gr.Type)} - {gr.Date.ToString("dd.MM.yyyy")}" +
                                     $" ({gr.Count} {strMeashuresCount}, "
                                        + $"{minValue.ToString("F3").Replace(",", ".")} {strMinValue}"
                                     + $", "
                                        + $"{maxValue.ToString("F3").Replace(",", ".")} {strMaxValue}"
                                     + $", "
                                        + $"{avarageValue.ToString("F3").Replace(",", ".")} {strAvarage})";
                    lv.Groups.Add(groupKey, infoHeader);
                }
                int rowcounter = 0;
                // Walking the index from Count - 1 down to 0 adds rows in reverse list order;
                // rowcounter, not i, drives the striping, so the first row added is never tinted.
                for (int i = archive.Count - 1; i >= 0; i--)
                {
                    ListViewItem lvi = new ListViewItem(archive[i].Value.ToString("F3"));
                    if (rowcounter % 2 == 1)
                    {
                        lvi.BackColor = Color.FromArgb(230, 240, 245);
                    }
                    lvi.SubItems.Add(archive[i].DateTime.ToString("HH:mm:ss"));

                    var gpsString = "Not Valid";
                    if (archive[i].GPSValidation == GPSValidation.Valid)
                    {
                        gpsString = $"{archive[i].Latitude.ToString("F5")}, {archive[i].Longitude.ToString("F5")}";
                    }

                    //Окрашиваем плохие и альтернативные значения в другой цвет
                    if (archive[i].ValueStatus == ValueStatusEnum.Alarm1Exceeding)
                    {
                        lvi.BackColor = Color.Yellow;
                    }
                    else
                    if (archive[i].ValueStatus == ValueStatusEnum.Alarm2Exceeding)
                    {
                        lvi.BackColor = Color.FromArgb(100, 255, 100, 100);
                    }

                    lvi.SubItems.Add(gpsString);
                    // Must use the dd MMM yyyy key format of the groups added above; the displayed
                    // dd.MM.yyyy form would find no group.
                    lvi.Group = lv.Groups[$"{archive[i].ValueType} - {archive[i].DateTime.Date.ToString("dd MMM yyyy")}"];
                    lv.Items.Add(lvi);
                    rowcounter++;
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace is dropped.
                Log.Add(TypeOfAction.Exception, ex.Message);
            }
        }
        #endregion





        /// <summary>
        /// Applies translated column captions, keeping the Russian captions for missing keys, then
        /// fills the list newest day first.
        /// </summary>
        private void ArchiveViewerForm_Shown(object sender, EventArgs e)
        {
            var HeaderValue = "Значение";
            var HeaderTime = "Время";
            var HeaderGPS = "Данные GPS";
            if (Translation.TableRef.ContainsKey("archiveTableHeaderValue"))
            {
                HeaderValue = Translation.TableRef["archiveTableHeaderValue"];
            }
            if (Translation.TableRef.ContainsKey("archiveTableHeaderTime"))
            {
                HeaderTime = Translation.TableRef["archiveTableHeaderTime"];
            }
            if (Translation.TableRef.ContainsKey("archiveTableHeaderGPS"))
            {
                HeaderGPS = Translation.TableRef["archiveTableHeaderGPS"];
            }

            columnHeaderMeashureValue.Text = HeaderValue;
            columnHeaderDateTime.Text = HeaderTime;
            columnHeaderCoordinates.Text = HeaderGPS;

            ViewArchiveOnAListViewOrderByDateDesc(lvArchive, Archive);
        }

        /// <summary>
        /// components is never assigned in this form, so only the base disposal does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out one ListView filling the form with three detail columns, and attaches the Shown
        /// handler that populates it.
        /// </summary>
        private void InitializeComponent()
        {
            lvArchive = new ListView();
            columnHeaderMeashureValue = new ColumnHeader();
            columnHeaderDateTime = new ColumnHeader();
            columnHeaderCoordinates = new ColumnHeader();
            SuspendLayout();
            // 
            // lvArchive
            // 
            lvArchive.Columns.AddRange(new ColumnHeader[] { columnHeaderMeashureValue, columnHeaderDateTime, columnHeaderCoordinates });
            lvArchive.Dock = DockStyle.Fill;
            lvArchive.FullRowSelect = true;
            lvArchive.GridLines = true;
            lvArchive.HideSelection = false;
            lvArchive.Location = new Point(0, 0);
            lvArchive.Name = "lvArchive";
            lvArchive.Size = new Size(422, 332);
            lvArchive.TabIndex = 44;
            lvArchive.UseCompatibleStateImageBehavior = false;
            lvArchive.View = View.Details;
            // 
            // columnHeaderMeashureValue
            // 
            columnHeaderMeashureValue.Text = "Значение";
            columnHeaderMeashureValue.Width = 120;
            // 
            // columnHeaderDateTime
            // 
            columnHeaderDateTime.Text = "Время";
            columnHeaderDateTime.TextAlign = HorizontalAlignment.Center;
            columnHeaderDateTime.Width = 120;
            // 
            // columnHeaderCoordinates
            // 
            columnHeaderCoordinates.Text = "Данные GPS";
            columnHeaderCoordinates.TextAlign = HorizontalAlignment.Center;
            columnHeaderCoordinates.Width = 170;
            // 
            // ArchiveViewerForm
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(422, 332);
            Controls.Add(lvArchive);
            Name = "ArchiveViewerForm";
            Text = "ArchiveViewerForm";
            Shown += new EventHandler(ArchiveViewerForm_Shown);
            ResumeLayout(false);
        }
    }
}
