using System;
using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;

namespace LanroVel.Forms.FDA
{
    /// <summary>
    /// A dialog of the compliance module, written in code: labelled inputs in rows, one button
    /// and a status line that says why an input is refused.
    /// </summary>
    public class Dialog : Form
    {
        private readonly TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Padding = new Padding(10) };
        internal readonly Label lblStatus = new Label { AutoSize = true, ForeColor = Color.Red };

        public Dialog(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(table);
        }

        protected T AddRow<T>(string label, T input) where T : Control
        {
            table.Controls.Add(new Label { Text = label, AutoSize = true, Anchor = AnchorStyles.Left });
            input.Width = 200;
            table.Controls.Add(input);
            return input;
        }

        protected TextBox AddPasswordRow(string label)
        {
            return AddRow(label, new TextBox { UseSystemPasswordChar = true });
        }

        /// <summary>
        /// The dialog's button (its AcceptButton) under the rows, then the status line.
        /// </summary>
        protected Button AddButton(string text, EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true, Anchor = AnchorStyles.Right };
            button.Click += click;
            table.Controls.Add(button);
            table.SetColumnSpan(button, 2);
            table.Controls.Add(lblStatus);
            table.SetColumnSpan(lblStatus, 2);
            AcceptButton = button;
            return button;
        }

        /// <summary>
        /// Why the security policy refuses a new password, or null when it is accepted.
        /// </summary>
        protected static string CheckNewPassword(string password, string confirm)
        {
            if (password.Length < Default.SecurityPolicy.MinPasswordLength)
            {
                return string.Format(T._("密码长度不能少于 {0} 位"), Default.SecurityPolicy.MinPasswordLength);
            }
            if (password != confirm)
            {
                return T._("两次输入的密码不一致");
            }
            return null;
        }
    }
}
