using System;
using System.Drawing;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// Picks which fields of the original transaction a bank refund asks for.
    /// </summary>
    public class BankRefundParameters : Form
    {
        public bool _LoyaltyPointToRefund;
        public bool _CurrencyCodeOfAmountToRefund;
        public bool _RRN;
        public bool _OriginalMerchantId;
        public bool _AuthorizationNumber;
        public bool _TransactionReferenceCode;
        public bool _OriginalTransactionType;
        public bool _OriginalTransactionAmount;
        public bool _OriginalInstallmentCount;
        public bool _OriginalLoyaltyAmount;
        public bool _OriginalTransactionDate;

        public Label label1;
        public CheckBox checkBoxLoyaltyPointToRefund;
        public CheckBox checkBoxCurrencyCodeOfAmountToRefund;
        public CheckBox checkBoxRRN;
        public CheckBox checkBoxOriginalMerchantId;
        public CheckBox checkBoxAuthorizationNumber;
        public CheckBox checkBoxTransactionReferenceCode;
        public CheckBox checkBoxOriginalTransactionType;
        public CheckBox checkBoxOriginalTransactionAmount;
        public CheckBox checkBoxOriginalInstallmentCount;
        public CheckBox checkBoxOriginalLoyaltyAmount;
        public CheckBox checkBoxOriginalTransactionDate;
        public Button buttonOk;
        public Button buttonCancel;

        private int nextTop = 36;

        public BankRefundParameters() : this(0)
        {
        }

        public BankRefundParameters(ushort bkmId)
        {
            Text = "İade Bilgileri";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 366);

            label1 = new Label();
            label1.Location = new Point(12, 9);
            label1.Size = new Size(276, 20);
            label1.Text = "BKM ID: " + bkmId + "  -  sorulacak bilgiler:";
            Controls.Add(label1);

            checkBoxLoyaltyPointToRefund = AddCheckBox("İade edilecek puan");
            checkBoxCurrencyCodeOfAmountToRefund = AddCheckBox("İade tutarının döviz kodu");
            checkBoxRRN = AddCheckBox("RRN");
            checkBoxOriginalMerchantId = AddCheckBox("Orijinal işyeri no");
            checkBoxAuthorizationNumber = AddCheckBox("Provizyon no");
            checkBoxTransactionReferenceCode = AddCheckBox("İşlem referans kodu");
            checkBoxOriginalTransactionType = AddCheckBox("Orijinal işlem tipi");
            checkBoxOriginalTransactionAmount = AddCheckBox("Orijinal işlem tutarı");
            checkBoxOriginalInstallmentCount = AddCheckBox("Orijinal taksit sayısı");
            checkBoxOriginalLoyaltyAmount = AddCheckBox("Orijinal puan tutarı");
            checkBoxOriginalTransactionDate = AddCheckBox("Orijinal işlem tarihi");

            buttonOk = new Button();
            buttonOk.Text = "Tamam";
            buttonOk.Location = new Point(132, 328);
            buttonOk.Size = new Size(75, 26);
            buttonOk.Click += buttonOk_Click;

            buttonCancel = new Button();
            buttonCancel.Text = "İptal";
            buttonCancel.Location = new Point(213, 328);
            buttonCancel.Size = new Size(75, 26);
            buttonCancel.DialogResult = DialogResult.Cancel;

            Controls.Add(buttonOk);
            Controls.Add(buttonCancel);
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        private CheckBox AddCheckBox(string text)
        {
            CheckBox checkBox = new CheckBox();
            checkBox.Location = new Point(12, nextTop);
            checkBox.Size = new Size(276, 24);
            checkBox.Text = text;
            Controls.Add(checkBox);
            nextTop += 26;
            return checkBox;
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            _LoyaltyPointToRefund = checkBoxLoyaltyPointToRefund.Checked;
            _CurrencyCodeOfAmountToRefund = checkBoxCurrencyCodeOfAmountToRefund.Checked;
            _RRN = checkBoxRRN.Checked;
            _OriginalMerchantId = checkBoxOriginalMerchantId.Checked;
            _AuthorizationNumber = checkBoxAuthorizationNumber.Checked;
            _TransactionReferenceCode = checkBoxTransactionReferenceCode.Checked;
            _OriginalTransactionType = checkBoxOriginalTransactionType.Checked;
            _OriginalTransactionAmount = checkBoxOriginalTransactionAmount.Checked;
            _OriginalInstallmentCount = checkBoxOriginalInstallmentCount.Checked;
            _OriginalLoyaltyAmount = checkBoxOriginalLoyaltyAmount.Checked;
            _OriginalTransactionDate = checkBoxOriginalTransactionDate.Checked;
            DialogResult = DialogResult.OK;
        }
    }
}
