/*
 * Holds settings and summary data for drawing a temperature and humidity chart: the target picture
 * box, probe mode and curve visibility, maximum, minimum and average values, record count and time
 * span, marked records, and the pens, font, text formats, axis ranges and special values used for
 * drawing. It has no behaviour beyond the constructor, which gives most pens, the font, the
 * formats and the ranges a default. Each Pen and the Font are GDI+ objects created per instance,
 * and this class never disposes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Models;

namespace LanroVel.Libs.Chart
{
    public class CurveParClass
    {
        public PictureBox MasterPicture { get; set; }

        public string ProbeMode { get; set; }

        /// <summary>
        /// Starts null; the constructor creates neither this list nor MarkRecordList, so both stay
        /// null until assigned.
        /// </summary>
        public List<bool> CurveDisplayState { get; set; }

        public float MaxTem { get; set; }

        public float MinTem { get; set; }

        public float AverageTem { get; set; }

        public float MaxHum { get; set; }

        public float MinHum { get; set; }

        public float AverageHum { get; set; }

        public int Int_dataCount { get; set; }

        public DateTime Dt_beginTime { get; set; }

        public DateTime Dt_endTime { get; set; }

        public int ContinuousWork { get; set; }

        public List<Record> MarkRecordList { get; set; }

        public int ProbeModeHum { get; set; }

        public int XAxisStyle { get; set; }

        public int CurveShowType { get; set; }

        /// <summary>
        /// Some pens are assigned more than once below, and only the last assignment lasts, so a
        /// default must be changed at its final assignment. After construction BreakLine is 1 pixel
        /// wide in the frame colour, AlarmUpNoteTemPen has the alarm-up temperature colour,
        /// ErrorPen is dark grey at width 2, and NormalNoteHumPen stays null.
        /// </summary>
        public CurveParClass()
        {
            CurvePen1 = new Pen(Color.Black, 1);
            CurvePen2 = new Pen(Color.Green, 1);
            CurvePen3 = new Pen(Color.YellowGreen, 1);
            CurvePen4 = new Pen(Color.Purple, 1);
            CurvePen5 = new Pen(Color.Brown, 1);
            CurvePen6 = new Pen(Color.LightSalmon, 1);
            CurvePen7 = new Pen(Color.BlueViolet, 1);
            CurvePen8 = new Pen(Color.Olive, 1);
            CurvePen9 = new Pen(Color.SteelBlue, 1);
            CurvePen10 = new Pen(Color.Khaki, 1);

            NormalTemPen = new Pen(Color.Black, 1f);
            NormalHumPen = new Pen(Color.Green, 1f);
            AlarmUpTemPen = new Pen(Color.Red, 1.5f);
            AlarmDownTemPen = new Pen(Color.DodgerBlue, 1.5f);
            AlarmUpHumPen = new Pen(Color.DarkRed, 1.5f);
            AlarmDownHumPen = new Pen(Color.DarkBlue, 1.5f);
            ErrorPen = new Pen(Color.DarkGray, 2f);
            MarkPen = new Pen(Color.LimeGreen, 1f);
            PausePen = new Pen(Color.DarkGray, 1f);

            // Arial at 8 points, since the Font constructor without a unit measures in points.
            FrameFont = new Font("Arial", 8);
            FramePen = new Pen(Color.Black, 5f);
            // Each description and note pen copies the colour of its source pen at this moment and
            // draws 5 to 6 pixels wide; a later colour change on the source pen does not reach it.
            FrameDescPen = new Pen(FramePen.Color, 5f);
            NormalNoteTemPen = new Pen(NormalTemPen.Color, 5f);
            AlarmUpNoteTemPen = new Pen(AlarmUpTemPen.Color, 5f);
            AlarmDownNoteTemPen = new Pen(AlarmDownTemPen.Color, 5f);
            AlarmUpNoteHumPen = new Pen(AlarmUpHumPen.Color, 5f);
            AlarmDownNoteHumPen = new Pen(AlarmDownHumPen.Color, 5f);
            // This pen in the error colour is replaced further down by one in the alarm-up
            // temperature colour, which is what remains.
            AlarmUpNoteTemPen = new Pen(ErrorPen.Color, 5f);
            BreakLine = new Pen(NormalTemPen.Color, 6f);

            BackGroundColor = Color.White;
            // Fully opaque grey with 185 in each colour channel.
            DottedLineYAxis = new Pen(Color.FromArgb(255, 185, 185, 185), 1f);
            DottedLineYAxis.DashStyle = DashStyle.Dash;// 给水平分割线设置样式
            // Replaces the 6-pixel BreakLine made above with a 1-pixel pen; the frame colour is
            // black, the same colour as before.
            BreakLine = new Pen(FramePen.Color, 1);

            MarkDescPen = new Pen(MarkPen.Color, 6f);
            FrameDescPen = new Pen(FramePen.Color, 5f);
            NormalNoteTemPen = new Pen(NormalTemPen.Color, 5f);
            AlarmUpNoteTemPen = new Pen(AlarmUpTemPen.Color, 5f);
            AlarmDownNoteTemPen = new Pen(AlarmDownTemPen.Color, 5f);
            AlarmUpNoteHumPen = new Pen(AlarmUpHumPen.Color, 5f);
            AlarmDownNoteHumPen = new Pen(AlarmDownHumPen.Color, 5f);
            ErrorNotePen = new Pen(ErrorPen.Color, 5f);

            // These are .NET custom format strings: HH is the 24-hour clock, so 3 p.m. shows as
            // 15:00:00, and MM is the month while mm would be minutes.
            DateFormat = "yyyy-MM-dd";
            TimeFormat = "HH:mm:ss";
            // Recreated with the same colour and width; ErrorNotePen already copied the colour, so
            // this does not change it.
            ErrorPen = new Pen(Color.DarkGray, 2f);
            MarkDisable = false;

            export = false;
            CurveShowType = 0;

            // Text drawn with this format runs right to left.
            FrameDescFormat = new StringFormat(StringFormatFlags.DirectionRightToLeft);//新建一个信息格式对象
            MarkDescTem = new Pen(Color.Black, 6f);
            MarkDescHum = new Pen(Color.Green, 6f);
            this.YAxisSeparateNumbre = 6;
            // Both the temperature and the humidity range start as 0 to 100.
            this.UpRangeTem = 100;
            this.DownRangeTem = 0;
            this.UpRangeHum = 100;
            this.DownRangeHum = 0;
            // The alarm line pens are copies of the alarm curve pens, so only the limit lines are dashed.
            this.AlarmLineUPPen = (Pen)this.AlarmUpTemPen.Clone();
            this.AlarmLineUPPen.DashStyle = DashStyle.Dash;
            this.AlarmLineDownPen = (Pen)this.AlarmDownTemPen.Clone();
            this.AlarmLineDownPen.DashStyle = DashStyle.Dash;
            this.ErrorTempNegative = -100;
            this.USBTempVAL = -101;
            this.LowDataVAL = 111;
            // A plain letter, without a degree sign.
            TemUnit = "C";
        }

        public Pen CurvePen1 { get; set; }

        public Pen CurvePen2 { get; set; }

        public Pen CurvePen3 { get; set; }

        public Pen CurvePen4 { get; set; }

        public Pen CurvePen5 { get; set; }

        public Pen CurvePen6 { get; set; }

        public Pen CurvePen7 { get; set; }

        public Pen CurvePen8 { get; set; }

        public Pen CurvePen9 { get; set; }

        public Pen CurvePen10 { get; set; }

        public Pen NormalTemPen { get; set; }

        public Pen NormalHumPen { get; set; }

        public Pen AlarmUpTemPen { get; set; }

        public Pen AlarmDownTemPen { get; set; }

        public Pen AlarmUpHumPen { get; set; }

        public Pen AlarmDownHumPen { get; set; }

        public Pen ErrorPen { get; set; }

        public Pen MarkPen { get; set; }

        public Pen MarkDescPen { get; set; }

        public bool MarkDisable { get; set; }

        public Pen PausePen { get; set; }

        public Pen FrameDescPen { get; set; }

        public Pen NormalNoteTemPen { get; set; }

        public Pen NormalNoteHumPen { get; set; }

        public Pen AlarmUpNoteTemPen { get; set; }

        public Pen AlarmDownNoteTemPen { get; set; }

        public Pen AlarmUpNoteHumPen { get; set; }

        public Pen AlarmDownNoteHumPen { get; set; }

        public Pen ErrorNotePen { get; set; }

        public Pen MarkDescTem { get; set; }

        public Pen MarkDescHum { get; set; }

        public Font FrameFont { get; set; }

        public Pen FramePen { get; set; }

        public StringFormat FrameDescFormat { get; set; }

        public Color BackGroundColor { get; set; }

        public Pen DottedLineYAxis { get; set; }

        public Pen BreakLine { get; set; }

        public string DateFormat { get; set; }

        public string TimeFormat { get; set; }

        /// <summary>
        /// Starts null; the constructor does not set it.
        /// </summary>
        public Record ImmediateRecord { get; set; }

        public bool export { get; set; }

        /// <summary>
        /// 曲线的最大线条数目
        /// </summary>
        public static int CurveMaxNumber = 10;

        public int YAxisSeparateNumbre { get; set; }

        public float UpRangeTem { get; set; }

        public float DownRangeTem { get; set; }

        public float UpRangeHum { get; set; }

        public float DownRangeHum { get; set; }

        public Pen AlarmLineUPPen { get; set; }

        public Pen AlarmLineDownPen { get; set; }

        public float ErrorTempNegative { get; set; }

        /// <summary>
        /// USB显示的找不到探头
        /// </summary>
        public float USBTempVAL { get; set; }

        public float LowDataVAL { get; set; }

        public string TemUnit { get; set; }
    }
}
