/*
 * Modal dialog that asks for one of five refund kinds, with the first row preselected. OK or Enter
 * copies the selected row index into the static PaymentRefundIndex and closes with
 * DialogResult.OK. Cancel or Escape closes with DialogResult.Cancel and leaves that field as it
 * was, so the field keeps the last confirmed choice across dialogs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Picks the kind of bank refund. The caller maps PaymentRefundIndex (0..4) to a payment subtype.
    /// </summary>
    public class PaymentRefundForm : Form
    {
        /// <summary>
        /// The field starts at 0 and nothing here resets it, so read it only after an OK result.
        /// </summary>
        public static int PaymentRefundIndex;

        public ListBox listBox1;
        public Button buttonOk;
        public Button buttonCancel;

        public PaymentRefundForm()
        {
            Text = "İade Tipi";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 170);

            listBox1 = new ListBox();
            listBox1.Location = new Point(12, 12);
            listBox1.Size = new Size(236, 108);
            listBox1.Items.Add("Satış iadesi");
            listBox1.Items.Add("Birleşik iade");
            listBox1.Items.Add("Taksitli iade");
            listBox1.Items.Add("İptal (dolar)");
            listBox1.Items.Add("İptal (euro)");
            // Because row 0 is preselected, pressing OK at once gives index 0.
            listBox1.SelectedIndex = 0;

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(92, 132);
            buttonOk.Size = new Size(75, 26);
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(173, 132);
            buttonCancel.Size = new Size(75, 26);
            // Cancel closes through DialogResult alone, with no handler, so PaymentRefundIndex
            // keeps its value.
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(listBox1);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            PaymentRefundIndex = listBox1.SelectedIndex;
            DialogResult = DialogResult.OK;
        }
    }
}
