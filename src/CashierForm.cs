using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Lists the cashiers of the device on Form1.CurrentInterface.
    /// </summary>
    public class CashierForm : Form
    {
        private const ushort MaxCashiers = 20;

        public ListView listView1;
        public Button buttonClose;

        public CashierForm()
        {
            Text = "Kasiyerler";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 280);

            listView1 = new ListView();
            listView1.Location = new Point(12, 12);
            listView1.Size = new Size(296, 218);
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.Columns.Add("No", 50);
            listView1.Columns.Add("Kasiyer", 220);

            buttonClose = new Button();
            buttonClose.Text = "Kapat";
            buttonClose.Location = new Point(233, 242);
            buttonClose.Size = new Size(75, 26);
            buttonClose.DialogResult = DialogResult.Cancel;

            Controls.Add(listView1);
            Controls.Add(buttonClose);
            AcceptButton = buttonClose;
            CancelButton = buttonClose;

            ushort total = 0;
            ST_CASHIER[] cashiers = new ST_CASHIER[MaxCashiers];
            uint ret = Json_GMPSmartDLL.FP3_GetCashierTable(Form1.CurrentInterface, ref total, ref cashiers, MaxCashiers);
            Form1.instance.setFunctionCallLog("FP3_GetCashierTable", ret);
            Form1.instance.HandleErrorCode(ret);
            if (ret != 0)
            {
                return;
            }

            for (int i = 0; i < total && i < cashiers.Length; i++)
            {
                if (cashiers[i] == null)
                {
                    continue;
                }
                ListViewItem item = new ListViewItem(cashiers[i].index.ToString());
                item.SubItems.Add(cashiers[i].name);
                listView1.Items.Add(item);
            }
        }
    }
}
