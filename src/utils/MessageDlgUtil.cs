/*
 * Wraps MessageBox.Show in one-line helpers for warning, confirmation, error and information
 * dialogs. Each kind has an overload taking an explicit caption and one that uses the owner
 * control's Text as the caption. Confirmation dialogs offer Yes and No and return the user's
 * DialogResult, while the others show only OK and return nothing.
 */
using System.Windows.Forms;

namespace EvroLin.SweetMagic.utils
{
    public class MessageDlgUtil
    {
        /// <summary>
        /// 指定したオーナーにぶら下げて、警告メッセージを表示します
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="caption">メッセージボックスのタイトル</param>
        public static void ShowWarningMessage(Control owner, string message, string caption)
        {
            MessageBox.Show(owner, message, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 指定したオーナーにぶら下げて、警告メッセージを表示します
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        public static void ShowWarningMessage(Control owner, string message)
        {
            // owner.Text is read for the title, so a null owner throws NullReferenceException
            // before any dialog is shown.
            MessageBox.Show(owner, message, owner.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 指定したオーナーにぶら下げて、確認メッセージを表示します
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="caption">メッセージボックスのタイトル</param>
        /// <returns>DialogResult</returns>
        public static DialogResult ShowConfirmMessage(Control owner, string message, string caption)
        {
            // Returns DialogResult.Yes or DialogResult.No; the icon is the same warning icon the
            // warning helpers use.
            return MessageBox.Show(owner, message, caption,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 指定したオーナーにぶら下げて、確認メッセージを表示します。DialogResultでYes NOを選択できます。
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        /// <returns>DialogResult</returns>
        public static DialogResult ShowConfirmMessage(Control owner, string message)
        {
            // Same Yes/No dialog as the captioned overload, titled with owner.Text.
            return MessageBox.Show(owner, message, owner.Text,
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// 指定したオーナーにぶら下げて、エラーメッセージを表示します
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        /// <param name="caption">メッセージボックスのタイトル</param>
        public static void ShowErrorMessage(Control owner, string message, string caption)
        {
            // Error icon with OK only; the result of the click is discarded.
            MessageBox.Show(owner, message, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// 指定したオーナーにぶら下げて、エラーメッセージを表示します
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        public static void ShowErrorMessage(Control owner, string message)
        {
            MessageBox.Show(owner, message, owner.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static void ShowInfoMessage(string message, string caption)
        {
            // The only helper without an owner parameter, so the caption must be supplied
            // explicitly.
            MessageBox.Show(message, caption,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 指定したオーナーにぶら下げて、情報メッセージを表示します
        /// </summary>
        /// <param name="owner">メッセージの親となるコンテナ</param>
        /// <param name="message">メッセージ</param>
        public static void ShowInfoMessage(Control owner, string message)
        {
            // Information counterpart of ShowErrorMessage(owner, message), also titled with
            // owner.Text.
            MessageBox.Show(owner, message, owner.Text,
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
