/*
 * Builds an embedded chart panel for a list of loggers. A Curve fills the form, and with several
 * loggers a checked list docked on the right lets the user show or hide each logger's curve. The
 * constructor sets the show type, seeds one visible flag per logger in CurveDisplayState and
 * draws. Each later check change flips one flag and redraws the whole graph.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Controls;
using LanroVel.Models;

namespace LanroVel.Forms.Chart
{
    /// <summary>
    /// 数据曲线窗口：列表中记录仪的曲线，多台时可勾选显示哪几台
    /// </summary>
    public class Base : Form
    {
        internal readonly Curve curve = new Curve();
        internal readonly CheckedListBox lstLoggers = new CheckedListBox();
        private readonly List<Parameters> parameters;

        public Base(List<Parameters> parameters)
        {
            this.parameters = parameters;
            TopLevel = false;
            FormBorderStyle = FormBorderStyle.None;
            Dock = DockStyle.Fill;
            BackColor = Color.White;

            curve.Dock = DockStyle.Fill;
            Controls.Add(curve);
            if (parameters.Count > 1)
            {
                lstLoggers.Dock = DockStyle.Right;
                lstLoggers.CheckOnClick = true;
                foreach (Parameters p in parameters)
                {
                    // Items are added in the order of parameters, so an item's index is the index
                    // of its flag in CurveDisplayState.
                    lstLoggers.Items.Add(p.SerialNum, true);
                }
                lstLoggers.ItemCheck += (s, e) =>
                {
                    // e.NewValue is used because ItemCheck fires before the item's state changes,
                    // so reading the item here would give the old state.
                    curve.CurveDisplayState[e.Index] = e.NewValue == CheckState.Checked;
                    curve.GetGraph(parameters);
                };
                Controls.Add(lstLoggers);
            }

            // 一台记录仪按它的传感器数显示，GSP08A 内置探头只有一路；多台只显示第一路
            if (parameters.Count == 1 && parameters[0].ModelValue == ModelType.GSP08A)
            {
                curve.SetShowType(parameters[0].SensorTypeTempDesc == T._("内置") ? 1 : 0);
            }
            else
            {
                curve.SetShowType(parameters.Count == 1 ? parameters[0].SensorNumberValue : 1);
            }
            List<bool> display = new List<bool>();
            foreach (Parameters p in parameters)
            {
                display.Add(true);
            }
            curve.CurveDisplayState = display;
            curve.GetGraph(parameters);
        }
    }
}
