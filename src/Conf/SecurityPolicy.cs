namespace LanroVel.Conf
{
    /// <summary>
    /// The compliance module's security policy (config "SecurityPolicy").
    /// </summary>
    public class SecurityPolicy
    {
        /// <summary>Minutes without input before the program locks; 0 never locks.</summary>
        public int InactiveTimeout = 10;
        /// <summary>Days a password stays valid; 0 never expires.</summary>
        public int PasswordExpiryDays = 90;
        public int MinPasswordLength = 6;
    }
}
