/*
 * Shows modal message boxes whose caption is passed through T._ and whose icon matches the kind of
 * message. Each has only an OK button, except ShowConfirm, which offers OK and Cancel and returns
 * the user's choice.
 */
using System.Windows.Forms;

namespace LanroVel.Utils
{
    /// <summary>
    /// The program's message boxes.
    /// </summary>
    public class Message
    {
        public static void ShowInfo(string msg)
        {
            MessageBox.Show(msg, T._("提示"), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public static void ShowWarning(string msg)
        {
            MessageBox.Show(msg, T._("警告"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static void ShowError(string msg)
        {
            MessageBox.Show(msg, T._("错误"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public static DialogResult ShowConfirm(string msg)
        {
            return MessageBox.Show(msg, T._("确认"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
