/*
 * One selection dialog with three constructors. Each fills the list box and at most one of the
 * three private lists from its own source: payment applications, loyalty services, or every
 * EPayment value. Item i in the list box matches item i in the filled list, because both are
 * appended together. On OK the handler finds the non-empty list and copies the chosen entry into
 * the matching public field, which the caller reads after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Lists payment applications, loyalty services or payment types and keeps the one chosen on OK.
    /// </summary>
    public class PaymentAppForm : Form
    {
        /// <summary>
        /// These fields keep their defaults unless OK is pressed with an item selected.
        /// </summary>
        public ST_PAYMENT_APPLICATION_INFO pstPaymentApplicationInfoSelected;
        public ST_LOYALTY_SERVICE_INFO m_stLoyaltyServiceInfo;
        public ST_LOYALTY_SERVICE_INFO pstLoyaltyServiceInfoSelected;
        public uint m_paymentType;

        public ListBox listBox1;
        public Button buttonOk;
        public Button buttonCancel;

        private readonly List<ST_PAYMENT_APPLICATION_INFO> applications = new List<ST_PAYMENT_APPLICATION_INFO>();
        private readonly List<ST_LOYALTY_SERVICE_INFO> services = new List<ST_LOYALTY_SERVICE_INFO>();
        private readonly List<uint> paymentTypes = new List<uint>();

        public PaymentAppForm(byte count, ST_PAYMENT_APPLICATION_INFO[] apps)
        {
            InitializeForm("Ödeme Uygulaması Seç");
            // Stops at whichever is smaller, count or the array length: count 3 with a two-element
            // array reads two entries.
            for (int i = 0; i < count && i < apps.Length; i++)
            {
                // Null entries are skipped in both lists, so list box positions stay aligned with
                // applications.
                if (apps[i] == null)
                {
                    continue;
                }
                applications.Add(apps[i]);
                listBox1.Items.Add(Clean(apps[i].name) + "  (BKM: " + apps[i].u16BKMId + ")");
            }
        }

        public PaymentAppForm(byte count, ST_LOYALTY_SERVICE_INFO[] loyaltyServices)
        {
            InitializeForm("Servis Seç");
            for (int i = 0; i < count && i < loyaltyServices.Length; i++)
            {
                if (loyaltyServices[i] == null)
                {
                    continue;
                }
                services.Add(loyaltyServices[i]);
                listBox1.Items.Add(Clean(loyaltyServices[i].name) + "  (Servis: " + loyaltyServices[i].ServiceId + ")");
            }
        }

        // The callers pass 1; the list always holds every payment type.
        public PaymentAppForm(int mode)
        {
            InitializeForm("Ödeme Tipi Seç");
            // Enum.GetValues yields the values sorted by their numeric value. Each one is stored
            // as a uint and shown as its name followed by its number.
            foreach (EPayment payment in Enum.GetValues(typeof(EPayment)))
            {
                paymentTypes.Add(Convert.ToUInt32(payment));
                listBox1.Items.Add(payment + " (" + Convert.ToUInt32(payment) + ")");
            }
        }

        private void InitializeForm(string title)
        {
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 260);

            listBox1 = new ListBox();
            listBox1.Location = new Point(12, 12);
            listBox1.Size = new Size(296, 195);

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(152, 222);
            buttonOk.Size = new Size(75, 26);
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(233, 222);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(listBox1);
            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            int index = listBox1.SelectedIndex;
            if (index >= 0)
            {
                // The first non-empty list decides which field is set. Only one constructor ran,
                // so only one list can hold entries.
                if (applications.Count > 0)
                {
                    pstPaymentApplicationInfoSelected = applications[index];
                }
                else if (services.Count > 0)
                {
                    // Both loyalty fields get the same selected entry.
                    m_stLoyaltyServiceInfo = services[index];
                    pstLoyaltyServiceInfoSelected = services[index];
                }
                else if (paymentTypes.Count > 0)
                {
                    m_paymentType = paymentTypes[index];
                }
            }
            // Closes with OK even when nothing was selected, leaving the fields at their defaults.
            DialogResult = DialogResult.OK;
        }

        private static string Clean(string text)
        {
            // Null becomes an empty string, and NUL characters and spaces are cut from both ends
            // only. A name padded with trailing NULs shows without them, while inner ones stay.
            return (text ?? "").Trim('\0', ' ');
        }
    }
}
