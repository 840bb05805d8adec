/*
 * Confirmation box built on ConfirmMessageBox with the fixed key ICP_New_Version_Info.
 */
namespace MivoNia
{
    /// <summary>
    /// 工具有新版本时询问是否下载
    /// </summary>
    public class VersionConfirmMessageBox : ConfirmMessageBox
    {
        public VersionConfirmMessageBox()
            : base("ICP_New_Version_Info")
        {
        }
    }
}
