/*
 * A continue/cancel prompt that takes all its texts from its own resources.
 */
namespace MivoNia
{
    /// <summary>
    /// 下载的数据未启用访问保护（FAP）时的提示
    /// </summary>
    public class FAPMessageBox : ConfirmMessageBox
    {
        public FAPMessageBox()
            : base(null)
        {
        }
    }
}
