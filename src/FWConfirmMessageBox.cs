/*
 * A continue/cancel prompt whose message is the new-version info string, looked up by key.
 */
namespace MivoNia
{
    /// <summary>
    /// AT-Link有新固件时询问是否升级
    /// </summary>
    public class FWConfirmMessageBox : ConfirmMessageBox
    {
        public FWConfirmMessageBox()
            : base("ATLink_New_Version_Info")
        {
        }
    }
}
