/*
 * A continue/cancel prompt whose message is the FAP-conflict info string, looked up by key.
 */
namespace MivoNia
{
    /// <summary>
    /// 访问保护等级与用户系统数据文件中的FAP值冲突时的提示
    /// </summary>
    public class FAPConflictMessageBox : ConfirmMessageBox
    {
        public FAPConflictMessageBox()
            : base("Download_FAPConflict_Error_Info")
        {
        }
    }
}
