// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// Reports: Z, X, fiscal memory, EKU copies and the report structures (all from the day totals).

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    public static partial class Json_GMPSmartDLL
    {
        // Prints the report asked for; needs the supervisor password. A Z report starts a new day.
        public static uint FP3_FunctionReports(uint hInt, int flags, ref ST_FUNCTION_PARAMETERS parameters, int timeout)
        {
            if (parameters == null || parameters.Password == null || parameters.Password.supervisor != Device.Password)
            {
                return Device.WrongPassword;
            }
            FunctionFlags function = (FunctionFlags)flags;
            ST_FUNCTION_PARAMETERS p = parameters;
            List<JournalEntry> receipts = Device.Journal.Where(j => !j.IsZ).ToList();
            Ticket paper = new Ticket();
            switch (function)
            {
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR:
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_X_RAPOR:
                    if (Device.Open != null)
                    {
                        return Device.ReportTicketOpen;
                    }
                    bool z = function == FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR;
                    Device.PrintHeader(paper, z ? "Z RAPORU" : "X RAPORU");
                    Device.Print(paper, Device.TotalsReport().ToArray());
                    Device.Print(paper, new string('-', Device.PaperWidth));
                    if (z)
                    {
                        Device.Journal.Add(new JournalEntry { IsZ = true, ZNo = Device.ZNo, Time = DateTime.Now, Total = (uint)Device.Day.Total, Tax = (uint)Device.Day.Tax, Lines = paper.Paper });
                        Device.CumulativeTotal += Device.Day.Total;
                        Device.CumulativeTax += Device.Day.Tax;
                        Device.Day = new DayTotals();
                        Device.ZNo++;
                        Device.FNo = 0;
                    }
                    return GMPSmartDLL.GMP_OK;
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_MALI_RAPOR:
                    Device.PrintHeader(null, "MALI HAFIZA RAPORU");
                    List<JournalEntry> zs = Device.Journal.Where(j => j.IsZ && InRange(j.ZNo, p.start.ZNo, p.finish.ZNo)).ToList();
                    foreach (JournalEntry j in zs)
                    {
                        Device.Print(null, Device.Row("Z NO: " + j.ZNo + "  " + j.Time.ToString("dd.MM.yyyy"), Device.Amount(j.Total)), Device.Row("  KDV", Device.Amount(j.Tax)));
                    }
                    Device.Print(null, zs.Count == 0 ? "KAYIT BULUNAMADI" : Device.Row("Z SAYISI", zs.Count.ToString()), new string('-', Device.PaperWidth));
                    return GMPSmartDLL.GMP_OK;
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_MALI_KUMULATIF:
                    Device.PrintHeader(null, "KUMULATIF RAPOR");
                    Device.Print(null, Device.Row("Z SAYISI", (Device.ZNo - 1).ToString()), Device.Row("KUMULATIF TOPLAM", Device.Amount((long)Device.CumulativeTotal)),
                        Device.Row("KUMULATIF KDV", Device.Amount((long)Device.CumulativeTax)), new string('-', Device.PaperWidth));
                    return GMPSmartDLL.GMP_OK;
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_EKU_RAPOR:
                    JournalEntry last = receipts.LastOrDefault();
                    Device.PrintHeader(null, "EKU RAPORU");
                    Device.Print(null, "EKU NO: 1", Device.Row("FIS SAYISI", receipts.Count.ToString()), Device.Row("SON Z NO", (Device.ZNo - 1).ToString()),
                        Device.Row("SON F NO", last == null ? "0" : last.FNo.ToString()), new string('-', Device.PaperWidth));
                    return GMPSmartDLL.GMP_OK;
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER:
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER_P16:
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_AYLIK_RAPOR_GONDER:
                    return GMPSmartDLL.GMP_OK;
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SON_FIS_KOPYA:
                    return PrintCopies("SON FIS KOPYASI", receipts.Skip(Math.Max(0, receipts.Count - 1)));
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SON_KOPYA:
                    return PrintCopies("SON Z KOPYASI", Device.Journal.Where(j => j.IsZ).Reverse().Take(1));
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_IKI_TARIH_ARASI:
                    DateTime from = Date(p.start, DateTime.MinValue);
                    DateTime to = Date(p.finish, DateTime.MaxValue);
                    return PrintCopies("IKI TARIH ARASI", receipts.Where(j => j.Time >= from && j.Time <= to));
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_FISTEN_FISE:
                    return PrintCopies("FISTEN FISE", receipts.Where(j => InRange((ulong)j.ZNo << 16 | j.FNo, (ulong)p.start.ZNo << 16 | p.start.FNo,
                        p.finish.ZNo == 0 ? 0 : (ulong)p.finish.ZNo << 16 | (p.finish.FNo == 0 ? 0xFFFF : p.finish.FNo))));
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_DETAIL:
                    return PrintCopies("DETAY", receipts.Where(j => InRange(j.ZNo, p.start.ZNo, p.finish.ZNo)));
                case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SUMMARY:
                    Device.PrintHeader(null, "EKU RAPORU - OZET");
                    foreach (JournalEntry j in receipts.Where(j => InRange(j.ZNo, p.start.ZNo, p.finish.ZNo)))
                    {
                        Device.Print(null, Device.Row("Z NO: " + j.ZNo + " F NO: " + j.FNo + " " + j.Time.ToString("dd.MM.yyyy HH:mm"), Device.Amount(j.Total)));
                    }
                    Device.Print(null, new string('-', Device.PaperWidth));
                    return GMPSmartDLL.GMP_OK;
                default:
                    return Device.InvalidValue;
            }
        }

        // A zero upper bound means no upper bound.
        private static bool InRange(ulong value, ulong start, ulong finish)
        {
            return value >= start && (finish == 0 || value <= finish);
        }

        private static DateTime Date(ST_DATE_TIME_RANGE_POINT point, DateTime none)
        {
            if (point.date.month == 0)
            {
                return none;
            }
            return new DateTime(2000 + point.date.year, point.date.month, point.date.day, point.time.hour, point.time.minute, point.time.second);
        }

        private static uint PrintCopies(string title, IEnumerable<JournalEntry> entries)
        {
            Device.Print(null, new string('-', Device.PaperWidth), Device.Center("EKU RAPORU - " + title));
            int count = 0;
            foreach (JournalEntry entry in entries)
            {
                Device.Print(null, Device.Center("** KOPYA **"));
                Device.Print(null, entry.Lines.ToArray());
                count++;
            }
            if (count == 0)
            {
                Device.Print(null, "KAYIT BULUNAMADI");
            }
            Device.Print(null, new string('-', Device.PaperWidth));
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_FunctionReadZReport(uint hInt, ref ST_FUNCTION_PARAMETERS parameters, ref ST_Z_REPORT report, int timeout)
        {
            DayTotals d = Device.Day;
            DateTime now = DateTime.Now;
            ST_Z_REPORT r = report = report ?? new ST_Z_REPORT();
            r.ZNo = Device.ZNo;
            r.FNo = Device.FNo;
            r.EJNo = 1;
            r.Date = new[] { (byte)(now.Year % 100), (byte)now.Month, (byte)now.Day };
            r.Time = new[] { (byte)now.Hour, (byte)now.Minute };
            r.countOf.decreases = d.DiscountCount;
            r.countOf.corrections = d.CorrectionCount;
            r.countOf.fiscalReceipts = d.FiscalCount;
            r.countOf.voidReceipts = d.VoidCount;
            r.countOf.invoiceReceipts = d.InvoiceCount;
            r.countOf.yemekcekiReceipts = d.MealCount;
            r.DecTotAmount = d.Discount;
            r.SaleVoidTotAmount = d.VoidTotal;
            r.CorrectionTotAmount = d.Correction;
            r.DailyTotAmount = d.Total;
            r.DailyTotTax = d.Tax;
            r.CumulativeTotAmount = Device.CumulativeTotal + d.Total;
            r.CumulativeTotTax = Device.CumulativeTax + d.Tax;
            r.payment.cashTotal = d.Cash;
            r.payment.creditTotal = d.Card;
            r.payment.otherTotal = d.Meal + d.Other;
            if (r.department == null || r.department.Length < 12)
            {
                r.department = new ST_Z_REPORT_DEPARTMENT[12];
            }
            for (int i = 0; i < 12; i++)
            {
                r.department[i] = r.department[i] ?? new ST_Z_REPORT_DEPARTMENT();
                r.department[i].name = Encoding.GetEncoding(1254).GetBytes(DeptName(i) + "\0");
                r.department[i].totalAmount = d.DeptAmount[i];
                r.department[i].totalQuantity = d.DeptCount[i];
            }
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_FunctionReadZReportP16(uint hInt, ref ST_FUNCTION_PARAMETERS parameters, ref ST_Z_REPORT_P16 report, int timeout)
        {
            DayTotals d = Device.Day;
            ST_Z_REPORT_P16 r = report = report ?? new ST_Z_REPORT_P16();
            r.Versiyon = 16;
            r.szDate = DateTime.Now.ToString("dd.MM.yyyy");
            r.szTime = DateTime.Now.ToString("HH:mm");
            r.ReceiptSeqNo = Device.FNo;
            r.ZSeqNo = Device.ZNo;
            r.EkuNo = 1;
            r.DecrementTotalCount = d.DiscountCount;
            r.DecrementTotalAmount = d.Discount;
            r.CorrectionTotalCount = d.CorrectionCount;
            r.CorrectionTotalAmount = d.Correction;
            r.FiscalReceiptCount = d.FiscalCount;
            r.VoidSaleCount = d.VoidCount;
            r.VoidSaleTotalAmount = d.VoidTotal;
            r.szUVKN = Device.Header.VATNumber;
            r.szEcrVersion = "1.0.0";
            r.TotalAmount = d.Total;
            r.TotalVAT = d.Tax;
            r.CumulativeTotalAmount = Device.CumulativeTotal + d.Total;
            r.CumulativeTotalVat = Device.CumulativeTax + d.Tax;
            r.stInfoTicketDetail.stInvoiceInfo = new ST_ZReportP16_InfoTicketDetail { Count = d.InvoiceCount };
            r.stInfoTicketDetail.stFoodTicket = new ST_ZReportP16_InfoTicketDetail { Count = d.MealCount, OtherAmount = d.Meal };
            r.stECR_Document.stECRReceipt = new ST_ZReportP16_ECR_Document
            {
                TotalCount = d.FiscalCount + d.InvoiceCount + d.MealCount,
                TotalAmount = d.Total,
                TaxAmount_1 = d.TaxVat[0],
                TaxAmount_2 = d.TaxVat[1],
                TaxAmount_3 = d.TaxVat[2],
                TaxAmount_4 = d.TaxVat[3],
                CashPayment = d.Cash,
                CreditPayment = d.Card,
                OtherPayment = d.Meal + d.Other
            };
            r.stECR_Document.stVoid = new ST_ZReportP16_ECR_Document { TotalCount = d.VoidCount, TotalAmount = d.VoidTotal };
            r.stPaymentDetail.stCash = PaymentInfo(d.Cash);
            r.stPaymentDetail.stCredit = PaymentInfo(d.Card);
            r.stPaymentDetail.stFoodCard = PaymentInfo(d.Meal);
            r.stVatTable = Enumerable.Range(0, Device.TaxRates.Length)
                .Select(i => new ST_ZReportP16_Vat { Rate = Device.TaxRates[i], TotalVat = d.TaxVat[i], TaxlessAmount = d.TaxAmount[i] - d.TaxVat[i], TotalAmount = d.TaxAmount[i] }).ToArray();
            r.stDepartment = Enumerable.Range(0, Device.DeptTax.Length)
                .Select(i => new ST_ZReportP16_Department { Name = DeptName(i), TotalAmount = d.DeptAmount[i], Count = d.DeptCount[i], VatRate = Device.TaxRates[Device.DeptTax[i]] }).ToArray();
            r.stCashier = new[] { new ST_ZReportP16_Cashier { Name = Device.Cashiers[0], TotalAmount = d.Total } };
            return GMPSmartDLL.GMP_OK;
        }

        private static ST_ZReportP16_PaymentInfo PaymentInfo(ulong amount)
        {
            return new ST_ZReportP16_PaymentInfo
            {
                CurrencyCount = 1,
                currency = new[] { new ST_ZReportP16_Currency { CurrencyCode = 949, TotalAmount = amount, TotalAmountInTL = amount } }
            };
        }

        public static uint FP3_FunctionReadDM_Report(uint hInt, ref ST_FUNCTION_PARAMETERS parameters, ref ST_DM_REPORT report, int timeout)
        {
            DayTotals d = Device.Day;
            ST_DM_REPORT r = report = report ?? new ST_DM_REPORT();
            r.versiyon = 1;
            r.IsyeriVKN = Device.Header.VATNumber;
            r.AylikRaporNo = 1;
            r.GunlukRaporNo = Device.ZNo;
            r.RaporUretilmeTarihi = DateTime.Now.ToString("dd.MM.yyyy");
            r.RaporUretilmeSaati = DateTime.Now.ToString("HH:mm");
            r.RaporDonemiBaslangicTarihi = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1).ToString("dd.MM.yyyy");
            r.RaporDonemiBitisTarihi = DateTime.Now.ToString("dd.MM.yyyy");
            r.ToplamSatisTutari = (uint)d.Total;
            r.ToplamKDV_Tutari = (uint)d.Tax;
            r.BeyanEdilecekKDV_Tutari = (uint)d.Tax;
            r.IndirimToplamTutari = (uint)d.Discount;
            r.IptalEdilenBelgeToplamTutari = (uint)d.VoidTotal;
            r.IptalEdilenBelgeAdedi = d.VoidCount;
            r.KumulatifToplamSatisTutari = (uint)(Device.CumulativeTotal + d.Total);
            r.KumulatifToplamKDV_Tutari = (uint)(Device.CumulativeTax + d.Tax);
            r.KDV_GrupAdedi = (byte)Device.TaxRates.Length;
            r.stKDV_Grubu = Enumerable.Range(0, Device.TaxRates.Length)
                .Select(i => new ST_DM_KDV_GROUP { VergiToplamTutari = (uint)d.TaxAmount[i], VergiToplamKDV = (uint)d.TaxVat[i], VergiOrani = Device.TaxRates[i] }).ToArray();
            r.stOKC_Belge.stOKCFisi.SatisTutariToplami = (uint)d.Total;
            r.stOKC_Belge.stOKCFisi.KDV_Toplami = (uint)d.Tax;
            r.stOKC_Belge.stOKCFisi.ToplamAdedi = d.FiscalCount + d.InvoiceCount + d.MealCount;
            r.stOKC_Belge.stBilgiFisleri.stFaturaBilgi.Adedi = d.InvoiceCount;
            r.stOKC_Belge.stBilgiFisleri.stYemekKarti.Adedi = d.MealCount;
            r.stOKC_Belge.stBilgiFisleri.stYemekKarti.ToplamTutari = (uint)d.Meal;
            r.stOdemeToplami.Nakit = (uint)d.Cash;
            r.stOdemeToplami.KrediKarti = (uint)d.Card;
            r.stOdemeToplami.YemekKarti = (uint)d.Meal;
            r.stOdemeToplami.Diger = (uint)d.Other;
            r.EkuNo = 1;
            return GMPSmartDLL.GMP_OK;
        }
    }
}
