using System;
using System.Collections.Generic;
using LanroVel.Consts;

namespace LanroVel.Models
{
    /// <summary>
    /// A USB (HID) logger's parameters, as DataFactory reads them.
    /// </summary>
    [Serializable]
    public class USBParameters : Parameters
    {
        public int DeviceStateValue;
        public int FirmwareVersionValue;
        public int PdfLanguageValue;
        public int AlarmModeHumiValue;
        public int ShadowNumber;
        public int MarkCountAvailable;
        public int RecordCount;
        public int ReasonableTimeTempValue;
        public int ReasonableTimeHumiValue;
        public string ReasonableTimeHumiDSC = "";
        public bool DeviceNameSetAvailable;
        public bool IsCompatible = true;
        public bool JalnoDor;
        public DateTime FirstRecordTimeValue;
        public DateTime LastRecordTimeValue;
        public string[] AlarmTypeUpperTempDesc = { "", "", "" };
        public string[] AlarmTypeLowerTempDesc = { "", "", "" };
        public string[] AlarmTypeUpperHumiDesc = { "", "", "" };
        public string[] AlarmTypeLowerHumiDesc = { "", "", "" };
        public List<Record> MarkRecordList = new List<Record>();

        public USBParameters()
        {
            DeviceProtocolMode = Enums.ProtocolMode.USB;
        }

        /// <summary>
        /// The TL100 family (TL100*, TLB100*).
        /// </summary>
        public bool IsTlogProduct()
        {
            switch (ModelValue)
            {
                case ModelType.TL100:
                case ModelType.TL100E:
                case ModelType.TL100H:
                case ModelType.TL100EH:
                case ModelType.TL100EC:
                case ModelType.TL100EL:
                case ModelType.TLB100:
                case ModelType.TLB100H:
                case ModelType.TLB100E:
                case ModelType.TLB100EH:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// A logger sold under the JalnoDor brand (the brand flag of its parameter block).
        /// </summary>
        public bool isJalnoDorProduct()
        {
            return JalnoDor;
        }
    }
}
