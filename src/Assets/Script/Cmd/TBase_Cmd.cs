/// <summary>
/// 所有命令的基底: 服務 Id 與工作 Id, 由 SimpleJson 寫進 "Cmd" 欄位.
/// </summary>
/// <remarks>
/// 不可有名為 Cmd_Id 的成員: 子類別的 base(Cmd_Id, ...) 要取外層類別的 Cmd_Id.
/// </remarks>
public class TBase_Cmd {
    public string Service_Id;
    public string Job_Id;

    public TBase_Cmd(string _cmd_id, string _job_id) {
        Service_Id = _cmd_id;
        Job_Id = _job_id;
    }
}
