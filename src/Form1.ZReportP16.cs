/*
 * Turns a Z report structure from the GMP Smart library into readable lines on the form, and
 * queries the terminal for its allowed KDV rates and its NACE list. DisplayZReportP16 switches to
 * the first tab, clears the transaction list and passes one labelled line at a time to
 * TransactionInfo. It covers the header fields, then fixed groups of info tickets, documents and
 * payments, then the VAT, department and cashier arrays. The KDV and NACE handlers each call one
 * library function, log the call through setFunctionCallLog, and stop in HandleErrorCode on any
 * nonzero code. Otherwise they build a numbered list and show it in a message box.
 * GenerateUniqueId wraps the library's ID generator, and Dispose releases the form's component
 * container.
 */
using fenvilin;
using System;
using Lib_GMPSmartDLL_Wrapper_v4;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using System.Collections.Generic;
using System.Text;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Lib_GMPSmartDLL_Utility;
using System.Management;

namespace fenvilin.Ingenico
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Writes the whole report as text lines in one fixed order: header fields, info tickets,
        /// documents, payments, VAT rates, departments, cashiers. Each grouped section uses the
        /// same pattern: a loop index is mapped by a switch to one named sub-structure and a
        /// display label, and any sub-structure that is null is skipped. The array-based sections
        /// instead loop over the array length and skip null slots.
        /// </summary>
        void DisplayZReportP16(ST_Z_REPORT_P16 pZReport )
        {
            //NECESSARY TO SWITCH ACTIVE TAB
            tabControl1.SelectedTab = this.tabPage1;

            // One counter is shared by all six section loops; each for statement resets it to
            // zero, so the sections do not affect one another.
            int j;
            // Holds the section label to print. Each switch case overwrites it before use, so the
            // initial single space is never shown for an index that has a case.
            string pTransactionType = " ";

            // Clears earlier items from the transaction list so this report does not follow output
            // left from a previous call.
            m_listTransaction.Items.Clear();
            TransactionInfo("*** Z REPORT ***");

            // Header values are joined to their labels by string concatenation, so a null string
            // field prints as an empty value rather than throwing.
            TransactionInfo("Versiyon               : " + pZReport.Versiyon);
            TransactionInfo("Flag                   : " + pZReport.Flag);
            TransactionInfo("Date                   : " + pZReport.szDate);
            TransactionInfo("Time                   : " + pZReport.szTime);
            TransactionInfo("ReceiptSeqNo           : " + pZReport.ReceiptSeqNo);
            TransactionInfo("ZSeqNo                 : " + pZReport.ZSeqNo);
            TransactionInfo("EkuNo                  : " + pZReport.EkuNo);
            TransactionInfo("IncrementTotalCount    : " + pZReport.IncrementTotalCount);
            TransactionInfo("IncrementTotalAmount   : " + pZReport.IncrementTotalAmount);
            TransactionInfo("DecrementTotalCount    : " + pZReport.DecrementTotalCount);
            TransactionInfo("DecrementTotalAmount   : " + pZReport.DecrementTotalAmount);
            TransactionInfo("CorrectionTotalCount   : " + pZReport.CorrectionTotalCount);
            TransactionInfo("CorrectionTotalAmount  : " + pZReport.CorrectionTotalAmount);
            TransactionInfo("FiscalReceiptCount     : " + pZReport.FiscalReceiptCount);
            TransactionInfo("NonFiscalReceiptCount  : " + pZReport.NonFiscalReceiptCount);
            TransactionInfo("CustomerReceiptCount   : " + pZReport.CustomerReceiptCount);
            TransactionInfo("VoidSaleCount          : " + pZReport.VoidSaleCount);
            TransactionInfo("VoidSaleTotalAmount    : " + pZReport.VoidSaleTotalAmount);
            TransactionInfo("szUVKN                 : " + pZReport.szUVKN);
            TransactionInfo("szEcrVersion           : " + pZReport.szEcrVersion);
            TransactionInfo("TotalAmount            : " + pZReport.TotalAmount);
            TransactionInfo("TotalVAT               : " + pZReport.TotalVAT);
            TransactionInfo("CumulativeTotalAmount  : " + pZReport.CumulativeTotalAmount);
            TransactionInfo("CumulativeTotalVat     : " + pZReport.CumulativeTotalVat);
            TransactionInfo("TaxFreeRefundAmount    : " + pZReport.TaxFreeRefundAmount);
            TransactionInfo("AccommondationTaxAmount: " + pZReport.AccommondationTaxAmount);
            TransactionInfo("AccommondationTaxRate  : " + pZReport.AccommondationTaxRate);

            TransactionInfo("*** INFO TICKETS ***");
            // The bound of 15 matches cases 0 to 14, one for each info-ticket member of
            // stInfoTicketDetail, so the default branch is not reached. Adding a ticket type needs
            // both a new case and a larger bound.
            for (j = 0; j < 15; j++)
            {
                // Reset to null on every pass. Otherwise a null sub-structure would leave the
                // previous pass's value in place, and that ticket would be printed again under the
                // new label.
                ST_ZReportP16_InfoTicketDetail pInfoTicket = null;
                switch (j)
                {
                    case 0:
                        pInfoTicket = pZReport.stInfoTicketDetail.stInvoiceInfo;
                        pTransactionType = "InvoiceInfo";
                        break;
                    case 1:
                        pInfoTicket = pZReport.stInfoTicketDetail.stE_InvoiceInfo;
                        pTransactionType = "E_InvoiceInfo";
                        break;
                    case 2:
                        pInfoTicket = pZReport.stInfoTicketDetail.stE_ArchiveInvoiceInfo;
                        pTransactionType = "E_ArchiveInvoiceInfo";
                        break;
                    case 3:
                        pInfoTicket = pZReport.stInfoTicketDetail.stFoodTicket;
                        pTransactionType = "YemekCeki";
                        break;
                    case 4:
                        pInfoTicket = pZReport.stInfoTicketDetail.stOtopark;
                        pTransactionType = "Otopark";
                        break;
                    case 5:
                        pInfoTicket = pZReport.stInfoTicketDetail.stMoneyCollection;
                        pTransactionType = "MoneyCollection";
                        break;
                    case 6:
                        pInfoTicket = pZReport.stInfoTicketDetail.stCurrentAccount;
                        pTransactionType = "CurrentAccount";
                        break;
                    case 7:
                        pInfoTicket = pZReport.stInfoTicketDetail.stTaxFree;
                        pTransactionType = "TaxFree";
                        break;
                    case 8:
                        pInfoTicket = pZReport.stInfoTicketDetail.stCashAdvance;
                        pTransactionType = "CashAdvance";
                        break;
                    case 9:
                        pInfoTicket = pZReport.stInfoTicketDetail.stCashPayment;
                        pTransactionType = "CashPayment";
                        break;
                    case 10:
                        pInfoTicket = pZReport.stInfoTicketDetail.stCustomerAdvance;
                        pTransactionType = "CustomerAdvance";
                        break;
                    case 11:
                        pInfoTicket = pZReport.stInfoTicketDetail.stSMM;
                        pTransactionType = "SmmBilgiFisi";
                        break;
                    case 12:
                        pInfoTicket = pZReport.stInfoTicketDetail.stExpenseTicket;
                        pTransactionType = "ExpenseTicket";
                        break;
                    case 13:
                        pInfoTicket = pZReport.stInfoTicketDetail.stETicket;
                        pTransactionType = "EBilet";
                        break;
                    case 14:
                        pInfoTicket = pZReport.stInfoTicketDetail.stEWaybill;
                        pTransactionType = "EWaybill";
                        break;
                    default:
                        break;
                }

                // A null ticket group is skipped entirely, including its label line, so only
                // groups the report filled in appear in the list.
                if (pInfoTicket != null)
                {

                    TransactionInfo(pTransactionType);
                    TransactionInfo("   Count           : " + pInfoTicket.Count);
                    TransactionInfo("   CashAmount      : " + pInfoTicket.CashAmount);
                    TransactionInfo("   CreditAmount    : " + pInfoTicket.CreditAmount);
                    TransactionInfo("   OtherAmount     : " + pInfoTicket.OtherAmount);
                }

            }
            TransactionInfo("*** DOCUMENTS ***");
            // Same index-to-member pattern for the eight document groups of stECR_Document, with
            // cases 0 to 7 matching the bound of 8.
            for (j = 0; j < 8; j++)
            {//docs
                // Reset each pass for the same reason as the ticket loop, so a null document group
                // is skipped rather than repeated.
                ST_ZReportP16_ECR_Document pDocument = null;
                switch (j)
                {
                    case 0:
                        pDocument = pZReport.stECR_Document.stECRReceipt;
                        pTransactionType = "OkcFisi";
                        break;
                    case 1:
                        pDocument = pZReport.stECR_Document.stInvoice;
                        pTransactionType = "Fatura";
                        break;
                    case 2:
                        pDocument = pZReport.stECR_Document.stSMM;
                        pTransactionType = "SmmBelge";
                        break;
                    case 3:
                        pDocument = pZReport.stECR_Document.stExpenseTicket;
                        pTransactionType = "GiderPusulasiBelge";
                        break;
                    case 4:
                        pDocument = pZReport.stECR_Document.stMM;
                        pTransactionType = "MM";
                        break;
                    case 5:
                        pDocument = pZReport.stECR_Document.stTicket;
                        pTransactionType = "Bilet";
                        break;
                    case 6:
                        pDocument = pZReport.stECR_Document.stVoid;
                        pTransactionType = "Iptal";
                        break;
                    case 7:
                        pDocument = pZReport.stECR_Document.stOther;
                        pTransactionType = "Other";
                        break;
                    default:
                        break;
                }
                if (pDocument != null)
                {

                    TransactionInfo(pTransactionType);
                    // For each document group this prints its count, its sales total, four
                    // separate tax amounts and a split of payments into cash, credit and other.
                    TransactionInfo("   BilgiFisiAdedi    : " + pDocument.TotalCount);
                    TransactionInfo("   SatisTutariToplami: " + pDocument.TotalAmount);
                    TransactionInfo("   VergiTutari_1 : " + pDocument.TaxAmount_1);
                    TransactionInfo("   VergiTutari_2 : " + pDocument.TaxAmount_2);
                    TransactionInfo("   VergiTutari_3 : " + pDocument.TaxAmount_3);
                    TransactionInfo("   VergiTutari_4 : " + pDocument.TaxAmount_4);
                    TransactionInfo("   NakitOdeme : " + pDocument.CashPayment);
                    TransactionInfo("   KrediOdeme : " + pDocument.CreditPayment);
                    TransactionInfo("   DigerOdeme : " + pDocument.OtherPayment);
                }


            }

            TransactionInfo("*** PAYMENTS ***");
            // Fifteen payment kinds of stPaymentDetail, mapped by cases 0 to 14. Each kind holds
            // its own array of per-currency totals.
            for (j = 0; j < 15; j++)
            {
                // Cleared each pass so a payment kind that is null is skipped rather than shown
                // with the previous kind's data.
                ST_ZReportP16_PaymentInfo pPayment = null;
                switch (j)
                {
                    case 0:
                        pPayment = pZReport.stPaymentDetail.stCash;
                        pTransactionType = "Nakit";
                        break;
                    case 1:
                        pPayment = pZReport.stPaymentDetail.stCredit;
                        pTransactionType = "KrediKarti";
                        break;
                    case 2:
                        pPayment = pZReport.stPaymentDetail.stVirtualPos;
                        pTransactionType = "SanalPos";
                        break;
                    case 3:
                        pPayment = pZReport.stPaymentDetail.stTransferEft;
                        pTransactionType = "HavaleEft";
                        break;
                    case 4:
                        pPayment = pZReport.stPaymentDetail.stE_MoneyFastMoney;
                        pTransactionType = "E_ParaHizliPara";
                        break;
                    case 5:
                        pPayment = pZReport.stPaymentDetail.stCheckBillOpenAccount;
                        pTransactionType = "CekSenetAcikHesap";
                        break;
                    case 6:
                        pPayment = pZReport.stPaymentDetail.stGiftCard;
                        pTransactionType = "HediyeKarti";
                        break;
                    case 7:
                        pPayment = pZReport.stPaymentDetail.stTransportCard;
                        pTransactionType = "UlasimYardimKarti";
                        break;
                    case 8:
                        pPayment = pZReport.stPaymentDetail.stFoodCard;
                        pTransactionType = "YemekKarti";
                        break;
                    case 9:
                        pPayment = pZReport.stPaymentDetail.stMobile;
                        pTransactionType = "Mobile";
                        break;
                    case 10:
                        pPayment = pZReport.stPaymentDetail.stPoint;
                        pTransactionType = "Puan";
                        break;
                    case 11:
                        pPayment = pZReport.stPaymentDetail.stTrQRFast;
                        pTransactionType = "TrQRFast";
                        break;
                    case 12:
                        pPayment = pZReport.stPaymentDetail.stTrQRCard;
                        pTransactionType = "TrQRCard";
                        break;
                    case 13:
                        pPayment = pZReport.stPaymentDetail.stTrQRMobile;
                        pTransactionType = "TrQRMobile";
                        break;
                    case 14:
                        pPayment = pZReport.stPaymentDetail.stTrQROther;
                        pTransactionType = "TrQROther";
                        break;
                    default:
                        break;
                }

                if (pPayment != null)
                {

                    TransactionInfo(pTransactionType);
                    TransactionInfo(" --CurrencyCount: " + pPayment.CurrencyCount);
                    // The inner loop runs over the length of the currency array, not the
                    // CurrencyCount value printed just above. Each entry gives its currency code,
                    // count, total in that currency, and total converted to TL.
                    for (int i = 0; i < pPayment.currency.Length; i++)
                    {
                        TransactionInfo(" ----CurrencyCode    : " + pPayment.currency[i].CurrencyCode);
                        TransactionInfo(" ------PaymentCount    : " + pPayment.currency[i].Count);
                        TransactionInfo(" ------TotalAmount     : " + pPayment.currency[i].TotalAmount);
                        TransactionInfo(" ------TotalAmountInTL : " + pPayment.currency[i].TotalAmountInTL);
                    }


                }
            }


            TransactionInfo("*** VAT TABLE ***");
            // Loops over the full VAT table and skips null slots, so only filled rates are listed.
            // Each rate shows its VAT total, its untaxed amount and its overall amount.
            for (j = 0; j < pZReport.stVatTable.Length; j++)
            {
                if (pZReport.stVatTable[j] != null)
                {
                    TransactionInfo("   VAT Rate            : " + pZReport.stVatTable[j].Rate);
                    TransactionInfo("    -TotalVat          : " + pZReport.stVatTable[j].TotalVat);
                    TransactionInfo("    -OutOfVatTotal     : " + pZReport.stVatTable[j].TaxlessAmount);
                    TransactionInfo("    -TotalAmount       : " + pZReport.stVatTable[j].TotalAmount);
                }
            }

            TransactionInfo("*** DEPARTMENT TABLE ***");
            // Same length-and-null pattern for departments. Each department shows its name,
            // amount, count and the VAT rate assigned to it.
            for (j = 0; j < pZReport.stDepartment.Length; j++)
            {
                if (pZReport.stDepartment[j] != null)
                {

                    TransactionInfo("   Name : " + pZReport.stDepartment[j].Name);
                    TransactionInfo("    -TotalAmount : " + pZReport.stDepartment[j].TotalAmount);
                    TransactionInfo("    -Count       : " + pZReport.stDepartment[j].Count);
                    TransactionInfo("    -VAT Rate    : " + pZReport.stDepartment[j].VatRate);
                }
            }

            TransactionInfo("*** CASHIER TABLE ***");
            // Same pattern for cashiers; only the name and total amount of each non-null entry are
            // printed.
            for (j = 0; j < pZReport.stCashier.Length; j++)
            {
                if (pZReport.stCashier[j] != null)
                {

                    TransactionInfo("  Name          : " + pZReport.stCashier[j].Name);
                    TransactionInfo("   -TotalAmount : " + pZReport.stCashier[j].TotalAmount);
                }
            }

        }
        /// <summary>
        /// Allocates a 17-byte buffer, lets GMPSmartDLL.GenerateUniqueID fill it, and returns the
        /// text that GMP_Tools.GetStringFromBytes makes from those bytes.
        /// </summary>
        public string GenerateUniqueId()
        {
            byte[] uniqueId = new byte[17];
            GMPSmartDLL.GenerateUniqueID(uniqueId);
            return GMP_Tools.GetStringFromBytes(uniqueId);
        }

        private void transInquiryToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void set24PCIResetTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void transactionRestrictionToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void userDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Asks the terminal through FP3_GetAllowedKDVInfo for the VAT (KDV) rates it accepts and
        /// shows them in a message box. The structure is passed by ref, so the call fills it in
        /// place. The result code is logged before it is checked, so failed calls are logged too.
        /// </summary>
        private void allowedKDVListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //initialize response
            UInt32 err;

            //initialize KDVInfo structure
            ST_ALLOWED_KDV_INFO tKDVInfo = new ST_ALLOWED_KDV_INFO();

            //call FP3_GetAllowedKDVInfo function
            err = Json_GMPSmartDLL.FP3_GetAllowedKDVInfo(CurrentInterface, ref tKDVInfo, 10000);

            //Log operations
            this.setFunctionCallLog("FP3_GetAllowedKDVInfo", err);

            //error checking
            if (err != 0)
            {
                // On any nonzero code the error handler runs and the method returns, so no message
                // box with a partial or empty list is shown.
                HandleErrorCode(err);
                return;
            }

            //Create KDV number string
            StringBuilder resultKDV = new StringBuilder();

            resultKDV.Append("Terminal allowed KDV List:\n");
            // Only the first KdvCount entries of KdvList are read. A count of zero leaves just the
            // heading line.
            for (byte i = 0; i < tKDVInfo.KdvCount; i++)
            {
                // Each list value is read as a rate times 100 and split into whole and hundredths
                // parts, with D2 padding the fraction to two digits. For example, 1800 prints as
                // "1: %18,00" and 825 as "%8,25".
                resultKDV.Append((i + 1).ToString() + ": %" + (tKDVInfo.KdvList[i] / 100).ToString() + "," + (tKDVInfo.KdvList[i] % 100).ToString("D2") + "\n");
            }

            //show KDV number string
            MessageBox.Show(resultKDV.ToString());
        }
        /// <summary>
        /// Follows the same call, log, check and display order as the KDV handler, but reads the
        /// terminal's NACE list through FP3_GetNACEInfo.
        /// </summary>
        private void nACEListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            //initialize response
            UInt32 err;

            //initialize NACE structure
            ST_NACE_INFO tNACEInfo = new ST_NACE_INFO();

            //call FP3_GetNACEInfo function
            err = Json_GMPSmartDLL.FP3_GetNACEInfo(CurrentInterface, ref tNACEInfo, 10000);

            //Log operations
            this.setFunctionCallLog("FP3_GetNACEInfo", err);

            //error checking
            if (err != 0)
            {
                // A nonzero result goes to the shared error handler, and the list is not built.
                HandleErrorCode(err);
                return;
            }

            //Create NACE number string
            StringBuilder resultNACE = new StringBuilder();

            resultNACE.Append("Terminal NACE List:\n");
            // Reads only the first NaceCount entries. The byte counter matches the KDV loop, and a
            // count of zero shows only the heading.
            for (byte i = 0; i < tNACEInfo.NaceCount; i++)
            {
                // Entries are numbered from 1 for display, while the array is indexed from 0.
                resultNACE.Append((i + 1).ToString() + ": " + tNACEInfo.NaceList[i] + "\n");
            }

            //show NACE number string
            MessageBox.Show(resultNACE.ToString());
        }

        /// <summary>
        /// Standard form disposal: the component container is released only when disposing is true,
        /// meaning a call from Dispose rather than from a finalizer, and only if it was created.
        /// The base class then releases the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The null check covers a form whose designer never created the components container.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
