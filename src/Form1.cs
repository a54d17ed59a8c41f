/*
 * Runs a local TCP order gateway for an ÖKC device that is driven through the GMPSmartDLL and
 * Json_GMPSmartDLL wrappers. Listen accepts JSON orders from this machine and decodes each one
 * into an IngenicoPayModel; depending on its flags it prints an invoice, runs a Z report, or
 * prints a sale receipt. It then pays by cash, card, meal voucher or another payment type and
 * writes a numeric code back to the client. The payment helpers each build one ST_PAYMENT_REQUEST
 * with the amount scaled by 100 and hand it to a payment routine. StartTicket opens a transaction
 * and GetPaymentV2 pays and then closes it. Calls share IsPrintPlugHeader, batchMode, fNo, the
 * selected payment application and the transaction handle kept per CurrentInterface.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Threading;
using System.Web.UI;
using System.Windows.Forms;
using Newtonsoft.Json;
using fenvilin.Ingenico;
using Monitor = System.Threading.Monitor;

namespace fenvilin.Ingenico
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Opens a transaction on CurrentInterface, prints the header for ticketType and returns
        /// the last DLL result, closing the transaction again if that result is not success. If a
        /// handle already exists for the interface, the loop never runs and DLL_RETCODE_SUCCESS is
        /// returned without printing a header.
        /// </summary>
        uint StartTicket(TTicketType ticketType)
        {
            ulong transactionHandle = 0;    // Used to receive the transaction handle by the 'StartTicket' function
            uint ret = DLL_RETCODE_SUCCESS;

            // Starts the transaction unless one is already open on the interface
            while (GetTransactionHandle(CurrentInterface) == 0)
            {
                // Only non-sale tickets drop the stored unique id before starting; a sale keeps
                // the id that GetUniqueIdByInterface passes to FP3_Start below.
                if (ticketType != TTicketType.TProcessSale)
                {
                    ClearTransactionUniqueId(CurrentInterface);
                }

                byte[] userData = Encoding.UTF8.GetBytes("testdata");
                // FP3_Start fills transactionHandle by ref. A null TsmSign is passed with length
                // 0. Timeouts in this file are milliseconds, so 10 * 1000 is 10 seconds.
                ret = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), 24, TsmSign,
                    (TsmSign == null) ? 0 : TsmSign.Length,
                    userData,
                    userData.Length,
                    10 * 1000);
                // The handle is recorded for the interface whatever FP3_Start returned, so the
                // GetTransactionHandle calls below read the value just received.
                AddTrxHandles(CurrentInterface, transactionHandle, isBackground);

                // Any result other than 2080 ends the loop here. Success leads on to the header
                // and then the option flags, each step running only if the one before succeeded. A
                // failure at any step falls through to the close path after the loop.
                if (ret != 2080)
                {
                    // If connection is successfull with POS, prints the ticket header on ÖKC
                    if (ret == DLL_RETCODE_SUCCESS)
                    {
                        ret = GMPSmartDLL.FP3_TicketHeader(CurrentInterface, GetTransactionHandle(CurrentInterface), ticketType, 10 * 1000);
                    }

                    if (ret == DLL_RETCODE_SUCCESS)
                    {
                        ulong flags = 0;
                        ret = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface),
                                                          ref flags,
                                                          7,
                                                          0,
                                                          10 * 1000);
                    }
                    // Leaves the loop after a single start attempt, carrying whatever result the
                    // header and flag steps produced.
                    break;
                }

                // ECR may not store the transaction uniqueID, in case the ECR send the 'Start' command again, DLL will be prompted by below message,
                // that means there is an ongoing transaction. ECR need to cancel the ongoing transaction or reload the transaction.
                switch (MessageBox.Show("ÖKC'de Tamamlanmamis Islem Var. Islemi IPTAL Etmek için CANCEL, Tekrar Yüklemek için OK'e basin", "Tamamlanmamis Islem", MessageBoxButtons.OKCancel))
                {
                    // ECR must display this message to operator, operator will select an option.
                    case System.Windows.Forms.DialogResult.OK: // => reload the transaction
                        // OK hands the whole flow to ReloadTransaction and returns its result
                        // directly, so the close path below is skipped.
                        return ReloadTransaction();	// More information can be found in 'ReloadTransaction' function.
                    case System.Windows.Forms.DialogResult.Cancel: // => cancel the ongoing transaction
                        // Cancel voids the open transaction and goes back to the loop test.
                        // FP3_Start is retried only if the interface handle is 0 again; otherwise
                        // the loop ends with ret still 2080 and the close path runs.
                        OnBnClickedButtonVoidAll();
                        continue;
                    default:
                        break;
                }
                // Any other dialog result leaves the loop with ret equal to 2080, which the check
                // below treats as a failure.
                break;
            }

            // If ticket header can not be printed, stops the transaction (FP3_Close)
            if (ret != DLL_RETCODE_SUCCESS)
            {
                // The error is reported before the close. Handles are deleted only when FP3_Close
                // succeeds, so a failed close leaves the handle recorded for the interface.
                HandleErrorCode(ret);


                ulong trxHandle = GetTransactionHandle(CurrentInterface);
                if (GMPSmartDLL.FP3_Close(CurrentInterface, trxHandle, 10 * 1000) == DLL_RETCODE_SUCCESS)
                {
                    DeleteTrxHandles(CurrentInterface, trxHandle);
                }
            }
            return ret;
        }





        /// <summary>
        /// Binds a TCP listener to port 11000 on the first address the host name resolves to, with
        /// a backlog of 10, and returns while a background thread accepts clients. Errors during
        /// this setup go to the outer catch.
        /// </summary>
        public void Listen(String data)
        {
            try
            {
                // AddressList[0] is simply the first address DNS reports for this host; it may be
                // IPv4 or IPv6, and the socket takes its address family from it.
                IPAddress ipAd = Dns.GetHostEntry(Dns.GetHostName()).AddressList[0];
                IPEndPoint localEndPoint = new IPEndPoint(ipAd, 11000);
                Socket listener = new Socket(ipAd.AddressFamily, SocketType.Stream, ProtocolType.Tcp);

                listener.Bind(localEndPoint);
                listener.Listen(10);
                // One message at a time reaches the device and the shared flags, whichever client sends it.
                object messageLock = new object();
                // The accept loop runs forever on its own thread and starts a new thread per
                // accepted connection, so one client being served does not stop others from
                // connecting.
                new Thread(delegate (object o) {
                    while (true)
                    {
                        Socket handler = listener.Accept();
                        // Only this machine (the POS beside the gateway) may send orders.
                        IPAddress remote = ((IPEndPoint)handler.RemoteEndPoint).Address;
                        // A client is served only if its address is loopback or one of the
                        // addresses this host name resolves to; any other connection is closed
                        // without a reply.
                        if (!IPAddress.IsLoopback(remote) && Array.IndexOf(Dns.GetHostAddresses(Dns.GetHostName()), remote) < 0)
                        {
                            handler.Close();
                            continue;
                        }
                        // The per-connection thread reads chunks into data and processes the
                        // message once a terminator appears. Every way out of the loop is a break,
                        // after which handler is closed.
                        new Thread(delegate (object ox) {
                            String data = "";
                            while (true)
                            {
                                bool locked = false;
                                try
                                {
                                    // Receive returns up to 1024 bytes, so a longer message
                                    // arrives over several iterations and is joined in data before
                                    // any terminator test.
                                    var bytes = new Byte[1024];
                                    int bytesRec = handler.Receive(bytes);
                                    // The client closed its side before a whole message came.
                                    if (bytesRec == 0)
                                    {
                                        break;
                                    }
                                    // Code page 1254 is a single-byte encoding, so a message split
                                    // across Receive calls never has a character cut in half.
                                    Encoding encoding1254 = Encoding.GetEncoding(1254);
                                    data += encoding1254.GetString(bytes, 0, bytesRec);
                                    // The lock is taken after each chunk and released in finally
                                    // at the end of every iteration. Processing of one complete
                                    // order therefore never interleaves with another connection's.
                                    // locked tells finally whether Enter really took the lock.
                                    Monitor.Enter(messageLock, ref locked);
                                    // "**-" is tested before "**" because any text containing
                                    // "**-" also contains "**". Both forms only update
                                    // IsPrintPlugHeader from the JSON and close without a reply.
                                    // The terminator is searched anywhere but cut from the end, so
                                    // it must be last: for {"IsPrintPlugHeader":false}**- the
                                    // final 3 characters are dropped before parsing.
                                    if (data.IndexOf("**-") > -1)
                                    {
                                        data = data.Substring(0, data.Length - 3);
                                        IsPrintPlugHeader = JsonConvert.DeserializeObject<IngenicoPayModel>(data).IsPrintPlugHeader;
                                        handler.Shutdown(SocketShutdown.Both);
                                        handler.Close();
                                        data = "";
                                        break;
                                    }
                                    // The same flag update as above, for the two-character
                                    // terminator.
                                    if (data.IndexOf("**") > -1)
                                    {
                                        data = data.Substring(0, data.Length - 2);
                                        IsPrintPlugHeader = JsonConvert.DeserializeObject<IngenicoPayModel>(data).IsPrintPlugHeader;
                                        handler.Shutdown(SocketShutdown.Both);
                                        handler.Close();
                                        data = "";
                                        break;
                                    }
                                    // "|" marks a full order; it is cut from the end before the
                                    // JSON is logged and parsed. The log time uses "hh", a 12-hour
                                    // clock with no AM/PM marker.
                                    if (data.IndexOf("|") > -1)
                                    {
                                        data = data.Substring(0, data.Length - 1);

                                        DateTime time = DateTime.Now;
                                        String logTime = time.ToString("yyyy-MM-dd hh:mm:ss");
                                        System.IO.StreamWriter logFile = new System.IO.StreamWriter("zenvofenIngenicolog.txt", true);
                                        logFile.WriteLine("Data Received:" + logTime);
                                        logFile.WriteLine(data);
                                        logFile.Close();
                                        String retCode = "";
                                        uint retType = 0;
                                        string serialNumber = "";
                                        // batchMode starts true for every order. The invoice
                                        // branch switches it to false for its own print steps and
                                        // sets it back to true at the end.
                                        batchMode = true;
                                        // Json.NET maps the text onto IngenicoPayModel. Malformed
                                        // JSON throws into the catch below, which replies "0".
                                        IngenicoPayModel model = JsonConvert.DeserializeObject<IngenicoPayModel>(data);

                                        // The invoice header, invoice data, department sales and
                                        // item amounts are sent only while IsPrintPlugHeader is
                                        // false. Afterwards the flag is set, so a resent order
                                        // goes straight to payment.
                                        if (model.IsInvoice)
                                        {
                                            if (!IsPrintPlugHeader)
                                            {
                                                ulong ETotal = (ulong)getAmount(model.ETotal);
                                                batchMode = false;
                                                HandleAc();
                                                setInvoice(ETotal, model.TaxNumber, model.PlugNo);
                                                // The invoice path passes false to DepartmentSaleV2
                                                // and MinusDecInc, where the sale path below passes
                                                // true.
                                                DepartmentSaleV2(false, serialNumber, model.OrderList);
                                                MinusDecInc(model.OrderList, model.Total, model.DiscountTotal, false);
                                                IsPrintPlugHeader = true;
                                            }
                                            // PaymentType 5 pays cash. Otherwise a bank id other
                                            // than empty or "52613" pays by card. Otherwise a
                                            // positive EPaymentType2 goes to SetPayment, as does
                                            // PaymentType -1, which first replaces EPaymentType2
                                            // with a fixed EPayment value. If nothing matches,
                                            // retType stays 0 and the client gets "24" with no
                                            // payment made.
                                            if (model.PaymentType == 5)
                                            {
                                                retType = PayCashV2(false, model.Total, model);
                                            }
                                            else
                                            {
                                                if (!string.IsNullOrEmpty(model.BankIngencio) && model.BankIngencio != "52613")
                                                {
                                                    retType = CreditCard(model.BankIngencio, model.Total, model);
                                                }
                                                else
                                                {
                                                    if (model.EPaymentType2 > 0 || model.PaymentType == -1)
                                                    {
                                                        if (model.PaymentType == -1)
                                                        {
                                                            model.EPaymentType2 = (ulong)EPayment.PAYMENT_SODEXO_SODEXO;
                                                        }

                                                        retType = SetPayment(false, model.Total, model.EPaymentType2, model);
                                                    }
                                                }
                                            }
                                            // A result of 0 is sent as the string "24"; any other
                                            // result is sent as its decimal text, so 0x826 goes
                                            // out as "2086".
                                            if (retType == 0)
                                            {
                                                retCode = "24";
                                            }
                                            else
                                            {
                                                retCode = retType.ToString();
                                            }

                                            batchMode = true;
                                        }
                                        else if (model.IsZReporting)
                                        {
                                            // A Z report always answers "24", because retType is
                                            // set to 0 after ZReporting whatever it did.
                                            ZReporting();
                                            retType = 0;
                                            retCode = "24";
                                        }
                                        else
                                        {
                                            // The receipt header and item lines are printed at
                                            // most once per receipt. IsPrintPlugHeader remembers
                                            // across messages that this part is done, so a resent
                                            // order after a payment error skips straight to
                                            // payment.
                                            if (!IsPrintPlugHeader)
                                            {
                                                // Total plus DiscountTotal (0 when empty) is checked
                                                // against Form1.limit before anything reaches the
                                                // device. With Total "950", DiscountTotal "100" and
                                                // a limit of 1000, the sum 1050 is over the limit.
                                                // The client then gets "2067" and the connection
                                                // ends.
                                                if (Convert.ToDecimal(model.Total) + (String.IsNullOrEmpty(model.DiscountTotal) ? 0 : Convert.ToDecimal(model.DiscountTotal)) > Form1.limit)
                                                {
                                                    IsPrintPlugHeader = false;
                                                    retCode = "2067";
                                                    Byte[] msg1 = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                    handler.Send(msg1);
                                                    data = "";
                                                    break;
                                                }
                                                // The steps from HandleAc to HandleKapat run in this
                                                // fixed order, with YemekCeki used instead of
                                                // FisBaligiYazdir when YemekCekiType is set.
                                                // ProcessBatchCommand then gives the result that
                                                // decides whether the header counts as printed.
                                                HandleAc();
                                                if (!String.IsNullOrEmpty(model.YemekCekiType))
                                                {
                                                    YemekCeki();
                                                }
                                                else
                                                {
                                                    FisBaligiYazdir();
                                                }
                                                FlagAc();

                                                DepartmentSaleV2(true, serialNumber, model.OrderList);
                                                MinusDecInc(model.OrderList, model.Total, model.DiscountTotal, true);
                                                ToplamYazdir();
                                                MFOnceYazdir();
                                                MFYazdir();
                                                HandleKapat();
                                                retType = ProcessBatchCommand(serialNumber);
                                                // Besides 0, the results 0x7E5 and 0x90D also mark
                                                // the header as printed. Any other result leaves the
                                                // flag false, which skips the payment block and lets
                                                // retType carry the batch result to the checks
                                                // below.
                                                if (retType == 0x7E5 || retType == 0 || retType == 0x90D)
                                                {
                                                    IsPrintPlugHeader = true;
                                                }
                                                // m_listBatchCommand is a WinForms control and this
                                                // code runs on a socket thread, so the clear is
                                                // marshalled to the UI thread through Invoke.
                                                Invoke(new Action(() => m_listBatchCommand.Items.Clear()));
                                            }
                                            if (IsPrintPlugHeader)
                                            {
                                                // Sales choose payment as follows: cash for
                                                // PaymentType 5, card when a bank id is set and no
                                                // meal voucher type is given, and a meal voucher
                                                // payment when YemekCekiType is set. Otherwise
                                                // SetPayment is used under the same EPaymentType2
                                                // and -1 rule as invoices.
                                                if (model.PaymentType == 5)
                                                {
                                                    retType = PayCashV2(false, model.Total, model);
                                                }
                                                else
                                                {
                                                    if (!string.IsNullOrEmpty(model.BankIngencio) && string.IsNullOrEmpty(model.YemekCekiType))
                                                    {
                                                        retType = CreditCard(model.BankIngencio, model.Total, model);
                                                    }
                                                    else
                                                    {
                                                        if (!String.IsNullOrEmpty(model.YemekCekiType))
                                                        {
                                                            retType = PayYemekCeki(model.YemekCekiType, model.Total, model);
                                                        }
                                                        else
                                                        {
                                                            if (model.EPaymentType2 > 0 || model.PaymentType == -1)
                                                            {
                                                                if (model.PaymentType == -1)
                                                                {
                                                                    model.EPaymentType2 = (ulong)EPayment.PAYMENT_SODEXO_SODEXO;
                                                                }

                                                                retType = SetPayment(false, model.Total, model.EPaymentType2, model);
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                            if (retType == 0)
                                            {
                                                retCode = "24";
                                            }
                                            else
                                            {
                                                retCode = retType.ToString();
                                            }
                                            // A result of 0xF003 is handled fully here. The ticket
                                            // is read back and its result reported, the
                                            // transaction is voided and its unique id cleared, the
                                            // header flag is reset, and the code is sent back.
                                            if (retType == 0xF003)
                                            {
                                                time = DateTime.Now;
                                                logTime = time.ToString("yyyy-MM-dd hh:mm:ss");
                                                System.IO.StreamWriter logFileError = new System.IO.StreamWriter("zenvofenIngenicolog.txt", true);
                                                logFileError.WriteLine("HATA:DLL_RETCODE_TIMEOUT");
                                                logFileError.WriteLine(data);
                                                logFileError.Close();
                                                // GetTicket refreshes fNo and the displayed ticket;
                                                // the code it returns is what HandleErrorCode
                                                // receives.
                                                uint FPTicket = GetTicket();
                                                HandleErrorCode(FPTicket);

                                                OnBnClickedButtonVoidAllV2();
                                                ClearTransactionUniqueId(CurrentInterface);
                                                IsPrintPlugHeader = false;
                                                retCode = retType.ToString();
                                                Byte[] msgTO = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msgTO);
                                                data = "";
                                                break;
                                            }
                                            else if (retType == 0xF005 || retType == 0x0020 || retType == 0x925)
                                            {
                                                close();
                                                IsPrintPlugHeader = false;
                                                retCode = retType.ToString();
                                                Byte[] msgTO = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msgTO);
                                                data = "";
                                                break;
                                            }
                                        }
                                        // Shared handling for any nonzero invoice or sale result:
                                        // each branch logs, may restore device state, replies with
                                        // retCode and ends the connection. Only 0x825 and 0x826
                                        // keep IsPrintPlugHeader, so resending the same order
                                        // skips the header and retries payment.
                                        if (retType != 0)
                                        {
                                            DateTime timeErr = DateTime.Now;
                                            String logTimeErr = timeErr.ToString("yyyy-MM-dd hh:mm:ss");
                                            System.IO.StreamWriter logFileErr = new System.IO.StreamWriter("zenvofenIngenicolog.txt", true);
                                            logFileErr.WriteLine("HATA:" + retType.ToString());
                                            logFileErr.WriteLine(data);
                                            logFileErr.Close();
                                            if (retType == 0x826 || retType == 0x825)
                                            {
                                                Byte[] msg = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msg);
                                                data = "";
                                                break;
                                            }
                                            else if (retType == 2 || retType == 0xF000 || retType == 0xF003)
                                            {
                                                // The cash register state is re-initialised and the
                                                // header flag reset before replying.
                                                GetCashRegisterInit(true);
                                                IsPrintPlugHeader = false;
                                                Byte[] msg = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msg);
                                                data = "";
                                                break;
                                            }
                                            else if (retType == 0xF01C)
                                            {
                                                // The thread waits one second before replying, with
                                                // the flag reset so the next order starts a new
                                                // header.
                                                System.Threading.Thread.Sleep(1000);
                                                IsPrintPlugHeader = false;
                                                Byte[] msgBTY = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msgBTY);
                                                data = "";
                                                break;
                                            }
                                            else if (retType == 0x81D || retType == 0x814)
                                            {
                                                // These two results void the receipt through
                                                // OnBnClickedButtonVoidAllV3 instead of the general
                                                // cancel below.
                                                OnBnClickedButtonVoidAllV3();
                                                IsPrintPlugHeader = false;
                                                Byte[] msg2 = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msg2);
                                                data = "";
                                                break;
                                            }
                                            else
                                            {
                                                // Any other nonzero result cancels the whole receipt
                                                // through IngenicoPlugCancel before replying.
                                                IngenicoPlugCancel();
                                                IsPrintPlugHeader = false;
                                                Byte[] msg = Encoding.GetEncoding(1254).GetBytes(retCode);
                                                handler.Send(msg);
                                                data = "";
                                                break;
                                            }
                                        }
                                        {
                                            // This block runs only when retType is 0, so the reply
                                            // is "24" for invoices, Z reports and paid sales.
                                            Byte[] msg = Encoding.GetEncoding(1254).GetBytes(retCode);
                                            handler.Send(msg);
                                            data = "";
                                            break;
                                        }
                                    }
                                }
                                catch (Exception e)
                                {
                                    // Any exception, including bad JSON or a failed number
                                    // conversion, resets the header flag and logs the exception.
                                    // It answers "0" if the socket is still connected and restores
                                    // batchMode to true.
                                    IsPrintPlugHeader = false;
                                    DateTime time = DateTime.Now;
                                    String logTime = time.ToString("yyyy-MM-dd hh:mm:ss");
                                    System.IO.StreamWriter logFile = new System.IO.StreamWriter("zenvofenIngenicolog.txt", true);
                                    logFile.WriteLine("HATA-1-CATCH:" + logTime);
                                    logFile.WriteLine(e);
                                    logFile.Close();
                                    Byte[] msgx = Encoding.GetEncoding(1254).GetBytes("0");
                                    if (handler != null && handler.Connected)
                                    {
                                        handler.Send(msgx);
                                    }
                                    data = "";
                                    Form1.batchMode = true;
                                    break;
                                }
                                finally
                                {
                                    // Exit is called only if Enter took the lock, so an exception
                                    // thrown before Enter, such as from Receive, never releases a
                                    // lock that is not held.
                                    if (locked)
                                    {
                                        Monitor.Exit(messageLock);
                                    }
                                }
                            }
                            // Reached after every exit from the loop, including when the client
                            // closes first without a terminator.
                            handler.Close();
                        }).Start();
                    }
                }).Start();
            }
            catch (Exception ex)
            {
                // Errors from resolving the host name or binding the port end up here; they are
                // logged and no listener thread is started.
                IsPrintPlugHeader = false;
                DateTime time = DateTime.Now;
                String logTime = time.ToString("yyyy-MM-dd hh:mm:ss");
                System.IO.StreamWriter logFile = new System.IO.StreamWriter("zenvofenIngenicolog.txt", true);
                logFile.WriteLine("HATA-2-CATCH:" + logTime);
                logFile.WriteLine(ex);
                logFile.Close();
            }
        }

        /// <summary>
        /// Voids the whole receipt first, then clears the stored unique id for CurrentInterface.
        /// </summary>
        public void IngenicoPlugCancel()
        {
            OnBnClickedButtonVoidAll();
            ClearTransactionUniqueId(CurrentInterface);
        }

        /// <summary>
        /// Pays totalx as a meal voucher. The method lists the value-added-service applications on
        /// the device, selects the first one and sends one PAYMENT_YEMEKCEKI request through
        /// GetPaymentIngenicoProcess. A failed listing returns its error. If no application is
        /// found, it shows a message and returns the listing's success value, which Listen reports
        /// as "24".
        /// </summary>
        uint PayYemekCeki(String payType, String totalx, IngenicoPayModel model)
        {

            uint amount = 0;
            // totalx is parsed by Convert.ToDecimal under the current culture and multiplied by
            // 100, so "12.50" gives 1250.00, whose text getAmount turns into the uint amount.
            String EPamount = ((Convert.ToDecimal(totalx) * 100).ToString());


            if (EPamount != "" && EPamount != null)
            {
                amount = (uint)getAmount(EPamount);
            }

            // numberOfApplications starts at the array size of 24 and is passed by ref. Every slot
            // is constructed first so the wrapper has objects to fill.
            byte numberOfApplications = 24;
            byte pCountOfReturnStruct = 0;
            var pstPaymentApplicationInfo = new ST_PAYMENT_APPLICATION_INFO[numberOfApplications];
            for (var i = 0; i < pstPaymentApplicationInfo.Length; i++) pstPaymentApplicationInfo[i] = new ST_PAYMENT_APPLICATION_INFO();

            uint ret = Json_GMPSmartDLL.FP3_GetVasApplicationInfo(CurrentInterface, ref numberOfApplications, ref pCountOfReturnStruct, ref pstPaymentApplicationInfo, 8);

            if (ret != DLL_RETCODE_SUCCESS)
            {
                HandleErrorCode(ret);
            }
            else if (pCountOfReturnStruct == 0)
            {
                System.Windows.Forms.MessageBox.Show("ÖKC Üzerinde Ödeme Uygulaması Bulunamadı", "HATA", MessageBoxButtons.OK);
            }
            else
            {
                stPaymentApplicationInfo2 = new ST_PAYMENT_APPLICATION_INFO[24];
                // The returned list is kept in the field stPaymentApplicationInfo2, so it outlives
                // this call.
                Array.Copy(pstPaymentApplicationInfo, stPaymentApplicationInfo2, pstPaymentApplicationInfo.Length);

                // selection 0, IsLoyalty false and m_paymentType 0xFF are fixed here, so the first
                // branch runs and the first returned application becomes
                // pstPaymentApplicationInfoSelected.
                var selection = 0;
                IsLoyalty = false;
                m_paymentType = 0xFF;


                if ((IsLoyalty == false) && (selection != -1) && (m_paymentType == 0xFF))
                {
                    pstPaymentApplicationInfoSelected = stPaymentApplicationInfo2[selection];

                }
                else if ((IsLoyalty == true) && (selection != -1) && (m_paymentType == 0xFF))
                {
                    pstLoyaltyServiceInfoSelected = m_stLoyaltyServiceInfo[selection];
                }

                ST_PAYMENT_REQUEST[] vStPaymentRequest = new ST_PAYMENT_REQUEST[1];
                for (var i = 0; i < vStPaymentRequest.Length; i++) vStPaymentRequest[i] = new ST_PAYMENT_REQUEST();

                // One request: meal voucher type, subtype 0, the scaled amount, currency code 949
                // and no installments.
                vStPaymentRequest[0].typeOfPayment = (ulong)EPayment.PAYMENT_YEMEKCEKI;
                vStPaymentRequest[0].subtypeOfPayment = 0;
                vStPaymentRequest[0].payAmount = amount;
                vStPaymentRequest[0].payAmountCurrencyCode = 949;


                if (pstPaymentApplicationInfoSelected.u16BKMId.Equals(null))
                {
                    vStPaymentRequest[0].bankBkmId = 0;
                }
                else
                {
                    // payType is parsed as Int32 and narrowed to ushort. Non-numeric text throws,
                    // which Listen's catch answers with "0".
                    vStPaymentRequest[0].bankBkmId = (ushort)Convert.ToInt32(payType);
                }
                vStPaymentRequest[0].numberOfinstallments = 0;

                ret = GetPaymentIngenicoProcess(vStPaymentRequest, 1, false, model);
            }
            return ret;
        }

        /// <summary>
        /// Sends one amount line per order item through ItemProc, skipping items whose
        /// OrderSaleTotal is zero or whose IsCharge is set. A nonzero discount is then sent against
        /// GMPSmartDLL.TOTAL_ITEM_NO. Returns the sum of the item totals sent, without the
        /// discount, and passes batchMode to every ItemProc call.
        /// </summary>
        public decimal MinusDecInc(List<OrderModel> orderList, String totalx, String discountTotal, Boolean batchMode = true)
        {
            decimal totalOrder = 0;
            int index = 1;
            foreach (var item in orderList)
            {

                if (item.OrderSaleTotal != 0 && item.IsCharge == false)
                {
                    // The item number is item.Index + 1, so an item with Index 0 and total 12.5
                    // goes to ItemProc as item 1 with the text of 12.5 * 100.
                    String itemEPTotal = (item.OrderSaleTotal * 100).ToString();
                    ItemProc((ushort)(item.Index + 1), itemEPTotal, item.Index + 1, batchMode);
                    totalOrder = totalOrder + item.OrderSaleTotal;
                    index++;
                }
            }
            // An empty or zero discount is skipped. A discount of "5" becomes the text of 500,
            // sent against the total item number with count 1.
            if (!String.IsNullOrEmpty(discountTotal) && Convert.ToDecimal(discountTotal) != 0)
            {
                String discountEPTotal = (Convert.ToDecimal(discountTotal) * 100).ToString();
                ItemProc(GMPSmartDLL.TOTAL_ITEM_NO, discountEPTotal, 1, batchMode);
            }

            return totalOrder;

        }

        /// <summary>
        /// Builds one cash request for totalx scaled by 100, with subtype 0 and currency 949. It
        /// passes the request and batchMode to GetPaymentIngenicoProcess and returns that call's
        /// result.
        /// </summary>
        public uint PayCashV2(bool batchMode, String totalx, IngenicoPayModel model)
        {
            uint amount = 0;
            ushort decimalForCurrency = 949;
            String EPamount = ((Convert.ToDecimal(totalx) * 100).ToString());

            ST_PAYMENT_REQUEST[] vStPaymentRequest = new ST_PAYMENT_REQUEST[1];

            if (EPamount != "" && EPamount != null)
            {
                amount = (uint)getAmount(EPamount);
            }
            for (var i = 0; i < vStPaymentRequest.Length; i++) vStPaymentRequest[i] = new ST_PAYMENT_REQUEST();

            vStPaymentRequest[0].typeOfPayment = (ulong)EPayment.PAYMENT_CASH;
            vStPaymentRequest[0].subtypeOfPayment = 0;
            vStPaymentRequest[0].payAmount = amount;
            vStPaymentRequest[0].payAmountCurrencyCode = decimalForCurrency;

            return GetPaymentIngenicoProcess(vStPaymentRequest, 1, batchMode, model);
        }

        /// <summary>
        /// Pays totalx by card: lists the payment applications on the device, selects the first and
        /// sends one card request through GetPaymentIngenicoProcess. Returns the listing error if
        /// the listing fails, the listing's success value when no application exists, or otherwise
        /// the payment result.
        /// </summary>
        public uint CreditCard(String ingenicoBankId, String totalx, IngenicoPayModel model)
        {
            uint amount = 0;
            String EPamount = ((Convert.ToDecimal(totalx) * 100).ToString());



            byte numberOfApplications = 0;
            byte pCountOfReturnStruct = 0;
            ushort decimalForCurrency = 949;
            var stPaymentApplications = new ST_PAYMENT_APPLICATION_INFO[24];
            // At most 24 applications are read; pCountOfReturnStruct receives how many were
            // actually filled.
            uint ret = Json_GMPSmartDLL.FP3_GetPaymentApplicationInfo(CurrentInterface, ref numberOfApplications, ref pCountOfReturnStruct, ref stPaymentApplications, 24);

            if (ret != DLL_RETCODE_SUCCESS)
            {
                HandleErrorCode(ret);
            }
            else if (pCountOfReturnStruct == 0)
            {
                MessageBox.Show("ÖKC Üzerinde Ödeme Uygulaması Bulunamadı", "Hata", MessageBoxButtons.OK);
            }
            else
            {
                ST_PAYMENT_REQUEST[] vStPaymentRequest = new ST_PAYMENT_REQUEST[1];
                for (var i = 0; i < vStPaymentRequest.Length; i++) vStPaymentRequest[i] = new ST_PAYMENT_REQUEST();
                if (EPamount != "" && EPamount != null)
                {
                    amount = (uint)getAmount(EPamount);
                }

                IsLoyalty = false;

                stPaymentApplicationInfo2 = new ST_PAYMENT_APPLICATION_INFO[24];
                Array.Copy(stPaymentApplications, stPaymentApplicationInfo2, stPaymentApplications.Length);

                if (pCountOfReturnStruct > 0)
                {
                    pstPaymentApplicationInfoSelected = null;
                }
                // selection is fixed at 0, so the first returned application becomes the selected
                // one.
                int selection = 0;
                m_paymentType = 0xFF;


                if ((IsLoyalty == false) && (selection != -1) && (m_paymentType == 0xFF))
                {
                    pstPaymentApplicationInfoSelected = stPaymentApplicationInfo2[selection];

                }

                // The chained assignment sets both PaymentTypeIndex and cindex to 0, so subtype 0
                // is chosen. The switch maps 1 to 3 to the matching subtype, and any other value
                // returns ret without paying.
                int cindex = PaymentTypeIndex = 0;
                switch (cindex)
                {
                    case 0:
                        vStPaymentRequest[0].subtypeOfPayment = 0;
                        break;
                    case 1:
                        vStPaymentRequest[0].subtypeOfPayment = 1;
                        break;
                    case 2:
                        vStPaymentRequest[0].subtypeOfPayment = 2;
                        break;
                    case 3:
                        vStPaymentRequest[0].subtypeOfPayment = 3;
                        break;

                    default:
                        return ret;
                }

                int installments = 0;
                int pointValue = 0;
                if ((vStPaymentRequest[0].subtypeOfPayment == 0) || (vStPaymentRequest[0].subtypeOfPayment == 2))
                {
                    // installments comes from parsing "0", so it is 0 and the loop body runs once.
                    do
                    {
                        Int32.TryParse("0", out installments);
                    } while (installments > 9);
                }
                // Bonus points equal the amount only for subtype 3; for any other subtype
                // payAmountBonus is 0.
                if (vStPaymentRequest[0].subtypeOfPayment == 3)
                {
                    pointValue = (int)amount;
                }

                vStPaymentRequest[0].typeOfPayment = (ulong)EPayment.PAYMENT_MULTINET;
                vStPaymentRequest[0].payAmount = amount;
                vStPaymentRequest[0].payAmountBonus = (uint)pointValue;
                vStPaymentRequest[0].payAmountCurrencyCode = decimalForCurrency;

                // bankBkmId is 0 when no application is selected or the bank id is "15", "46",
                // empty, "0" or null. Otherwise the id goes through Convert.ToInt16, which throws
                // for non-numeric text or values outside -32768 to 32767; Listen's catch then
                // answers "0".
                if ((pstPaymentApplicationInfoSelected == null) || (ingenicoBankId == "15") || (ingenicoBankId == "46") || (ingenicoBankId == "") || (ingenicoBankId == "0") || (ingenicoBankId == null))
                {
                    vStPaymentRequest[0].bankBkmId = 0;
                }
                else
                {
                    vStPaymentRequest[0].bankBkmId = (ushort)Convert.ToInt16(ingenicoBankId);
                }

                vStPaymentRequest[0].numberOfinstallments = (ushort)installments;

                vStPaymentRequest[0].transactionFlag = 0;

                // The 0x08000000 bit is set only for an empty, "0" or null bank id. "15" and "46"
                // also get bankBkmId 0 but not this bit.
                if (ingenicoBankId == "" || ingenicoBankId == "0" || ingenicoBankId == null)
                {
                    vStPaymentRequest[0].transactionFlag |= 0x08000000;
                }

                // rawData is a fixed text in the system default encoding, and rawDataLen is its
                // byte count.
                vStPaymentRequest[0].rawData = System.Text.Encoding.Default.GetBytes("RawData from external application for the payment application");
                vStPaymentRequest[0].rawDataLen = (ushort)vStPaymentRequest[0].rawData.Length;

                ret = GetPaymentIngenicoProcess(vStPaymentRequest, 1, false, model);
            }

            return ret;
        }

        /// <summary>
        /// Reads the ticket of the open transaction with a 10-second timeout. On failure it returns
        /// the code and leaves fNo unchanged; on success it stores the ticket's FNo and shows the
        /// ticket.
        /// </summary>
        public uint GetTicket()
        {
            uint ret = DLL_RETCODE_SUCCESS;
            ST_TICKET stTicket = new ST_TICKET();

            ret = Json_GMPSmartDLL.FP3_GetTicket(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stTicket, 10 * 1000);
            if (ret != DLL_RETCODE_SUCCESS)
            {
                return ret;
            }

            fNo = stTicket.FNo;
            DisplayTransaction(stTicket, true);
            return ret;
        }
        /// <summary>
        /// With mode true, the first request is serialized and queued as an external batch command,
        /// and success is returned without contacting the device. Otherwise the method pays through
        /// FP3_Payment. Once the receipt is fully paid it prints totals, customer lines, the
        /// pre-footer part, a thank-you line and the footer, then closes the transaction. The
        /// returned code is the last step's result after HandleErrorCode has seen it.
        /// </summary>
        public uint GetPaymentV2(ST_PAYMENT_REQUEST[] stPaymentRequest, int numberOfPayments, bool mode, IngenicoPayModel model)
        {
            uint ret = DLL_RETCODE_SUCCESS;
            // INGENICO process START
            if (mode)
            {
                byte[] serializedPayment = new byte[1024];
                int serializedPaymentLength = 0;

                // Only stPaymentRequest[0] is serialized, into a 1024-byte buffer; prepare_Payment
                // returns the number of bytes used.
                serializedPaymentLength = Json_GMPSmartDLL.prepare_Payment(serializedPayment, serializedPayment.Length, ref stPaymentRequest[0]);
                AddIntoCommandBatch("prepare_Payment", GMPSmartDLL.GMP_EXT_COMMAND, serializedPayment, serializedPaymentLength);
                return DLL_RETCODE_SUCCESS;
            }


            // INGENICO process END
            ST_TICKET stTicket = new ST_TICKET();

            String retString = "";

            // The payment call waits up to 120 seconds, compared with 10 seconds for most print
            // steps.
            ret = Json_GMPSmartDLL.FP3_Payment(CurrentInterface, GetTransactionHandle(CurrentInterface), ref stPaymentRequest[0], ref stTicket, 120 * 1000);


            // The amount to cover is the receipt total plus KatkiPayiAmount: 1000 plus 50 means
            // the receipt counts as paid once TotalReceiptPayment reaches 1050. fNo is taken from
            // the ticket whatever FP3_Payment returned.
            uint TotalReceiptAmount = stTicket.TotalReceiptAmount + stTicket.KatkiPayiAmount;
            fNo = stTicket.FNo;
            switch (ret)
            {
                case DLL_RETCODE_SUCCESS:
                    if (stPaymentRequest[0].numberOfinstallments != 0)
                        retString += string.Format("TAKSIT SAYISI : {0}", stPaymentRequest[0].numberOfinstallments);
                    if (stTicket.KasaAvansAmount != 0)
                    {
                        retString += string.Format("KASA AVANS TOTAL: {0}", formatAmount(stTicket.KasaAvansAmount, ECurrency.CURRENCY_TL));
                        // A cash advance or invoice amount replaces the amount to cover, which
                        // changes both the REMAIN text and the fully-paid test below.
                        TotalReceiptAmount = stTicket.KasaAvansAmount;
                    }
                    else if (stTicket.invoiceAmount != 0)
                    {
                        retString += string.Format("INVOICE TOTAL : {0}", formatAmount(stTicket.invoiceAmount, ECurrency.CURRENCY_TL));
                        TotalReceiptAmount = stTicket.invoiceAmount;
                    }
                    else if (stTicket.ticketType == TTicketType.TEmvSignature)
                    {
                        retString += string.Format("TOTAL : {0}", formatAmount(stTicket.stPayment[0].payAmount, ECurrency.CURRENCY_TL));
                    }
                    else
                    {
                        retString += string.Format("TOTAL : {0}", formatAmount(stTicket.TotalReceiptAmount, ECurrency.CURRENCY_TL));
                    }

                    if (stTicket.CashBackAmount != 0)
                    {
                        retString += string.Format("{0}CASHBACK : {1}", Environment.NewLine, formatAmount(stTicket.CashBackAmount, ECurrency.CURRENCY_TL));
                    }
                    else if (stTicket.ticketType == TTicketType.TEmvSignature)
                    {
                        retString += string.Format("{0}REMAIN : {1}", Environment.NewLine, formatAmount(stTicket.KasaPaymentAmount, ECurrency.CURRENCY_TL));
                    }
                    else
                    {
                        // When KasaPaymentAmount is set, REMAIN is that amount minus the first
                        // payment. Otherwise it is the amount to cover minus payments so far, for
                        // example 1050 - 600 = 450. The values are unsigned, so a payment above
                        // the amount wraps around instead of going negative.
                        retString += string.Format("{0}REMAIN : {1}", Environment.NewLine, formatAmount((stTicket.KasaPaymentAmount != 0) ? stTicket.KasaPaymentAmount - stTicket.stPayment[0].payAmount : TotalReceiptAmount - stTicket.TotalReceiptPayment, ECurrency.CURRENCY_TL));
                    }

                    if (stPaymentRequest[0].typeOfPayment == (ulong)EPayment.PAYMENT_MULTINET ||
                        stPaymentRequest[0].typeOfPayment == (ulong)EPayment.PAYMENT_INVOICE)
                    {
                        // Card and invoice payments add the bank name, approval code and card
                        // number of the last recorded payment, at index totalNumberOfPayments - 1.
                        retString += string.Format("{0}{1}", Environment.NewLine, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.bankName);
                        retString += string.Format("{0}ONAY KODU : {1}", Environment.NewLine, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.authorizeCode);
                        retString += string.Format("{0}{1}", Environment.NewLine, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stCard.pan);
                    }

                    // Once the receipt is fully paid, prints totals, messages and the fiscal footer, then closes the transaction
                    if (stTicket.TotalReceiptPayment >= TotalReceiptAmount)
                    {
                        ret = GMPSmartDLL.FP3_PrintTotalsAndPayments(CurrentInterface, GetTransactionHandle(CurrentInterface), 10 * 1000);
                        // Result 2080 counts as success here and in the print steps that follow.
                        // Any other error is reported, the ticket is read again with GetTicket,
                        // and the step is retried once, keeping the retry's result in ret.
                        switch (ret)
                        {
                            case DLL_RETCODE_SUCCESS:   // Success
                                break;
                            case 2080:
                                break;
                            default:   // Error case, need to display error code to operator according to the error code numbers.You may perform extra actions
                                       // or you can only display the error code
                                HandleErrorCode(ret);
                                GetTicket();
                                ret = GMPSmartDLL.FP3_PrintTotalsAndPayments(CurrentInterface, GetTransactionHandle(CurrentInterface), 10 * 1000);
                                break;
                        }

                        // Customer lines are printed only when a model is given.
                        if (model != null)
                        {
                            // Eleven message slots are passed with the array length, but only
                            // slots 0 to 5 are filled, each only when its field is non-empty; the
                            // rest stay default-constructed. Each len is the message's character
                            // count cast to byte.
                            ST_USER_MESSAGE[] userMessages1 = new ST_USER_MESSAGE[11];
                            for (var i = 0; i < userMessages1.Length; i++) userMessages1[i] = new ST_USER_MESSAGE();

                            if (!string.IsNullOrEmpty(model.DayNo))
                            {
                                userMessages1[0].flag = (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.BOLD_OFF_SMALL_ON) | (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNLEFT);
                                userMessages1[0].message = "Çek: " + model.DayNo;
                                userMessages1[0].len = (byte)userMessages1[0].message.Length;
                            }
                            if (!string.IsNullOrEmpty(model.PersonName))
                            {
                                userMessages1[1].flag = (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.BOLD_OFF_SMALL_ON) | (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNLEFT);
                                userMessages1[1].message = "Ms: " + model.PersonName;
                                userMessages1[1].len = (byte)userMessages1[1].message.Length;
                            }
                            if (!string.IsNullOrEmpty(model.MasaNo))
                            {
                                userMessages1[2].flag = (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.BOLD_OFF_SMALL_ON) | (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNLEFT);
                                userMessages1[2].message = "Masa: " + model.MasaNo;
                                userMessages1[2].len = (byte)userMessages1[2].message.Length;
                            }
                            if (!string.IsNullOrEmpty(model.CellPhone1))
                            {
                                userMessages1[3].flag = (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.BOLD_OFF_SMALL_ON) | (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNLEFT);
                                userMessages1[3].message = model.CellPhone1;
                                userMessages1[3].len = (byte)model.CellPhone1.Length;
                            }
                            if (!string.IsNullOrEmpty(model.PersonAddress))
                            {
                                userMessages1[4].flag = (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.BOLD_OFF_SMALL_ON) | (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNLEFT);
                                userMessages1[4].message = "Adres: " + model.PersonAddress;
                                userMessages1[4].len = (byte)userMessages1[4].message.Length;
                            }
                            if (!string.IsNullOrEmpty(model.CellPhone2))
                            {
                                userMessages1[5].flag = (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.BOLD_OFF_SMALL_ON) | (uint)(ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNLEFT);
                                userMessages1[5].message = model.CellPhone2;
                                userMessages1[5].len = (byte)model.CellPhone2.Length;
                            }

                            ret = Json_GMPSmartDLL.FP3_PrintUserMessage(CurrentInterface, GetTransactionHandle(CurrentInterface), ref userMessages1, (ushort)userMessages1.Length, ref stTicket, 10 * 1000);
                        }


                        ret = GMPSmartDLL.FP3_PrintBeforeMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 10 * 1000);
                        switch (ret)
                        {
                            case DLL_RETCODE_SUCCESS:   // Success
                                break;
                            case 2080:
                                break;
                            default:   // Error case, need to display error code to operator according to the error code numbers.You may perform extra actions or you can only display error code
                                HandleErrorCode(ret);
                                GetTicket();
                                ret = GMPSmartDLL.FP3_PrintBeforeMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 10 * 1000);
                                break;
                        }

                        // Print the message on the ECR
                        ST_USER_MESSAGE[] userMessages = new ST_USER_MESSAGE[1];
                        for (var i = 0; i < userMessages.Length; i++) userMessages[i] = new ST_USER_MESSAGE();
                        string message = "Teşekkur Ederiz";
                        userMessages[0].flag = (uint)ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ALIGNCENTER | (uint)ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG.ENABLEBOLD;
                        userMessages[0].message = message;
                        userMessages[0].len = (byte)message.Length;
                        ret = Json_GMPSmartDLL.FP3_PrintUserMessage(CurrentInterface, GetTransactionHandle(CurrentInterface), ref userMessages, (ushort)userMessages.Length, ref stTicket, 10 * 1000);
                        switch (ret)
                        {
                            case DLL_RETCODE_SUCCESS:   // Success
                                break;
                            case 2080:
                                break;
                            default:   // Error case, need to display error code to operator according to the error code numbers.You may perform extra actions or you can only display error code
                                HandleErrorCode(ret);
                                GetTicket();
                                ret = Json_GMPSmartDLL.FP3_PrintUserMessage(CurrentInterface, GetTransactionHandle(CurrentInterface), ref userMessages, (ushort)userMessages.Length, ref stTicket, 10 * 1000);
                                break;
                        }

                        // The footer step gets a 100-second timeout, longer than the other print
                        // steps.
                        ret = GMPSmartDLL.FP3_PrintMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 100 * 1000);
                        switch (ret)
                        {
                            case DLL_RETCODE_SUCCESS:   // Success
                                break;
                            case 2080:
                                break;
                            default:   // Error case, need to display error code to operator according to the error code numbers.You may perform extra actions or you can only display error code
                                HandleErrorCode(ret);
                                GetTicket();
                                ret = GMPSmartDLL.FP3_PrintMF(CurrentInterface, GetTransactionHandle(CurrentInterface), 100 * 1000);
                                break;
                        }

                        // Closes the transaction and deletes the associated transaction handle
                        ClearTransactionUniqueId(CurrentInterface);
                        // The unique id is cleared before FP3_Close. Handles are removed only if
                        // the close succeeds, and the close result becomes the code this method
                        // returns.
                        ulong trxHandle = GetTransactionHandle(CurrentInterface);
                        ret = GMPSmartDLL.FP3_Close(CurrentInterface, trxHandle, 10 * 1000);
                        if (ret == DLL_RETCODE_SUCCESS)
                        {
                            DeleteTrxHandles(CurrentInterface, trxHandle);
                        }
                    }
                    // After a successful payment the ticket is shown whether or not the receipt
                    // was completed and closed.
                    DisplayTransaction(stTicket, false);
                    break;

                // 0x825 only shows the ticket; Listen replies with it and keeps the header flag.
                case 0x825:
                    DisplayTransaction(stTicket, false);
                    break;

                case 0x826:
                    DisplayTransaction(stTicket, false);
                    // Error texts are added only when at least one payment exists and slot 0 is
                    // filled. They are taken from the last payment's error message and application
                    // error fields.
                    if ((stTicket.totalNumberOfPayments != 0) && (stTicket.stPayment[0] != null))
                    {
                        if ((stPaymentRequest[0].typeOfPayment == (ulong)EPayment.PAYMENT_MULTINET) ||
                            (stPaymentRequest[0].typeOfPayment == (ulong)EPayment.PAYMENT_INVOICE))
                        {
                            retString += string.Format("{0}{1}({2})", Environment.NewLine, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.ErrorMsg, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.ErrorCode);
                            retString += string.Format("{0}{1}({2})", Environment.NewLine, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.AppErrorMsg, stTicket.stPayment[stTicket.totalNumberOfPayments - 1].stBankPayment.stPaymentErrMessage.AppErrorCode);
                        }
                    }
                    break;

                default:
                    break;

            }
            // Every path, success included, passes the final code to HandleErrorCode before
            // returning it.
            HandleErrorCode(ret);
            return ret;
        }
    }
}
