/// <summary>
/// Login milestones that MCLog reports.
/// </summary>
public enum EReportLogin
{
    ConnGate,
    GetImsdkLogin,
    GetRoleLogin,
    LoginEnd,
    GuildVist,
}
