using System;
using System.ComponentModel;

///////////////////////////////////////////////////////////////
/// <summary>
/// 记录仪数据表头行索引
/// 行顺序按Excel表中从上到下顺序排列，请勿修改
/// </summary>

namespace LanroVel.Forms.DataView
{
    /// <summary>
    /// 记录仪数据表头行索引
    /// 行顺序按Excel表中从上到下顺序排列，请勿修改
    /// </summary>

    class RowIndex
    {
        /// <summary>
        /// Static fields start at 0 and nothing shown assigns them, so every row reads as 0 until
        /// some code sets it. The existing header says the order follows the spreadsheet from top
        /// to bottom.
        /// </summary>
        public static int DeviceModel;            // 型号
        public static int SerialNumber;           // 编号
        public static int LogInterval;            // 间隔
        public static int StartMode;              // 启动方式
        public static int StartDelay;             // 延时启动
        public static int StopMode;               // 停止方式
        public static int StopModeActual;         // 实际停止方式
        public static int TimeZone;               // 时区
        public static int TemperatureType;        // 温度单位
        public static int ProbeMode;              // 双通道
        public static int MultipleStartStops;     // 多次启停
        public static int PauseAllow;             // 暂停允许
        public static int InternalId;             // 内部编号

        /// <summary>
        /// The readings summary starts here, after the device settings block. Because the fields
        /// are static, one set of row positions is shared by every open recording.
        /// </summary>
        public static int Description;            // 说明
        public static int Max;                    // 最大值
        public static int Min;                    // 最小值
        public static int Average;                // 平均值
        public static int MaxHumi;                // 最大湿度
        public static int MinHumi;                // 最小湿度
        public static int AverageHumi;            // 平均湿度
        public static int Mkt;                    // MKT
        public static int StartTime;              // 启动时间
        public static int StopTime;               // 停止时间
        public static int DataSum;                // 数据总数
        public static int ElapsedTime;            // 使用时间
        /// <summary>
        /// The H*Over and L*Low rows hold alarm counts, listed from the highest temperature level
        /// down to the lowest.
        /// </summary>
        public static int H3Over;                 // 升级超温3
        public static int H2Over;                 // 升级超温2
        public static int H1Over;                 // 升级超温1
        public static int L2Low;                  // 降级超温2
        public static int L1Low;                  // 降级超温1
        public static int HumiOver;               // 高湿超湿
        public static int HumiLow;                // 低湿超湿
        public static int StorageMode;            // 存储模式
        public static int AlarmTone;              // 报警提示音
        public static int IntervalShortened;      // 自动缩短间隔
        public static int KeyTone;                // 触控提示音
    }
}
