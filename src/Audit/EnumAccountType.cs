namespace LanroVel.Audit
{
    /// <summary>
    /// A user's type; the name is the users table's "type".
    /// </summary>
    public enum EnumAccountType
    {
        admin,
        user,
    }
}
