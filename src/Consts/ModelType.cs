/*
 * Names the integer model codes that loggers report as ModelValue, as compile-time constants in
 * two groups. The serial codes run from 1 to 12 and equal the indexes of COMCommand.ModelNames,
 * which Connection uses to turn a parameter block's model number into a name.
 */
namespace LanroVel.Consts
{
    /// <summary>
    /// The model codes that loggers report (ModelValue).
    /// </summary>
    public class ModelType
    {
        // USB (HID) loggers
        public const int ET6 = 4097;
        public const int ET8F = 4098;
        public const int ET8S = 4099;
        public const int ET8T = 4100;
        public const int ET8TE = 4101;
        public const int ET8TH = 4102;
        public const int ET11P = 4103;
        public const int ET21 = 4104;
        public const int ET51 = 4105;
        public const int ET51H = 4106;
        public const int ET5P = 4107;
        public const int ET18 = 4108;
        public const int ET19 = 4109;
        public const int ET55 = 4110;
        public const int ET20 = 4111;
        public const int ET20H = 4112;
        public const int MSL1 = 4113;
        public const int MSL1H = 4114;
        public const int ET106 = 4115;
        public const int ET106TH = 4116;
        public const int ET106BIO = 4117;
        public const int ET8PTE = 4118;
        public const int ET8THE = 4119;
        public const int TL100 = 4120;
        public const int TL100E = 4121;
        public const int TL100H = 4122;
        public const int TL100EH = 4123;
        /// <summary>
        /// GSP08A and ET8BLE sit outside the consecutive run from 4097 to 4130 that the other USB
        /// codes fill.
        /// </summary>
        public const int GSP08A = 53256;
        public const int ET8BLE = 12293;
        public const int TL100EC = 4124;
        public const int TLB100 = 4125;
        public const int TLB100H = 4126;
        public const int TLB100E = 4127;
        public const int TLB100EH = 4128;
        public const int TL100EL = 4129;
        public const int ET8UTE = 4130;
        // serial loggers
        public const int EC4A = 1;
        public const int EC4C = 2;
        public const int GSP06 = 3;
        public const int RC4 = 4;
        public const int RC4HA = 5;
        public const int RC4HC = 6;
        public const int RC4HD = 7;
        public const int RC4HE = 8;
        public const int RC5 = 9;
        public const int RC61 = 10;
        public const int RC61S = 11;
        /// <summary>
        /// GSP08 is the last index of COMCommand.ModelNames, so a new serial code also needs a name
        /// appended there, or Connection rejects it as an unsupported model.
        /// </summary>
        public const int GSP08 = 12;
    }
}
