// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// The one in-memory device: its open ticket, day totals, journal, settings and paper.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    internal class Ticket
    {
        public ulong Handle;
        public byte[] UniqueId = new byte[24];
        public TTicketType Type = TTicketType.TProcessSale;
        public bool InvoiceSet;
        public bool HeaderPrinted;
        public bool TotalsPrinted;
        public bool BeforeMFPrinted;
        public bool Finished;
        public ushort FNo;
        public uint Flags;
        public uint TotalDiscount;
        public uint CorrectionAmount;
        public string InvoiceNo = "";
        public string InvoiceTaxNo = "";
        public string InvoiceDate = "";
        public List<ST_SALEINFO> Lines = new List<ST_SALEINFO>();
        public List<ST_PAYMENT> Payments = new List<ST_PAYMENT>();
        public List<string> Paper = new List<string>();

        public uint Total
        {
            get
            {
                long total = Lines.Where(l => !l.IsVoided).Sum(l => (long)Device.LineTotal(l) - l.DiscountAmount) - TotalDiscount;
                return (uint)Math.Max(0, total);
            }
        }

        public uint Paid
        {
            get { return (uint)Payments.Sum(p => (long)p.payAmount); }
        }

        public bool HasSales
        {
            get { return Lines.Any(l => !l.IsVoided); }
        }
    }

    internal class JournalEntry
    {
        public bool IsZ;
        public ushort ZNo;
        public ushort FNo;
        public DateTime Time;
        public uint Total;
        public uint Tax;
        public byte[] UniqueId;
        public List<string> Lines;
    }

    internal class BankRecord
    {
        public string UniqueId;
        public ST_PAYMENT Payment;
        public uint BatchNo;
        public bool Voided;
    }

    internal class DayTotals
    {
        public uint FiscalCount;
        public uint InvoiceCount;
        public uint MealCount;
        public uint VoidCount;
        public uint DiscountCount;
        public uint CorrectionCount;
        public ulong Total;
        public ulong Tax;
        public ulong Discount;
        public ulong Correction;
        public ulong VoidTotal;
        public ulong Cash;
        public ulong Card;
        public ulong Meal;
        public ulong Other;
        public ulong[] DeptAmount = new ulong[12];
        public uint[] DeptCount = new uint[12];
        public ulong[] TaxAmount = new ulong[4];
        public ulong[] TaxVat = new ulong[4];
    }

    internal static class Device
    {
        public const uint NotPaid = 2021;
        public const uint OverLimit = 2067;
        public const uint HeaderAlreadyPrinted = 2078;
        public const uint TicketFinished = 2079;
        public const uint TicketOpen = 2080;
        public const uint ReportTicketOpen = 2082;
        public const uint PaymentRefused = 2085;
        public const uint NoPaymentApp = 2086;
        public const uint UnknownPaymentType = 2092;
        public const uint InvalidValue = 2308;
        public const uint WrongPassword = 2317;
        public const uint WrongHandle = 2341;
        public const uint NotFound = 2358;
        public const uint NoInterface = 0xF000;

        public const string Password = "0000";
        public const string PaperFile = "okc-paper.txt";
        public const int PaperWidth = 40;

        public static readonly Dictionary<uint, string> Messages = new Dictionary<uint, string>
        {
            { 0, "BAŞARILI" },
            { NotPaid, "ÖDEME TAMAMLANMADI" },
            { OverLimit, "FİŞ LİMİTİ AŞILDI" },
            { HeaderAlreadyPrinted, "FİŞ BAŞLIĞI ZATEN BASILDI" },
            { TicketFinished, "FİŞ TAMAMLANDI" },
            { TicketOpen, "AÇIK FİŞ VAR" },
            { ReportTicketOpen, "AÇIK FİŞ VARKEN RAPOR ALINAMAZ" },
            { PaymentRefused, "ÖDEME REDDEDİLDİ" },
            { NoPaymentApp, "ÖDEME UYGULAMASI BULUNAMADI" },
            { UnknownPaymentType, "GEÇERSİZ ÖDEME TİPİ" },
            { InvalidValue, "GEÇERSİZ DEĞER" },
            { WrongPassword, "HATALI ŞİFRE" },
            { WrongHandle, "GEÇERSİZ İŞLEM NUMARASI" },
            { NotFound, "KAYIT BULUNAMADI" },
            { NoInterface, "ARAYÜZ BULUNAMADI" }
        };

        public static readonly object Sync = new object();

        // Settings
        public static string InterfaceIp = "127.0.0.1";
        public static ushort InterfacePort = 7500;
        public static bool Paired;
        public static readonly Dictionary<uint, byte[]> Tlv = new Dictionary<uint, byte[]>
        {
            { 0xDFEE6D, BitConverter.GetBytes((ushort)60) },
            { 0xDFED54, new byte[] { 0x00, 0x00, 0x00, 0x30, 0x00, 0x00 } },
            { 0xDFEE6C, new byte[] { 1 } },
            { 0xDFEE69, new byte[] { 0 } },
            { 0xDFEE6B, new byte[] { 4 } }
        };
        /// <summary>
        /// Tax rates, in hundredths of a percent (100 is 1%), and the department-to-rate map are
        /// fixed in this stub. A real ÖKC uses the rates and departments loaded into it as
        /// parameters.
        /// </summary>
        public static readonly ushort[] TaxRates = { 0, 100, 1000, 2000 };
        public static readonly byte[] DeptTax = { 1, 2, 3, 0, 3, 3, 3, 3, 3, 3, 3, 3 };
        /// <summary>
        /// The receipt header is a fixed sample built into this stub. A real ÖKC prints the header
        /// stored in its own settings.
        /// </summary>
        public static ST_TICKET_HEADER Header = new ST_TICKET_HEADER
        {
            index = 0,
            szMerchName1 = "ORNEK ISLETME",
            szMerchName2 = "RESTORAN",
            szMerchAddr1 = "ATATURK CAD. NO:1",
            szMerchAddr2 = "KADIKOY",
            szMerchAddr3 = "ISTANBUL",
            VATOffice = "KADIKOY V.D.",
            VATNumber = "1234567890",
            MersisNo = "0123456789000015",
            TicariSicilNo = "123456",
            WebAddress = "www.ornek.com.tr"
        };
        public const ushort HeaderMax = 20;
        public static readonly string[] Cashiers = { "KASIYER 1", "KASIYER 2", "YONETICI" };
        public static readonly List<ST_EXCHANGE_PROFILE> Profiles = new List<ST_EXCHANGE_PROFILE>
        {
            new ST_EXCHANGE_PROFILE
            {
                ProfileName = "TL", IsActive = true, NumberOfCurrency = 1,
                ExchangeRecords = new[] { new ST_EXCHANGE { code = 949, prefix = "TL", rate = 100 } }
            },
            new ST_EXCHANGE_PROFILE
            {
                ProfileName = "DOVIZ", IsActive = false, NumberOfCurrency = 3,
                ExchangeRecords = new[]
                {
                    new ST_EXCHANGE { code = 949, prefix = "TL", rate = 100 },
                    new ST_EXCHANGE { code = 840, prefix = "USD", rate = 4200 },
                    new ST_EXCHANGE { code = 978, prefix = "EUR", rate = 4900 }
                }
            }
        };
        /// <summary>
        /// The bank and VAS payment application lists are fixed here. A real ÖKC reports the
        /// applications actually installed on it.
        /// </summary>
        public static readonly List<ST_PAYMENT_APPLICATION_INFO> PaymentApps = new List<ST_PAYMENT_APPLICATION_INFO>
        {
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 62, u16AppId = 1, AppType = 1, name = "GARANTI BBVA" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 64, u16AppId = 2, AppType = 1, name = "IS BANKASI" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 67, u16AppId = 3, AppType = 1, name = "YAPI KREDI" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 10, u16AppId = 4, AppType = 1, name = "ZIRAAT BANKASI" }
        };
        public static readonly List<ST_PAYMENT_APPLICATION_INFO> VasApps = new List<ST_PAYMENT_APPLICATION_INFO>
        {
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 201, u16AppId = 21, AppType = 8, name = "SODEXO" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 202, u16AppId = 22, AppType = 8, name = "MULTINET" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 203, u16AppId = 23, AppType = 8, name = "TICKET" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 204, u16AppId = 24, AppType = 8, name = "SETCARD" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 205, u16AppId = 25, AppType = 8, name = "METROPOL" },
            new ST_PAYMENT_APPLICATION_INFO { u16BKMId = 301, u16AppId = 31, AppType = 9, name = "PUAN PROGRAMI" }
        };
        public static readonly List<ST_LOYALTY_SERVICE_INFO> LoyaltyServices = new List<ST_LOYALTY_SERVICE_INFO>
        {
            new ST_LOYALTY_SERVICE_INFO { u16AppId = 31, ServiceId = 1, name = "PUAN HARCAMA" },
            new ST_LOYALTY_SERVICE_INFO { u16AppId = 31, ServiceId = 2, name = "INDIRIM KUPONU" }
        };

        // Running state
        public static Ticket Open;
        public static Ticket Last;
        public static ulong NextHandle = 100;
        /// <summary>
        /// Z and F numbers, day totals, cumulative totals and the journal are only static fields in
        /// this stub. Each process therefore starts again at Z 1, F 0 and empty totals. A real ÖKC
        /// keeps these in its fiscal memory and electronic journal across restarts.
        /// </summary>
        public static ushort ZNo = 1;
        public static ushort FNo;
        public static uint Stan;
        public static uint IdCounter;
        public static DayTotals Day = new DayTotals();
        public static ulong CumulativeTotal;
        public static ulong CumulativeTax;
        public static readonly List<JournalEntry> Journal = new List<JournalEntry>();
        public static readonly List<BankRecord> BankRecords = new List<BankRecord>();
        public static readonly Dictionary<ushort, uint> BankBatch = new Dictionary<ushort, uint>();

        public static Ticket Get(ulong hTrx, out uint ret)
        {
            if (Open == null || hTrx == 0 || Open.Handle != hTrx)
            {
                ret = WrongHandle;
                return null;
            }
            ret = Open.Finished ? TicketFinished : 0;
            return Open;
        }

        // Appends lines to the paper file; a ticket also keeps them for the journal.
        public static void Print(Ticket t, params string[] lines)
        {
            lock (Sync)
            {
                // This stub's paper is the text file okc-paper.txt, relative to the working
                // directory and written as UTF-8 without a byte-order mark. A real ÖKC prints
                // these lines on its own receipt printer.
                File.AppendAllText(PaperFile, string.Join(Environment.NewLine, lines) + Environment.NewLine, new UTF8Encoding(false));
            }
            if (t != null)
            {
                t.Paper.AddRange(lines);
            }
        }

        public static string Row(string left, string right)
        {
            int gap = Math.Max(2, PaperWidth - left.Length - right.Length);
            return left + new string(' ', gap) + right;
        }

        public static string Center(string text)
        {
            int pad = Math.Max(0, (PaperWidth - text.Length) / 2);
            return new string(' ', pad) + text;
        }

        public static string Amount(long kurus)
        {
            string sign = kurus < 0 ? "-" : "";
            kurus = Math.Abs(kurus);
            return string.Format("{0}{1},{2:00}", sign, kurus / 100, kurus % 100);
        }

        public static string Count(uint count, byte precision)
        {
            if (precision == 0)
            {
                return count.ToString();
            }
            uint div = (uint)Math.Pow(10, precision);
            return string.Format("{0},{1}", count / div, (count % div).ToString().PadLeft(precision, '0'));
        }

        public static uint LineTotal(ST_SALEINFO line)
        {
            ulong div = (ulong)Math.Pow(10, line.ItemCountPrecision);
            return (uint)(((ulong)line.ItemPrice * line.ItemCount + div / 2) / div);
        }

        public static uint Vat(ulong amount, int taxIndex)
        {
            ulong rate = TaxRates[taxIndex];
            return (uint)((amount * rate + (10000 + rate) / 2) / (10000 + rate));
        }

        public static ulong Limit()
        {
            string digits = string.Concat(Tlv[0xDFED54].Select(b => b.ToString("X2")));
            ulong value;
            return ulong.TryParse(digits, out value) ? value : ulong.MaxValue;
        }

        public static byte[] NewUniqueId()
        {
            byte[] id = new byte[24];
            Array.Copy(Guid.NewGuid().ToByteArray(), id, 16);
            Array.Copy(BitConverter.GetBytes(++IdCounter), 0, id, 16, 4);
            return id;
        }

        public static string NewBankId()
        {
            return DateTime.Now.ToString("yyMMddHHmmss") + (++IdCounter % 100000).ToString("00000");
        }

        // Net amount of each line after line and ticket discounts (the ticket discount is spread
        // over the lines in proportion to their amounts).
        public static long[] LineNets(Ticket t)
        {
            long[] nets = t.Lines.Select(l => l.IsVoided ? 0L : (long)LineTotal(l) - l.DiscountAmount).ToArray();
            long sum = nets.Sum();
            long left = t.TotalDiscount;
            int last = Array.FindLastIndex(nets, n => n > 0);
            for (int i = 0; i < nets.Length && sum > 0; i++)
            {
                long share = i == last ? left : t.TotalDiscount * nets[i] / sum;
                nets[i] -= share;
                left -= share;
            }
            return nets;
        }

        public static void FillTicket(Ticket t, ref ST_TICKET ticket)
        {
            if (ticket == null)
            {
                ticket = new ST_TICKET();
            }
            if (t == null)
            {
                return;
            }
            ticket.ticketType = t.Type;
            ticket.FNo = t.FNo;
            ticket.ZNo = ZNo;
            ticket.TotalReceiptAmount = t.Total;
            ticket.TotalReceiptPayment = t.Paid;
            ticket.TransactionFlags = t.Flags;
            ticket.totalNumberOfItems = (ushort)t.Lines.Count;
            ticket.totalNumberOfPayments = (ushort)t.Payments.Count;
            if (ticket.SaleInfo == null || ticket.SaleInfo.Length < t.Lines.Count)
            {
                ticket.SaleInfo = new ST_SALEINFO[Math.Max(256, t.Lines.Count)];
            }
            t.Lines.CopyTo(ticket.SaleInfo);
            if (ticket.stPayment == null || ticket.stPayment.Length < t.Payments.Count + 1)
            {
                ticket.stPayment = new ST_PAYMENT[Math.Max(24, t.Payments.Count + 1)];
            }
            t.Payments.CopyTo(ticket.stPayment);
            ticket.uniqueId = (byte[])t.UniqueId.Clone();
        }

        public static void PrintHeader(Ticket t, string title)
        {
            ST_TICKET_HEADER h = Header;
            Print(t, new string('-', PaperWidth),
                Center(h.szMerchName1), Center(h.szMerchName2), Center(h.szMerchAddr1),
                Center(h.szMerchAddr2 + " / " + h.szMerchAddr3), Center(h.VATOffice + " " + h.VATNumber),
                Row("TARIH: " + DateTime.Now.ToString("dd.MM.yyyy"), "SAAT: " + DateTime.Now.ToString("HH:mm")),
                Center(title));
        }

        public static string PaymentKind(ST_PAYMENT p)
        {
            switch ((EPayment)p.typeOfPayment)
            {
                case EPayment.PAYMENT_CASH:
                    return "NAKIT";
                case EPayment.PAYMENT_INVOICE:
                    return "FATURA ODEME";
                case EPayment.PAYMENT_MULTINET:
                    return "KREDI KARTI " + p.stBankPayment.bankName;
                case EPayment.PAYMENT_SODEXO_SODEXO:
                    return "YEMEK KARTI";
                default:
                    return "YEMEK CEKI " + p.stBankPayment.bankName;
            }
        }

        // Adds a finished (or voided) ticket to the day's totals and to the journal.
        public static void Book(Ticket t)
        {
            JournalEntry entry = new JournalEntry { ZNo = ZNo, FNo = t.FNo, Time = DateTime.Now, UniqueId = t.UniqueId, Lines = t.Paper };
            Journal.Add(entry);
            if (!t.HasSales)
            {
                Day.VoidCount++;
                Day.VoidTotal += (ulong)t.Lines.Sum(l => (long)LineTotal(l));
                return;
            }
            long[] nets = LineNets(t);
            for (int i = 0; i < nets.Length; i++)
            {
                ST_SALEINFO line = t.Lines[i];
                if (line.IsVoided)
                {
                    continue;
                }
                int taxIndex = DeptTax[line.DeptIndex];
                Day.DeptAmount[line.DeptIndex] += (ulong)nets[i];
                Day.DeptCount[line.DeptIndex]++;
                Day.TaxAmount[taxIndex] += (ulong)nets[i];
                uint vat = Vat((ulong)nets[i], taxIndex);
                Day.TaxVat[taxIndex] += vat;
                Day.Tax += vat;
                entry.Tax += vat;
                if (line.DiscountAmount > 0)
                {
                    Day.DiscountCount++;
                }
            }
            if (t.TotalDiscount > 0)
            {
                Day.DiscountCount++;
            }
            entry.Total = t.Total;
            Day.Total += t.Total;
            Day.Discount += t.TotalDiscount + (ulong)t.Lines.Where(l => !l.IsVoided).Sum(l => (long)l.DiscountAmount);
            Day.Correction += t.CorrectionAmount;
            Day.CorrectionCount += (uint)t.Lines.Count(l => l.IsVoided);
            if (t.Type == TTicketType.TInvoice)
            {
                Day.InvoiceCount++;
            }
            else if (t.Type == TTicketType.TYemekceki)
            {
                Day.MealCount++;
            }
            else
            {
                Day.FiscalCount++;
            }
            long change = (long)t.Paid - t.Total;
            foreach (ST_PAYMENT p in t.Payments)
            {
                ulong amount = p.payAmount;
                if (p.typeOfPayment == (ulong)EPayment.PAYMENT_CASH)
                {
                    amount = (ulong)Math.Max(0, (long)amount - Math.Max(0, change));
                    change = 0;
                    Day.Cash += amount;
                }
                else if (p.typeOfPayment == (ulong)EPayment.PAYMENT_MULTINET)
                {
                    Day.Card += amount;
                }
                else if (p.typeOfPayment == (ulong)EPayment.PAYMENT_INVOICE)
                {
                    Day.Other += amount;
                }
                else
                {
                    Day.Meal += amount;
                }
            }
        }

        public static List<string> TotalsReport()
        {
            List<string> lines = new List<string>
            {
                "Z NO: " + ZNo,
                Row("SON FIS NO", FNo.ToString()),
                Row("MALI FIS SAYISI", Day.FiscalCount.ToString()),
                Row("FATURA SAYISI", Day.InvoiceCount.ToString()),
                Row("YEMEK CEKI FIS SAYISI", Day.MealCount.ToString()),
                Row("IPTAL FIS SAYISI", Day.VoidCount.ToString()),
                Row("IPTAL FIS TOPLAMI", Amount((long)Day.VoidTotal)),
                Row("INDIRIM TOPLAMI", Amount((long)Day.Discount)),
                Row("DUZELTME TOPLAMI", Amount((long)Day.Correction))
            };
            for (int i = 0; i < 12; i++)
            {
                if (Day.DeptCount[i] > 0)
                {
                    lines.Add(Row("KISIM " + (i + 1) + " (" + Day.DeptCount[i] + ")", Amount((long)Day.DeptAmount[i])));
                }
            }
            for (int i = 0; i < TaxRates.Length; i++)
            {
                if (Day.TaxAmount[i] > 0)
                {
                    lines.Add(Row("KDV %" + TaxRates[i] / 100 + "  " + Amount((long)Day.TaxAmount[i]), Amount((long)Day.TaxVat[i])));
                }
            }
            lines.Add(Row("NAKIT", Amount((long)Day.Cash)));
            lines.Add(Row("KREDI KARTI", Amount((long)Day.Card)));
            lines.Add(Row("YEMEK KARTI/CEKI", Amount((long)Day.Meal)));
            lines.Add(Row("DIGER", Amount((long)Day.Other)));
            lines.Add(Row("TOPLAM", Amount((long)Day.Total)));
            lines.Add(Row("TOPKDV", Amount((long)Day.Tax)));
            lines.Add(Row("KUMULATIF TOPLAM", Amount((long)(CumulativeTotal + Day.Total))));
            lines.Add(Row("KUMULATIF KDV", Amount((long)(CumulativeTax + Day.Tax))));
            return lines;
        }
    }
}
