/*
 * Builds a fixed modal prompt with a label, one text box prefilled from value, and OK and Cancel
 * buttons. The caption appears both as the window title and as the label text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Asks for one value. The caller reads textBox1.Text and the dialog result.
    /// </summary>
    public class GetInputForm : Form
    {
        public Label label1;
        public TextBox textBox1;
        public Button buttonOk;
        public Button buttonCancel;

        // The callers pass 2 as the last argument; the box takes any text.
        public GetInputForm(string caption, string value, int inputType)
        {
            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(380, 125);

            label1 = new Label();
            label1.Location = new Point(12, 9);
            label1.Size = new Size(356, 36);
            label1.Text = caption;

            textBox1 = new TextBox();
            textBox1.Location = new Point(12, 50);
            textBox1.Size = new Size(356, 20);
            // This is the starting text, so the user edits the given value. A null value leaves
            // the box empty.
            textBox1.Text = value;

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(212, 88);
            buttonOk.Size = new Size(75, 26);
            // Both buttons carry a DialogResult, so either one closes the modal dialog directly
            // without a click handler. The text is neither checked nor trimmed on OK.
            buttonOk.DialogResult = DialogResult.OK;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(293, 88);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(label1);
            Controls.Add(textBox1);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            // Enter presses OK and Escape presses Cancel, so the keyboard gives the same results
            // as the buttons.
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }
    }
}
