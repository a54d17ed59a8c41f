/*
 * Edits the IP and port of the interface held in CurrentInterface. On load it reads them with
 * FP3_GetInterfaceSettings, and on save it checks the port and writes both back with
 * FP3_SetInterfaceSettings. Each return code is logged and passed to Form1.instance's error
 * handler, and only a return of 0 counts as success. Set CurrentInterface before showing the
 * dialog, because Load reads it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Shows and saves the connection settings (IP, port) of one interface.
    /// </summary>
    public class InterfaceEditForm : Form
    {
        public uint CurrentInterface { get; set; }

        public Label labelIp;
        public Label labelPort;
        public TextBox textBoxIp;
        public TextBox textBoxPort;
        public Button buttonOk;
        public Button buttonCancel;

        public InterfaceEditForm()
        {
            Text = "Bağlantı Ayarları";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 115);

            labelIp = new Label();
            labelIp.Location = new Point(12, 15);
            labelIp.Size = new Size(60, 20);
            labelIp.Text = "IP:";

            textBoxIp = new TextBox();
            textBoxIp.Location = new Point(78, 12);
            textBoxIp.Size = new Size(190, 20);

            labelPort = new Label();
            labelPort.Location = new Point(12, 45);
            labelPort.Size = new Size(60, 20);
            labelPort.Text = "Port:";

            textBoxPort = new TextBox();
            textBoxPort.Location = new Point(78, 42);
            textBoxPort.Size = new Size(80, 20);

            buttonOk = new Button();
            buttonOk.Text = "Kaydet";
            buttonOk.Location = new Point(112, 78);
            buttonOk.Size = new Size(75, 26);
            // The save button has no DialogResult, so it does not close the dialog by itself;
            // buttonOk_Click decides whether to close.
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(193, 78);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(labelIp);
            Controls.Add(textBoxIp);
            Controls.Add(labelPort);
            Controls.Add(textBoxPort);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;

            Load += InterfaceEditForm_Load;
        }

        private void InterfaceEditForm_Load(object sender, EventArgs e)
        {
            string ip = "";
            ushort port = 0;
            // ip and port start empty and zero and are filled through ref. On a nonzero return the
            // boxes stay blank.
            uint ret = GMPSmartDLL.FP3_GetInterfaceSettings(CurrentInterface, ref ip, ref port);
            Form1.instance.setFunctionCallLog("FP3_GetInterfaceSettings", ret);
            Form1.instance.HandleErrorCode(ret);
            if (ret == 0)
            {
                textBoxIp.Text = ip;
                textBoxPort.Text = port.ToString();
            }
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            ushort port;
            // The trimmed text must fit a ushort. " 9100 " passes as 9100, while "", "-1" or
            // "70000" show the message and keep the dialog open without calling the device.
            if (!ushort.TryParse(textBoxPort.Text.Trim(), out port))
            {
                MessageBox.Show("Port sayı olmalı (0-65535).", "Hata", MessageBoxButtons.OK);
                return;
            }

            // The IP text goes out trimmed but otherwise unchecked.
            uint ret = GMPSmartDLL.FP3_SetInterfaceSettings(CurrentInterface, textBoxIp.Text.Trim(), port);
            Form1.instance.setFunctionCallLog("FP3_SetInterfaceSettings", ret);
            Form1.instance.HandleErrorCode(ret);
            // Only a zero return closes the dialog with OK. Otherwise it stays open so the values
            // can be corrected and saved again.
            if (ret == 0)
            {
                DialogResult = DialogResult.OK;
            }
        }
    }
}
