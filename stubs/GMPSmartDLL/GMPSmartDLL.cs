// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// Plain calls: transaction steps, TLV settings, batch encoders and small device functions.

using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    public static class GMPSmartDLL
    {
        public const uint GMP_OK = 0;
        public const int GMP_EXT_COMMAND = 0xFF8A89;
        public const uint GMP_EXT_COMMAND_SUBCOMMAND_LIST = 0xFF8A8A;
        public const uint GMP_EXT_RESPONSE = 0xFF8B89;
        public const uint GMP_EXT_RESPONSE_SUBCOMMAND_LIST = 0xFF8B8A;

        public const uint CpuMsg_ChangeToLeftJustify = 0x10;
        public const uint CpuMsg_CaptionOdd = 0x20;
        public const uint CpuMsg_SetDotMatrixFont = 0x40;
        public const uint CpuMsg_CenterAdjust = 0x80;

        public const ulong PT_CREDIT_CARD = (ulong)EPayment.PAYMENT_MULTINET;
        public const ulong PT_OTHER_CARD = (ulong)EPayment.PAYMENT_YEMEKCEKI;
        public const ulong ReqFlag = 0x07;
        public const uint TB_FLAG_GET_PREVIOUS_RECEIPT_INFORMATION = 0x10;
        public const ushort TOTAL_ITEM_NO = 65535;
        public const int TO_READ_RECEIPT_CODE_FROM_FLASH = 0x80;
        public const int MAX_PAYMENT_APP_ID = 24;
        public const int MAX_LOYALTY_ID = 32;

        // Sub-command numbers of the batch encoding (see Encode).
        internal const ushort CmdStart = 1;
        internal const ushort CmdTicketHeader = 2;
        internal const ushort CmdOptionFlags = 3;
        internal const ushort CmdItemSale = 4;
        internal const ushort CmdMinus = 5;
        internal const ushort CmdVoidItem = 6;
        internal const ushort CmdPayment = 7;
        internal const ushort CmdPrintTotalsAndPayments = 8;
        internal const ushort CmdPrintBeforeMF = 9;
        internal const ushort CmdPrintMF = 10;
        internal const ushort CmdClose = 11;

        // Opens a ticket. A zero unique id gets a new one (written back into the caller's
        // buffer); the open ticket's id hands that ticket back; any other start while a ticket is
        // open answers 2080 and gives the open ticket's handle, so that it can be reloaded or voided.
        public static uint FP3_Start(uint hInt, ref ulong hTrx, bool isBackground, byte[] uniqueId, int uniqueIdLen, byte[] sign, int signLen, byte[] userData, int userDataLen, int timeout)
        {
            // Only uniqueId is used here; hInt, isBackground, the signature, the user data and
            // timeout are ignored. The wrapper instead sends the start request to the device on
            // interface hInt.
            byte[] id = new byte[24];
            if (uniqueId != null)
            {
                Array.Copy(uniqueId, id, Math.Min(24, uniqueId.Length));
            }
            bool zero = id.All(b => b == 0);
            if (Device.Open != null)
            {
                hTrx = Device.Open.Handle;
                return !zero && id.SequenceEqual(Device.Open.UniqueId) ? GMP_OK : Device.TicketOpen;
            }
            if (zero)
            {
                id = Device.NewUniqueId();
                if (uniqueId != null)
                {
                    Array.Copy(id, uniqueId, Math.Min(24, uniqueId.Length));
                }
            }
            Device.Open = new Ticket { Handle = ++Device.NextHandle, UniqueId = id };
            hTrx = Device.Open.Handle;
            return GMP_OK;
        }

        public static uint FP3_TicketHeader(uint hInt, ulong hTrx, TTicketType ticketType, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret != GMP_OK)
            {
                return ret;
            }
            if (ticketType < TTicketType.TProcessSale || ticketType > TTicketType.TEmvSignature)
            {
                return Device.InvalidValue;
            }
            if (t.HeaderPrinted)
            {
                return Device.HeaderAlreadyPrinted;
            }
            if (!t.InvoiceSet)
            {
                t.Type = ticketType;
            }
            t.HeaderPrinted = true;
            switch (t.Type)
            {
                case TTicketType.TInvoice:
                    Device.PrintHeader(t, "FATURA");
                    Device.Print(t, "FATURA NO: " + t.InvoiceNo, "VKN/TCKN: " + t.InvoiceTaxNo, "FATURA TARIHI: " + t.InvoiceDate);
                    break;
                case TTicketType.TYemekceki:
                    Device.PrintHeader(t, "YEMEK CEKI FISI");
                    break;
                case TTicketType.TEmvSignature:
                    Device.PrintHeader(t, "KARTLI ODEME FISI");
                    break;
                default:
                    Device.PrintHeader(t, "SATIS FISI");
                    break;
            }
            return GMP_OK;
        }

        public static uint FP3_OptionFlags(uint hInt, ulong hTrx, ref ulong active, ulong set, ulong clear, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret != GMP_OK)
            {
                return ret;
            }
            t.Flags = (uint)((t.Flags | set) & ~clear);
            active = t.Flags;
            return GMP_OK;
        }

        public static uint FP3_PrintTotalsAndPayments(uint hInt, ulong hTrx, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (ret != GMP_OK)
            {
                return ret == Device.TicketFinished ? GMP_OK : ret;
            }
            if (t.Paid < t.Total)
            {
                return Device.NotPaid;
            }
            if (!t.TotalsPrinted)
            {
                t.TotalsPrinted = true;
                Device.Print(t, Device.Row("TOPLAM", Device.Amount(t.Total)));
                foreach (ST_PAYMENT p in t.Payments)
                {
                    Device.Print(t, Device.Row(Device.PaymentKind(p), Device.Amount(p.payAmount)));
                    if (p.typeOfPayment == (ulong)EPayment.PAYMENT_MULTINET || p.typeOfPayment == (ulong)EPayment.PAYMENT_YEMEKCEKI)
                    {
                        Device.Print(t, "  ONAY KODU: " + p.stBankPayment.authorizeCode, "  KART NO: " + p.stBankPayment.stCard.pan,
                            "  ISLEM NO: " + p.stBankPayment.referenceCodeOfTransaction);
                    }
                }
                if (t.Paid > t.Total)
                {
                    Device.Print(t, Device.Row("PARA USTU", Device.Amount(t.Paid - t.Total)));
                }
            }
            return GMP_OK;
        }

        public static uint FP3_PrintBeforeMF(uint hInt, ulong hTrx, int timeout)
        {
            uint ret = FP3_PrintTotalsAndPayments(hInt, hTrx, timeout);
            if (ret != GMP_OK || Device.Open.Finished || Device.Open.BeforeMFPrinted)
            {
                return ret;
            }
            Ticket t = Device.Open;
            t.BeforeMFPrinted = true;
            long[] nets = Device.LineNets(t);
            for (int taxIndex = 0; taxIndex < Device.TaxRates.Length; taxIndex++)
            {
                long amount = Enumerable.Range(0, nets.Length).Where(i => Device.DeptTax[t.Lines[i].DeptIndex] == taxIndex).Sum(i => nets[i]);
                if (amount > 0)
                {
                    Device.Print(t, Device.Row("KDV %" + Device.TaxRates[taxIndex] / 100, Device.Amount(Device.Vat((ulong)amount, taxIndex))));
                }
            }
            return GMP_OK;
        }

        // Ends the fiscal part: gives the F number and adds the ticket to the day's totals.
        public static uint FP3_PrintMF(uint hInt, ulong hTrx, int timeout)
        {
            uint ret = FP3_PrintBeforeMF(hInt, hTrx, timeout);
            if (ret != GMP_OK || Device.Open.Finished)
            {
                return ret;
            }
            Ticket t = Device.Open;
            t.Finished = true;
            t.FNo = ++Device.FNo;
            // This stub always prints EKU number 1, whereas a real ÖKC prints the number of its
            // installed electronic journal.
            Device.Print(t, Device.Row("TARIH: " + DateTime.Now.ToString("dd.MM.yyyy"), "SAAT: " + DateTime.Now.ToString("HH:mm")),
                "F NO: " + t.FNo, "Z NO: " + Device.ZNo, "EKU NO: 1", Device.Center("MF"), new string('-', Device.PaperWidth));
            Device.Book(t);
            return GMP_OK;
        }

        // Forgets a finished, voided or empty ticket; an unpaid one with sales stays open (2021).
        public static uint FP3_Close(uint hInt, ulong hTrx, int timeout)
        {
            uint ret;
            Ticket t = Device.Get(hTrx, out ret);
            if (t == null)
            {
                return ret;
            }
            if (!t.Finished && t.HasSales)
            {
                ret = FP3_PrintMF(hInt, hTrx, timeout);
                if (ret != GMP_OK)
                {
                    return ret;
                }
            }
            else if (!t.Finished && t.HeaderPrinted)
            {
                t.FNo = ++Device.FNo;
                Device.Print(t, Device.Center("*** FIS IPTAL ***"), "F NO: " + t.FNo, "Z NO: " + Device.ZNo, new string('-', Device.PaperWidth));
                Device.Book(t);
            }
            Device.Last = t;
            Device.Open = null;
            return GMP_OK;
        }

        public static uint FP3_GetTlvData(uint hInt, uint tag, byte[] buffer, short length, ref short outLength)
        {
            byte[] value;
            if (!Device.Tlv.TryGetValue(tag, out value))
            {
                return Device.InvalidValue;
            }
            int count = Math.Min(value.Length, Math.Min(length, buffer.Length));
            Array.Copy(value, buffer, count);
            outLength = (short)count;
            return GMP_OK;
        }

        public static uint FP3_SetTlvData(uint hInt, uint tag, byte[] buffer, ushort length)
        {
            if (!Device.Tlv.ContainsKey(tag) || buffer == null || length == 0 || length > buffer.Length)
            {
                return Device.InvalidValue;
            }
            Device.Tlv[tag] = buffer.Take(length).ToArray();
            if (tag == 0xDFEE69)
            {
                Device.Tlv[0xDFEE6B] = new byte[] { (byte)(buffer[0] == 1 ? 1 : 4) };
            }
            return GMP_OK;
        }

        public static uint FP3_IsGmpPairingDone(uint hInt)
        {
            // Pairing is read from the in-memory Device.Paired flag, which starts false, instead
            // of being asked of the device as the wrapper does.
            return Device.Paired ? 1u : 0u;
        }

        public static uint FP3_FunctionCreateUniqueId(uint hInt, byte[] uniqueId, int timeout)
        {
            if (uniqueId == null)
            {
                return Device.InvalidValue;
            }
            Array.Copy(Device.NewUniqueId(), uniqueId, Math.Min(24, uniqueId.Length));
            return GMP_OK;
        }

        /// <summary>
        /// This and the next four functions (drawer, NTP check, paper eject, bank and ECR parameter
        /// loading) do nothing in this stub and just report success. The wrapper sends each of them
        /// to the ÖKC as a command.
        /// </summary>
        public static uint FP3_FunctionOpenDrawer(uint hInt)
        {
            return GMP_OK;
        }

        public static uint FP3_FunctionNTP_Check(uint hInt)
        {
            return GMP_OK;
        }

        public static uint FP3_FunctionPaperEject(uint hInt)
        {
            return GMP_OK;
        }

        public static uint FP3_FunctionBankingParameter(uint hInt, int timeout)
        {
            return GMP_OK;
        }

        public static uint FP3_FunctionEcrParameter(uint hInt, int timeout)
        {
            return GMP_OK;
        }

        // The stand-in has one interface, handle 1.
        public static uint FP3_GetInterfaceHandleList(uint[] hInterfaces, uint max)
        {
            if (hInterfaces == null || hInterfaces.Length == 0 || max == 0)
            {
                return 0;
            }
            hInterfaces[0] = 1;
            return 1;
        }

        public static uint FP3_GetInterfaceSettings(uint hInt, ref string ip, ref ushort port)
        {
            if (hInt != 1)
            {
                return Device.NoInterface;
            }
            ip = Device.InterfaceIp;
            port = Device.InterfacePort;
            return GMP_OK;
        }

        public static uint FP3_SetInterfaceSettings(uint hInt, string ip, ushort port)
        {
            if (hInt != 1)
            {
                return Device.NoInterface;
            }
            Device.InterfaceIp = ip;
            Device.InterfacePort = port;
            return GMP_OK;
        }

        public static uint FiscalPrinter_GetHandle()
        {
            return 1;
        }

        // 17 ASCII characters: date, time and a running number.
        public static void GenerateUniqueID(byte[] uniqueId)
        {
            byte[] id = Encoding.ASCII.GetBytes(Device.NewBankId());
            Array.Copy(id, uniqueId, Math.Min(id.Length, uniqueId.Length));
        }

        // Writes the code's text (code page 1254, zero-terminated).
        public static void GetErrorMessage(uint code, byte[] message)
        {
            string text;
            if (!Device.Messages.TryGetValue(code, out text))
            {
                text = "BILINMEYEN HATA";
            }
            byte[] bytes = Encoding.GetEncoding(1254).GetBytes(text);
            Array.Clear(message, 0, message.Length);
            Array.Copy(bytes, message, Math.Min(bytes.Length, message.Length - 1));
        }

        // TLV: 4-byte tag and 2-byte length, both most significant byte first, then the value.
        public static ushort gmpReadTLVtag(ref uint tag, byte[] buffer, int offset)
        {
            tag = (uint)(buffer[offset] << 24 | buffer[offset + 1] << 16 | buffer[offset + 2] << 8 | buffer[offset + 3]);
            return 4;
        }

        public static ushort gmpReadTLVlen_HL(ref ushort length, byte[] buffer, int offset)
        {
            length = (ushort)(buffer[offset] << 8 | buffer[offset + 1]);
            return 2;
        }

        public static int gmpSetTLV_HLEx(byte[] buffer, int offset, int max, uint tag, byte[] value, ushort length)
        {
            if (length + 6 > max)
            {
                return 0;
            }
            buffer[offset] = (byte)(tag >> 24);
            buffer[offset + 1] = (byte)(tag >> 16);
            buffer[offset + 2] = (byte)(tag >> 8);
            buffer[offset + 3] = (byte)tag;
            buffer[offset + 4] = (byte)(length >> 8);
            buffer[offset + 5] = (byte)length;
            Array.Copy(value, 0, buffer, offset + 6, length);
            return length + 6;
        }

        // One sub-command: 2-byte number, 2-byte payload length (low byte first), then the payload
        // written with BinaryWriter. The decoder is Json_GMPSmartDLL.FP3_MultipleCommand.
        internal static int Encode(byte[] buffer, ushort command, Action<BinaryWriter> write)
        {
            MemoryStream payload = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(payload, Encoding.UTF8);
            write(writer);
            writer.Flush();
            byte[] body = payload.ToArray();
            BitConverter.GetBytes(command).CopyTo(buffer, 0);
            BitConverter.GetBytes((ushort)body.Length).CopyTo(buffer, 2);
            body.CopyTo(buffer, 4);
            return body.Length + 4;
        }

        internal static void WriteBytes(BinaryWriter writer, byte[] bytes, int length)
        {
            length = bytes == null ? 0 : Math.Min(length, bytes.Length);
            writer.Write((ushort)length);
            writer.Write(bytes ?? new byte[0], 0, length);
        }

        public static int prepare_Start(byte[] buffer, int max, byte[] uniqueId, int uniqueIdLen, byte[] sign, int signLen, byte[] userData, int userDataLen)
        {
            return Encode(buffer, CmdStart, w =>
            {
                WriteBytes(w, uniqueId, 24);
                WriteBytes(w, sign, signLen);
                WriteBytes(w, userData, userDataLen);
            });
        }

        public static int prepare_TicketHeader(byte[] buffer, int max, TTicketType ticketType)
        {
            return Encode(buffer, CmdTicketHeader, w => w.Write((int)ticketType));
        }

        public static int prepare_OptionFlags(byte[] buffer, int max, ulong set, ulong clear)
        {
            return Encode(buffer, CmdOptionFlags, w =>
            {
                w.Write(set);
                w.Write(clear);
            });
        }

        public static int prepare_PrintTotalsAndPayments(byte[] buffer, int max)
        {
            return Encode(buffer, CmdPrintTotalsAndPayments, w => { });
        }

        public static int prepare_PrintBeforeMF(byte[] buffer, int max)
        {
            return Encode(buffer, CmdPrintBeforeMF, w => { });
        }

        public static int prepare_PrintMF(byte[] buffer, int max)
        {
            return Encode(buffer, CmdPrintMF, w => { });
        }

        public static int prepare_Close(byte[] buffer, int max)
        {
            return Encode(buffer, CmdClose, w => { });
        }

        public static int prepare_Minus(byte[] buffer, int max, int amount, ushort itemNo)
        {
            return Encode(buffer, CmdMinus, w =>
            {
                w.Write(amount);
                w.Write(itemNo);
            });
        }

        public static int prepare_VoidItem(byte[] buffer, int max, ushort itemNo, long count, byte precision)
        {
            return Encode(buffer, CmdVoidItem, w =>
            {
                w.Write(itemNo);
                w.Write(count);
                w.Write(precision);
            });
        }
    }
}
