/*
 * A continue/cancel prompt whose message and button texts all come from its own resources.
 */
namespace MivoNia
{
    /// <summary>
    /// 下载的BLE数据未启用BLE访问保护时的提示
    /// </summary>
    public class FAPBLEMessageBox : ConfirmMessageBox
    {
        public FAPBLEMessageBox()
            : base(null)
        {
        }
    }
}
