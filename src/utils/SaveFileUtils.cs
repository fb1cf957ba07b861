/*
 * Saves a file through a caller-supplied delegate, guarding the write with a sibling .lock file
 * and keeping the previous file as .old until the save succeeds. On failure the .old copy is moved
 * back into place. The class also finds an unused numbered file name next to a given one by
 * inserting an increasing counter before the extension.
 */
using System;
using System.IO;
using EvroLin.SweetMagic.exception;

namespace EvroLin.SweetMagic.utils
{
    public class SaveFileUtils
    {
        /// <summary>
        /// ファイルを保存するよ
        /// </summary>
        /// <param name="stTitle">タイトル</param>
        /// <param name="stFileName">ファイル名</param>
        /// <param name="saveDelegate">FileSaveDelegate</param>
        public static void saveToFile(String stTitle, String stFileName, FileSaveDelegate saveDelegate)
        {
            // For "a.xml" these are "a.xml.lock" and "a.xml.old".
            string lockFileName = stFileName + ".lock";
            string oldFileName = stFileName + ".old";

            // fs keeps the lock file open during the save; lockCreFlg records that this call
            // created the lock, so the finally block deletes it only then.
            FileStream fs = null;
            bool lockCreFlg = false;

            // Lockファイルがあるかチェック
            if (File.Exists(lockFileName))
            {
                // エラー発生
                throw new SweetMagicException("ファイル保存中なので、保存できません。（ファイル："
                    + stTitle + "）");
            }

            bool errorFlg = false;
            bool rollbackKbn = false;
            try
            {
                // Lockファイルを作成し、ファイルを開きます
                fs = File.Create(lockFileName);
                lockCreFlg = true;

                // 元ファイルがあれば、元ファイルを退避します
                if (File.Exists(stFileName))
                {
                    rollbackKbn = true;
                    // Moving rather than copying leaves stFileName absent, so the delegate writes
                    // a new file rather than overwriting the old one.
                    File.Move(stFileName, oldFileName);
                }

                // ファイル保存
                saveDelegate(stFileName);
            }
            catch (Exception e)
            {
                errorFlg = true;
                // Rethrown after setting the flag so the finally block rolls back; the caller
                // still receives the exception.
                throw e;
            }
            finally
            {
                try
                {
                    // On failure, a partial new file is deleted and .old is restored; on success,
                    // .old is removed. When no earlier file existed, nothing is restored and any
                    // partial file stays.
                    if (errorFlg == true)
                    {
                        // ファイル保存に失敗したので、保存前に戻します
                        if (rollbackKbn == true)
                        {
                            // 保存途中のファイルあるならば消します
                            if (File.Exists(stFileName))
                            {
                                File.Delete(stFileName);
                            }
                            File.Move(oldFileName, stFileName);
                        }
                    }
                    else
                    {
                        if (rollbackKbn == true)
                        {
                            File.Delete(oldFileName);
                        }
                    }
                }
                catch
                {
                    // ここはエラーがあっても投げないようにしておきます
                }

                // Runs after the rollback step even if that step failed, so a failed save does not
                // leave the lock behind.
                if (lockCreFlg == true)
                {
                    if(fs != null)
                    {
                        fs.Close();
                    }
                    File.Delete(lockFileName);
                }
            }
        }

        /// <summary>
        /// テンプレートのファイル名を取得します
        /// </summary>
        /// <param name="baseFileName">ベースとなるファイル名</param>
        /// <returns>テンプレートのファイル名</returns>
        public static string getTemplateFileName(string baseFileName)
        {
            // Tries the base name plus 1, 2, … and stops at the first path that does not exist:
            // C:\t\a.xml gives C:\t\a1.xml, or a2.xml if a1.xml exists.
            int counter = 1;
            FileInfo fileInfo = new System.IO.FileInfo(baseFileName);
            string newFileName = null;

            while (true)
            {
                int period = -1;

                if (fileInfo.Extension != null && fileInfo.Extension.Length > 0)
                {
                    // LastIndexOf finds the extension's final occurrence, so only the last suffix
                    // is stripped: "a.b.xml" becomes "a.b".
                    period = fileInfo.Name.LastIndexOf(fileInfo.Extension);
                    newFileName = fileInfo.Name.Substring(0, period);
                }
                else
                {
                    newFileName = fileInfo.Name;
                }

                newFileName = fileInfo.Directory.FullName + "\\" + newFileName
                    + counter + fileInfo.Extension;

                if (File.Exists(newFileName) == false)
                {
                    break;
                }
                counter++;
            }

            return newFileName;
        }

        /// <summary>
        /// ファイル保存処理のデリゲート。saveToFileメソッドに処理をさせる時に、こいつを継承してください
        /// </summary>
        public delegate void FileSaveDelegate(String stFileName);
    }
}
