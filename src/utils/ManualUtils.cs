/*
 * Opens a manual page by appending the caller's path to a fixed base address and passing the
 * resulting address to Process.Start.
 */
using System.Diagnostics;

namespace EvroLin.SweetMagic.utils
{
    /// <summary>
    /// マニュアル用のユーティリティ
    /// </summary>
    /// 
    public class ManualUtils
    {
        /// <summary>
        /// SweetMagic公式のマニュアルページへ飛ばします。
        /// </summary>
        /// <param name="manualPage">パラメーターパスのみを指定して下さい。</param>
        public static void gotoPage(string manualPage)
        {
            string url = "http://vendor.example/sweetmagic/" + manualPage;
            Process.Start(url);
        }
    }
}
