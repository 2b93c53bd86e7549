/*
 * A Chart subclass that builds one chart area, a hidden legend and one line series in its
 * constructor, then turns mouse and keyboard input into view changes through the ChartExtension
 * methods. The key handlers keep Ctrl and Shift flags that decide what the wheel does: Shift zooms
 * Y, Ctrl zooms X with the large step, and otherwise X zooms with the small step. A left-button
 * drag saves the start point and axis minimums on MouseDown, pans on each MouseMove and stops on
 * MouseUp, which also toggles a series when its legend entry is clicked. The right button opens a
 * menu for automatic limits, fitting to the data and a logarithmic Y axis. AddYValue and
 * AddXYValue append points and lower the Y minimum to fit them.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;

namespace ZoomableChart
{
    public class ZoomableChart : Chart
    {   
        /// <summary>
        /// Current Y scale mode; protected internal so that ChartExtension.MoveTo and
        /// SetAxisScaleMode can read and set it.
        /// </summary>
        protected internal AxisScaleMode axisScaleMode = AxisScaleMode.Normal;
        protected Legend legend = new Legend();
        protected float ZoomCoefficient = 5;
        /// <summary>
        /// Wheel zoom percentage per notch while Ctrl is held.
        /// </summary>
        private float zoomHighStep = 20;
        public float ZoomHighStep
        {
            get
            {
                return zoomHighStep;
            }

            set
            {
                zoomHighStep = value;
            }
        }
        /// <summary>
        /// Wheel zoom percentage per notch without Ctrl; Shift-wheel vertical zoom also uses this
        /// step.
        /// </summary>
        private float zoomLowStep = 3;
        public float ZoomLowStep
        {
            get
            {
                return zoomLowStep;
            }

            set
            {
                zoomLowStep = value;
            }
        }
        ContextMenu ContextMenu;

        /// <summary>
        /// Series colours picked by the series' position in AddSeries; the 14 entries cover the
        /// first 14 series, and later series get no explicit colour.
        /// </summary>
        Color[] chartColorsArchive =
            {
                 Color.Green,      //1
                 Color.Blue,
                 Color.MediumVioletRed,
                 Color.LightSeaGreen,
                 Color.DarkViolet,
                 Color.Olive,
                 Color.Sienna,
                 Color.Brown,
                 Color.DarkGreen,
                 Color.SpringGreen, //10
                 Color.Teal,
                 Color.SkyBlue,
                 Color.Lime,
                 Color.DeepPink
        };

        public ZoomableChart()
        {
            InitialControl();

        }
        #region Рисуем диаграмму

        /// <summary>
        /// Input state shared by the handlers: the key flags are set in KeyDown and cleared
        /// together in KeyUp, and the drag fields are set in MouseDown and read in MouseMove.
        /// </summary>
        private Keys currentKey = Keys.None;
        private bool isKeyControlPressed = false;
        private bool isKeyShiftPressed = false;
        private bool flagDrop = false;
        private Point StartPoint;
        private double ChartAreaXMinStartPosition;
        private double ChartAreaYMinStartPosition;

        /// <summary>
        /// Инициализация всех элементов диаграммы
        /// </summary>
        private void InitialControl()
        {
            // The area is created first because the legend and the series refer to it by the name
            // ChartArea1.
            AddChartArea();

            legend.Name = "Legend1";
            legend.Alignment = StringAlignment.Far;
            legend.DockedToChartArea = "ChartArea1";
            Legends.Add(legend);
            // The legend is added but disabled, so it is not drawn until a caller enables it.
            Legends[0].Enabled = false;

            // Non-critical chart exceptions are suppressed instead of thrown.
            SuppressExceptions = true;

            AddSeries("Series");

            this.Size = new System.Drawing.Size(586, 397);
            IsSoftShadows = true;
            ((System.Collections.ObjectModel.Collection<System.Windows.Forms.DataVisualization.Charting.ChartArea>)ChartAreas)[0].ShadowColor = System.Drawing.Color.FromArgb(128, 0, 0, 0);                        //alpha, red, green, blue.
            ((System.Collections.ObjectModel.Collection<System.Windows.Forms.DataVisualization.Charting.ChartArea>)ChartAreas)[0].ShadowOffset = 3;

            this.Text = "chart1";
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.Chart1_MouseWheel);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.ZoomableChart_KeyDown);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.ZoomableChart_KeyUp);
            this.MouseEnter += new System.EventHandler(this.ZoomableChart_MouseEnter);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ZoomableChart_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ZoomableChart_MouseUp);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ZoomableChart_MouseMove);


            ContextMenu = new ContextMenu();
            MenuItem miDefaultLocation = new MenuItem("Авто", (s, e) =>
            {
                this.SetDefaultLocation();
            });
            MenuItem miAutoSize = new MenuItem("Растянуть", (s, e) =>
            {
                ChartExtension.AutoSize(this);
            });
            // Each click flips Checked itself and then switches the Y axis to logarithmic or back
            // to normal to match.
            MenuItem mItemLogarithmicMode = new MenuItem("Логарифмическая шкала");
            mItemLogarithmicMode.RadioCheck = true;
            mItemLogarithmicMode.Click += (s, e) =>
            {
                mItemLogarithmicMode.Checked = !mItemLogarithmicMode.Checked;

                if (mItemLogarithmicMode.Checked)
                {
                    this.SetAxisScaleMode(AxisScaleMode.AxisYLog10);
                }
                else
                {
                    this.SetAxisScaleMode(AxisScaleMode.Normal);
                }

            };

            MenuItem miRefresh = new MenuItem("Обновить");
            
            miRefresh.Click += (s, e) =>
            {
                SetColors(Series[0], Color.Red, 120);
            };

            ContextMenu.MenuItems.Add(miDefaultLocation);
            ContextMenu.MenuItems.Add(miAutoSize);
            ContextMenu.MenuItems.Add("-");
            ContextMenu.MenuItems.Add(mItemLogarithmicMode);


        }

        /// <summary>
        /// Gives every point of the series the same colour.
        /// </summary>
        private void SetColors(Series s, Color color, double limit)
        {
            foreach (var dp in s.Points)
            {
                dp.Color = color;


            }
        }
        /// <summary>
        /// Добавление новой области на графике
        /// </summary>
        public void AddChartArea()
        {
            // Every area added here is named ChartArea1, the name AddSeries and the legend bind
            // to.
            ChartArea area = new ChartArea();
            area.AlignmentOrientation = AreaAlignmentOrientations.Horizontal;
            area.AxisX.LabelStyle.Format = "F2";
            area.AxisY.LabelStyle.Format = "F3";
            area.Name = "ChartArea1";
            ChartAreas.Add(area);

        }



        public void AddSeries(string seriesName = "Series")
        {
            Series series = new Series();
            series.ChartArea = "ChartArea1";
            series.ChartType = SeriesChartType.Line;
            series.Legend = "Legend1";
            series.Name = seriesName;
            series.BorderWidth = 2;
            series.ShadowOffset = 2;
            series.ShadowColor = Color.FromArgb(128, 0, 0, 0);
            series.LabelAngle = 0;

            Series.Add(series);

            // n is the new series' zero-based position, used as the colour index.
            int n = Series.Count - 1;
            if (n < chartColorsArchive.Length)
            {
                series.Color = chartColorsArchive[n];
                series.BorderColor = chartColorsArchive[n];
            }
        }
        #endregion

        #region mouse events


        /// <summary>
        /// Сдвиг при перемещении курсора
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomableChart_MouseMove(object sender, MouseEventArgs e)
        {
            // Axis units per pixel: the axis span divided by the control size minus the legend's
            // Position size. For example, an X span of 100 over 500 pixels gives 0.2 units per
            // pixel, so a 50-pixel drag shifts the view by 10.
            if (flagDrop)
            {
                //одна пиксель на графике в масштабе
                double ChartWidthPixelScale = (ChartAreas[0].AxisX.Maximum - ChartAreas[0].AxisX.Minimum) / (this.Width - legend.Position.Width);
                double ChartHeightPixelScale = (ChartAreas[0].AxisY.Maximum - ChartAreas[0].AxisY.Minimum) / (this.Height - legend.Position.Height);

                // dX is positive when the cursor moves left, which moves the X range right so the
                // data follows the cursor; dY is subtracted because screen Y grows downward while
                // axis values grow upward.
                int dX = StartPoint.X - e.Location.X;
                int dY = StartPoint.Y - e.Location.Y;

                // The new position is always computed from the minimums saved at MouseDown, not
                // from the previous move, so rounding does not build up across moves.
                this.MoveTo(ChartAreaXMinStartPosition + dX * ChartWidthPixelScale, ChartAreaYMinStartPosition - dY * ChartHeightPixelScale);
            }
        }

        /// <summary>
        /// Окончание перемещения курсора при зажатой левой кнопке мыши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomableChart_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                flagDrop = false;
            }
            // Every button release, including the end of a drag, also goes through the legend hit
            // test.
            ShowHideSeriesByLegendClick(e);
        }

        /// <summary>
        /// Начало перемещения курсора при зажатой левой кнопке мыши
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomableChart_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                flagDrop = true;
                StartPoint = new Point(e.Location.X, e.Location.Y);
                // The starting minimums are captured at the moment the button goes down; MouseMove
                // adds the drag offset to them.
                ChartAreaXMinStartPosition = ChartAreas[ChartAreas.Count - 1].AxisX.Minimum;
                ChartAreaYMinStartPosition = ChartAreas[ChartAreas.Count - 1].AxisY.Minimum;
            }

            if (e.Button == MouseButtons.Right)
            {
                // The menu opens at the cursor, using control coordinates.
                ContextMenu.Show(this, new Point(e.X, e.Y));
            }

        }

        private bool ShowHideSeriesByLegendClick(MouseEventArgs e)
        {
            bool flag = false;
            try
            {

                // HitTest finds the chart element under the cursor. A click on a legend entry
                // toggles that series' BorderWidth between 2 and 0, and AutoSize skips series at
                // 0. The result is true when any element is hit, and false when nothing is hit or
                // an exception occurs.
                HitTestResult testResult = HitTest(e.X, e.Y);
                if (testResult != null)
                {
                    if (testResult.Object != null)
                    {
                        if (testResult.Object is LegendItem)
                        {
                            LegendItem objLegendItem = (LegendItem)testResult.Object;

                            if (Series[objLegendItem.SeriesName].BorderWidth == 0)
                            {
                                Series[objLegendItem.SeriesName].BorderWidth = 2;
                            }
                            else
                            {
                                Series[objLegendItem.SeriesName].BorderWidth = 0;
                            }
                        }
                        flag = true;
                    }
                }
            }
            catch (Exception)
            {

                flag = false;
            }
            return flag;
        }
        /// <summary>
        /// Selecting the control on mouse enter gives it focus, so it receives the KeyDown and
        /// KeyUp events that set the Ctrl and Shift flags.
        /// </summary>
        private void ZoomableChart_MouseEnter(object sender, EventArgs e)
        {
            this.Select();
        }
        #endregion

        #region Keys events
        private void ZoomableChart_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Any key release clears all flags at once, so releasing a different key also ends
            // Ctrl or Shift mode.
            currentKey = Keys.None;
            isKeyControlPressed = false;
            isKeyShiftPressed = false;
        }

        /// <summary>
        /// Событие, при котором определяем, была ли нажата клавиша Ctrl
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ZoomableChart_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Only the key from the latest KeyDown is kept; the Ctrl and Shift flags stay set
            // until the next KeyUp.
            currentKey = e.KeyCode;

            if (currentKey == Keys.ControlKey)
            {
                isKeyControlPressed = true;
            }
            if (currentKey == Keys.ShiftKey)
            {
                isKeyShiftPressed = true;
            }
        }
        #endregion

        #region mousewheel event

        /// <summary>
        /// Обработчик события MouseWheel для элемента управления диаграммы
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Chart1_MouseWheel(object sender, MouseEventArgs e)
        {

            // Delta is divided by the standard notch size (120), so one notch gives 1 or -1 and a
            // partial notch gives 0 through integer division. Scrolling forward zooms in and
            // scrolling back zooms out.
            int iDelta = e.Delta / SystemInformation.MouseWheelScrollDelta;

            float coefficient = zoomLowStep;


            // Shift takes priority over Ctrl and always uses the low step on the Y axis; one notch
            // forward with step 3 shrinks the Y span by 3% at each end.
            if (isKeyShiftPressed)
            {
                this.ChartVerticalZoom(iDelta * coefficient);
                return;
            }
            // Ctrl picks the high step (20 by default), so one notch narrows X by 20% at each end;
            // without Ctrl the step is 3%.
            coefficient = isKeyControlPressed ? ZoomHighStep : zoomLowStep;

            this.ChartHorizontalZoom(iDelta * coefficient);
        }
        #endregion

        #region API
        public void AddYValue(double val, int seriesIndex = 0)
        {
            // Zero is replaced with a small positive value so the point can still be drawn on a
            // logarithmic Y axis.
            if (val == 0) val = 0.00001;
            Series[seriesIndex].Points.AddY(val);
            // A Minimum at or below 0, or above the new value, is pulled down to the value. While
            // Minimum is NaN (automatic), both comparisons are false, so the axis stays automatic.
            if (ChartAreas[ChartAreas.Count - 1].AxisY.Minimum <= 0 || ChartAreas[ChartAreas.Count - 1].AxisY.Minimum > val)
            {
                ChartAreas[ChartAreas.Count - 1].AxisY.Minimum = val;
            }
        }

        public void AddXYValue(float dac, double val, int seriesIndex = 0)
        {
            // Same Y-minimum rule as AddYValue, with dac as the X value; a zero val is kept as
            // given and not replaced.
            Series[seriesIndex].Points.AddXY(dac, val);
            if (ChartAreas[ChartAreas.Count - 1].AxisY.Minimum <= 0 || ChartAreas[ChartAreas.Count - 1].AxisY.Minimum > val)
            {
                ChartAreas[ChartAreas.Count - 1].AxisY.Minimum = val;
            }
        }
        #endregion

    }
}
