// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// Calls that exchange structures: sale, payment, batch, device information and bank functions.

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    public static partial class Json_GMPSmartDLL
    {
        // Payment type the program sends for a bank void (a refund is any other type).
        private const ulong BankVoidType = 28;

        public static int prepare_Payment(byte[] buffer, int max, ref ST_PAYMENT_REQUEST request)
        {
            ST_PAYMENT_REQUEST r = request;
            return GMPSmartDLL.Encode(buffer, GMPSmartDLL.CmdPayment, w =>
            {
                w.Write(r.typeOfPayment);
                w.Write(r.subtypeOfPayment);
                w.Write(r.payAmount);
                w.Write(r.payAmountCurrencyCode);
                w.Write(r.bankBkmId);
                w.Write(r.numberOfinstallments);
                w.Write(r.BankPaymentUniqueId ?? "");
            });
        }

        public static int prepare_ItemSale(byte[] buffer, int max, ref ST_ITEM item)
        {
            ST_ITEM i = item;
            return GMPSmartDLL.Encode(buffer, GMPSmartDLL.CmdItemSale, w =>
            {
                w.Write(i.deptIndex);
                w.Write(i.amount);
                w.Write(i.count);
                w.Write(i.countPrecition);
                w.Write(i.name ?? "");
            });
        }

        public static uint FP3_GetTicket(uint hInt, ulong hTrx, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            Device.FillTicket(t, ref ticket);
            return t == null ? ret : GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_ItemSale(uint hInt, ulong hTrx, ref ST_ITEM item, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret == GMPSmartDLL.GMP_OK)
            {
                ret = Sell(t, item);
            }
            Device.FillTicket(t, ref ticket);
            return ret;
        }

        private static uint Sell(Ticket t, ST_ITEM item)
        {
            if (item == null || item.count == 0 || item.deptIndex >= Device.DeptTax.Length)
            {
                return Device.InvalidValue;
            }
            ST_SALEINFO line = new ST_SALEINFO
            {
                Name = item.name ?? "",
                ItemPrice = item.amount,
                ItemCount = item.count,
                ItemCountPrecision = item.countPrecition,
                DeptIndex = item.deptIndex
            };
            uint lineTotal = Device.LineTotal(line);
            if (t.Type != TTicketType.TInvoice && t.Total + (ulong)lineTotal > Device.Limit())
            {
                return Device.OverLimit;
            }
            t.Lines.Add(line);
            Device.Print(t, Device.Row(line.Name + "  " + Device.Count(line.ItemCount, line.ItemCountPrecision) + " x " + Device.Amount(line.ItemPrice),
                Device.Amount(lineTotal)));
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_SetInvoice(uint hInt, ulong hTrx, ref ST_INVIOCE_INFO invoice, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret == GMPSmartDLL.GMP_OK && t.HeaderPrinted)
            {
                ret = Device.HeaderAlreadyPrinted;
            }
            if (ret == GMPSmartDLL.GMP_OK && invoice != null)
            {
                t.Type = TTicketType.TInvoice;
                t.InvoiceSet = true;
                t.InvoiceNo = Text(invoice.no);
                t.InvoiceTaxNo = Text(invoice.vk_no ?? invoice.tck_no);
                t.InvoiceDate = invoice.date == null || invoice.date.Length < 3 ? ""
                    : string.Format("{0:X2}.{1:X2}.{2:X2}", invoice.date[2], invoice.date[1], invoice.date[0]);
            }
            Device.FillTicket(t, ref ticket);
            return ret;
        }

        private static string Text(byte[] bytes)
        {
            return bytes == null ? "" : Encoding.ASCII.GetString(bytes).TrimEnd('\0');
        }

        // A discount on one line (0-based) or, with TOTAL_ITEM_NO, on the ticket total.
        public static uint FP3_Minus(uint hInt, ulong hTrx, int amount, string text, ref ST_TICKET ticket, ushort itemNo, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret == GMPSmartDLL.GMP_OK)
            {
                ret = Minus(t, amount, text, itemNo);
            }
            Device.FillTicket(t, ref ticket);
            return ret;
        }

        private static uint Minus(Ticket t, int amount, string text, ushort itemNo)
        {
            string label = string.IsNullOrEmpty(text) ? "INDIRIM" : text;
            if (amount <= 0)
            {
                return Device.InvalidValue;
            }
            if (itemNo == GMPSmartDLL.TOTAL_ITEM_NO)
            {
                if (amount > t.Total)
                {
                    return Device.InvalidValue;
                }
                t.TotalDiscount += (uint)amount;
                Device.Print(t, Device.Row("TOPLAM " + label, Device.Amount(-amount)));
                return GMPSmartDLL.GMP_OK;
            }
            if (itemNo >= t.Lines.Count || t.Lines[itemNo].IsVoided || t.Lines[itemNo].DiscountAmount + amount > Device.LineTotal(t.Lines[itemNo]))
            {
                return Device.InvalidValue;
            }
            t.Lines[itemNo].DiscountAmount += (uint)amount;
            Device.Print(t, Device.Row(label + " " + t.Lines[itemNo].Name, Device.Amount(-amount)));
            return GMPSmartDLL.GMP_OK;
        }

        // Voids the whole line (0-based); count and precision are not used.
        public static uint FP3_VoidItem(uint hInt, ulong hTrx, ushort itemNo, ulong count, byte precision, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret == GMPSmartDLL.GMP_OK)
            {
                ret = itemNo < t.Lines.Count && !t.Lines[itemNo].IsVoided ? Void(t, t.Lines[itemNo], true) : Device.InvalidValue;
            }
            Device.FillTicket(t, ref ticket);
            return ret;
        }

        private static uint Void(Ticket t, ST_SALEINFO line, bool correction)
        {
            line.IsVoided = true;
            if (correction)
            {
                t.CorrectionAmount += Device.LineTotal(line);
            }
            Device.Print(t, Device.Row("IPTAL " + line.Name, Device.Amount(-(Device.LineTotal(line) - line.DiscountAmount))));
            return GMPSmartDLL.GMP_OK;
        }

        // Voids every line of the open ticket, so that it can close.
        public static uint FP3_VoidAll(uint hInt, ulong hTrx, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret == GMPSmartDLL.GMP_OK)
            {
                foreach (ST_SALEINFO line in t.Lines.Where(l => !l.IsVoided))
                {
                    Void(t, line, false);
                }
                t.TotalDiscount = 0;
            }
            Device.FillTicket(t, ref ticket);
            return ret;
        }

        public static uint FP3_Payment(uint hInt, ulong hTrx, ref ST_PAYMENT_REQUEST request, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            ST_PAYMENT failed = null;
            if (ret == GMPSmartDLL.GMP_OK)
            {
                ret = Pay(t, request, out failed);
            }
            Device.FillTicket(t, ref ticket);
            if (failed != null)
            {
                ticket.stPayment[ticket.totalNumberOfPayments++] = failed;
            }
            return ret;
        }

        // A refused card payment is given back as the ticket's last payment with its error
        // message; the device does not keep it.
        private static uint Pay(Ticket t, ST_PAYMENT_REQUEST request, out ST_PAYMENT failed)
        {
            failed = null;
            if (request == null || request.payAmount == 0)
            {
                return Device.InvalidValue;
            }
            EPayment type = (EPayment)request.typeOfPayment;
            ST_PAYMENT_APPLICATION_INFO app = null;
            if (type == EPayment.PAYMENT_MULTINET)
            {
                app = request.bankBkmId == 0 ? Device.PaymentApps[0] : Device.PaymentApps.FirstOrDefault(a => a.u16BKMId == request.bankBkmId);
            }
            else if (type == EPayment.PAYMENT_YEMEKCEKI)
            {
                app = Device.VasApps.FirstOrDefault(a => a.AppType == 8 && a.u16BKMId == request.bankBkmId);
            }
            else if (type != EPayment.PAYMENT_CASH && type != EPayment.PAYMENT_INVOICE && type != EPayment.PAYMENT_SODEXO_SODEXO)
            {
                return Device.UnknownPaymentType;
            }
            uint code = GMPSmartDLL.GMP_OK;
            if ((type == EPayment.PAYMENT_MULTINET || type == EPayment.PAYMENT_YEMEKCEKI) && app == null)
            {
                code = Device.NoPaymentApp;
            }
            else if (type != EPayment.PAYMENT_CASH && t.Paid + (ulong)request.payAmount > t.Total)
            {
                code = Device.PaymentRefused;
            }
            if (code != GMPSmartDLL.GMP_OK)
            {
                failed = new ST_PAYMENT { typeOfPayment = request.typeOfPayment, subtypeOfPayment = request.subtypeOfPayment };
                failed.stBankPayment.bankName = app == null ? "" : app.name;
                failed.stBankPayment.bkmId = request.bankBkmId;
                failed.stBankPayment.stPaymentErrMessage.ErrorCode = code;
                failed.stBankPayment.stPaymentErrMessage.ErrorMsg = Device.Messages[code];
                failed.stBankPayment.stPaymentErrMessage.AppErrorMsg = "BKM ID: " + request.bankBkmId;
                return code;
            }
            t.Payments.Add(app == null
                ? new ST_PAYMENT { typeOfPayment = request.typeOfPayment, subtypeOfPayment = request.subtypeOfPayment, payAmount = request.payAmount, payAmountCurrencyCode = request.payAmountCurrencyCode }
                : BankPayment(app, request.payAmount, request.typeOfPayment, request.BankPaymentUniqueId, request.numberOfinstallments));
            return GMPSmartDLL.GMP_OK;
        }

        // A payment through a bank or VAS application; it is kept for checks, refunds and end of day.
        private static ST_PAYMENT BankPayment(ST_PAYMENT_APPLICATION_INFO app, uint amount, ulong type, string uniqueId, ushort installments)
        {
            uint stan = ++Device.Stan;
            ST_PAYMENT payment = new ST_PAYMENT { typeOfPayment = type, payAmount = amount, payAmountCurrencyCode = 949 };
            ST_BANK_PAYMENT bank = payment.stBankPayment;
            bank.bankName = app.name;
            bank.bkmId = app.u16BKMId;
            // The authorization code, reference number and masked card number set below are made
            // up from the local counter and the clock; a real card payment gets them from the bank
            // and from the card that was read.
            bank.authorizeCode = (100000 + stan).ToString();
            bank.numberOfInstallments = installments;
            bank.batchNo = BatchNo(app);
            bank.stan = stan;
            bank.merchantId = "0000000" + app.u16BKMId.ToString("00000000");
            bank.terminalId = "T" + app.u16AppId.ToString("0000000");
            bank.rrn = DateTime.Now.ToString("yyMMdd") + stan.ToString("000000");
            bank.referenceCodeOfTransaction = string.IsNullOrEmpty(uniqueId) ? Device.NewBankId() : uniqueId;
            bank.stCard.pan = "454360******" + (stan % 10000).ToString("0000");
            bank.stCard.holderName = "KART SAHIBI";
            Device.BankRecords.Add(new BankRecord { UniqueId = bank.referenceCodeOfTransaction, Payment = payment, BatchNo = bank.batchNo });
            return payment;
        }

        private static uint BatchNo(ST_PAYMENT_APPLICATION_INFO app)
        {
            uint batch;
            return Device.BankBatch.TryGetValue(app.u16BKMId, out batch) ? batch : 1;
        }

        public static uint FP3_PrintUserMessage(uint hInt, ulong hTrx, ref ST_USER_MESSAGE[] messages, ushort count, ref ST_TICKET ticket, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret == GMPSmartDLL.GMP_OK && messages != null)
            {
                const uint center = (uint)ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNCENTER | GMPSmartDLL.CpuMsg_CenterAdjust;
                // The device prints the first len characters of each message.
                foreach (ST_USER_MESSAGE m in messages.Take(count).Where(m => m != null && !string.IsNullOrEmpty(m.message)))
                {
                    string text = m.message.Substring(0, Math.Min(m.len, m.message.Length));
                    Device.Print(t, (m.flag & center) != 0 ? Device.Center(text) : text);
                }
            }
            Device.FillTicket(t, ref ticket);
            return ret;
        }

        // Runs the sub-commands that the prepare_* calls encoded, through the same calls as the
        // single ones; stops at the first failure and answers its code.
        public static uint FP3_MultipleCommand(uint hInt, ref ulong hTrx, ref ST_MULTIPLE_RETURN_CODE[] returnCodes, ref ushort count, byte[] commands, ushort length, ref ST_TICKET ticket, int timeout)
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(commands, 0, length), Encoding.UTF8);
            ushort max = (ushort)Math.Min(count, returnCodes.Length);
            uint ret = GMPSmartDLL.GMP_OK;
            ushort done = 0;
            while (reader.BaseStream.Position + 4 <= length && ret == GMPSmartDLL.GMP_OK && done < max)
            {
                ushort command = reader.ReadUInt16();
                BinaryReader r = new BinaryReader(new MemoryStream(reader.ReadBytes(reader.ReadUInt16())), Encoding.UTF8);
                ret = Run(hInt, ref hTrx, command, r, timeout);
                done++;
                returnCodes[done - 1] = returnCodes[done - 1] ?? new ST_MULTIPLE_RETURN_CODE();
                returnCodes[done - 1].indexOfSubCommand = done;
                returnCodes[done - 1].subCommand = command;
                returnCodes[done - 1].retcode = ret;
            }
            count = done;
            Device.FillTicket(Device.Open ?? Device.Last, ref ticket);
            return ret;
        }

        private static uint Run(uint hInt, ref ulong hTrx, ushort command, BinaryReader r, int timeout)
        {
            ST_TICKET ticket = new ST_TICKET();
            ulong flags = 0;
            switch (command)
            {
                case GMPSmartDLL.CmdStart:
                    byte[] uniqueId = r.ReadBytes(r.ReadUInt16());
                    byte[] sign = r.ReadBytes(r.ReadUInt16());
                    byte[] userData = r.ReadBytes(r.ReadUInt16());
                    return GMPSmartDLL.FP3_Start(hInt, ref hTrx, false, uniqueId, uniqueId.Length, sign, sign.Length, userData, userData.Length, timeout);
                case GMPSmartDLL.CmdTicketHeader:
                    return GMPSmartDLL.FP3_TicketHeader(hInt, hTrx, (TTicketType)r.ReadInt32(), timeout);
                case GMPSmartDLL.CmdOptionFlags:
                    return GMPSmartDLL.FP3_OptionFlags(hInt, hTrx, ref flags, r.ReadUInt64(), r.ReadUInt64(), timeout);
                case GMPSmartDLL.CmdItemSale:
                    ST_ITEM item = new ST_ITEM { deptIndex = r.ReadByte(), amount = r.ReadUInt32(), count = r.ReadUInt32(), countPrecition = r.ReadByte(), name = r.ReadString() };
                    return FP3_ItemSale(hInt, hTrx, ref item, ref ticket, timeout);
                case GMPSmartDLL.CmdMinus:
                    int amount = r.ReadInt32();
                    return FP3_Minus(hInt, hTrx, amount, "", ref ticket, r.ReadUInt16(), timeout);
                case GMPSmartDLL.CmdVoidItem:
                    ushort itemNo = r.ReadUInt16();
                    long itemCount = r.ReadInt64();
                    return FP3_VoidItem(hInt, hTrx, itemNo, (ulong)itemCount, r.ReadByte(), ref ticket, timeout);
                case GMPSmartDLL.CmdPayment:
                    ST_PAYMENT_REQUEST request = new ST_PAYMENT_REQUEST
                    {
                        typeOfPayment = r.ReadUInt64(),
                        subtypeOfPayment = r.ReadUInt32(),
                        payAmount = r.ReadUInt32(),
                        payAmountCurrencyCode = r.ReadUInt16(),
                        bankBkmId = r.ReadUInt16(),
                        numberOfinstallments = r.ReadUInt16(),
                        BankPaymentUniqueId = r.ReadString()
                    };
                    return FP3_Payment(hInt, hTrx, ref request, ref ticket, timeout);
                case GMPSmartDLL.CmdPrintTotalsAndPayments:
                    return GMPSmartDLL.FP3_PrintTotalsAndPayments(hInt, hTrx, timeout);
                case GMPSmartDLL.CmdPrintBeforeMF:
                    return GMPSmartDLL.FP3_PrintBeforeMF(hInt, hTrx, timeout);
                case GMPSmartDLL.CmdPrintMF:
                    return GMPSmartDLL.FP3_PrintMF(hInt, hTrx, timeout);
                case GMPSmartDLL.CmdClose:
                    uint ret = GMPSmartDLL.FP3_Close(hInt, hTrx, timeout);
                    if (ret == GMPSmartDLL.GMP_OK)
                    {
                        hTrx = 0;
                    }
                    return ret;
                default:
                    return Device.InvalidValue;
            }
        }
    }
}
