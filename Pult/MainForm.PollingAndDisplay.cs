/*
 * Runs the polling loop against the device over a serial port and turns the device's stored
 * readings into labels, charts, grids, colors and beeps on the form. Run opens the port and starts
 * one background thread. That thread calls SingleRequestTask with the current Mode and a rising
 * operation number until terminateThreads is set or the device reports it is disabled; Stop sets
 * that flag and undoes the UI state. InitnalMessageReceiver maps each request address to a display
 * method, and each method reads fields of the shared device object. DisplayUIDependOnBD rebuilds
 * the tab pages to fit the detected detection block type.
 */
using System;
using System.IO.Ports;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using ZyablikLib;
using GMap.NET;
using GMap.NET.MapProviders;
using static ZyablikLib.ZyablikRequestAddress;

using DiBusLib;
using Pult.Properties;


namespace Pult
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Установить состояние контроллов 
        /// </summary>
        /// <param name="isEnable"></param>
        void SetEnableUI(bool isEnable)
        {
            // Toggles only the controls that act on live data. Run passes true from the polling
            // thread through Invoke, and Stop passes false.
            btnResetDose.Enabled = isEnable;
            btnClearChart.Enabled = isEnable;
            chbxValueToChart.Enabled = isEnable;
            btnResetSpectr.Enabled = isEnable;
            btnReadArchive.Enabled = isEnable;      
            btnClearArchive.Enabled = isEnable;
            rbtnChartView.Enabled = isEnable;
            rbtnMapView.Enabled = isEnable;
            btnReadParams.Enabled = isEnable;
        }


        /// <summary>
        /// Очистить данные
        /// </summary>
        void ClearData()
        {
            // Empties the running chart, spectrum chart, parameter grid and stored properties. The
            // device archive is cleared only when a device object exists, and the archive view is
            // then redrawn in the current view mode.
            zChartFon.Series[0].Points.Clear();

            ResetCpectrumChart();
            dataGridViewParams.Rows.Clear();
            propertiesSet.PropertiesDict.Clear();
            if (device != null)
            {
                device.Archive.Clear();
            }
            ViewArchive();
        }

        #region Инициализация объектов
        
        /// <summary>
        /// Установка языка приложения
        /// </summary>
        void LoadLanguage()
        {
            // Russian is preset so the closing log line has a value to report. It reports Russian
            // only when reading or casting the setting failed; if SetLanguage itself throws, the
            // stored language is logged.
            var language = EnabledLanguages.Russian;
            try
            {
                // Casting an int to an enum does not check that the value is defined, so an
                // out-of-range stored id reaches SetLanguage unchanged.
                language = (EnabledLanguages)Properties.Settings.Default.LanguageId;
                translation.SetLanguage(language);
                UpdateTranslatedLabels();
            }
            catch (Exception exc)
            {
                // The exception is logged and swallowed so form startup continues with whatever
                // language state was reached.
                Log.Add(TypeOfAction.Exception, exc.Message);
            }
            Log.Add(TypeOfAction.ProgrammAction, "Set Language " + language.ToString());
        }

        #endregion

        #region Run && Stop

        private void Run()
        {
            Log.Add(TypeOfAction.ProgrammAction, "Run!");
            // The flag must be cleared before the thread starts, or a thread started after an
            // earlier Stop would leave its loop at once.
            terminateThreads = false;

            // Open is called only on a closed port. Run has no handler, so an exception from Open
            // reaches the caller before any thread is created.
            if (!serialPort.IsOpen)
            {
                serialPort.Open();
            }

            // A new thread is made only when none exists or the previous one has finished. Calling
            // Run while polling is active only reopens the port if needed.
            if ((threadRequest == null || threadRequest.ThreadState.HasFlag(System.Threading.ThreadState.Stopped)))
            {
                threadRequest = new Thread(() =>
                {
                    // This lambda runs on the worker thread, so every control change goes through
                    // Invoke, which blocks the worker until the UI thread has run it.
                    this.Invoke((MethodInvoker)(() =>
                    {
                        stmItemAuto.Visible = false;
                        tsmItemStopMonitoring.Visible = true;
                        tsslComState.Text = string.Empty;
                        SetEnableUI(true);
                    }));

                    // The counter goes up once per request. It is unchecked, so after int.MaxValue
                    // it wraps to a negative number.
                    int operationNumber = 0;
                    while (!terminateThreads)
                    {
                        SingleRequestTask(Mode, operationNumber);
                        operationNumber++;

                        // Stop is marshalled to the UI thread. It sets terminateThreads, so the
                        // loop ends once this Invoke returns.
                        if (device.IsEnabled == false)
                            this.Invoke((MethodInvoker)Stop);
                    }
                })
                {
                    // A background thread does not keep the process alive when the form closes.
                    IsBackground = true
                };
                threadRequest.Start();
            }
        }

        private void Stop()
        {
            Log.Add(TypeOfAction.ProgrammAction, "Stop");
            // The polling loop checks this flag only between requests, so a SingleRequestTask
            // already running is allowed to return first.
            terminateThreads = true;

            if (serialPort.IsOpen)
            {
                serialPort.Close();
            }
            // Join waits at most 200 ms and its result is ignored. Stop carries on even if the
            // thread is still running, and this also bounds the wait when Stop was invoked from
            // the polling thread itself.
            if (threadRequest != null)
                threadRequest.Join(200);

            // English fallback used when the translation table has no "stoppedText" entry.
            string stoppedText = "Stopped";
            if (translation.Table.ContainsKey("stoppedText"))
                stoppedText = translation.Table["stoppedText"];

            // The status label is set directly, without Invoke, so Stop has to run on the UI
            // thread, as the Invoke from the polling loop arranges.
            tsslComState.Text = stoppedText;

            device.Stop();
            Log.Add(TypeOfAction.UserAction, "Stop");
            // When Stop is already on the UI thread, Invoke runs this delegate synchronously
            // before Stop returns.
            this.Invoke((MethodInvoker)(() =>
            {
                stmItemAuto.Visible = true;
                tsmItemStopMonitoring.Visible = false;
                SetEnableUI(false);
            }));
        }
        /// <summary>
        /// Запись адреса μСКН
        /// </summary>
        /// <param name="address"></param>
        private bool WriteDiBusAddress(byte register, string address)
        {
            // Builds a 4-byte command: the register byte followed by three address bytes. If the
            // converter returns b0 b1 b2, a little-endian host reverses them, giving {register,
            // b2, b1, b0}. From four bytes b0..b3 the reversed copy keeps b3 b2 b1 and drops b0.
            Log.Add(TypeOfAction.UserAction, string.Format("Write DiBus Address reg # {0}, addr {1}", register, address));
            try
            {
                byte[] addByte = Converter.StringToByteArray(address);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(addByte);
                }
                byte[] data = new byte[4];
                data[0] = register;
                // With fewer than three converted bytes Array.Copy throws. The catch below turns
                // that into a false return.
                Array.Copy(addByte, 0, data, 1, 3);

                // The caller gets exactly what device.SetData reports for the request.
                return device.SetData(PackageType.Request, DataType.Comand, data);
                
            }
            catch(Exception exc)
            {
                // Any failure in conversion or sending is logged and reported as false, never
                // rethrown.
                Log.Add(TypeOfAction.Exception, exc.Message);
                return false;
            }
        }

        #endregion

        #region Archive
        /// <summary>
        /// Redraws using the view mode stored in archiveViewMode.
        /// </summary>
        private void ViewArchive() { ViewArchive(archiveViewMode); }

        /// <summary>
        /// Table and chart modes each build a new viewer form over the archive list and embed it in
        /// panelArchive, with the map hidden. Map mode plots the list on the map and then swaps the
        /// visibility of the two controls. An enum value not listed here changes nothing.
        /// </summary>
        private void ViewArchive(ArchiveViewMode viewMode)
        {
            switch (viewMode)
            {
                case ArchiveViewMode.GroupTable:
                    {
                        this.gMapControl1.Visible = false;
                        panelArchive.Visible = true;                       
                        InBuindFormOnPanel(new ArchiveViewerForm(device.Archive.ArchiveList),panelArchive);
                        break;
                    }
                case ArchiveViewMode.Chart:
                    {
                        this.gMapControl1.Visible = false;
                        panelArchive.Visible = true;
                        InBuindFormOnPanel(new ArchiveChartViewerForm(device.Archive.ArchiveList), panelArchive);
                        break;
                    }
                case ArchiveViewMode.Map:
                    {
                        // The points are plotted before the map is made visible, so it appears
                        // already filled.
                        DisplayArchiveOnMap(device.Archive.ArchiveList);
                        panelArchive.Visible = false;
                        this.gMapControl1.Visible = true;
                        break;
                    }
            }
        }
        #endregion

        #region Обработка приходящих от устройства сообщений

        // создаем Делегат
        // Action - делегат, инкапсулирующий метод, не принимающий аргументов и не возвращающий значение

        public void InitnalMessageReceiver()
        {
            // Maps each request address to the method that renders that kind of data. The Settings
            // entry wraps its method in a lambda. A repeated key would make the collection
            // initializer throw, because it calls Add. DisplayDeviceData must be built here before
            // anything looks up a handler in it.
            DisplayDeviceData = new Dictionary<ZyablikRequestAddress, Action>()
            {
                { ZyablikRequestAddress.GammaMeshure, DisplayMeshureData},
                { ZyablikRequestAddress.BDKGAccumulator,DisplayBDKGAccumulatorData},
                { ZyablikRequestAddress.Spectr, DisplayFullData },
                { ZyablikRequestAddress.UPIAccumulator, DisplayUPIAccumulatorData},
                { ZyablikRequestAddress.Archive, DisplayDeviceArchiveData},
                { ZyablikRequestAddress.Settings,()=> { DisplaySettingsDataGridView(); }},
                { ZyablikRequestAddress.BetaGammaMeashure, DisplayBetaGammaMeashure },
                { ZyablikRequestAddress.AlphaMeashure, DisplayAlphaMeashure },
                { ZyablikRequestAddress.NeutronMeashure, DisplayNeutronMeashure}
            };

        }

        /// <summary>
        /// Copies the device values into propertiesSet, adds the radio channel number only when an
        /// mBS2 object exists, and draws the grid last so it shows both.
        /// </summary>
        void DisplaySettingsDataGridView()
        {
            // обновить свойства устройства
            // нужные для конфигруации МБС2
            propertiesSet.DeviceToProperties(device);
            // заполнить свойства МБС2
            if (mBS2 != null)
            {
                int mbs2RaidoChannelNumber = mBS2.GetRadioChannelNumber();
                propertiesSet.AddParamsMBS2(mbs2RaidoChannelNumber);
            }
            DisplayParamsOnDataGridView();
        }

        public void DisplayMeshureData()
        {
            // Set when this reply carries the same dose time as the previous one. The values are
            // then not shown or charted a second time.
            bool isAlredyDisplayed = false;
            try
            {
                // обновляем реквизиты приема
                DateTime timePC = new DateTime();
                // Builds the device clock time from DateTime's base of year 1, January 1. YEAR 24
                // becomes year 2024, so one year is subtracted, and MONTH and DATE subtract 1 for
                // the same reason. For example, MONTH 3 adds two months to January. Fields past
                // their range roll over into the next unit instead of throwing.
                timePC = timePC.AddYears(device.dataPC.YEAR + 2000 - 1);
                timePC = timePC.AddMonths(device.dataPC.MONTH - 1);
                timePC = timePC.AddDays(device.dataPC.DATE - 1);
                timePC = timePC.AddHours(device.dataPC.HOUR);
                timePC = timePC.AddMinutes(device.dataPC.MIN);
                timePC = timePC.AddSeconds(device.dataPC.SEC);

                // The collection time is DozaTime + WorkTime seconds counted from tick 0. For
                // example, 3900 s is 1 hour 5 minutes.
                DateTime timeCollect = new DateTime(0);
                timeCollect = timeCollect.AddSeconds(device.dataPC.DozaTime + device.dataPC.WorkTime);


                // DozaTime_old is updated on every call, duplicate or not, so only back-to-back
                // replies with the same dose time count as repeats.
                if (DozaTime_old == device.dataPC.DozaTime)
                {
                    isAlredyDisplayed = true; // это сообщение уже выводилось
                }
                DozaTime_old = device.dataPC.DozaTime;

                // A block error replaces the status text and returns before any value, chart point
                // or collection time is updated. Without an error the status text is cleared, even
                // for a duplicate reply.
                if (device.FlagBDError == true)
                {
                    tsslComState.Text = translation.Table["errorDB"];
                    return;
                }
                else tsslComState.Text = string.Empty;

                if (isAlredyDisplayed)
                    return;

                //форматируем принятые данные
                float mid = (device.dataPC.fPDoza - device.dataPC.fon) * 1000000f;
                // mid is the dose rate with the background fon subtracted, and curent is the
                // accumulated dose. Both are multiplied by 1,000,000 to match the mkZv units on
                // the labels. For example, fPDoza 0.00000025 and fon 0.00000005 give mid 0.2.
                float curent = device.dataPC.fDoza * 1000000f;
                double val = Convert.ToDouble(mid);

                // The chart color turns red only above AlarmMED, while the text color turns red at
                // or above it. A value exactly equal to the alarm therefore gets red text but a
                // settings-colored chart point.
                Color c = GetChartColor(mid, device.Settings.AlarmMED);
                // Values at or below 0.001 or at or above 103 leave the labels as they were and
                // make no beep.
                if ((val <= 0.001)
                 || (val >= 103d))
                {

                }
                else
                {
                    lblMEDValue.Text = string.Format("{0:F3} {1}", mid, translation.Table["mkZv/h"]);
                    lblMEDValue.ForeColor = GetTextColor(mid, device.Settings.AlarmMED);
                    lblEDValue.Text = string.Format("{0:F3}  {1}", curent, translation.Table["mkZv"]);
                    lblEDValue.ForeColor = GetTextColor(curent, device.Settings.AlarmED);
                    lblCalcError.Text = string.Format(" {0:F0} %", device.dataPC.fError);
                    //  сигналы тревоги
                    Beep(curent, device.Settings.AlarmED);
                    // Either threshold can sound, so one reply can beep twice.
                    Beep(mid, device.Settings.AlarmMED);
                }

                // Chart points use the device clock time timePC and the same open range (0.001,
                // 103), and are added only when the checkbox is ticked.
                if (chbxValueToChart.Checked) // при необходимости - выводим данные на график
                {
                    if ((val > 0.001) && (val < 103d))
                    {
                        DisplayDataOnChartMethods.AddMeashuteToChart(zChartFon, timePC, val, device.Settings.AlarmMED, c);                      
                    }
                }
                // A zero collection time leaves the label unchanged. From one hour up, the hours
                // are total ticks divided by ticks per hour, so they keep counting past 24: 90000
                // s shows 25 hours 0 minutes. {0:%m} is only the minute part.
                if (timeCollect != new DateTime(0))
                {
                    lblCollectTimeValue.Text = (timeCollect.Ticks >= TimeSpan.TicksPerHour) ? string.Format("{3} {1} {0:%m} {2}", timeCollect, translation.Table["hours"], translation.Table["min"], timeCollect.Ticks / TimeSpan.TicksPerHour)
                                                                      : string.Format("{0:%m} {1}", timeCollect, translation.Table["min"]);
                }
            }
            catch (Exception exc)
            {
                // Any exception is logged. Controls updated before the failure keep their new
                // values.
                Log.Add(TypeOfAction.Exception, exc.Message);
            }
        }     
    

        // нейтронный счетчик
        public void DisplayNeutronMeashure()
        {
            try
            {
                // Scaled by 1,000,000 like the gamma values. Text and chart colors both use the
                // two-level neutron alarms.
                float curent = device.NeutronData.fNeutron * 1000000f;
                double val = Convert.ToDouble(curent);
                Color c = GetTextColor(curent,device.Alarms.Alarm1Neutron,device.Alarms.Alarm2Neutron);
                Color chartColor = GetChartColor(curent,device.Alarms.Alarm1Neutron,device.Alarms.Alarm2Neutron);

                lblNeutronValue.Text = string.Format("{0:F3} {1}", curent, translation.Table["mkZv/h"]);
                lblNeutronValue.ForeColor = c;
                lblNeutronError.Text = string.Format(" {0:F0} %", device.NeutronData.fError);
                // Only the first neutron alarm beeps, at or above its value.
                Beep(curent, device.Alarms.Alarm1Neutron);
                if (chbxNeutronOnChart.Checked)
                {
                    // если допустимый диапозон измерений - выводим данные на график
                    if ((val > 0.000001) && (val < 103d))
                    {
                        // Neutron points are stamped with PC time, and this range starts at
                        // 0.000001 instead of 0.001.
                        DisplayDataOnChartMethods.AddMeashuteToChart(zChartNeutron, DateTime.Now, val, chartColor);
                    }
                }
            }
            catch (Exception exc)
            {
                Log.Add(TypeOfAction.Exception, exc.Message);
            }
        }

        Color GetChartColor(float value, float alarm)
        {
            // Red only when strictly above the alarm; otherwise the chart color from the
            // application settings.
            if (value > alarm)
                return Color.Red;
            else
            {
                return Pult.Properties.Settings.Default.ChartColor;
            }
             
        }
        Color GetTextColor(float val, float alarm)
        {
            // Red from the alarm value upward, including equality; otherwise the system text
            // color.
            if (val >= alarm)
                return Color.Red;
            else return SystemColors.WindowText;
        }
        Color GetTextColor(float val, float alarm1, float alarm2)
        {
            
            // Two-level scale. With alarm1 = 1 and alarm2 = 5, the value 3 is orange, 5 is orange,
            // 5.1 is red and 1 keeps the default color. If alarm1 is not below alarm2, any value
            // above alarm2 is red and nothing is orange.
            if ((val > alarm1) && (val <= alarm2)) return Color.Orange;
            else if (val > alarm2) return Color.Red;
            else return SystemColors.WindowText;
        }
        Color GetChartColor(float val, float alarm1, float alarm2)
        {
            
            // Same thresholds as the three-argument text color, but the default is the settings
            // chart color instead of the system text color.
            if ((val > alarm1) && (val <= alarm2)) return Color.Orange;
            else if (val > alarm2) return Color.Red;
            else return Pult.Properties.Settings.Default.ChartColor;
        }

        Color GetIntensimeterColor(float val,float alarm1,float alarm2)
        {
            // Returns the same as the three-argument GetChartColor for every input.
            if ((val > alarm1) && (val <= alarm2)) return Color.Orange;
            else if (val > alarm2) return Color.Red;
            else return Pult.Properties.Settings.Default.ChartColor;
        }

        void Beep(float value, float alarm)
        {
            // Runs on every displayed update, so the beep repeats with each poll while the value
            // stays at or above the alarm.
            if (value >= alarm)
                Beeper.Beep();
        }

	        // обработка переданных данных об Аккумуляторе БДКГ
        public void DisplayBDKGAccumulatorData()
        {
            try
            {
                DateTime time = new DateTime(0);
                // TimeToEnd seconds are added to tick 0. {0:%H} is the hour-of-day part, which
                // restarts after 24: 90000 s prints as 1 hour 0 minutes.
                time = time.AddSeconds(device.BDKGAccumulator.TimeToEnd);
                lblCharg_2.Text = string.Format("{0} %", device.BDKGAccumulator.Charge);
                lblTemperature_2.Text = string.Format("{0:F1} {1}", device.BDKGAccumulator.BAT_temp, "°");
                lblTimeRemain_2.Text = string.Format("{0:%H} {1} {0:%m} {2}", time, translation.Table["hours"], translation.Table["min"]);
                // Math.Abs drops the sign, so charging and discharging currents display the same.
                lblCurent_2.Text = string.Format("{0:F1} {1}", Math.Abs(device.BDKGAccumulator.Current), translation.Table["mA"]);
                lblResources_2.Text = string.Format("{0} %", device.BDKGAccumulator.Health);

                // Also mirrors the charge level in the status strip.
                tsslAccumulatorBDState.Text = string.Format("{0}: {1} %", translation.Table["tsslAccumulatorBDState"], device.BDKGAccumulator.Charge);
            }
            catch (Exception exc)
            {
                Log.Add(TypeOfAction.Exception, exc.Message);
            }
        }

        // обработка переданных данных об Аккумуляторе УПИ
        public void DisplayUPIAccumulatorData()
        {
            try
            {
                DateTime time = new DateTime(0);
                // Same seconds-to-time conversion as the BDKG handler, with the same 24-hour wrap
                // of the hour part.
                time = time.AddSeconds(device.UPIAccumulator.TimeToEnd);
                lblCharg_1.Text = string.Format("{0} %", device.UPIAccumulator.Charge);
                lblTemperature_1.Text = string.Format("{0:F1} {1}", device.UPIAccumulator.BAT_temp, "°");
                lblTimeRemain_1.Text = string.Format("{0:%H} {1} {0:%m} {2}", time, translation.Table["hours"], translation.Table["min"]);
                lblCurent_1.Text = string.Format("{0:F1} {1}", Math.Abs(device.UPIAccumulator.Current), translation.Table["mA"]);
                lblResources_1.Text = string.Format("{0} %", device.UPIAccumulator.Health);

                tsslAccumulatorPultState.Text = string.Format("{0} {1} %", translation.Table["tsslAccumulatorPultState"], device.UPIAccumulator.Charge);

                // This handler refreshes both battery icons. The block icon uses the last stored
                // BDKG charge, which may come from an earlier reply.
                var UPIbatteryId = GetBatteryImageIdByChargeLevel(device.UPIAccumulator.Charge);
                pbxBatteryPult.Image = imageListBattery.Images[UPIbatteryId];

                var BDbatteryId = GetBatteryImageIdByChargeLevel(device.BDKGAccumulator.Charge);
                pbxBatteryBD.Image = imageListBattery.Images[BDbatteryId];

            }
            catch (Exception exc)
            {
                Log.Add(TypeOfAction.Exception, exc.Message);
            }
        }

        private int GetBatteryImageIdByChargeLevel(byte charge)
        {
            // Maps charge percent to an image index. For example, 95 gives 5, 90 and 61 give 4, 60
            // and 41 give 3, 40 and 21 give 2, 20 and 11 give 1, and 10 or less gives 0. A byte
            // cannot be negative, so every input is covered, and imageListBattery needs at least
            // six images.
            int id=0;
            // Отображение батарейки			
            if (charge > 90)
                id = 5;
            else if (charge <= 90 && charge > 60)
                id = 4;
            else if (charge <= 60 && charge > 40)
                id = 3;
            else if (charge <= 40 && charge > 20)
                id = 2;
            else if (charge <= 20 && charge > 10)
                id = 1;
            else if (charge <= 10)
                id = 0;
            return id;
        }    

        /// <summary>
        /// Отображение данных БД спектрометр
        /// </summary>
        private void DisplayFullData()
        {
            try
            {
                // Both chart series and SpectrDataList must already hold at least countV.Length
                // entries. Otherwise the indexing throws, and the catch logs it with the rest of
                // the update skipped.
                for (int i = 0; i < device.SpectrData.countV.Length; i++)
                {
                    chartSpectr.Series[0].Points[i].XValue = i;
                    chartSpectr.Series[1].Points[i].XValue =i;
                    // Series 0 adds each reply's counts to what it already holds, so it keeps the
                    // running sum. Series 1 is overwritten and shows only the latest reply.
                    chartSpectr.Series[0].Points[i].YValues[0] += device.SpectrData.countV[i];
                    chartSpectr.Series[1].Points[i].YValues[0] = device.SpectrData.countV[i];

                    device.SpectrDataList[i].Impuls = device.SpectrData.countV[i];
                }

                // Y values were changed directly on existing points, so the axes are rescaled by
                // hand to fit the new maxima.
                chartSpectr.ChartAreas[0].RecalculateAxesScale();
                // The list items changed in place, so the grid is re-bound and invalidated to
                // force a repaint.
                dgvSpectr.DataSource = device.SpectrDataList;
                dgvSpectr.Invalidate();

                // обновляем реквизиты приема
                DateTime timeCollect = new DateTime(0);
                // Unlike the gamma handler, only the spectrum DozaTime is counted here, without
                // any work time.
                timeCollect = timeCollect.AddSeconds(device.SpectrData.DozaTime);
               
                // The background fon is taken from the last dose-rate reply stored in dataPC, not
                // from the spectrum data.
                float xn = (device.SpectrData.MED_FEU - device.dataPC.fon) * 1000000f;
                float curent = device.SpectrData.ED * 1000000f;
                double val = Convert.ToDouble(xn);

                Color c = GetChartColor(xn, device.Settings.AlarmMED);
                // Same open range (0.001, 103) as in DisplayMeshureData. Values outside it leave
                // the labels untouched.
                if ((val <= 0.001) ||(val >= 103d))
                    ;
                else
                {
                    lblMEDValue.Text = string.Format("{0:F3} {1}", xn, translation.Table["mkZv/h"]);
                    lblMEDValue.ForeColor = GetTextColor(xn, device.Settings.AlarmMED);
                    lblEDValue.Text = string.Format("{0:F3}  {1}", curent, translation.Table["mkZv"]);
                    lblEDValue.ForeColor = GetTextColor(curent, device.Settings.AlarmED);
                    lblCalcError.Text = string.Format(" {0:F0} %", device.SpectrData.Error);
                    Beep(curent, device.Settings.AlarmED);
                    Beep(xn, device.Settings.AlarmMED);
                }
                if (chbxValueToChart.Checked)
                {
                    if ((val > 0.001) && (val < 103d))
                    {                        
                        // Chart points here are stamped with PC time, not the device clock.
                        DisplayDataOnChartMethods.AddMeashuteToChart(zChartFon, DateTime.Now, val, device.Settings.AlarmMED, c);                       
                    }
                }

                if (timeCollect != new DateTime(0))
                {
                    // Uses the hour-of-day part, so this label wraps after 24 hours, unlike the
                    // total-hours form in DisplayMeshureData. For example, 3900 s shows 1 hour 5
                    // minutes and 300 s shows 5 minutes.
                    lblCollectTimeValue.Text = (timeCollect.Hour > 0) ? string.Format("{0:%H} {1} {0:%m} {2}", timeCollect, translation.Table["hours"],translation.Table["min"])
                                                                      : string.Format("{0:%m} {1}",timeCollect, translation.Table["min"]);
                }
            }
            catch (Exception exc)
            {
               Log.Add(TypeOfAction.Exception, exc.Message);
            }
        }

        /// <summary>
        /// Отображение данных БД архива
        /// </summary>
        public void DisplayDeviceArchiveData()
        {
        }      
        #endregion
        

        /// <summary>
        /// For each block type, sets the block picture and name, using the translated name or a
        /// fixed fallback. It then removes the pages that type does not use, inserts the ones it
        /// needs at fixed positions, and selects its main page. A null device or an unlisted type
        /// leaves none of the block pages handled here and selects the settings page.
        /// </summary>
        private void DisplayUIDependOnBD()
        {
            // Mono keeps showing the selected page when another is inserted before it, so the
            // selection is cleared before the pages change.
            tabControl1.SelectedIndex = -1;
            // BDKG uses the measurement, spectrum, accumulator and archive pages at positions 0 to
            // 3. It drops the beta, alpha and neutron pages and prepares the spectrum grid.
            if (device != null && device.BDType == BDType.BDKG_R20D)
                {
                    pbxBD.Image = imageListBlockDetections.Images[8];
                    if (translation.Table.ContainsKey("BDKG"))
                        lblBDType.Text = translation.Table["BDKG"];
                    else lblBDType.Text = "БДКГ-Р20Д";

                    // видимость панелей
                    if (tabControl1.TabPages.Contains(tabPageBetaMeashure))
                        tabControl1.TabPages.Remove(tabPageBetaMeashure);
                    if (tabControl1.TabPages.Contains(tabPageAlphaMeashure))
                        tabControl1.TabPages.Remove(tabPageAlphaMeashure);
                    if (!tabControl1.TabPages.Contains(tabPageMeshure))
                        tabControl1.TabPages.Insert(0,tabPageMeshure);
                    if (!tabControl1.TabPages.Contains(tabPageSpectr))
                        tabControl1.TabPages.Insert(1,tabPageSpectr);
                    if (!tabControl1.TabPages.Contains(tabPageAccumulator))
                        tabControl1.TabPages.Insert(2, tabPageAccumulator);
                    if (!tabControl1.TabPages.Contains(tabPageArchive))
                        tabControl1.TabPages.Insert(3, tabPageArchive);
                    if (tabControl1.TabPages.Contains(tabPageNeutronMeashure))
                        tabControl1.TabPages.Remove(tabPageNeutronMeashure);

                    // запустим ф-цию для отображения по аналогии с данными приходящими с устройства
                    InitialDGVSpectrum();
                // The main page is selected only after the page set is final, since the selection
                // was cleared at the top.
                tabControl1.SelectedTab = tabPageMeshure;
            }
                else if (device != null && device.BDType == BDType.BDZB_R5D)
                {
                    // BDZB uses the beta, accumulator and archive pages at positions 0 to 2 and
                    // removes the rest.
                    pbxBD.Image = imageListBlockDetections.Images[7];
                    if(translation.Table.ContainsKey("BDZB"))
                        lblBDType.Text = translation.Table["BDZB"];
                    else lblBDType.Text = "БДЗБ-Р5Д";
                // видимость панелей
                if (!tabControl1.TabPages.Contains(tabPageBetaMeashure))
                        tabControl1.TabPages.Insert(0, tabPageBetaMeashure);
                    if (!tabControl1.TabPages.Contains(tabPageAccumulator))
                        tabControl1.TabPages.Insert(1, tabPageAccumulator);
                        
                    if (!tabControl1.TabPages.Contains(tabPageArchive))
                        tabControl1.TabPages.Insert(2, tabPageArchive);
                    if (tabControl1.TabPages.Contains(tabPageAlphaMeashure))
                        tabControl1.TabPages.Remove(tabPageAlphaMeashure);
                    if (tabControl1.TabPages.Contains(tabPageSpectr))
                        tabControl1.TabPages.Remove(tabPageSpectr);
                    if (tabControl1.TabPages.Contains(tabPageMeshure))
                        tabControl1.TabPages.Remove(tabPageMeshure);
                    if (tabControl1.TabPages.Contains(tabPageNeutronMeashure))
                        tabControl1.TabPages.Remove(tabPageNeutronMeashure);
                tabControl1.SelectedTab = tabPageBetaMeashure;

            }
                else if (device != null && device.BDType == BDType.BDZA_R5D)
                {
                    // BDZA uses the alpha page in place of the beta page, with the same
                    // accumulator and archive positions as BDZB.
                    pbxBD.Image = imageListBlockDetections.Images[6];
                    if(translation.Table.ContainsKey("BDZA"))
                        lblBDType.Text = translation.Table["BDZA"];
                    else lblBDType.Text = "БДЗА-Р5Д";
                // видимость панелей
                if (!tabControl1.TabPages.Contains(tabPageAlphaMeashure))
                        tabControl1.TabPages.Insert(0,tabPageAlphaMeashure);
                    if (!tabControl1.TabPages.Contains(tabPageAccumulator))
                        tabControl1.TabPages.Insert(1, tabPageAccumulator);
                    if (!tabControl1.TabPages.Contains(tabPageArchive))
                        tabControl1.TabPages.Insert(2, tabPageArchive);


                    if (tabControl1.TabPages.Contains(tabPageBetaMeashure))
                        tabControl1.TabPages.Remove(tabPageBetaMeashure);
                    if (tabControl1.TabPages.Contains(tabPageSpectr))
                        tabControl1.TabPages.Remove(tabPageSpectr);
                    if (tabControl1.TabPages.Contains(tabPageMeshure))
                        tabControl1.TabPages.Remove(tabPageMeshure);
                    if (tabControl1.TabPages.Contains(tabPageNeutronMeashure))
                        tabControl1.TabPages.Remove(tabPageNeutronMeashure);
                tabControl1.SelectedTab = tabPageAlphaMeashure;

            }
                else if (device != null && device.BDType == BDType.Neutron)
                {
                    // The neutron block puts its page first, then accumulator and archive, and
                    // runs the same spectrum-grid setup as BDKG.
                    pbxBD.Image = imageListBlockDetections.Images[9];
                    if(translation.Table.ContainsKey("Neutron"))
                        lblBDType.Text = translation.Table["Neutron"];
                    else lblBDType.Text = "БДМН-Р5Д";

                    if (tabControl1.TabPages.Contains(tabPageBetaMeashure))
                        tabControl1.TabPages.Remove(tabPageBetaMeashure);
                    if (tabControl1.TabPages.Contains(tabPageAlphaMeashure))
                        tabControl1.TabPages.Remove(tabPageAlphaMeashure);

                    if (tabControl1.TabPages.Contains(tabPageMeshure))
                        tabControl1.TabPages.Remove(tabPageMeshure);
                    if (!tabControl1.TabPages.Contains(tabPageNeutronMeashure))
                        tabControl1.TabPages.Insert(0,tabPageNeutronMeashure);

                    if (!tabControl1.TabPages.Contains(tabPageAccumulator))
                        tabControl1.TabPages.Insert(1, tabPageAccumulator);
                    if (!tabControl1.TabPages.Contains(tabPageArchive))
                        tabControl1.TabPages.Insert(2, tabPageArchive);


                    // запустим ф-цию для отображения по аналогии с данными приходящими с устройства
                    InitialDGVSpectrum();
                tabControl1.SelectedTab = tabPageNeutronMeashure;
            }
                else
                {
                    // No block is identified: the picture is cleared and the label text is fixed,
                    // not translated.
                    pbxBD.Image = null;
                    lblBDType.Text = "БД не определен";
                    if (tabControl1.TabPages.Contains(tabPageBetaMeashure))
                        tabControl1.TabPages.Remove(tabPageBetaMeashure);
                    if (tabControl1.TabPages.Contains(tabPageAlphaMeashure))
                        tabControl1.TabPages.Remove(tabPageAlphaMeashure);
                    if (tabControl1.TabPages.Contains(tabPageSpectr))
                        tabControl1.TabPages.Remove(tabPageSpectr);
                    if (tabControl1.TabPages.Contains(tabPageMeshure))
                        tabControl1.TabPages.Remove(tabPageMeshure);
                    if (tabControl1.TabPages.Contains(tabPageAccumulator))
                        tabControl1.TabPages.Remove(tabPageAccumulator);
                    if (tabControl1.TabPages.Contains(tabPageArchive))
                        tabControl1.TabPages.Remove(tabPageArchive);
                    if (tabControl1.TabPages.Contains(tabPageNeutronMeashure))
                        tabControl1.TabPages.Remove(tabPageNeutronMeashure);
                tabControl1.SelectedTab = tabPageSettings;
            }
        }

        /// <summary>
        /// Writes the beta values, then the gamma rate scaled by 1,000,000 with two decimals, then
        /// the fluence and surface activity. The intensimeter label repeats BetaF. This method has
        /// no try/catch, so any exception reaches the caller.
        /// </summary>
        private void DisplayBetaGammaMeashure()
        {
            // вывод на панель БДЗБ
            lblBetaValue.Text = string.Format("{0:F1} {1} ", device.BetaGammaData.BetaF, translation.Table["1/min*sm2"]);
            lblBetaError.Text = string.Format(" {0:F0} %", device.BetaGammaData.BetaError);
            lblBetaMidRate.Text = string.Format("{0:F1} {1} ",device.BetaGammaData.fNAverageB, "");
            lblBetaInstantRate.Text = string.Format("{0:F1} {1} ", device.BetaGammaData.fImpSecB, "");

            float xn = device.BetaGammaData.fGamma * 1000000f;
            lblGammaValue.Text = string.Format("{0:F2} {1}", xn, translation.Table["mkZv/h"]);
            lblGammaError.Text = string.Format(" {0:F0} %", device.BetaGammaData.fErrorG);
            lblGammaMidRate.Text = string.Format("{0:F1} {1} ", device.BetaGammaData.fNAverageG, "");
            lblGammaInstantRate.Text = string.Format("{0:F1} {1} ", device.BetaGammaData.fImpSecG, "");

            lblBetaFluenceValue.Text = String.Format("{0:F1} {1} ", device.BetaGammaData.fFluence, translation.Table["1/sm2"]);
            lblBetaSurfActivityValue.Text = String.Format("{0:F1} {1} ", device.BetaGammaData.fSurfaceActivity, translation.Table["Bk/sm2"]);
            lblIntensimetrValue.Text = String.Format("{0:F1} {1} ", device.BetaGammaData.BetaF, translation.Table["1/min*sm2"]);

            // выводим показания
           
                lblBetaValue.ForeColor = GetTextColor(device.BetaGammaData.BetaF, device.Alarms.Alarm1Beta, device.Alarms.Alarm2Beta);
                // Beta and gamma each get the two-level text color and beep at their first alarm.
                Beep(device.BetaGammaData.BetaF, device.Alarms.Alarm1Beta);

                lblGammaValue.ForeColor = GetTextColor(xn, device.Alarms.Alarm1Gamma, device.Alarms.Alarm2Gamma);
                // The beta intensimeter color uses the same two beta alarms, with the settings
                // chart color as the default.
                Beep(xn, device.Alarms.Alarm1Gamma);Intensinetr.secondGradColor = GetIntensimeterColor(device.BetaGammaData.BetaF, device.Alarms.Alarm1Beta, device.Alarms.Alarm2Beta);


            // Invalidate queues a repaint of the intensimeter box after the new values are set.
            pbxBetaIntensimeter.Invalidate();
        }

        private void DisplayAlphaMeashure()
        {

            // AlphaQ drives the label, its color and the beep. Values have three decimals, and
            // there is no try/catch, so exceptions reach the caller.
            float val = device.AlphaData.AlphaQ;
            lblValueAlphaQ.Text = string.Format("{0:F3} {1} ", val, translation.Table["1/min*sm2"]);
            lblValueAlphaError.Text = string.Format(" {0:F0} %", device.AlphaData.AlphaError);
            lblValueAlphaVmid.Text = string.Format("{0:F3} {1} ", device.AlphaData.AlpgaV_sred, "");
            lblValueAlphaVsec.Text = string.Format("{0:F3} {1} ", device.AlphaData.AlphaV_mgnov, "");
            lblFluenceAlphaValue.Text = String.Format("{0:F3} {1} ", device.AlphaData.fFluence, translation.Table["1/sm2"]);
            lblActivityAlphaValue.Text = String.Format("{0:F3} {1} ", device.AlphaData.fSurfaceActivity, translation.Table["Bk/sm2"]);

            lblValueAlphaQ.ForeColor = GetTextColor(val, device.Alarms.Alarm1Alpha, device.Alarms.Alarm2Alpha);
            Beep(val, device.Alarms.Alarm1Alpha);

            // Queues a repaint of the alpha intensimeter box.
            pbxAlphaIntensimeter.Invalidate();
        }

        private void StopOnDeviceNotFound()
        {
            // Stop writes "Stopped" first; the not-found text then replaces it only when the
            // translation has that key.
            Stop();
            if (translation.Table.ContainsKey("deviceNotFound"))
                tsslComState.Text = translation.Table["deviceNotFound"];

            // Stop only makes this menu item visible; enabling it here makes sure it can be
            // clicked for a new start.
            stmItemAuto.Enabled = true;
        }

        private void RefreshParamsGrid()
        {
            // Redraws the grid from the current propertiesSet without reading the device again.
            DisplayParamsOnDataGridView();
        }

        private void ShowDeviceNotFound()
        {
            // Shows the same not-found message as StopOnDeviceNotFound but leaves polling and the
            // port as they are.
            if (translation.Table.ContainsKey("deviceNotFound"))
                tsslComState.Text = translation.Table["deviceNotFound"];

            stmItemAuto.Enabled = true;
        }
    }
}
