/*
 * Modal password prompt. The text box masks input with '*'. The OK handler copies the text into
 * m_PASS before closing with OK, while Cancel or Escape close without copying it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Asks for the supervisor password. m_PASS holds it after OK and stays empty otherwise.
    /// </summary>
    public class PassForm : Form
    {
        /// <summary>
        /// Starts empty. A blank entry confirmed with OK also leaves it empty, so callers need the
        /// dialog result to tell a cancel from a blank password.
        /// </summary>
        public string m_PASS = "";

        public Label label1;
        public TextBox textBoxPass;
        public Button buttonOk;
        public Button buttonCancel;

        public PassForm()
        {
            Text = "Şifre";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 110);

            label1 = new Label();
            label1.Location = new Point(12, 9);
            label1.Size = new Size(236, 20);
            label1.Text = "Yönetici şifresi:";

            textBoxPass = new TextBox();
            textBoxPass.Location = new Point(12, 34);
            textBoxPass.Size = new Size(236, 20);
            textBoxPass.PasswordChar = '*';

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(92, 72);
            buttonOk.Size = new Size(75, 26);
            // OK goes through buttonOk_Click rather than a DialogResult on the button, so the text
            // is copied before the dialog closes.
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(173, 72);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(label1);
            Controls.Add(textBoxPass);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            // Enter in the password box runs the same OK handler.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            m_PASS = textBoxPass.Text;
            DialogResult = DialogResult.OK;
        }
    }
}
