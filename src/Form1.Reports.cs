/*
 * Renders three kinds of device report or response structures as labelled text lines in the
 * transaction list on the first tab. Each display method follows the same sequence: it selects
 * tabPage1, clears m_listTransaction, then writes a header and one line per field through
 * TransactionInfo. Because every method clears the list first, the list only ever shows the most
 * recent report passed in. Some amounts go through formatAmount with ECurrency.CURRENCY_NONE,
 * while others are printed straight from the field's own string form, so the two kinds of value
 * can look different on screen. Section headings are always written, but several blocks in the
 * monthly report appear only when their count or amount is positive.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.IO.Ports;
using System.Management;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Writes a monthly report structure to the transaction list in fixed sections: identity,
        /// period, totals, cumulative totals, tax groups, fiscal documents, information receipts,
        /// payment totals and EkuNo. Most values are printed unformatted through string.Format. The
        /// exception is each tax group's VergiToplamTutari, which goes through formatAmount.
        /// </summary>
        private void DisplayDM_Report(ST_DM_REPORT pDM_Report)
        {
            // Brings the list's tab to the front and empties the list first, so these lines
            // replace any previous report instead of being appended to it.
            tabControl1.SelectedTab = tabPage1;
            m_listTransaction.Items.Clear();
            TransactionInfo("*** AYLIK RAPOR ***");

            // versiyon and IsyeriVKN are written before the first separator line. They form the
            // report's identity block, separate from the numbering and period fields that follow.
            TransactionInfo(string.Format("versiyon                     : {0}", pDM_Report.versiyon));
            TransactionInfo(string.Format("IsyeriVKN                    : {0}", pDM_Report.IsyeriVKN));

            TransactionInfo("***********************");

            // The report numbers, generation date and time, and period start and end are printed
            // exactly as stored in the structure. No date reformatting happens here, unlike the Z
            // report further down.
            TransactionInfo(string.Format("AylikRaporNo                 : {0}", pDM_Report.AylikRaporNo));
            TransactionInfo(string.Format("GunlukRaporNo                : {0}", pDM_Report.GunlukRaporNo));
            TransactionInfo(string.Format("RaporUretilmeTarihi          : {0}", pDM_Report.RaporUretilmeTarihi));
            TransactionInfo(string.Format("RaporUretilmeSaati           : {0}", pDM_Report.RaporUretilmeSaati));
            TransactionInfo(string.Format("RaporDonemiBaslangicTarihi   : {0}", pDM_Report.RaporDonemiBaslangicTarihi));
            TransactionInfo(string.Format("RaporDonemiBitisTarihi       : {0}", pDM_Report.RaporDonemiBitisTarihi));

            TransactionInfo("***********************");

            // These period totals, including the cancelled-document amount and count, are written
            // without formatAmount. They appear in whatever form the field's ToString produces.
            TransactionInfo(string.Format("ToplamSatisTutari            : {0}", pDM_Report.ToplamSatisTutari));
            TransactionInfo(string.Format("ToplamKDV_Tutari             : {0}", pDM_Report.ToplamKDV_Tutari));
            TransactionInfo(string.Format("BeyanEdilecekKDV_Tutari      : {0}", pDM_Report.BeyanEdilecekKDV_Tutari));
            TransactionInfo(string.Format("IndirimToplamTutari          : {0}", pDM_Report.IndirimToplamTutari));
            TransactionInfo(string.Format("ArtirimToplamTutari          : {0}", pDM_Report.ArtirimToplamTutari));
            TransactionInfo(string.Format("IptalEdilenBelgeToplamTutari : {0}", pDM_Report.IptalEdilenBelgeToplamTutari));
            TransactionInfo(string.Format("IptalEdilenBelgeAdedi        : {0}", pDM_Report.IptalEdilenBelgeAdedi));

            // The cumulative section has only the two running totals. Like the period totals, they
            // are printed raw.
            TransactionInfo("*** KÜMÜLATİFLER ***");
            TransactionInfo(string.Format("KumulatifToplamSatisTutari   : {0}", pDM_Report.KumulatifToplamSatisTutari));
            TransactionInfo(string.Format("KumulatifToplamKDV_Tutari    : {0}", pDM_Report.KumulatifToplamKDV_Tutari));

            TransactionInfo("*** KDV GRUPLARI ***");
            // The group count is printed before the loop that reads it. This lets a reader of the
            // output check how many "Kısım" blocks should follow.
            TransactionInfo(string.Format("KDV_GrupAdedi                : {0}", pDM_Report.KDV_GrupAdedi));

            // The loop bound is KDV_GrupAdedi converted with Convert.ToInt32, and each pass
            // indexes stKDV_Grubu directly, so the count must not exceed the array's length. A
            // count of 3 prints "Kısım 1" to "Kısım 3" from indices 0, 1 and 2. A count of zero or
            // less prints no group lines at all.
            for (int i = 0; i < Convert.ToInt32(pDM_Report.KDV_GrupAdedi); i++)
            {
                TransactionInfo(string.Format(" Kısım {0} ", i + 1));
                // Only the group's tax total is converted with Convert.ToUInt32 and passed to
                // formatAmount. Convert.ToUInt32 throws OverflowException for negative values or
                // values above UInt32.MaxValue. VergiToplamKDV and VergiOrani on the next lines
                // are printed unformatted.
                TransactionInfo(string.Format("     VergiToplamTutari   : {0} ", (formatAmount(Convert.ToUInt32(pDM_Report.stKDV_Grubu[i].VergiToplamTutari), ECurrency.CURRENCY_NONE))));
                TransactionInfo(string.Format("     VergiToplamKDV      : {0} ", (pDM_Report.stKDV_Grubu[i].VergiToplamKDV)));
                TransactionInfo(string.Format("     VergiOrani          : {0} ", (pDM_Report.stKDV_Grubu[i].VergiOrani)));
            }
            // The heading is always written, but each document block below is written only when
            // its ToplamAdedi converts to a value above zero. A report with no documents of a kind
            // therefore shows the heading with nothing under it for that kind.
            TransactionInfo("*** MALİ FİŞLER ***");
            // The OKC receipt block reads stOKC_Belge.stOKCFisi directly. The invoice, SMM,
            // expense-slip, MM and ticket blocks below all read from stOKC_Belge.stDiger instead.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stOKCFisi.ToplamAdedi) > 0)
            {
                TransactionInfo(string.Format("OKC Fişi "));
                TransactionInfo(string.Format("     SatisTutariToplami      : {0}", pDM_Report.stOKC_Belge.stOKCFisi.SatisTutariToplami));
                TransactionInfo(string.Format("     KDV_Toplami             : {0}", pDM_Report.stOKC_Belge.stOKCFisi.KDV_Toplami));
                TransactionInfo(string.Format("     ToplamAdedi             : {0}", pDM_Report.stOKC_Belge.stOKCFisi.ToplamAdedi));
            }

            // Same three-line layout as the OKC block, for the invoice totals under
            // stDiger.stFatura.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stDiger.stFatura.ToplamAdedi) > 0)
            {
                TransactionInfo(string.Format("Fatura "));
                TransactionInfo(string.Format("     SatisTutariToplami      : {0}", pDM_Report.stOKC_Belge.stDiger.stFatura.SatisTutariToplami));
                TransactionInfo(string.Format("     KDV_Toplami             : {0}", pDM_Report.stOKC_Belge.stDiger.stFatura.KDV_Toplami));
                TransactionInfo(string.Format("     ToplamAdedi             : {0}", pDM_Report.stOKC_Belge.stDiger.stFatura.ToplamAdedi));
            }

            // Written only when stSMM has at least one document. It shows SatisTutariToplami,
            // KDV_Toplami and ToplamAdedi in the same column layout as the other blocks.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stDiger.stSMM.ToplamAdedi) > 0)
            {
                TransactionInfo(string.Format("Serbest Meslek Makbuzu "));
                TransactionInfo(string.Format("     SatisTutariToplami      : {0}", pDM_Report.stOKC_Belge.stDiger.stSMM.SatisTutariToplami));
                TransactionInfo(string.Format("     KDV_Toplami             : {0}", pDM_Report.stOKC_Belge.stDiger.stSMM.KDV_Toplami));
                TransactionInfo(string.Format("     ToplamAdedi             : {0}", pDM_Report.stOKC_Belge.stDiger.stSMM.ToplamAdedi));
            }

            // Gated the same way on stGiderPusulasi.ToplamAdedi. A zero count hides all three
            // lines, including the amount fields, whatever their values.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stDiger.stGiderPusulasi.ToplamAdedi) > 0)
            {
                TransactionInfo(string.Format("Gider Pusulası "));
                TransactionInfo(string.Format("     SatisTutariToplami      : {0}", pDM_Report.stOKC_Belge.stDiger.stGiderPusulasi.SatisTutariToplami));
                TransactionInfo(string.Format("     KDV_Toplami             : {0}", pDM_Report.stOKC_Belge.stDiger.stGiderPusulasi.KDV_Toplami));
                TransactionInfo(string.Format("     ToplamAdedi             : {0}", pDM_Report.stOKC_Belge.stDiger.stGiderPusulasi.ToplamAdedi));
            }

            // Same count-gated block for stMM.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stDiger.stMM.ToplamAdedi) > 0)
            {
                TransactionInfo(string.Format("Müstahsil Makbuzu "));
                TransactionInfo(string.Format("     SatisTutariToplami      : {0}", pDM_Report.stOKC_Belge.stDiger.stMM.SatisTutariToplami));
                TransactionInfo(string.Format("     KDV_Toplami             : {0}", pDM_Report.stOKC_Belge.stDiger.stMM.KDV_Toplami));
                TransactionInfo(string.Format("     ToplamAdedi             : {0}", pDM_Report.stOKC_Belge.stDiger.stMM.ToplamAdedi));
            }

            // Last count-gated fiscal document block, for stBilet. After it the output moves on to
            // the information receipts.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stDiger.stBilet.ToplamAdedi) > 0)
            {
                TransactionInfo(string.Format("Bilet "));
                TransactionInfo(string.Format("     SatisTutariToplami      : {0}", pDM_Report.stOKC_Belge.stDiger.stBilet.SatisTutariToplami));
                TransactionInfo(string.Format("     KDV_Toplami             : {0}", pDM_Report.stOKC_Belge.stDiger.stBilet.KDV_Toplami));
                TransactionInfo(string.Format("     ToplamAdedi             : {0}", pDM_Report.stOKC_Belge.stDiger.stBilet.ToplamAdedi));
            }

            // Information receipts use a two-field layout: ToplamTutari and Adedi, with no tax
            // line. Each block is gated on its Adedi rather than on its amount.
            TransactionInfo("*** BİLGİ FİŞLERİ ***");
            // Invoice information block, written only when stFaturaBilgi.Adedi is positive.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stFaturaBilgi.Adedi) > 0)
            {
                TransactionInfo(string.Format("Fatura"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stFaturaBilgi.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stFaturaBilgi.Adedi));
            }

            // Gated on stFaturaTahsilati.Adedi, with the same two-line body as the block above.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stFaturaTahsilati.Adedi) > 0)
            {
                TransactionInfo(string.Format("Fatura Tahsilatı"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stFaturaTahsilati.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stFaturaTahsilati.Adedi));
            }

            // Gated on stYemekKarti.Adedi. This is separate from the MaliFisYemekKartiTutari block
            // further down, which is gated on an amount instead of a count.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stYemekKarti.Adedi) > 0)
            {
                TransactionInfo(string.Format("Yemek Kartı"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stYemekKarti.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stYemekKarti.Adedi));
            }

            // Gated on stAvans.Adedi.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stAvans.Adedi) > 0)
            {
                TransactionInfo(string.Format("Avans"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stAvans.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stAvans.Adedi));
            }

            // Gated on stCariHesap.Adedi.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stCariHesap.Adedi) > 0)
            {
                TransactionInfo(string.Format("Cari Hesap"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stCariHesap.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stCariHesap.Adedi));
            }

            // Gated on the information section's own stDiger, which is a different field from
            // stOKC_Belge.stDiger used for the fiscal documents above.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stDiger.Adedi) > 0)
            {
                TransactionInfo(string.Format("Diğer"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stDiger.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stDiger.Adedi));
            }

            // The general-total block follows the same count rule. If its Adedi is zero, no
            // overall line appears even when the individual blocks were printed.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.stGenelToplam.Adedi) > 0)
            {
                TransactionInfo(string.Format("Genel Toplam"));
                TransactionInfo(string.Format("     ToplamTutari            : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stGenelToplam.ToplamTutari));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.stGenelToplam.Adedi));
            }

            // This block has only a count field, so it prints a single value line under its label.
            // It is shown when that count is positive.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.OtoparkFisiAdedi) > 0)
            {
                TransactionInfo(string.Format("Otopark"));
                TransactionInfo(string.Format("     Adedi                   : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.OtoparkFisiAdedi));
            }

            // Unlike the blocks above, these last three are gated on an amount, not a count. Each
            // amount is converted with Convert.ToInt32 and the block is shown only when the result
            // is above zero.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.MaliFisYemekKartiTutari) > 0)
            {
                TransactionInfo(string.Format("Mali Yemek Kartı"));
                TransactionInfo(string.Format("     Tutari                  : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.MaliFisYemekKartiTutari));
            }

            // Amount-gated like the block above. Its single value line is labelled "Tutari".
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.MaliFisFaturaTahsilatTutari) > 0)
            {
                TransactionInfo(string.Format("Mali Fatura Tahsilatı"));
                TransactionInfo(string.Format("     Tutari                  : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.MaliFisFaturaTahsilatTutari));
            }

            // Third amount-gated block. After it the information-receipt section ends.
            if (Convert.ToInt32(pDM_Report.stOKC_Belge.stBilgiFisleri.MaliFisDigerMatrahsiz) > 0)
            {
                TransactionInfo(string.Format("Mali Diğer Matrahsız"));
                TransactionInfo(string.Format("     Tutari                  : {0}", pDM_Report.stOKC_Belge.stBilgiFisleri.MaliFisDigerMatrahsiz));
            }

            // Every payment-type total is printed unconditionally, so zero totals still appear.
            // None of them pass through formatAmount.
            TransactionInfo("*** ÖDEME BİLGİLERİ ***");
            TransactionInfo(string.Format("Nakit                        : {0}", pDM_Report.stOdemeToplami.Nakit));
            TransactionInfo(string.Format("KrediKarti                   : {0}", pDM_Report.stOdemeToplami.KrediKarti));
            TransactionInfo(string.Format("YemekKarti                   : {0}", pDM_Report.stOdemeToplami.YemekKarti));
            TransactionInfo(string.Format("SanalPos                     : {0}", pDM_Report.stOdemeToplami.SanalPos));
            TransactionInfo(string.Format("HediyeKarti                  : {0}", pDM_Report.stOdemeToplami.HediyeKarti));
            TransactionInfo(string.Format("HavaleEFT                    : {0}", pDM_Report.stOdemeToplami.HavaleEFT));
            TransactionInfo(string.Format("E_ParaHizliPara              : {0}", pDM_Report.stOdemeToplami.E_ParaHizliPara));
            TransactionInfo(string.Format("SenetCek                     : {0}", pDM_Report.stOdemeToplami.SenetCek));
            TransactionInfo(string.Format("KrediliVadeliAcikHesap       : {0}", pDM_Report.stOdemeToplami.KrediliVadeliAcikHesap));
            TransactionInfo(string.Format("Diger                        : {0}", pDM_Report.stOdemeToplami.Diger));

            TransactionInfo("***********************");

            // The EkuNo field is shown under the label "EJNO", matching the label used for EJNo in
            // the Z report display.
            TransactionInfo(string.Format("EJNO                         : {0}", pDM_Report.EkuNo));
        }


        /// <summary>
        /// Writes a payment response structure to the transaction list. Every field is printed
        /// unconditionally, from the top-level amount, flags and payment type through the nested
        /// bank payment, card and error-message members. The header text is fixed, so the same
        /// layout appears for any response passed in.
        /// </summary>
        private void DisplayPaymentResponse(ST_PAYMENT_RESPONSE response)
        {
            // As in the other display methods, the tab is selected and the list cleared first, so
            // only this response's lines are visible afterwards.
            tabControl1.SelectedTab = tabPage1;
            m_listTransaction.Items.Clear();
            TransactionInfo("*** REFUND Response ***");
            // payAmount is printed as stored, without formatAmount, unlike the amounts in the Z
            // report display.
            TransactionInfo(string.Format("Tutar                    : {0}", response.payAmount));
            // The installment count comes from stBankPayment even though it is listed second,
            // ahead of the top-level flags and payment type fields.
            TransactionInfo(string.Format("Taksit Sayısı            : {0}", response.stBankPayment.numberOfInstallments));
            TransactionInfo(string.Format("Flags                    : {0}", response.flags));
            TransactionInfo(string.Format("Ödeme Tipi               : {0}", response.typeOfPayment));
            // The following lines all read from stBankPayment. They cover the bank, batch, STAN,
            // merchant and terminal identifiers, RRN, reference code and approval code.
            TransactionInfo(string.Format("Bank Name                : {0}", response.stBankPayment.bankName));
            TransactionInfo(string.Format("Batch No                 : {0}", response.stBankPayment.batchNo));
            TransactionInfo(string.Format("STAN                     : {0}", response.stBankPayment.stan));
            TransactionInfo(string.Format("Merchant Id              : {0}", response.stBankPayment.merchantId));
            TransactionInfo(string.Format("Terminal Id              : {0}", response.stBankPayment.terminalId));
            TransactionInfo(string.Format("RRN                      : {0}", response.stBankPayment.rrn));
            TransactionInfo(string.Format("referenceCodeOfTransaction             : {0}", response.stBankPayment.referenceCodeOfTransaction));
            TransactionInfo(string.Format("Onay Kod                 : {0}", response.stBankPayment.authorizeCode));
            // Card details come from stBankPayment.stCard. Both the PAN and the holder name are
            // written to the list exactly as the structure holds them.
            TransactionInfo(string.Format("PAN                      : {0}", response.stBankPayment.stCard.pan));
            TransactionInfo(string.Format("Kart Sahibi              : {0}", response.stBankPayment.stCard.holderName));
            // Both the error code and message pair and the application error pair are always
            // printed. A successful response still shows these four lines with whatever values the
            // structure carries.
            TransactionInfo(string.Format("Hata Kodu                : {0}", response.stBankPayment.stPaymentErrMessage.ErrorCode));
            TransactionInfo(string.Format("Hata Mesajı              : {0}", response.stBankPayment.stPaymentErrMessage.ErrorMsg));
            TransactionInfo(string.Format("Uygulama Hata Kodu       : {0}", response.stBankPayment.stPaymentErrMessage.AppErrorCode));
            TransactionInfo(string.Format("Uygulama Hata Mesajı     : {0}", response.stBankPayment.stPaymentErrMessage.AppErrorMsg));
        }
        /// <summary>
        /// Writes an end-of-day report structure to the transaction list in sections: identifiers
        /// with date and time, receipt counters, ticket totals, payment totals and twelve
        /// department entries. Nearly every amount is cast to UInt32 and passed through
        /// formatAmount. Counters and department quantities are printed raw.
        /// </summary>
        private void DisplayZReport(ST_Z_REPORT pZReport)
        {
            // Selecting the tab and clearing the list keeps this report from mixing with output
            // from any earlier display call.
            tabControl1.SelectedTab = tabPage1;
            m_listTransaction.Items.Clear();
            TransactionInfo("*** Z REPORT ***");
            TransactionInfo(string.Format("Z NO   : {0}", pZReport.ZNo));
            TransactionInfo(string.Format("F NO   : {0}", pZReport.FNo));
            TransactionInfo(string.Format("EJNO   : {0}", pZReport.EJNo));
            // The date elements are printed in reverse index order, separated by slashes. An array
            // holding a, b, c at indices 0, 1, 2 is shown as "c/b/a".
            TransactionInfo(string.Format("DATE   : {0}/{1}/{2}", pZReport.Date[2], pZReport.Date[1], pZReport.Date[0]));
            // Hour and minute are joined with a colon and no padding from the format string.
            // Elements 9 and 5 show as "9:5" unless the values carry their own padding.
            TransactionInfo(string.Format("HOUR   : {0}:{1}", pZReport.Time[0], pZReport.Time[1]));

            // All counters from countOf are written as plain values, with no formatting or
            // filtering of zeros.
            TransactionInfo("*** COUNTERS ***");
            TransactionInfo(string.Format("increaments            : {0}", pZReport.countOf.increaments));
            TransactionInfo(string.Format("decreases              : {0}", pZReport.countOf.decreases));
            TransactionInfo(string.Format("corrections            : {0}", pZReport.countOf.corrections));
            TransactionInfo(string.Format("fiscalReceipts         : {0}", pZReport.countOf.fiscalReceipts));
            TransactionInfo(string.Format("nonfiscalReceipts      : {0}", pZReport.countOf.nonfiscalReceipts));
            TransactionInfo(string.Format("customerReceipts       : {0}", pZReport.countOf.customerReceipts));
            TransactionInfo(string.Format("voidReceipts           : {0}", pZReport.countOf.voidReceipts));
            TransactionInfo(string.Format("invoiceSaleReceipts    : {0}", pZReport.countOf.invoiceSaleReceipts));
            TransactionInfo(string.Format("yemekcekiReceipts      : {0}", pZReport.countOf.yemekcekiReceipts));
            TransactionInfo(string.Format("carParkingEntryReceipts: {0}", pZReport.countOf.carParkingEntryReceipts));
            TransactionInfo(string.Format("fiscalReportReceipts   : {0}", pZReport.countOf.fiscalReportReceipts));
            TransactionInfo(string.Format("tasnifDisiReceipts     : {0}", pZReport.countOf.tasnifDisiReceipts));
            TransactionInfo(string.Format("invoiceReceipts        : {0}", pZReport.countOf.invoiceReceipts));
            TransactionInfo(string.Format("matrahsizReceipts      : {0}", pZReport.countOf.matrahsizReceipts));
            TransactionInfo(string.Format("serviceModeEntry       : {0}", pZReport.countOf.serviceModeEntry));
            TransactionInfo(string.Format("advanceReceipts        : {0}", pZReport.countOf.advanceReceipts));
            TransactionInfo(string.Format("openAccountReceipts    : {0}", pZReport.countOf.openAccountReceipts));

            TransactionInfo("*** TICKET TOTALS ***");
            // Each total is cast to UInt32 before formatAmount. For integer fields in the default
            // unchecked context, a value outside UInt32's range wraps instead of throwing, which
            // differs from the Convert.ToUInt32 used in the monthly report.
            TransactionInfo(string.Format("IncTotAmount        : {0}", formatAmount((UInt32)pZReport.IncTotAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("DecTotAmount        : {0}", formatAmount((UInt32)pZReport.DecTotAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("SaleVoidTotAmount   : {0}", formatAmount((UInt32)pZReport.SaleVoidTotAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("CorrectionTotAmount : {0}", formatAmount((UInt32)pZReport.CorrectionTotAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("DailyTotAmount      : {0}", formatAmount((UInt32)pZReport.DailyTotAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("DailyTotTax         : {0}", formatAmount((UInt32)pZReport.DailyTotTax, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("CumulativeTotAmount : {0}", formatAmount((UInt32)pZReport.CumulativeTotAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("CumulativeTotTax    : {0}", formatAmount((UInt32)pZReport.CumulativeTotTax, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("AvansTotalAmount    : {0}", formatAmount((UInt32)pZReport.AvansTotalAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("OdemeTotalAmount    : {0}", formatAmount((UInt32)pZReport.OdemeTotalAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("TaxRefundTotalAmount: {0}", formatAmount((UInt32)pZReport.TaxRefundTotalAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("MatrahsizTotalAmount: {0}", formatAmount((UInt32)pZReport.MatrahsizTotalAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("OpenAccountTotalAmount: {0}", formatAmount((UInt32)pZReport.OpenAccountTotalAmount, ECurrency.CURRENCY_NONE)));

            // The payment section starts with the three top-level totals from payment. It then
            // lists the breakdown under payment.other and the amounts under payment.trKarekod.
            TransactionInfo("*** PAYMENT TOTALS ***");
            TransactionInfo(string.Format("cashTotal           : {0}", formatAmount((UInt32)pZReport.payment.cashTotal, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("creditTotal         : {0}", formatAmount((UInt32)pZReport.payment.creditTotal, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("otherTotal          : {0}", formatAmount((UInt32)pZReport.payment.otherTotal, ECurrency.CURRENCY_NONE)));

            // The payment.other breakdown is printed in full even when a value is zero. Note that
            // the "other.ePara" label reads the eParaAmount field.
            TransactionInfo(string.Format("other.mobil         : {0}", formatAmount((UInt32)pZReport.payment.other.mobil, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.hediyeCeki    : {0}", formatAmount((UInt32)pZReport.payment.other.hediyeCeki, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.ikram         : {0}", formatAmount((UInt32)pZReport.payment.other.ikram, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.odemesiz      : {0}", formatAmount((UInt32)pZReport.payment.other.odemesiz, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.kapora        : {0}", formatAmount((UInt32)pZReport.payment.other.kapora, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.puan          : {0}", formatAmount((UInt32)pZReport.payment.other.puan, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.giderPusulasi : {0}", formatAmount((UInt32)pZReport.payment.other.giderPusulasi, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("other.ePara         : {0}", formatAmount((UInt32)pZReport.payment.other.eParaAmount, ECurrency.CURRENCY_NONE)));

            // The four trKarekod amounts are labelled with a "qr_" prefix. Each one goes through
            // the same cast and formatAmount step as the totals above.
            TransactionInfo(string.Format("qr_card             : {0}", formatAmount((UInt32)pZReport.payment.trKarekod.cardAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("qr_fast             : {0}", formatAmount((UInt32)pZReport.payment.trKarekod.fastAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("qr_mobil            : {0}", formatAmount((UInt32)pZReport.payment.trKarekod.mobileAmount, ECurrency.CURRENCY_NONE)));
            TransactionInfo(string.Format("qr_diger            : {0}", formatAmount((UInt32)pZReport.payment.trKarekod.otherAmount, ECurrency.CURRENCY_NONE)));

            TransactionInfo("*** DEPARTMENT TOTALS ***");
            // The department count is fixed at 12 rather than read from the report, so department
            // must hold at least 12 entries. Output lines are numbered 1 to 12 from indices 0 to
            // 11.
            for (int i = 0; i < 12; i++)
            {
                // The department name goes through GMP_Tools.SetEncoding before display.
                // totalAmount is formatted like the other amounts, while totalQuantity is printed
                // raw.
                TransactionInfo(string.Format("    DEPARTMEN {0}, {1}", i + 1, GMP_Tools.SetEncoding(pZReport.department[i].name)));
                TransactionInfo(string.Format("    totalAmount   = {0}", formatAmount((UInt32)pZReport.department[i].totalAmount, ECurrency.CURRENCY_NONE)));
                TransactionInfo(string.Format("    totalQuantity = {0}", pZReport.department[i].totalQuantity));
            }
        }

    }
}
