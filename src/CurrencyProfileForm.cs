using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Lists the device's currency profiles. retcode is the result of reading them; the caller
    /// shows the form only when it is 0.
    /// </summary>
    public class CurrencyProfileForm : Form
    {
        public uint retcode;

        public ListView listView1;
        public Button buttonClose;

        public CurrencyProfileForm()
        {
            Text = "Döviz Profilleri";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(460, 240);

            listView1 = new ListView();
            listView1.Location = new Point(12, 12);
            listView1.Size = new Size(436, 178);
            listView1.View = View.Details;
            listView1.FullRowSelect = true;
            listView1.Columns.Add("Profil", 120);
            listView1.Columns.Add("Aktif", 50);
            listView1.Columns.Add("Dövizler (kur)", 250);

            buttonClose = new Button();
            buttonClose.Text = "Kapat";
            buttonClose.Location = new Point(373, 202);
            buttonClose.Size = new Size(75, 26);
            buttonClose.DialogResult = DialogResult.Cancel;

            Controls.Add(listView1);
            Controls.Add(buttonClose);
            AcceptButton = buttonClose;
            CancelButton = buttonClose;

            ST_EXCHANGE_PROFILE[] profiles = new ST_EXCHANGE_PROFILE[4];
            retcode = Json_GMPSmartDLL.FP3_GetCurrencyProfile(Form1.CurrentInterface, ref profiles);
            Form1.instance.setFunctionCallLog("FP3_GetCurrencyProfile", retcode);
            if (retcode != 0)
            {
                ErrorClass.DisplayErrorMessage("FP3_GetCurrencyProfile", retcode);
                return;
            }

            foreach (ST_EXCHANGE_PROFILE profile in profiles)
            {
                if (profile == null || string.IsNullOrWhiteSpace(profile.ProfileName))
                {
                    continue;
                }

                List<string> currencies = new List<string>();
                for (int i = 0; i < profile.NumberOfCurrency && profile.ExchangeRecords != null && i < profile.ExchangeRecords.Length; i++)
                {
                    ST_EXCHANGE exchange = profile.ExchangeRecords[i];
                    if (exchange != null)
                    {
                        // rate is lira per unit × 100.
                        currencies.Add(exchange.prefix + " " + (exchange.rate / 100m).ToString("0.00"));
                    }
                }

                ListViewItem item = new ListViewItem(profile.ProfileName);
                item.SubItems.Add(profile.IsActive ? "*" : "");
                item.SubItems.Add(string.Join(", ", currencies));
                listView1.Items.Add(item);
            }
        }
    }
}
