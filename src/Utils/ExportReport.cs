using System;
using LanroVel.ExportLogsHelper;
using iTextSharp.text;
using iTextSharp.text.pdf;
using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.Util;


namespace LanroVel.Utils
{
    [Serializable]
    partial class ExportReport
    {
        Db db = Db.GetDb();

        public static Boolean IsWin7
        {
            // Windows 7 reports version 6.1; Vista (6.0) and 8/8.1 (6.2, 6.3) share major 6, so
            // the minor must match too.
            get { return (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1); }
        }
        public static bool IsWin10
        {
            // Without an application manifest declaring Windows 10 support, OSVersion reports 6.2
            // there, so this returns false.
            get { return (Environment.OSVersion.Version.Major == 10); }
        }
        private int parameterID;

        public ExportReport(int parameterID)
        {
            this.parameterID = parameterID;
        }
    }
}
