using System.Drawing;
using LanroVel.Conf;

namespace LanroVel.Consts
{
    /// <summary>
    /// Display defaults: formats, sentinels, fonts and the security policy in force.
    /// </summary>
    public class Default
    {
        public const string NotApplicable = "N/A";
        public const string OneDecimalPoint = "0.0";
        public const string illuminationSymbol = "*";
        /// <summary>
        /// The value a record holds where its sensor gave no reading (NC).
        /// </summary>
        public const float ErrorValueSoftware = -1000f;

        public static string DateType = "yyyy-MM-dd";
        public static string TimeType = "HH:mm:ss";
        public const string DateFormatEn = "MM/dd/yyyy";
        public static string DateTimeFormat = DateType + " " + TimeType;
        public static readonly string[] AvailableDateFormats = { "yyyy-MM-dd", "yyyy/MM/dd", "MM/dd/yyyy", "dd/MM/yyyy", "dd.MM.yyyy" };
        public static readonly string[] AvailableTimeFormats = { "HH:mm:ss", "hh:mm:ss tt" };

        public static Font EnFont = new Font("Arial", 9F);
        public static bool ExitAppNoConfirm;
        public static bool IsHookSystemMessage;
        public static SecurityPolicy SecurityPolicy = new SecurityPolicy();

        /// <summary>
        /// Rebuilds DateTimeFormat from the chosen date and time formats.
        /// </summary>
        public static void ResetDateTimeFormat()
        {
            DateTimeFormat = DateType + " " + TimeType;
        }
    }
}
