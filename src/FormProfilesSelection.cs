/*
 * Shows profile names in a modal dialog. The caller fills the list with SetProfileNames. Pressing
 * OK sends the selected name to FP3_SetCurrencyProfile on Form1.CurrentInterface, then passes the
 * return code to Form1.instance's log and error handler, and the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Lists the currency profile names; OK makes the chosen one active on the device.
    /// </summary>
    public class FormProfilesSelection : Form
    {
        public ListBox listBox1;
        public Button buttonOk;
        public Button buttonCancel;

        public FormProfilesSelection()
        {
            Text = "Döviz Profili Seç";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 200);

            listBox1 = new ListBox();
            listBox1.Location = new Point(12, 12);
            listBox1.Size = new Size(236, 134);

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(92, 162);
            buttonOk.Size = new Size(75, 26);
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(173, 162);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(listBox1);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            // The OK button has no DialogResult, so Enter runs buttonOk_Click, which closes the
            // dialog. Escape and the cancel button close with Cancel and never touch the device.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        /// <summary>
        /// Replaces the list contents and preselects the first name, so OK works without a click.
        /// With an empty list nothing is selected, and OK sends nothing. Call this before showing
        /// the dialog.
        /// </summary>
        public void SetProfileNames(IList<string> profileNames)
        {
            listBox1.Items.Clear();
            foreach (string name in profileNames)
            {
                listBox1.Items.Add(name);
            }
            if (listBox1.Items.Count > 0)
            {
                listBox1.SelectedIndex = 0;
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            // The as-cast gives null when no item is selected, which skips the device call.
            string profileName = listBox1.SelectedItem as string;
            if (profileName != null)
            {
                uint ret = Json_GMPSmartDLL.FP3_SetCurrencyProfile(Form1.CurrentInterface, profileName, 10000);
                Form1.instance.setFunctionCallLog("FP3_SetCurrencyProfile", ret);
                Form1.instance.HandleErrorCode(ret);
            }
            // Reached on every path, including no selection and a nonzero ret, so this button
            // always closes the dialog with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
