/*
 * Drives a fiscal printer reached through GMPSmartDLL through a receipt's life: opening a
 * transaction, printing the sale header, selling department items, taking payment, printing totals
 * and the MF sections, and closing, plus invoice setup, minus entries and the Z report. Most
 * operations have two paths chosen by batchMode or a mode argument. The direct path calls an FP3_
 * function on CurrentInterface with the handle from GetTransactionHandle and reports through
 * HandleErrorCode. The batch path encodes the command with a prepare_ function and
 * AddIntoCommandBatch appends it as a hex row to m_listBatchCommand. ProcessBatchCommand later
 * packs those rows through GetBatchCommand into TLV records for FP3_MultipleCommand and writes
 * result text back into the rows. Handles are kept per interface with AddTrxHandles and
 * DeleteTrxHandles, so a Start must come before header, items and payments, and Close ends the
 * sequence.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Pays with stPaymentRequest[0] only. With mode true it just queues the prepared payment
        /// as a batch row and returns 0 unless something throws. Otherwise it sends the payment
        /// and, once the ticket is fully paid, runs the closing sequence: totals, optional customer
        /// lines from model, before-MF print, thank-you line, MF print and close. It returns the
        /// last device result, or RetCode if an exception occurs.
        /// </summary>
        public uint GetPaymentIngenicoProcess(ST_PAYMENT_REQUEST[] stPaymentRequest, int numberOfPayments, bool mode, IngenicoPayModel model)
        {
            uint ret = 0;
            try
            {
                ret = 0;
                if (mode == true)
                {
                    byte[] BUFFER = new byte[1024];
                    int BUFFER_LEN = 0;

                    // prepare_Payment fills BUFFER and returns how many bytes it used; only that
                    // many bytes go into the batch row.
                    BUFFER_LEN = Json_GMPSmartDLL.prepare_Payment(BUFFER, BUFFER.Length, ref stPaymentRequest[0]);
                    AddIntoCommandBatch("prepare_Payment", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                }
                else
                {
                    ST_TICKET stTicket = new ST_TICKET();
                    string message = "";
                    // The ticket that FP3_Payment fills drives everything below: its amounts
                    // decide whether the receipt is closed, and its payment list supplies the card
                    // error texts.
                    ret = Json_GMPSmartDLL.FP3_Payment(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stPaymentRequest[0], ref stTicket, 90000);
                    // The amount due starts as receipt total plus KatkiPayiAmount, e.g. 1000 + 50
                    // = 1050, and may be replaced on success below.
                    uint amount = stTicket.TotalReceiptAmount + stTicket.KatkiPayiAmount;
                    // fNo is not a local, so the FNo value from this payment stays on the form
                    // after the call.
                    fNo = stTicket.FNo;
                    switch (ret)
                    {
                        case GMPSmartDLL.GMP_OK:
                            {
                                // KasaAvansAmount takes precedence: when it is non-zero,
                                // invoiceAmount is ignored even if it is also set, and only the
                                // chosen value is compared with TotalReceiptPayment.
                                if (stTicket.KasaAvansAmount != 0)
                                {
                                    amount = stTicket.KasaAvansAmount;
                                }
                                else if (stTicket.invoiceAmount != 0)
                                    amount = stTicket.invoiceAmount;
                                // Toplam ödeme kontrolü yapiliyor
                                if (stTicket.TotalReceiptPayment >= amount)
                                {
                                    // Toplam Bilgileri Yazdirma
                                    ret = GMPSmartDLL.FP3_PrintTotalsAndPayments(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
                                    // In every closing step, GMP_OK and 2080 let the sequence
                                    // continue. Any other code is reported, the ticket is
                                    // reloaded and the same step is retried once. The result of the
                                    // retry is not checked here.
                                    switch (ret)
                                    {
                                        case GMPSmartDLL.GMP_OK:
                                            break;
                                        case 2080:
                                            break;
                                            default:
                                            HandleErrorCode(ret);
                                            GetTicket();
                                            ret = GMPSmartDLL.FP3_PrintTotalsAndPayments(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
                                            break;
                                    }
                                    // Customer lines are printed only when a model is given; with
                                    // a null model the sequence goes straight from totals to the
                                    // before-MF print.
                                    if (model != null)
                                    {
                                        int userMessageCount = 0;
                                        // Each model field has a fixed slot: 0 DayNo, 1
                                        // PersonName, 2 MasaNo, 3 CellPhone1, 4 PersonAddress, 5
                                        // CellPhone2. All six slots are sent, so a slot whose
                                        // field is empty keeps the values of a fresh
                                        // ST_USER_MESSAGE; userMessageCount only decides whether
                                        // the print call is made at all.
                                        ST_USER_MESSAGE[] um = new ST_USER_MESSAGE[6];
                                        for (int i = 0; i < um.Length; ++i)
                                            um[i] = new ST_USER_MESSAGE();

                                        if (string.IsNullOrEmpty(model.DayNo) == false)
                                        {
                                            um[0].flag = (uint)(GMPSmartDLL.CpuMsg_ChangeToLeftJustify |
                                                                GMPSmartDLL.CpuMsg_CaptionOdd |
                                                                GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                            um[0].message = "Çek: " + model.DayNo;
                                            // len is the character count of the whole line with
                                            // its prefix, cast to byte; "Çek: " followed by "12"
                                            // gives 7.
                                            um[0].len = (byte)um[0].message.Length;
                                            userMessageCount++;
                                        }
                                        if (string.IsNullOrEmpty(model.PersonName) == false)
                                        {
                                            um[1].flag = (uint)(GMPSmartDLL.CpuMsg_ChangeToLeftJustify |
                                                                GMPSmartDLL.CpuMsg_CaptionOdd |
                                                                GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                            um[1].message = "Ms: " + model.PersonName;
                                            um[1].len = (byte)um[1].message.Length;
                                            userMessageCount++;
                                        }
                                        if (string.IsNullOrEmpty(model.MasaNo) == false)
                                        {
                                            um[2].flag = (uint)(GMPSmartDLL.CpuMsg_ChangeToLeftJustify |
                                                                GMPSmartDLL.CpuMsg_CaptionOdd |
                                                                GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                            um[2].message = "Masa: " + model.MasaNo;
                                            um[2].len = (byte)um[2].message.Length;
                                            userMessageCount++;
                                        }
                                        if (string.IsNullOrEmpty(model.CellPhone1) == false)
                                        {
                                            um[3].flag = (uint)(GMPSmartDLL.CpuMsg_ChangeToLeftJustify |
                                                                GMPSmartDLL.CpuMsg_CaptionOdd |
                                                                GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                            // Phone slots carry the raw number with no prefix, so
                                            // len is the field's own length.
                                            um[3].message = model.CellPhone1;
                                            um[3].len = (byte)model.CellPhone1.Length;
                                            userMessageCount++;
                                        }

                                        if (string.IsNullOrEmpty(model.PersonAddress) == false)
                                        {
                                            um[4].flag = (uint)(GMPSmartDLL.CpuMsg_ChangeToLeftJustify |
                                                                GMPSmartDLL.CpuMsg_CaptionOdd |
                                                                GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                            um[4].message = "Adres: " + model.PersonAddress;
                                            um[4].len = (byte)um[4].message.Length;
                                            userMessageCount++;
                                        }
                                        
                                        if (string.IsNullOrEmpty(model.CellPhone2) == false)
                                        {
                                            um[5].flag = (uint)(GMPSmartDLL.CpuMsg_ChangeToLeftJustify |
                                                                GMPSmartDLL.CpuMsg_CaptionOdd |
                                                                GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                            um[5].message = model.CellPhone2;
                                            um[5].len = (byte)model.CellPhone2.Length;
                                            userMessageCount++;
                                        }

                                        if (userMessageCount > 0)
                                        {
                                            // The result of this print is not checked; ret is
                                            // replaced by the before-MF step that follows.
                                            ret = Json_GMPSmartDLL.FP3_PrintUserMessage(CurrentInterface, GetTransactionHandle(CurrentInterface), ref um, (ushort)um.Length, ref stTicket, 10000);
                                        }
                                    }
                                    ret = GMPSmartDLL.FP3_PrintBeforeMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
                                    switch (ret)
                                    {
                                        case GMPSmartDLL.GMP_OK:
                                            break;
                                        case 2080:
                                            break;
                                            default:
                                            HandleErrorCode(ret);
                                            GetTicket();
                                            ret = GMPSmartDLL.FP3_PrintBeforeMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
                                            break;
                                    }

                                    // A separate one-slot array carries the centred thank-you
                                    // line, printed between the before-MF and MF sections.
                                    ST_USER_MESSAGE[] userMsg = new ST_USER_MESSAGE[1];
                                    for (int i = 0; i < userMsg.Length; ++i)
                                        userMsg[i] = new ST_USER_MESSAGE();

                                    string USER_MSG = "Teşekkur Ederiz";
                                    userMsg[0].flag = (uint)(GMPSmartDLL.CpuMsg_CenterAdjust |
                                                             GMPSmartDLL.CpuMsg_CaptionOdd |
                                                             GMPSmartDLL.CpuMsg_SetDotMatrixFont);
                                    userMsg[0].message = USER_MSG;
                                    // len is the character count of USER_MSG, 15 here.
                                    userMsg[0].len = (byte)USER_MSG.Length;
                                    ret = Json_GMPSmartDLL.FP3_PrintUserMessage(CurrentInterface, GetTransactionHandle(CurrentInterface), ref userMsg, (ushort)userMsg.Length, ref stTicket, 10000);
                                    switch (ret)
                                    {
                                        case GMPSmartDLL.GMP_OK:
                                            break;
                                        case 2080:
                                            break;
                                        default:
                                            HandleErrorCode(ret);
                                            GetTicket();
                                            ret = Json_GMPSmartDLL.FP3_PrintUserMessage(CurrentInterface, GetTransactionHandle(CurrentInterface), ref userMsg, (ushort)userMsg.Length, ref stTicket, 10000);
                                            break;
                                    }

                                    // MF gets a timeout of 100000, against 10000 for the other
                                    // closing steps.
                                    ret = GMPSmartDLL.FP3_PrintMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 100000);
                                    switch (ret)
                                    {
                                        case GMPSmartDLL.GMP_OK:
                                            break;
                                        case 2080:
                                            break;
                                            default:
                                            HandleErrorCode(ret);
                                            GetTicket();
                                            ret = GMPSmartDLL.FP3_PrintMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 100000);
                                            break;
                                    }
                                    // The interface's unique id is cleared before FP3_Close is
                                    // sent, so it is gone even when the close fails.
                                    ClearTransactionUniqueId(CurrentInterface);
                                    ulong transactionHandle = GetTransactionHandle(CurrentInterface);
                                    // From here ret holds the close result, which is what
                                    // HandleErrorCode reports and the method returns;
                                    // ACTIVE_TRX_HANDLE is zeroed only when the close succeeds.
                                    ret = GMPSmartDLL.FP3_Close(CurrentInterface, transactionHandle, 10000);
                                    if (ret == GMPSmartDLL.GMP_OK)
                                    {
                                        ACTIVE_TRX_HANDLE = 0;
                                    }
                                }
                                // Runs whether or not the receipt was closed, so a part payment,
                                // e.g. 600 paid of 1050, only refreshes the display and leaves the
                                // receipt open for another payment.
                                DisplayTransaction(stTicket, false);
                                break;
                            }
                        // 2085 only refreshes the display; no closing step runs.
                        case 2085:
                            DisplayTransaction(stTicket, false);
                            break;
                            // 2086 shows the ticket and, for card payments, adds the error texts
                            // of the most recent recorded payment.
                            case 2086:
                            DisplayTransaction(stTicket, false);
                            // Payment response
                            if (stTicket.totalNumberOfPayments != 0 && stTicket.stPayment[0] != null)
                            {
                                // Only PT_CREDIT_CARD and PT_OTHER_CARD requests add bank error
                                // text; other payment types show nothing more.
                                if (stPaymentRequest[0].typeOfPayment == GMPSmartDLL.PT_CREDIT_CARD || stPaymentRequest[0].typeOfPayment == GMPSmartDLL.PT_OTHER_CARD)
                                {
                                    // Index totalNumberOfPayments - 1 picks the latest payment,
                                    // e.g. stPayment[2] when 3 payments exist; the non-zero check
                                    // above keeps the index from reaching -1. Each line is written
                                    // as "text(code)" after a new line.
                                    message += string.Format(Environment.NewLine + "{0}({1})", stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.ErrorMsg, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.ErrorCode);
                                    message += string.Format(Environment.NewLine + "{0}({1})", stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.AppErrorMsg, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.AppErrorCode);
                                    TransactionInfo(message);
                                }
                            }
                            break;
                    }
                    // Reports the final ret for each case: on the closing path this is the
                    // FP3_Close result, in every other case the FP3_Payment result.
                    HandleErrorCode(ret);
                }
            }
            catch (Exception)
            {
                // An exception returns the RetCode member instead of a device result, and nothing
                // is passed to HandleErrorCode.
                ret = RetCode;
            }
            return ret;
        }
        /// <summary>
        /// Queues one encoded command as a row of m_listBatchCommand: row number, command name, the
        /// hex of a 6-byte header plus payload, and a "..." result cell that ProcessBatchCommand
        /// overwrites later. The header holds the command type in 4 bytes and the payload length in
        /// 2 bytes, both low byte first, which GetBatchCommand relies on to read them back.
        /// </summary>
        public void AddIntoCommandBatch(string commandName, int commandType, byte[] buffer, int bufferLen)
        {
            // Layout: bytes 0 to 3 type, bytes 4 and 5 length, payload from byte 6.
            byte[] BUFFER = new byte[bufferLen + 6];
            byte[] BUFFER_CMD_TYPE = new byte[4];

            int Out_byteArrLen = 0;
            // StringToByteArray stores the hex pairs in reverse, so the type lands low byte first,
            // e.g. 0x1A2B3C4D becomes 4D 3C 2B 1A; a type with fewer than 8 hex digits leaves the
            // upper bytes zero.
            StringToByteArray(commandType.ToString("X2"), BUFFER_CMD_TYPE, ref Out_byteArrLen);
            System.Buffer.BlockCopy(BUFFER_CMD_TYPE, 0, BUFFER, 0, 4);

            byte[] BUFFER_CMD_LEN = new byte[2];
            Out_byteArrLen = 0;
            // Padding to an even digit count keeps the leading digit from being lost, because
            // StringToByteArray reads whole pairs only: bufferLen 300 is "12C", padded to "012C"
            // and stored as 2C 01.
            string hexString = bufferLen.ToString("X2");
            if (hexString.Length % 2 == 1)
                hexString = "0" + hexString;
            StringToByteArray(hexString, BUFFER_CMD_LEN, ref Out_byteArrLen);
            System.Buffer.BlockCopy(BUFFER_CMD_LEN, 0, BUFFER, 4, 2);

            System.Buffer.BlockCopy(buffer, 0, BUFFER, 6, bufferLen);

            // The row number is the current count plus one, read before the row is added.
            ListViewItem lvItem = new ListViewItem((m_listBatchCommand.Items.Count + 1).ToString());
            lvItem.SubItems.Add(commandName);
            lvItem.SubItems.Add(ByteArrayToString(BUFFER, bufferLen + 6));
            lvItem.SubItems.Add("...");
            // Invoke runs the add on the form's UI thread and waits for it, so the row exists when
            // this method returns.
            Invoke(new Action(() => m_listBatchCommand.Items.Add(lvItem)));
        }
        /// <summary>
        /// Parses s as hex pairs and writes them in reverse order, e.g. "0A1B" gives {0x1B, 0x0A}.
        /// Only s.Length / 2 pairs are read, so an odd last digit is ignored; Out_byteArr must hold
        /// that many bytes, and Out_byteArrLen returns the count.
        /// </summary>
        public static void StringToByteArray(string s, byte[] Out_byteArr, ref int Out_byteArrLen)
        {
            byte[] byteArr = new byte[s.Length / 2];
            for (int i = 0; i < byteArr.Length; i++)
            {
                string byteString = s.Substring(i * 2, 2);
                byteArr[byteArr.Length - 1 - i] = Convert.ToByte(byteString, 16);
            }

            Out_byteArrLen = byteArr.Length;
            Array.Copy(byteArr, 0, Out_byteArr, 0, byteArr.Length);
        }
        /// <summary>
        /// Uppercase two-digit hex of the first bufferLen bytes in order, e.g. {0x1B, 0x0A} gives
        /// "1B0A".
        /// </summary>
        public static string ByteArrayToString(byte[] buffer, int bufferLen)
        {
            string outputString = "";

            for (int i = 0; i < bufferLen; ++i)
            {
                outputString += buffer[i].ToString("X2");
            }

            return outputString;
        }
        /// <summary>
        /// Copies the string's bytes in Encoding.Default into arr from index 0. Exactly str.Length
        /// bytes are copied, so arr must be at least that long or Array.Copy throws; the arrLen
        /// argument does not limit the copy.
        /// </summary>
        public static void ConvertAscToBcdArray(string str, ref byte[] arr, int arrLen)
        {
            arrLen = str.Length;
            Array.Copy(Encoding.Default.GetBytes(str), 0, arr, 0, str.Length);
        }
        /// <summary>
        /// Parses s as hex pairs in string order, unlike StringToByteArray, e.g. "0912" gives
        /// {0x09, 0x12}. byteArrLen does not limit the copy, so Out_byteArr must hold s.Length / 2
        /// bytes.
        /// </summary>
        public static void ConvertStringToHexArray(string s, ref byte[] Out_byteArr, int byteArrLen)
        {
            byte[] byteArr = new byte[s.Length / 2];
            for (int i = 0; i < byteArr.Length; i++)
            {
                string byteString = s.Substring(i * 2, 2);
                byteArr[i] = Convert.ToByte(byteString, 16);
            }

            byteArrLen = byteArr.Length;
            Array.Copy(byteArr, 0, Out_byteArr, 0, byteArr.Length);
        }
        /// <summary>
        /// Sends the ReqFlag option request, then reads the ticket and returns only its
        /// TB_FLAG_GET_PREVIOUS_RECEIPT_INFORMATION bit. A failed option request returns that
        /// request's code instead, and a failed ticket read returns 0, so a non-zero result is
        /// either the flag bit or an error code.
        /// </summary>
        public static uint GetReceiptOptionFlags(uint CurrentInterface)
        {
            uint retValue = GMPSmartDLL.GMP_OK;
            ulong Out_decValue = 0;
            ST_TICKET stTicket = new ST_TICKET();
            retValue = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface), ref Out_decValue, GMPSmartDLL.ReqFlag, 0, 10000);
            if (retValue != GMPSmartDLL.GMP_OK)
                return retValue;

            retValue = Json_GMPSmartDLL.FP3_GetTicket(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stTicket, 10000);

            if (retValue == GMPSmartDLL.GMP_OK)
                return stTicket.TransactionFlags & GMPSmartDLL.TB_FLAG_GET_PREVIOUS_RECEIPT_INFORMATION;

            return 0;
        }
        /// <summary>
        /// Opens a transaction on CurrentInterface. Batch mode only queues a Start with the
        /// interface's unique id. Direct mode starts only when no handle is registered yet,
        /// registers the new handle, reloads on 2080, and on any result other than GMP_OK closes
        /// that handle again.
        /// </summary>
        public void HandleAc()
        {
            GMPSmartDLL.FiscalPrinter_GetHandle();
            uint retCode = 0;

            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_Start(BUFFER, BUFFER.Length, GetUniqueIdByInterface(CurrentInterface), GMPSmartDLL.TO_READ_RECEIPT_CODE_FROM_FLASH, null, 0, null, 0);
                AddIntoCommandBatch("prepare_Start", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
            }
            else
            {
                // With a handle already registered nothing is sent, and retCode keeps its initial
                // 0.
                if (GetTransactionHandle(CurrentInterface) == 0)
                {
                    ulong transactionHandle = 0;
                    retCode = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), GMPSmartDLL.TO_READ_RECEIPT_CODE_FROM_FLASH, null, 0, null, 0, 10000);
                    // The handle is registered before the result is checked, so even a failed
                    // start leaves an entry; the close path below removes it only when FP3_Close
                    // succeeds.
                    AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
                    // After ReloadTransaction a 2080 result still differs from GMP_OK, so it also
                    // goes through the report and close path below.
                    if (retCode == 2080)
                    {
                        ReloadTransaction();
                    }
                }

                if (retCode != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retCode);

                    ulong transactionHandle = GetTransactionHandle(CurrentInterface);
                    if (GMPSmartDLL.FP3_Close(CurrentInterface, transactionHandle, 10000) == GMPSmartDLL.GMP_OK)
                    {
                        DeleteTrxHandles(CurrentInterface, transactionHandle);
                    }
                }

                // HandleErrorCode gets retCode here on every direct-mode run, success included; a
                // failure has already been passed to it once above.
                HandleErrorCode(retCode);
            }
        }
        /// <summary>
        /// Prints the TProcessSale ticket header, queued in batch mode or sent directly. In direct
        /// mode a zero printer handle returns at once with no report, while batch mode still calls
        /// HandleErrorCode with retValue 0.
        /// </summary>
        public void FisBaligiYazdir()
        {
            uint retValue = 0;

            if(batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_TicketHeader(BUFFER, BUFFER.Length, TTicketType.TProcessSale);
                AddIntoCommandBatch("prepare_TicketHeader", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
            }
            else
            {
                if(GMPSmartDLL.FiscalPrinter_GetHandle() == 0)
                {
                    return;
                }
                retValue = GMPSmartDLL.FP3_TicketHeader(CurrentInterface, GetTransactionHandle(CurrentInterface), TTicketType.TProcessSale, 10000);
            }
            HandleErrorCode(retValue);
        }
        /// <summary>
        /// Sends or queues the ReqFlag option request. The batch path returns before
        /// HandleErrorCode, so queuing reports nothing, and in direct mode the initial retValue is
        /// always replaced by the device result before it is used.
        /// </summary>
        public void FlagAc()
        {
            uint retValue = 61451;
            ulong Out_decValue = 0;

            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_OptionFlags(BUFFER, BUFFER.Length, GMPSmartDLL.ReqFlag, 0);
                AddIntoCommandBatch("prepare_OptionFlags", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                return;
            }
            else
            {
                retValue = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface), ref Out_decValue, GMPSmartDLL.ReqFlag, 0, 10000);
            }

            HandleErrorCode(retValue);
        }
        /// <summary>
        /// Prints the totals and payments section, the step the payment path runs first when it
        /// closes a receipt; batch mode queues it and reports nothing.
        /// </summary>
        public void ToplamYazdir()
        {
            uint retCode = 61451;
            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_PrintTotalsAndPayments(BUFFER, BUFFER.Length);
                AddIntoCommandBatch("prepare_PrintTotalsAndPayments", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                return;
            }
            else
            {
                retCode = GMPSmartDLL.FP3_PrintTotalsAndPayments(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
            }

            HandleErrorCode(retCode);
        }
        /// <summary>
        /// Before-MF print as its own step; the payment path runs it after the totals and before
        /// the MF print.
        /// </summary>
        public void MFOnceYazdir()
        {
            uint retCode = 61451;
            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_PrintBeforeMF(BUFFER, BUFFER.Length);
                AddIntoCommandBatch("prepare_PrintBeforeMF", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                return;
            }
            else
            {
                retCode = GMPSmartDLL.FP3_PrintBeforeMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
            }
            
            HandleErrorCode(retCode);
        }
        /// <summary>
        /// MF print, with the same 100000 timeout that the payment path uses for this step.
        /// </summary>
        public void MFYazdir()
        {
            uint retCode = 61451;
            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_PrintMF(BUFFER, BUFFER.Length);
                AddIntoCommandBatch("prepare_PrintMF", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                return;
            }
            else
            {
                retCode = GMPSmartDLL.FP3_PrintMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 100000);
            }

            HandleErrorCode(retCode);
        }
        /// <summary>
        /// Closes the current transaction. In direct mode a successful FP3_Close removes the handle
        /// from the registry and clears the interface's unique id, while a failed close keeps both.
        /// Batch mode only queues a Close and returns before anything is cleared or reported.
        /// </summary>
        public void HandleKapat()
        {
            uint retCode = 61451;
            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_Close(BUFFER, BUFFER.Length);
                AddIntoCommandBatch("prepare_Close", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                return;
            }
            else
            {
                ulong transactionHandle = GetTransactionHandle(CurrentInterface);
                retCode = GMPSmartDLL.FP3_Close(CurrentInterface, transactionHandle, 10000);
                if (retCode == GMPSmartDLL.GMP_OK)
                {
                    DeleteTrxHandles(CurrentInterface, transactionHandle);
                }
            }

            if(retCode == GMPSmartDLL.GMP_OK)
            {
                ClearTransactionUniqueId(CurrentInterface);
            }
            HandleErrorCode(retCode);
        }
        /// <summary>
        /// Turns order lines into department item sales, skipping lines with a zero OrderLineTotal
        /// or a zero computed price. With mode true each item is queued as a batch row and the
        /// batch is flushed at set line indexes. Otherwise a sale ticket is started and all items
        /// are sent, switching to an invoice on 2067 when the user agrees, and starting the whole
        /// ticket over on 2077.
        /// </summary>
        public void DepartmentSaleV2(bool mode, string serialNumber, List<fenvilin.POS.OrderModel> list)
        {
            List<ST_ITEM> itemList = new List<ST_ITEM>();
            uint retCode;
            ushort currency = 949;

            bool isKdvic = false;
            bool isOtv = false;
            int m_type = 0;


            ST_TICKET stTicket = new ST_TICKET();


            for (int i = 0; i < list.Count(); i++)
            {
                if (list[i].OrderLineTotal != 0)
                {
                    m_type = list[i].VatTypeNo;

                    // An empty StockDetailPrice means no deposit; any other text must parse as a
                    // decimal or Convert.ToDecimal throws.
                    decimal lineDeposit = list[i].StockDetailPrice != "" ? Convert.ToDecimal(list[i].StockDetailPrice) : 0;
                    // Unit price in hundredths: price times factor plus the per-unit share of the
                    // deposit, all times 100. E.g. Price 12.50, PriceFactor 1, deposit 2 and
                    // Quantity 2 give 1250 + 100 = 1350. A zero Quantity throws
                    // DivideByZeroException here, even with no deposit.
                    decimal m_StockTotalPrice = (list[i].Price * list[i].PriceFactor)  * 100 + (lineDeposit / list[i].Quantity) * 100;
                    // Quantity in thousandths, rounded half away from zero: 1.2345 gives 1234.5
                    // and then 1235.
                    double m_UnitCount = Math.Round(((Convert.ToDouble(list[i].Quantity) * 1000)), 0, MidpointRounding.AwayFromZero);
                    if (m_StockTotalPrice != 0)
                    {
                        ST_ITEM itemInfo = new ST_ITEM();

                        itemInfo.type = 1;
                        itemInfo.subType = 0;
                        // VatTypeNo is 1-based, so type 1 maps to department index 0; a VatTypeNo
                        // of 0 wraps to 255 in the byte cast.
                        itemInfo.deptIndex = (byte)(m_type - 1);
                        // The price reaches getAmount as text formatted with "N", which uses the
                        // current culture's group and decimal separators.
                        itemInfo.amount = (uint)getAmount(m_StockTotalPrice.ToString("N"));
                        // QuantityTypeId 1 sends whole units: the uint cast cuts the quantity to
                        // an integer, so 2.7 gives 2, with precision 0. Any other unit type sends
                        // the thousandths value with precision 3, so 1.25 goes out as 1250.
                        if (list[i].QuantityTypeId == 1)
                        {
                            itemInfo.count = (uint)Convert.ToDouble(list[i].Quantity);
                        }
                        else
                        {
                            itemInfo.count = (uint)m_UnitCount;
                        }

                        itemInfo.currency = currency;
                        // QuantityTypeId.Value throws when the id is null; the == 1 checks are
                        // simply false for null.
                        itemInfo.unitType = (byte)list[i].QuantityTypeId.Value;
                        itemInfo.pluPriceIndex = 0;
                        if (list[i].QuantityTypeId == 1)
                        {
                            itemInfo.countPrecition = 0;
                        }
                        else
                        {
                            itemInfo.countPrecition = 3;
                        }

                        itemInfo.name = list[i].StockName;
                        itemInfo.barcode = "";

                        // itemList keeps every item in both modes; the direct path sends it after
                        // StartTicket and sends it again after switching to an invoice.
                        itemList.Add(itemInfo);

                        if (mode == true)
                        {
                            byte[] BUFFER = new byte[1024];
                            int BUFFER_LEN = 0;
                            BUFFER_LEN = Json_GMPSmartDLL.prepare_ItemSale(BUFFER, BUFFER.Length, ref itemInfo);
                            AddIntoCommandBatch("prepare_ItemSale", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);

                            // Flushes once more than 20 items are collected and the line index i
                            // is 21, 41, 61, 81 or 101. The check uses the order-line index, not
                            // the item count, so skipped lines shift which item triggers a flush,
                            // and rows queued after the last flush stay in the list for a later
                            // ProcessBatchCommand.
                            if (itemList.Count > 20 && (i == 21 || i == 41 || i == 61 || i == 81 || i == 101))
                            {
                                // The rows are cleared whatever ProcessBatchCommand returned, so
                                // the next flush sends only items queued after this one.
                                ProcessBatchCommand(serialNumber);
                                Invoke(new Action(() => m_listBatchCommand.Items.Clear()));
                            }
                        }
                    }
                }
            }
            if (mode != true)
            {
                // Each pass opens a new sale ticket and sends all items; only a 2077 result at the
                // end of a pass closes the transaction and leads to another pass.
                while (true)
                {
                    retCode = StartTicket(TTicketType.TProcessSale);

                    // A failed start returns without calling HandleErrorCode here.
                    if (retCode != GMPSmartDLL.GMP_OK)
                        return;

                    // Eğer liste %8 ve %18 kdv içeriyorsa, makineden harici ödeme bilgilerini istiyor.
                    if (isKdvic == true || isOtv == true)
                    {
                        if ((stTaxRates[stDepartments[m_type - 1].u8TaxIndex].taxRate / 100 + stTaxRates[stDepartments[m_type - 1].u8TaxIndex].taxRate % 100) == 0)
                            GetReceiptOptionFlags(CurrentInterface);
                    }
                    // The first item that fails stops the loop, so the checks below see its result.
                    for (int i = 0; i < itemList.Count; i++)
                    {
                        ST_ITEM itemInfo = itemList[i];
                        // SaleInfo[0] is replaced with a fresh entry before every sale.
                        stTicket.SaleInfo[0] = new ST_SALEINFO();
                        retCode = Json_GMPSmartDLL.FP3_ItemSale(CurrentInterface, GetTransactionHandle(CurrentInterface), ref itemInfo, ref stTicket, 10000); // Siparisin Detay Item leri Ekleniyor.. (Department Uzerinden)
                        if (retCode != GMPSmartDLL.GMP_OK)
                            break;

                    }
                    // The message box is shown only for 2067. With Cancel the code skips the
                    // invoice switch, leaves the loop because 2067 is not 2077, and is reported
                    // below.
                    if (retCode == 2067 && (MessageBox.Show("Fiş limiti aşıldı. Faturalı işleme geçmek ister misiniz?", "Warning!", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation) == DialogResult.OK))
                    {
                        ST_TICKET stTicketSub = new ST_TICKET();
                        ST_ITEM itemInfoSub = new ST_ITEM();
                        ST_INVIOCE_INFO stInvoice = new ST_INVIOCE_INFO();

                        // The current ticket is read first; if that read fails, the item list is
                        // dropped and the method returns.
                        retCode = Json_GMPSmartDLL.FP3_GetTicket(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stTicket, 10000);

                        if (retCode != GMPSmartDLL.GMP_OK)
                        {
                            HandleErrorCode(retCode);
                            itemList.Clear();
                            return;
                        }

                        stTicketSub = stTicket;

                        // Void All Transaction
                        OnBnClickedButtonVoidAll();

                        // Clear Transaction
                        ClearTransactionUniqueId(CurrentInterface);

                        // A new transaction is opened only if no handle remains after VoidAll and
                        // clearing the unique id; start and option-flag failures are reported but
                        // do not stop the switch.
                        ulong dummy = 0;
                        if (GetTransactionHandle(CurrentInterface) == 0)
                        {
                            ulong transactionHandle = 0;
                            retCode = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), GMPSmartDLL.TO_READ_RECEIPT_CODE_FROM_FLASH, null, 0, null, 0, 10000);
                            AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
                            if (retCode != GMPSmartDLL.GMP_OK)
                            {
                                HandleErrorCode(retCode);
                            }
                            // Option 3
                            retCode = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface), ref dummy, GMPSmartDLL.ReqFlag, 0, 10000);
                            if (retCode != GMPSmartDLL.GMP_OK)
                            {
                                HandleErrorCode(retCode);
                            }
                        }

                        // stInvoice is sent as freshly constructed, with no number, tax id or date
                        // set, unlike setInvoice, which fills those fields.
                        retCode = Json_GMPSmartDLL.FP3_SetInvoice(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stInvoice, ref stTicket, 10000);

                        if (retCode != GMPSmartDLL.GMP_OK)
                        {
                            HandleErrorCode(retCode);
                            return;
                        }


                        // The invoice header accepts 2078 as well as GMP_OK; any other code is
                        // reported and ends the method.
                        retCode = GMPSmartDLL.FP3_TicketHeader(CurrentInterface, GetTransactionHandle(CurrentInterface), TTicketType.TInvoice, 10000);
                        switch (retCode)
                        {
                            case GMPSmartDLL.GMP_OK:
                                break;
                            case 2078:
                                break;
                            default:
                                HandleErrorCode(retCode);
                                return;
                        }

                        // Tekrar Items İşlenir
                        for (int i = 0; i < itemList.Count; i++)
                        {
                            // Items are sold again into stTicketSub; the first failure is reported
                            // and returns with itemList still filled.
                            itemInfoSub = itemList[i];

                            retCode = Json_GMPSmartDLL.FP3_ItemSale(CurrentInterface, GetTransactionHandle(CurrentInterface), ref itemInfoSub, ref stTicketSub, 10000);
                            if (retCode != GMPSmartDLL.GMP_OK)
                            {
                                HandleErrorCode(retCode);
                                return;
                            }
                        }

                        // With at least one item retCode is GMP_OK here, so the 2077 check below
                        // leaves the loop.
                        itemList.Clear();
                        HandleErrorCode(retCode);
                        DisplayTransaction(stTicket, false);
                    }

                    if (retCode != 2077)
                    {
                        break;
                    }

                    // On 2077 the unique id is cleared and the transaction closed, with its handle
                    // removed only when the close succeeds, before the next pass starts a new
                    // ticket.
                    ClearTransactionUniqueId(CurrentInterface);

                    ulong closingHandle = GetTransactionHandle(CurrentInterface);
                    if (GMPSmartDLL.FP3_Close(CurrentInterface, closingHandle, 10000) == GMPSmartDLL.GMP_OK)
                    {
                        DeleteTrxHandles(CurrentInterface, closingHandle);
                    }
                }

                // Success shows the ticket filled by the item sales; a failure only reports the
                // code.
                if (retCode != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retCode);
                }
                else
                {
                    DisplayTransaction(stTicket, false);
                    HandleErrorCode(retCode);
                }
            }
        }
        /// <summary>
        /// Fills an ST_INVIOCE_INFO from plugNo, vergiNo and the current day, month and year, makes
        /// sure a transaction with the ReqFlag option is open, sends it with FP3_SetInvoice and
        /// then prints the TInvoice header. A SetInvoice failure ends the method before the header.
        /// </summary>
        public void setInvoice(ulong amount, string vergiNo, string plugNo)
        {
            ST_TICKET stTicket = new ST_TICKET();
            ST_INVIOCE_INFO stInvoice = new ST_INVIOCE_INFO();

            ulong dummy = 0;
            stInvoice.source = 0;
            stInvoice.no = new byte[25];
            // A null plugNo becomes empty, so nothing is copied into the 25-byte no field; a
            // plugNo longer than 25 characters makes the copy throw.
            if (plugNo == null)
                plugNo = "";

            ConvertAscToBcdArray(plugNo, ref stInvoice.no, stInvoice.no.Length);

            // The length of vergiNo picks the field: 11 characters fill tck_no, 10 fill vk_no, and
            // any other length leaves both unset. A null vergiNo throws here.
            if (vergiNo.Length == 11)
            {
                stInvoice.tck_no = new byte[6 * 2];
                ConvertAscToBcdArray(vergiNo, ref stInvoice.tck_no, stInvoice.tck_no.Length);
            }
            else if (vergiNo.Length == 10)
            {
                stInvoice.vk_no = new byte[6 * 2];
                ConvertAscToBcdArray(vergiNo, ref stInvoice.vk_no, stInvoice.vk_no.Length);
            }
            stInvoice.date = new byte[3];
            // Builds a day, month, two-digit-year string and parses it as hex, so each byte holds
            // two decimal digits as nibbles: day 9 becomes 0x09 and month 12 becomes 0x12. The
            // reverse then puts the bytes in year, month, day order.
            ConvertStringToHexArray(DateTime.Now.Day.ToString().PadLeft(2, '0') + (DateTime.Now.Month).ToString().PadLeft(2, '0') + (DateTime.Now.Year).ToString().Substring(2, 2).PadLeft(2, '0'), ref stInvoice.date, 3);
            Array.Reverse(stInvoice.date);

            uint retCode = 0;

            // As on the sale path, a transaction is opened only when none is registered; start and
            // option-flag errors are reported, but the method still goes on to SetInvoice.
            if (GetTransactionHandle(CurrentInterface) == 0)
            {
                ulong transactionHandle = 0;
                retCode = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), GMPSmartDLL.TO_READ_RECEIPT_CODE_FROM_FLASH, null, 0, null, 0, 10000);
                AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
                if (retCode != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retCode);
                }
                // Option 3
                retCode = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface), ref dummy, GMPSmartDLL.ReqFlag, 0, 10000);
                if (retCode != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retCode);
                }
            }

            retCode = Json_GMPSmartDLL.FP3_SetInvoice(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stInvoice, ref stTicket, 10000);

            // Code 2341 from SetInvoice opens a new transaction, sets the option flags and retries
            // SetInvoice once. A failure that remains is reported, and no invoice header is printed.
            if (retCode != GMPSmartDLL.GMP_OK && retCode == 2341)
            {
                ulong transactionHandle = 0;
                retCode = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), GMPSmartDLL.TO_READ_RECEIPT_CODE_FROM_FLASH, null, 0, null, 0, 10000);
                AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
                if (retCode != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retCode);
                }
                // Option 3
                retCode = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface), ref dummy, GMPSmartDLL.ReqFlag, 0, 10000);
                if (retCode != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retCode);
                }
                retCode = Json_GMPSmartDLL.FP3_SetInvoice(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stInvoice, ref stTicket, 10000);
            }
            if (retCode != GMPSmartDLL.GMP_OK)
            {
                HandleErrorCode(retCode);
                return;
            }

            // HandleErrorCode is called with GMP_OK on success as well as with the failure code.
            retCode = GMPSmartDLL.FP3_TicketHeader(CurrentInterface, GetTransactionHandle(CurrentInterface), TTicketType.TInvoice, 10000);
            if (retCode != GMPSmartDLL.GMP_OK)
            {
                HandleErrorCode(retCode);
                return;
            }
            else

            {
                HandleErrorCode(retCode);
            }
        }
        /// <summary>
        /// Sends the queued batch rows to the device. GetBatchCommand packs them into TLV records
        /// in gmpBuffer_send, and each command record goes to FP3_MultipleCommand with the current
        /// handle. After a run with no failure, each row's result cell gets the message for its
        /// return code and the last ticket is displayed. The final code is reported and returned.
        /// </summary>
        public uint ProcessBatchCommand(string sicilNo)
        {
            uint retCode = 0;
            // 16384 bytes bound the whole packed batch, and stMultiRC has room for 1024
            // per-command results.
            byte[] gmpBuffer_send = new byte[16384];
            ushort nSend = 0;
            ST_MULTIPLE_RETURN_CODE[] stMultiRC = new ST_MULTIPLE_RETURN_CODE[1024];
            ST_TICKET stTicket = new ST_TICKET();
            uint tag = 0;
            byte[] gmpSubCommandList = new byte[16384];
            ushort nLength = 0;
            // length_ret starts as the 512 capacity passed to FP3_MultipleCommand and is reused
            // below as the row count.
            ushort length_ret = 512;

            nSend = (ushort)GetBatchCommand(gmpBuffer_send);

            //send
            if (nSend == 0)
            {
                // An empty list returns 0 without reporting anything.
                return retCode;
            }

            ushort indexOfRead = 0;
            ulong currenttransactionHandle = 0;
            // Records are read while bytes remain and every call so far has returned GMP_OK; the
            // first failure stops the loop and the later records are not sent.
            while (indexOfRead < nSend && retCode == GMPSmartDLL.GMP_OK)
            {
                indexOfRead += GMPSmartDLL.gmpReadTLVtag(ref tag, gmpBuffer_send, indexOfRead); //TAG 4 bytes
                indexOfRead += GMPSmartDLL.gmpReadTLVlen_HL(ref nLength, gmpBuffer_send, indexOfRead); //SUBCOMMANDLIST LEN 2 bytes
                // The record's value is copied out so gmpSubCommandList holds exactly the nLength
                // bytes of this one record.
                Buffer.BlockCopy(gmpBuffer_send, indexOfRead, gmpSubCommandList, 0, nLength);
                indexOfRead += nLength;

                switch (tag)
                {
                    // Both command tags are sent the same way; the handle is passed by ref, and
                    // whatever value comes back is stored in ACTIVE_TRX_HANDLE.
                    case GMPSmartDLL.GMP_EXT_COMMAND:
                    case GMPSmartDLL.GMP_EXT_COMMAND_SUBCOMMAND_LIST:
                        currenttransactionHandle = GetTransactionHandle(CurrentInterface);
                        retCode = Json_GMPSmartDLL.FP3_MultipleCommand(CurrentInterface, ref currenttransactionHandle, ref stMultiRC, ref length_ret, gmpSubCommandList, nLength, ref stTicket, 100000);
                        setFunctionCallLog("FP3_MultipleCommand", retCode);
                        ACTIVE_TRX_HANDLE = currenttransactionHandle;

                        break;
                    // A response tag is not sent; 65535 stops the loop and is the code reported.
                    // Tags matching no case are skipped with retCode unchanged.
                    case GMPSmartDLL.GMP_EXT_RESPONSE:
                    case GMPSmartDLL.GMP_EXT_RESPONSE_SUBCOMMAND_LIST:
                        retCode = 65535;
                        break;
                }
            }
            if (retCode == GMPSmartDLL.GMP_OK)
            {
                // Results are matched to rows by position, up to the row count and the 1024 slots
                // of stMultiRC.
                length_ret = (ushort)m_listBatchCommand.Items.Count;
                for (int i = 0; i < length_ret && i < stMultiRC.Length; ++i)
                {
                    byte[] strMessage = new byte[256];
                    if (stMultiRC[i] != null)
                    {
                        // Entries with a zero subcommand index or subcommand are skipped, so their
                        // row keeps its "..." cell.
                        if (stMultiRC[i].indexOfSubCommand == 0 || stMultiRC[i].subCommand == 0)
                            continue;
                        if (retCode == 2080)
                        {
                            uint Ret = GetTicket();
                            close();
                            HandleErrorCode(Ret);
                            retCode = GMPSmartDLL.GMP_OK;
                        }
                        // GetErrorMessage writes the text for this entry's retcode into
                        // strMessage; for a null entry strMessage is left unfilled before it is
                        // decoded.
                        GMPSmartDLL.GetErrorMessage(stMultiRC[i].retcode, strMessage);
                    }
                    // GMP_Tools.SetEncoding turns the raw message bytes into the cell text.
                    m_listBatchCommand.Items[i].SubItems[3].Text = GMP_Tools.SetEncoding(strMessage);
                }
                // stTicket holds what the last FP3_MultipleCommand call returned.
                DisplayTransaction(stTicket, false);
            }

            HandleErrorCode(retCode);

            return retCode;
        }
        /// <summary>
        /// Packs all batch rows into sendBuffer as TLV records and returns the number of bytes
        /// written. Consecutive rows with the same command type share one record whose value is
        /// their payloads joined in order, and a type change closes the record; rows of types A, A,
        /// B give a record A holding both payloads, then a record B.
        /// </summary>
        public int GetBatchCommand(byte[] sendBuffer)
        {
            int batchCommandCount = m_listBatchCommand.Items.Count;
            uint preCommand = 0;
            int sendBufferLength = 0;
            byte[] byteArr = new byte[16384];
            ushort byteArr_len = 0;
            for (int i = 0; i < batchCommandCount; i++)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;
                ushort command_len = 0;

                string hexSubCommand = m_listBatchCommand.Items[i].SubItems[2].Text;
                // StringToByteArray reverses the whole row, so the 4 type bytes, stored low byte
                // first, end up at the tail in high-to-low order and read back as the type value,
                // with the 2 length bytes just before them.
                StringToByteArray(hexSubCommand, BUFFER, ref BUFFER_LEN);

                if (BUFFER_LEN != 0)
                {
                    string command_type = "";
                    for (int k = BUFFER_LEN - 4; k < BUFFER_LEN; ++k)
                    {
                        command_type += BUFFER[k].ToString("X2");
                    }

                    uint currentCommand = UInt32.Parse(command_type, System.Globalization.NumberStyles.HexNumber);

                    command_type = "";
                    for (int k = BUFFER_LEN - 6; k < BUFFER_LEN - 4; ++k)
                    {
                        command_type += BUFFER[k].ToString("X2");
                    }

                    // command_len comes from bytes 4 and 5 of the row: stored 2C 01 reads back as
                    // "012C", which is 300.
                    command_len = UInt16.Parse(command_type, System.Globalization.NumberStyles.HexNumber);

                    // preCommand 0 means no record is open yet, so the first row starts one.
                    if (preCommand == 0)
                    {
                        preCommand = currentCommand;
                    }

                    if (preCommand != currentCommand)
                    {
                        // gmpSetTLV_HLEx is given the space left in sendBuffer, and its return
                        // value advances the write position.
                        sendBufferLength += GMPSmartDLL.gmpSetTLV_HLEx(sendBuffer, sendBufferLength, sendBuffer.Length - sendBufferLength, preCommand, byteArr, byteArr_len);
                        byteArr_len = 0;
                        preCommand = currentCommand;
                    }

                    // The row is parsed again in its original order so the payload starts at
                    // offset 6 and is appended to the open record.
                    StringToByteArray_Rev(hexSubCommand, BUFFER, ref BUFFER_LEN);
                    Buffer.BlockCopy(BUFFER, 6, byteArr, byteArr_len, command_len);
                    byteArr_len += command_len;
                }
            }
            // The last open record is written after the loop; with no rows nothing is written and
            // 0 is returned.
            if (byteArr_len != 0)
            {
                sendBufferLength += GMPSmartDLL.gmpSetTLV_HLEx(sendBuffer, sendBufferLength, sendBuffer.Length - sendBufferLength, preCommand, byteArr, byteArr_len);
                byteArr_len = 0;
            }
            return sendBufferLength;
        }
        /// <summary>
        /// Works like StringToByteArray but keeps the pairs in string order, e.g. "0A1B" gives
        /// {0x0A, 0x1B}.
        /// </summary>
        public void StringToByteArray_Rev(string s, byte[] Out_byteArr, ref int Out_byteArrLen)
        {
            byte[] byteArr = new byte[s.Length / 2];
            for (int i = 0; i < byteArr.Length; i++)
            {
                string byteString = s.Substring(i * 2, 2);
                byteArr[i] = Convert.ToByte(byteString, 16);
            }

            Out_byteArrLen = byteArr.Length;
            Array.Copy(byteArr, 0, Out_byteArr, 0, byteArr.Length);
        }
        /// <summary>
        /// Sends FP3_Minus with the value from changedAmount for one item or for TOTAL_ITEM_NO, or
        /// queues it with prepare_Minus. The batchMode parameter defaults to true and hides the
        /// form's own batchMode, so callers that omit it always queue.
        /// </summary>
        public void ItemProc(ushort m_itemNo, string changedAmount, int m_type, bool batchMode = true)
        {
            uint retValue = 61451;
            ST_TICKET stTicket = new ST_TICKET();
            // Empty text shows a prompt and stops; a null string passes this check and goes on to
            // getAmount.
            if (changedAmount == "")
            {
                MessageBox.Show("Lütfen Bir Oran veya Tutar Girin...");
                return;
            }
            int m_Value = getAmount(changedAmount);

            // Item numbers come in 1-based and are sent 0-based, so 3 becomes 2; TOTAL_ITEM_NO
            // passes unchanged, and 0 wraps to 65535.
            if (m_itemNo != GMPSmartDLL.TOTAL_ITEM_NO)
            {
                m_itemNo -= 1;
            }

            if (batchMode == true)
            {
                byte[] BUFFER = new byte[1024];
                int BUFFER_LEN = 0;

                BUFFER_LEN = GMPSmartDLL.prepare_Minus(BUFFER, BUFFER.Length, m_Value, m_itemNo);
                AddIntoCommandBatch("prepare_Minus", GMPSmartDLL.GMP_EXT_COMMAND, BUFFER, BUFFER_LEN);
                return;
            }
            else
            {
                // The text argument is sent empty; a failure is reported and returns before the
                // display.
                retValue = Json_GMPSmartDLL.FP3_Minus(CurrentInterface, GetTransactionHandle(CurrentInterface), m_Value, "", ref stTicket, m_itemNo, 10000);
                if (retValue != GMPSmartDLL.GMP_OK)
                {
                    HandleErrorCode(retValue);
                    return;
                }

                DisplayTransaction(stTicket, false);
            }

            HandleErrorCode(retValue);
        }
        /// <summary>
        /// Asks for the Z report through FP3_FunctionReports with the
        /// GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR flag and the supervisor password in funcParameters,
        /// using a 120000 timeout, the longest in this form, then reports the result.
        /// </summary>
        public void ZReporting()
        {
            uint retValue = 0;
            ST_FUNCTION_PARAMETERS funcParameters = new ST_FUNCTION_PARAMETERS();
            ST_PAYMENT_REQUEST stPaymentRequest = new ST_PAYMENT_REQUEST();
            ST_PAYMENT_APPLICATION_INFO[] paymentApplicationInfo = new ST_PAYMENT_APPLICATION_INFO[GMPSmartDLL.MAX_PAYMENT_APP_ID];
            ST_LOYALTY_SERVICE_INFO[] loyaltyServiceInfo = new ST_LOYALTY_SERVICE_INFO[GMPSmartDLL.MAX_LOYALTY_ID];
            for (int i = 0; i < loyaltyServiceInfo.Length; ++i)
            {
                loyaltyServiceInfo[i] = new ST_LOYALTY_SERVICE_INFO();
            }

            FunctionFlags dwConditionFlags = FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR;
            funcParameters.Password.supervisor = "0000";
            retValue = Json_GMPSmartDLL.FP3_FunctionReports(CurrentInterface, (int)dwConditionFlags, ref funcParameters, 120000);
            HandleErrorCode(retValue);
        }
    }

}
