/*
 * Chooses the USB or serial Excel report layout from the runtime type of a logger's parameters,
 * then writes the bytes of the resulting memory stream to a file.
 */
using System;
using System.IO;
using LanroVel.Models;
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
            // True only for OS version 6.1; 6.2 or 10.0 gives false.
            get { return (Environment.OSVersion.Version.Major == 6 && Environment.OSVersion.Version.Minor == 1); }
        }
        private int parameterID;

        public ExportReport(int parameterID)
        {
            this.parameterID = parameterID;
        }

        /// <summary>
        /// Writes the Excel report of one logger, in the USB or the serial layout, to path.
        /// </summary>
        public bool ExportExcelSingle(Parameters par, string path, string time, string picPath)
        {
            // Any parameters that are not USBParameters go through the serial cast, so other
            // subtypes throw InvalidCastException.
            MemoryStream ms = par is USBParameters ? ExportExcelSingleUsb((USBParameters)par, time, picPath) : ExportExcelSingleCom((COMParameters)par, time, picPath);
            // Replaces any existing file at path.
            File.WriteAllBytes(path, ms.ToArray());
            return true;
        }
    }
}
