/*
 * Maps application information. currentAppInfo builds a new instance filled with a fixed id, name
 * and version on each call, so every caller gets its own object that it can change.
 */
namespace EvroLin.SweetMagic.data {
    /// <summary>
    /// アプリケーションの情報をマッピングするためのクラス。
    /// </summary>
    public class AppInfo {

        public int appId { get; set; }
        public string appName { get; set; }
        public int majorVersion { get; set; }
        public int minorVersion { get; set; }

        public static AppInfo currentAppInfo() {
            AppInfo info = new AppInfo();

            info.appId = 3;
            info.appName = "SweetMagic";
            info.majorVersion = 1;
            info.minorVersion = 0;

            return info;
        }

    }
}
