/*
 * Checks shareware codes and trial periods. shareCodeAnalyze decodes a code with CodeLogic and
 * rejects results whose appId is not 3 or whose majorVersion is below 1. isShareLevel grants a
 * level when a decoded code with appId 3 has at least that majorVersion, and otherwise falls back
 * to isTrial, so an unexpired trial grants every level.
 */
using System;
using evrolin.shareware;
using System.Windows.Forms;
using EvroLin.SweetMagic.exception;
using evrolin.shareware.data;

namespace EvroLin.SweetMagic.utils
{
    /// <summary>
    /// シェアウェアコードのユーティリティ
    /// </summary>
    public class ShareCodeUtils
    {
        /// <summary>
        /// シェアウェアコードからシェアウェアの情報を取得します
        /// </summary>
        /// <param name="shareCode">シェアウェアコード</param>
        /// <returns>AnalyzeInfoにバージョンやコードの有効期限が格納されます</returns>
        public static AnalyzeInfo shareCodeAnalyze(string shareCode)
        {
            CodeLogic logic = new CodeLogic();
            // Exceptions from codeAnalyze are not caught here and reach the caller.
            AnalyzeInfo info = logic.codeAnalyze(shareCode);
            if (info.appId != 3)
            {
                throw new SweetMagicException("不正なシェアウェアコードです。");
            }
            if (info.majorVersion < 1)
            {
                throw new SweetMagicException("不正なシェアウェアコードです。");
            }

            return info;
        }

        /// <summary>
        /// シェアウェアのレベルがレベル１かどうかを返します
        /// </summary>
        public static bool isShareLevel1(AnalyzeInfo analyzeinfo, DateTime trialDate, DateTime startDate)
        {
            return isShareLevel(analyzeinfo, 1, trialDate, startDate);
        }

        /// <summary>
        /// シェアウェアのレベルが指定したレベルかどうかを返します
        /// </summary>
        /// <param name="analyzeinfo">AnalyzeInfo</param>
        /// <param name="shareVersion">レベル</param>
        /// <param name="trialDate">試用期限</param>
        /// <param name="startDate">プログラムのスタート日付</param>
        public static bool isShareLevel(AnalyzeInfo analyzeinfo, int shareVersion, DateTime trialDate, DateTime startDate)
        {
            // A null analyzeinfo, meaning no code was given, goes straight to the trial check.
            if (analyzeinfo != null)
            {
                // コードがあった時
                if (analyzeinfo.appId == 3)
                {
                    // Levels are cumulative: a code with majorVersion 2 passes the checks for
                    // levels 1 and 2 but not 3.
                    if (analyzeinfo.majorVersion >= shareVersion)
                    {
                        return true;
                    }
                }
            }

            if (isTrial(trialDate, startDate))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// 体験期間中は true を返します
        /// </summary>
        /// <param name="trialDate">trialDate</param>
        /// <param name="startDate">プログラムスタート時の時間</param>
        /// <returns>体験期間中のみ true。期間外は false</returns>
        public static bool isTrial(DateTime trialDate, DateTime startDate)
        {
            // 試用期限がまだあったら、trueを返す
            TimeSpan sub = trialDate - DateTime.Now;
            // A difference of exactly zero still counts as within the trial, so the deadline
            // instant itself is included.
            if (sub.TotalMilliseconds >= 0)
            {
                return true;
            }

            // プログラム起動時に無料期限があったら、trueを返す
            sub = trialDate - startDate;
            // Comparing against startDate keeps a trial that was valid at program start valid for
            // that whole run; for example, with the trial ending at hour 10, a start at hour 9 and
            // the current time at hour 11, this still returns true.
            if (sub.TotalMilliseconds >= 0)
            {
                return true;
            }

            return false;
        }
    }
}
