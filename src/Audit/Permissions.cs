namespace LanroVel.Audit
{
    /// <summary>
    /// What a user of the compliance module may do; the names are kept in the users table and
    /// checked by Account.HasPermission.
    /// </summary>
    public enum Permissions
    {
        CONFIGURE_DEVICE,
        CHANGE_OPTIONS,
        VIEW_AUDIT_TRAIL,
    }
}
