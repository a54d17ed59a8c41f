using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    public partial class Form1 : Form
    {
        const uint DLL_RETCODE_SUCCESS = 0;

        public static Form1 instance;
        public static uint CurrentInterface;
        public static bool batchMode;
        /// <summary>Receipt limit in lira, read from the device at start.</summary>
        public static decimal limit;
        private static ulong activeTrxHandle;
        /// <summary>
        /// The handle of the open transaction, 0 when none is open. Wherever it is set, trxHandles
        /// follows it (the row of CurrentInterface).
        /// </summary>
        public static ulong ACTIVE_TRX_HANDLE
        {
            get { return activeTrxHandle; }
            set { instance.AddTrxHandles(CurrentInterface, value, instance.isBackground); }
        }
        /// <summary>Open transactions, one row per interface. DBForm shows it.</summary>
        public static DataTable trxHandles = CreateTrxHandleTable();

        // The unique id of the receipt in progress, per interface.
        private static readonly Dictionary<uint, byte[]> uniqueIds = new Dictionary<uint, byte[]>();

        public bool IsPrintPlugHeader;
        public bool isBackground;
        public byte[] TsmSign = null;
        public uint RetCode;
        public ushort fNo;
        public bool ACTIVATE_PING;
        public ST_GMP_PAIR_RESP pairingResp = new ST_GMP_PAIR_RESP();

        DataTable table;
        ST_TAX_RATE[] stTaxRates = null;
        ST_DEPARTMENT[] stDepartments = null;
        int numberOfTotalTaxRates;
        int numberOfTotalDepartments;
        ST_PAYMENT_APPLICATION_INFO[] stPaymentApplicationInfo2;
        ST_PAYMENT_APPLICATION_INFO pstPaymentApplicationInfoSelected;
        ST_LOYALTY_SERVICE_INFO[] m_stLoyaltyServiceInfo = null;
        ST_LOYALTY_SERVICE_INFO pstLoyaltyServiceInfoSelected;
        bool IsLoyalty;
        uint m_paymentType;
        int PaymentTypeIndex;

        public Form1()
        {
            InitializeComponent();
            ErrorClass.errorForm = this;
            instance = this;
        }

        private async void Form1_Load(object sender, EventArgs e)
        {
            if (!await DefaultProcess.GetAuthorityControl())
            {
                return;
            }

            LoadInterfaces();
            GetCashRegisterInit(false);
            Listen("");
        }

        private static DataTable CreateTrxHandleTable()
        {
            DataTable handles = new DataTable("trxHandles");
            handles.Columns.Add("Interface", typeof(uint));
            handles.Columns.Add("Handle", typeof(ulong));
            handles.Columns.Add("Background", typeof(bool));
            handles.Columns.Add("UniqueId", typeof(string));
            return handles;
        }

        public static ulong GetTransactionHandle(uint hInt)
        {
            return ACTIVE_TRX_HANDLE;
        }

        /// <summary>
        /// Makes hTrx the open transaction. A zero handle (a failed start or a close) leaves no row.
        /// </summary>
        public void AddTrxHandles(uint hInt, ulong hTrx, bool background)
        {
            activeTrxHandle = hTrx;
            RemoveTrxHandleRow(hInt);
            if (hTrx != 0)
            {
                byte[] uniqueId = GetUniqueIdByInterface(hInt);
                trxHandles.Rows.Add(hInt, hTrx, background, ByteArrayToString(uniqueId, uniqueId.Length));
            }
        }

        public void DeleteTrxHandles(uint hInt, ulong hTrx)
        {
            AddTrxHandles(hInt, 0, false);
        }

        private static void RemoveTrxHandleRow(uint hInt)
        {
            for (int i = trxHandles.Rows.Count - 1; i >= 0; i--)
            {
                if ((uint)trxHandles.Rows[i]["Interface"] == hInt)
                {
                    trxHandles.Rows.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Answers the stored 24-byte unique id itself (a new all-zero one when none is stored),
        /// so that FP3_Start can write the device's id into it.
        /// </summary>
        public byte[] GetUniqueIdByInterface(uint hInt)
        {
            byte[] uniqueId;
            if (!uniqueIds.TryGetValue(hInt, out uniqueId))
            {
                uniqueId = new byte[24];
                uniqueIds[hInt] = uniqueId;
            }
            return uniqueId;
        }

        public void SetUniqueIdByInterface(uint hInt, byte[] uniqueId)
        {
            uniqueIds[hInt] = uniqueId;
        }

        public void ClearTransactionUniqueId(uint hInt)
        {
            uniqueIds.Remove(hInt);
        }

        public void HandleErrorCode(uint ret)
        {
            HandleErrorCode("GMP", ret);
        }

        public void HandleErrorCode(string functionName, uint ret)
        {
            if (IsHandleCreated && InvokeRequired)
            {
                Invoke(new Action(() => ErrorClass.DisplayErrorMessage(functionName, ret)));
                return;
            }
            ErrorClass.DisplayErrorMessage(functionName, ret);
        }

        public void setFunctionCallLog(string functionName, uint ret)
        {
            string line = string.Format("{0} {1} = {2} (0x{2:X4})", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), functionName, ret);
            File.AppendAllText("zenvofenIngenicolog.txt", line + Environment.NewLine);
        }

        /// <summary>
        /// Whole part of a number written in the current culture: "1,300.00" gives 1300 (en-US).
        /// </summary>
        public int getAmount(string text)
        {
            return (int)decimal.Truncate(decimal.Parse(text, NumberStyles.Number, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Kuruş as lira text: 1250 gives "12,50 TL" (no " TL" for CURRENCY_NONE).
        /// </summary>
        public string formatAmount(uint amount, ECurrency currency)
        {
            string text = string.Format("{0},{1:00}", amount / 100, amount % 100);
            if (currency == ECurrency.CURRENCY_TL)
            {
                text += " TL";
            }
            return text;
        }

        public void TransactionInfo(string text)
        {
            TransactionInfo(m_listTransaction, text);
        }

        public void TransactionInfo(ListBox list, string text)
        {
            if (list.IsHandleCreated && list.InvokeRequired)
            {
                list.Invoke(new Action(() => list.Items.Add(text)));
                return;
            }
            list.Items.Add(text);
        }

        /// <summary>
        /// Lists the ticket on m_listTransaction: sold lines, totals, payments, F number.
        /// full clears the list first.
        /// </summary>
        public void DisplayTransaction(ST_TICKET ticket, bool full)
        {
            if (m_listTransaction.IsHandleCreated && m_listTransaction.InvokeRequired)
            {
                m_listTransaction.Invoke(new Action(() => DisplayTransaction(ticket, full)));
                return;
            }

            if (full)
            {
                m_listTransaction.Items.Clear();
            }

            if (ticket.SaleInfo != null)
            {
                for (int i = 0; i < ticket.totalNumberOfItems && i < ticket.SaleInfo.Length; i++)
                {
                    ST_SALEINFO item = ticket.SaleInfo[i];
                    if (item == null || item.IsVoided)
                    {
                        continue;
                    }

                    decimal count = item.ItemCount;
                    for (int p = 0; p < item.ItemCountPrecision; p++)
                    {
                        count /= 10;
                    }
                    TransactionInfo(string.Format("{0}  {1} x {2}", item.Name, count, formatAmount(item.ItemPrice, ECurrency.CURRENCY_TL)));
                    if (item.DiscountAmount != 0)
                    {
                        TransactionInfo("  İNDİRİM : -" + formatAmount(item.DiscountAmount, ECurrency.CURRENCY_TL));
                    }
                }
            }

            TransactionInfo("TOPLAM   : " + formatAmount(ticket.TotalReceiptAmount, ECurrency.CURRENCY_TL));
            TransactionInfo("ÖDENEN   : " + formatAmount(ticket.TotalReceiptPayment, ECurrency.CURRENCY_TL));

            if (ticket.stPayment != null)
            {
                for (int i = 0; i < ticket.totalNumberOfPayments && i < ticket.stPayment.Length; i++)
                {
                    ST_PAYMENT payment = ticket.stPayment[i];
                    if (payment == null)
                    {
                        continue;
                    }

                    string type = payment.typeOfPayment.ToString();
                    if (payment.typeOfPayment == (ulong)EPayment.PAYMENT_CASH)
                    {
                        type = "NAKİT";
                    }
                    else if (payment.typeOfPayment == (ulong)EPayment.PAYMENT_MULTINET)
                    {
                        type = "KART";
                    }
                    if (payment.stBankPayment != null && !string.IsNullOrEmpty(payment.stBankPayment.bankName))
                    {
                        type += " " + payment.stBankPayment.bankName;
                    }
                    TransactionInfo(string.Format("ÖDEME {0} : {1}", type, formatAmount(payment.payAmount, ECurrency.CURRENCY_TL)));
                }
            }

            TransactionInfo("FİŞ NO   : " + ticket.FNo);
        }

        /// <summary>
        /// Voids every line of the open ticket and closes it.
        /// </summary>
        public void OnBnClickedButtonVoidAll()
        {
            ST_TICKET ticket = new ST_TICKET();
            ulong trxHandle = GetTransactionHandle(CurrentInterface);

            uint ret = Json_GMPSmartDLL.FP3_VoidAll(CurrentInterface, trxHandle, ref ticket, 10000);
            setFunctionCallLog("FP3_VoidAll", ret);
            if (ret == DLL_RETCODE_SUCCESS)
            {
                ret = GMPSmartDLL.FP3_Close(CurrentInterface, trxHandle, 10000);
                setFunctionCallLog("FP3_Close", ret);
                if (ret == DLL_RETCODE_SUCCESS)
                {
                    DeleteTrxHandles(CurrentInterface, trxHandle);
                    ClearTransactionUniqueId(CurrentInterface);
                }
            }
            HandleErrorCode(ret);
        }

        public void OnBnClickedButtonVoidAllV2()
        {
            OnBnClickedButtonVoidAll();
        }

        public void OnBnClickedButtonVoidAllV3()
        {
            OnBnClickedButtonVoidAll();
        }

        /// <summary>
        /// Gets the device's open ticket back through its stored unique id and shows it.
        /// </summary>
        public uint ReloadTransaction()
        {
            ulong trxHandle = 0;
            uint ret = GMPSmartDLL.FP3_Start(CurrentInterface, ref trxHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), 24,
                TsmSign, (TsmSign == null) ? 0 : TsmSign.Length, null, 0, 10000);
            setFunctionCallLog("FP3_Start", ret);
            if (ret == DLL_RETCODE_SUCCESS)
            {
                AddTrxHandles(CurrentInterface, trxHandle, isBackground);

                ST_TICKET ticket = new ST_TICKET();
                ret = Json_GMPSmartDLL.FP3_GetTicket(CurrentInterface, trxHandle, ref ticket, 10000);
                setFunctionCallLog("FP3_GetTicket", ret);
                if (ret == DLL_RETCODE_SUCCESS)
                {
                    DisplayTransaction(ticket, true);
                }
            }
            HandleErrorCode(ret);
            return ret;
        }

        /// <summary>
        /// Takes the first interface of the device list as CurrentInterface.
        /// </summary>
        public void LoadInterfaces()
        {
            uint[] interfaces = new uint[20];
            uint count = GMPSmartDLL.FP3_GetInterfaceHandleList(interfaces, (uint)interfaces.Length);
            setFunctionCallLog("FP3_GetInterfaceHandleList", count);
            if (count == 0)
            {
                // No interface: reported as "no connection to the cash register".
                HandleErrorCode("FP3_GetInterfaceHandleList", 61440);
                return;
            }
            CurrentInterface = interfaces[0];
        }

        /// <summary>
        /// Pairs with the device on CurrentInterface, shows its status and reads the receipt limit.
        /// The listener calls it again (reconnect = true) after a connection error.
        /// </summary>
        public void GetCashRegisterInit(bool reconnect)
        {
            ST_GMP_PAIR pair = new ST_GMP_PAIR();
            pair.szExternalDeviceBrand = "FENVILIN";
            pair.szExternalDeviceModel = "POS GATEWAY";
            pair.szExternalDeviceSerialNumber = "FNV00000001";
            ST_GMP_PAIR_RESP resp = new ST_GMP_PAIR_RESP();

            uint ret = Json_GMPSmartDLL.FP3_StartPairingInit(CurrentInterface, ref pair, ref resp);
            setFunctionCallLog("FP3_StartPairingInit", ret);
            if (ret != DLL_RETCODE_SUCCESS)
            {
                HandleErrorCode("FP3_StartPairingInit", ret);
                return;
            }
            pairingResp = resp;

            GetEcho();

            // Receipt limit: BCD digits in kuruş, read the same way as the "Fiş Limiti" menu item.
            string str = "";
            byte[] arr = new byte[100];
            short arrLen = 0;
            ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFED54, arr, (short)arr.Length, ref arrLen);
            setFunctionCallLog("FP3_GetTlvData", ret);
            if (ret != DLL_RETCODE_SUCCESS)
            {
                HandleErrorCode("FP3_GetTlvData", ret);
                return;
            }
            ConvertBcdArrayToAsc(ref str, arr, arrLen);
            str = str.TrimStart('0');
            string lira = str.Length > 2 ? str.Substring(0, str.Length - 2) : "0";
            limit = decimal.Parse(lira, CultureInfo.InvariantCulture);
        }
    }
}
