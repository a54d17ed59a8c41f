using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Asks whether the payment application may ask for the missing inputs itself.
    /// </summary>
    public class BankAppParams : Form
    {
        public bool missingInput;

        public CheckBox checkBoxMissingInput;
        public Button buttonOk;
        public Button buttonCancel;

        public BankAppParams() : this(false)
        {
        }

        public BankAppParams(bool missingInput)
        {
            this.missingInput = missingInput;

            Text = "Banka Uygulaması";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 90);

            checkBoxMissingInput = new CheckBox();
            checkBoxMissingInput.Location = new Point(12, 12);
            checkBoxMissingInput.Size = new Size(276, 24);
            checkBoxMissingInput.Text = "Eksik bilgiler cihazda girilsin";
            checkBoxMissingInput.Checked = missingInput;

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(132, 52);
            buttonOk.Size = new Size(75, 26);
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(213, 52);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(checkBoxMissingInput);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            missingInput = checkBoxMissingInput.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
