using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Shows the table of open transactions (Form1.trxHandles).
    /// </summary>
    public class DBForm : Form
    {
        public DataGridView dataGridView1;
        public Button buttonClose;

        public DBForm()
        {
            Text = "Açık İşlemler";
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            ClientSize = new Size(560, 260);

            dataGridView1 = new DataGridView();
            dataGridView1.Location = new Point(12, 12);
            dataGridView1.Size = new Size(536, 198);
            dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridView1.ReadOnly = true;
            dataGridView1.AllowUserToAddRows = false;
            dataGridView1.AllowUserToDeleteRows = false;
            dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            buttonClose = new Button();
            buttonClose.Text = "Kapat";
            buttonClose.Location = new Point(473, 222);
            buttonClose.Size = new Size(75, 26);
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.Cancel;

            Controls.Add(dataGridView1);
            Controls.Add(buttonClose);
            AcceptButton = buttonClose;
            CancelButton = buttonClose;

            dataGridView1.DataSource = Form1.trxHandles;
        }
    }
}
