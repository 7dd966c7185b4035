/*
 * Draws one or more loggers' records as reading-against-time curves into a bitmap shown by a
 * docked PictureBox, and can save that bitmap as a PNG for the mail and the report. GetGraph is
 * the entry point: it scans the shown loggers for the time span and the temperature range,
 * covering both readings and set limits, and pads that range. It then draws the frame, the alarm
 * lines, the curves, the marks and the legend. Resizing redraws the list GetGraph last received.
 * SetShowType must come before GetGraph, since GetGraph reads CurveShowType to decide whether the
 * second sensor and its axis are drawn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Libs.Chart;
using LanroVel.Models;

namespace LanroVel.Controls
{
    /// <summary>
    /// 数据曲线：一台或多台记录仪的读数对时间的曲线，带报警上下限和标记
    /// </summary>
    public class Curve : UserControl
    {
        /// <summary>
        /// SaveBtmp() 保存的曲线图片，邮件和报表从这里取图
        /// </summary>
        public static readonly string PicPath = Path.Combine(Path.GetTempPath(), "LanroVelCurve.png");

        /// <summary>
        /// The plot rectangle is inset by these margins: the left and right ones hold the two axes'
        /// scale labels, and the bottom one holds the time labels and the legend row.
        /// </summary>
        private const int MarginLeft = 60, MarginRight = 60, MarginTop = 30, MarginBottom = 60;

        private readonly CurveParClass curvePar = new CurveParClass();
        /// <summary>
        /// The list last drawn, kept so that a resize can redraw it; it stays empty until the first
        /// GetGraph call.
        /// </summary>
        private List<Parameters> parameters = new List<Parameters>();

        /// <summary>
        /// 每台记录仪一项：是否显示它的曲线
        /// </summary>
        public List<bool> CurveDisplayState
        {
            get { return curvePar.CurveDisplayState; }
            set { curvePar.CurveDisplayState = value; }
        }

        internal PictureBox MasterPicture { get { return curvePar.MasterPicture; } }

        public Curve()
        {
            Size = new Size(900, 450);
            curvePar.CurveDisplayState = new List<bool>();
            curvePar.MasterPicture = new PictureBox { Dock = DockStyle.Fill, BackColor = curvePar.BackGroundColor };
            Controls.Add(curvePar.MasterPicture);
            // Redraws at the new size, but only once a non-empty list has been drawn.
            SizeChanged += (s, e) => { if (parameters.Count > 0) GetGraph(parameters); };
        }

        /// <summary>
        /// 按记录仪的传感器数设置显示方式（传感器数 0 或 3 有第二路读数）：
        /// CurveShowType 0 只画第一路（温度），1 两路都画
        /// </summary>
        public void SetShowType(int sensorNumber)
        {
            curvePar.CurveShowType = (sensorNumber == 0 || sensorNumber == 3) ? 1 : 0;
        }

        /// <summary>
        /// 读数是否有效：NC、找不到探头、低电压等记为 -1000 及以下
        /// </summary>
        private static bool IsValid(object value)
        {
            // A DBNull cell is rejected before the cast, which would otherwise throw; the test is
            // strictly greater, so -1000 itself is invalid.
            return value != DBNull.Value && (float)value > Default.ErrorValueSoftware;
        }

        private bool Shown(int index)
        {
            // Loggers beyond the end of CurveDisplayState count as shown, so an empty or short
            // list hides nothing.
            return index >= CurveDisplayState.Count || CurveDisplayState[index];
        }

        /// <summary>
        /// 画出列表中各记录仪的曲线到 MasterPicture
        /// </summary>
        public void GetGraph(List<Parameters> list)
        {
            parameters = list;
            bool twoSensors = curvePar.CurveShowType == 1;
            bool single = list.Count == 1;
            curvePar.DateFormat = Default.DateType;
            curvePar.TimeFormat = Default.TimeType;

            // 时间和读数的范围（含报警限）
            curvePar.MaxTem = float.MinValue;
            curvePar.MinTem = float.MaxValue;
            curvePar.Dt_beginTime = DateTime.MaxValue;
            curvePar.Dt_endTime = DateTime.MinValue;
            curvePar.Int_dataCount = 0;
            // Only shown loggers set the span. Value2 readings never widen this range, so the
            // humidity axis keeps curvePar's own range, while both temperature limit sides are
            // included so that set limits fall inside the axis.
            for (int i = 0; i < list.Count; i++)
            {
                if (!Shown(i)) continue;
                foreach (DataRow row in list[i].RecordDT.Rows)
                {
                    DateTime time = (DateTime)row["Time"];
                    if (time < curvePar.Dt_beginTime) curvePar.Dt_beginTime = time;
                    if (time > curvePar.Dt_endTime) curvePar.Dt_endTime = time;
                    curvePar.Int_dataCount++;
                    if (IsValid(row["Value1"])) Widen((float)row["Value1"]);
                }
                foreach (float limit in Limits(list[i], true, true)) Widen(limit);
                foreach (float limit in Limits(list[i], true, false)) Widen(limit);
            }
            // With no shown records, the previous axis range is reused and one hour from now is
            // drawn, so the scale arithmetic below still has a non-empty span.
            if (curvePar.Int_dataCount == 0)
            {
                curvePar.MinTem = curvePar.DownRangeTem;
                curvePar.MaxTem = curvePar.UpRangeTem;
                curvePar.Dt_beginTime = DateTime.Now;
                curvePar.Dt_endTime = curvePar.Dt_beginTime.AddHours(1);
            }
            // Pads the range by a tenth of it, at least 1, and rounds outward: readings from 2.3
            // to 8.0 give a pad of 1 and an axis of 1 to 9, and readings from 0 to 30 give a pad
            // of 3 and an axis of -3 to 33.
            float pad = Math.Max(1f, (curvePar.MaxTem - curvePar.MinTem) / 10f);
            curvePar.UpRangeTem = (float)Math.Ceiling(curvePar.MaxTem + pad);
            curvePar.DownRangeTem = (float)Math.Floor(curvePar.MinTem - pad);
            // A single record, or several records at one time, would make TimeX divide by a zero
            // span, so one minute is added instead.
            if (curvePar.Dt_endTime <= curvePar.Dt_beginTime) curvePar.Dt_endTime = curvePar.Dt_beginTime.AddMinutes(1);

            // The bitmap is at least 400 by 250, which leaves the plot at least 280 by 160 after
            // the margins even while the control is collapsed.
            int width = Math.Max(Width, 400), height = Math.Max(Height, 250);
            Bitmap bmp = new Bitmap(width, height);
            Rectangle plot = new Rectangle(MarginLeft, MarginTop, width - MarginLeft - MarginRight, height - MarginTop - MarginBottom);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(curvePar.BackGroundColor);
                DrawFrame(g, plot, twoSensors);
                Pen[] pens = { curvePar.CurvePen1, curvePar.CurvePen2, curvePar.CurvePen3, curvePar.CurvePen4, curvePar.CurvePen5,
                    curvePar.CurvePen6, curvePar.CurvePen7, curvePar.CurvePen8, curvePar.CurvePen9, curvePar.CurvePen10 };
                // Pens are taken by logger position, so a hidden logger keeps its colour slot and
                // the others do not shift colour.
                for (int i = 0; i < list.Count && i < CurveParClass.CurveMaxNumber; i++)
                {
                    if (!Shown(i)) continue;
                    Parameters p = list[i];
                    // 一台记录仪时超限的读数用报警颜色画，多台时每台一种颜色
                    if (single)
                    {
                        foreach (float limit in Limits(p, true, true)) g.DrawLine(curvePar.AlarmLineUPPen, plot.Left, TemY(plot, limit), plot.Right, TemY(plot, limit));
                        foreach (float limit in Limits(p, true, false)) g.DrawLine(curvePar.AlarmLineDownPen, plot.Left, TemY(plot, limit), plot.Right, TemY(plot, limit));
                        if (twoSensors)
                        {
                            foreach (float limit in Limits(p, false, true)) g.DrawLine(curvePar.AlarmUpHumPen, plot.Left, HumY(plot, limit), plot.Right, HumY(plot, limit));
                            foreach (float limit in Limits(p, false, false)) g.DrawLine(curvePar.AlarmDownHumPen, plot.Left, HumY(plot, limit), plot.Right, HumY(plot, limit));
                        }
                    }
                    DrawLine(g, plot, p, "Value1", single ? curvePar.NormalTemPen : pens[i], single);
                    if (twoSensors)
                    {
                        DrawLine(g, plot, p, "Value2", single ? curvePar.NormalHumPen : pens[i], single);
                    }
                    if (!curvePar.MarkDisable)
                    {
                        foreach (DataRow row in p.RecordDT.Rows)
                        {
                            // The pattern test skips DBNull marks and draws only rows marked true,
                            // each as a full-height vertical line at its time.
                            if (row["Mark"] is bool mark && mark)
                            {
                                float x = TimeX(plot, (DateTime)row["Time"]);
                                g.DrawLine(curvePar.MarkPen, x, plot.Top, x, plot.Bottom);
                            }
                        }
                    }
                    // 图例
                    float legendX = plot.Left + 120 * i;
                    // Legend entries step 120 pixels by logger index, so hidden loggers leave
                    // gaps. With one logger the note pen is used; otherwise the entry is a 5-pixel
                    // line in that logger's curve colour.
                    g.DrawLine(single ? curvePar.NormalNoteTemPen : new Pen(pens[i].Color, 5f), legendX, height - 12, legendX + 15, height - 12);
                    g.DrawString(p.SerialNum, curvePar.FrameFont, Brushes.Black, legendX + 18, height - 19);
                }
            }
            // The new bitmap is assigned before the old one is disposed, so the PictureBox never
            // holds a disposed image.
            Image old = curvePar.MasterPicture.Image;
            curvePar.MasterPicture.Image = bmp;
            if (old != null) old.Dispose();
        }

        /// <summary>
        /// 记录仪设定的上限或下限（不用的限值除外）
        /// </summary>
        private static List<float> Limits(Parameters p, bool temperature, bool upperSide)
        {
            List<float> limits = new List<float>();
            // An alarm that is off yields no limits: for temperature when AlarmModeTempValue is 0,
            // and for the second sensor when Sensor2AlarmAviable is false.
            if (temperature ? p.AlarmModeTempValue == 0 : !p.Sensor2AlarmAviable) return limits;
            float[] upper = temperature ? p.UpperLimitTempValue : p.UpperLimitHumiValue;
            float[] lower = temperature ? p.LowerLimitTempValue : p.LowerLimitHumiValue;
            float unused = upperSide ? (temperature ? Public.UnsedUpperSensor1(p) : Public.UnsedUpperSensor2(p))
                                     : (temperature ? Public.UnsedLowerSensor1(p) : Public.UnsedLowerSensor2(p));
            // Example: a serial logger's arrays are {8, 3276.7, 3276.7} upper and {2, -3276.8,
            // -3276.8} lower, so levels 1 and 2 match the unused value and only level 0 (8 or 2)
            // is returned.
            for (int i = 0; i < upper.Length; i++)
            {
                float limit = upperSide ? upper[i] : lower[i];
                // 上下限相同（都为 0）的一级未设置
                if (limit != unused && upper[i] != lower[i]) limits.Add(limit);
            }
            return limits;
        }

        private void Widen(float value)
        {
            if (value > curvePar.MaxTem) curvePar.MaxTem = value;
            if (value < curvePar.MinTem) curvePar.MinTem = value;
        }

        /// <summary>
        /// Maps a time linearly across the plot: with a span from 10:00 to 11:00, 10:15 lies a
        /// quarter of the width from the left edge.
        /// </summary>
        private float TimeX(Rectangle plot, DateTime time)
        {
            double span = (curvePar.Dt_endTime - curvePar.Dt_beginTime).TotalSeconds;
            return plot.Left + (float)((time - curvePar.Dt_beginTime).TotalSeconds / span * plot.Width);
        }

        /// <summary>
        /// Maps a reading to a height, with larger values higher: on an axis from 1 to 9, a reading
        /// of 5 lands midway between bottom and top.
        /// </summary>
        private float TemY(Rectangle plot, float value)
        {
            return plot.Bottom - (value - curvePar.DownRangeTem) / (curvePar.UpRangeTem - curvePar.DownRangeTem) * plot.Height;
        }

        private float HumY(Rectangle plot, float value)
        {
            return plot.Bottom - (value - curvePar.DownRangeHum) / (curvePar.UpRangeHum - curvePar.DownRangeHum) * plot.Height;
        }

        /// <summary>
        /// 坐标框、水平分割线、刻度和时间
        /// </summary>
        private void DrawFrame(Graphics g, Rectangle plot, bool twoSensors)
        {
            Pen frame = new Pen(curvePar.FramePen.Color, 1f);
            g.DrawRectangle(frame, plot);
            int n = curvePar.YAxisSeparateNumbre;
            // Divides the height into YAxisSeparateNumbre bands with labels at all n+1 edges; only
            // the inner edges get dotted lines, since the outer ones are the frame.
            for (int i = 0; i <= n; i++)
            {
                float y = plot.Bottom - plot.Height * i / (float)n;
                if (i > 0 && i < n) g.DrawLine(curvePar.DottedLineYAxis, plot.Left, y, plot.Right, y);
                float tem = curvePar.DownRangeTem + (curvePar.UpRangeTem - curvePar.DownRangeTem) * i / n;
                g.DrawString(tem.ToString(Default.OneDecimalPoint), curvePar.FrameFont, Brushes.Black, plot.Left - 5, y - 6, curvePar.FrameDescFormat);
                if (twoSensors)
                {
                    float hum = curvePar.DownRangeHum + (curvePar.UpRangeHum - curvePar.DownRangeHum) * i / n;
                    g.DrawString(hum.ToString(Default.OneDecimalPoint), curvePar.FrameFont, Brushes.Green, plot.Right + 5, y - 6);
                }
            }
            // 时间刻度按宽度取数目，免得文字重叠
            int columns = Math.Max(1, plot.Width / 120);
            // Example: a plot 780 wide gives 6 columns and 7 time labels, each a date over a time,
            // shifted 30 pixels left to sit roughly centred on its tick.
            for (int i = 0; i <= columns; i++)
            {
                DateTime time = curvePar.Dt_beginTime.AddSeconds((curvePar.Dt_endTime - curvePar.Dt_beginTime).TotalSeconds * i / columns);
                float x = plot.Left + plot.Width * i / (float)columns;
                g.DrawString(time.ToString(curvePar.DateFormat) + "\n" + time.ToString(curvePar.TimeFormat), curvePar.FrameFont, Brushes.Black, x - 30, plot.Bottom + 4);
            }
            g.DrawString(Public.Sensor1Name + "(" + Public.Sensor1Unit + ")", curvePar.FrameFont, Brushes.Black, 5, 8);
            if (twoSensors)
            {
                g.DrawString(Public.Sensor2Name + "(" + Public.Sensor2Unit + ")", curvePar.FrameFont, Brushes.Green, plot.Right - 20, 8);
            }
        }

        /// <summary>
        /// 画一路读数；无效读数和暂停处断开，单台记录仪超限的段用报警颜色
        /// </summary>
        private void DrawLine(Graphics g, Rectangle plot, Parameters p, string column, Pen pen, bool alarmColours)
        {
            bool first = column == "Value1";
            // Only the level-0 limits colour the curve, and only when a reading is strictly past
            // them, so a reading equal to a limit keeps the normal pen.
            float upper = first ? p.UpperLimitTempValue[0] : p.UpperLimitHumiValue[0];
            float lower = first ? p.LowerLimitTempValue[0] : p.LowerLimitHumiValue[0];
            bool limited = first ? p.AlarmModeTempValue != 0 : p.Sensor2AlarmAviable;
            PointF? last = null;
            foreach (DataRow row in p.RecordDT.Rows)
            {
                // An invalid or paused reading breaks the line, so the next valid point starts a
                // new run instead of joining across the gap.
                if (!IsValid(row[column]) || (row["Pause"] is bool pause && pause))
                {
                    last = null;
                    continue;
                }
                float value = (float)row[column];
                PointF point = new PointF(TimeX(plot, (DateTime)row["Time"]), first ? TemY(plot, value) : HumY(plot, value));
                Pen use = pen;
                // A segment takes the colour of its end point: a rise from 7 to 9 with an upper
                // limit of 8 is drawn wholly in the upper alarm colour.
                if (alarmColours && limited && value > upper) use = first ? curvePar.AlarmUpTemPen : curvePar.AlarmUpHumPen;
                else if (alarmColours && limited && value < lower) use = first ? curvePar.AlarmDownTemPen : curvePar.AlarmDownHumPen;
                // A point with no valid predecessor is drawn as a 2-pixel circle, so isolated
                // readings stay visible.
                if (last.HasValue) g.DrawLine(use, last.Value, point);
                else g.DrawEllipse(use, point.X - 1, point.Y - 1, 2, 2);
                last = point;
            }
        }

        /// <summary>
        /// 把曲线图片保存到 PicPath
        /// </summary>
        public void SaveBtmp()
        {
            // The picture's image is set only by GetGraph, so this needs a prior draw;
            // Email.ExportReportExcel passes PicPath on to the report.
            curvePar.MasterPicture.Image.Save(PicPath, ImageFormat.Png);
        }
    }
}
