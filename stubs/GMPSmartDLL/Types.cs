// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// The data structures the program exchanges with the device. Amounts are in kuruş.

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    public class ST_GMP_PAIR
    {
        public string szExternalDeviceBrand;
        public string szExternalDeviceModel;
        public string szExternalDeviceSerialNumber;
    }

    public class ST_GMP_PAIR_RESP
    {
        public uint ErrorCode;
        public string szEcrBrand;
        public string szEcrModel;
        public string szEcrSerialNumber;
    }

    public class ST_ECHO
    {
        public uint status;
        public byte ecrMode;
        public ushort activeCashierNo;
        public string activeCashier;
        public string date;
        public string time;
    }

    public class ST_CASHIER
    {
        public ushort index;
        public string name;
    }

    public class ST_EXCHANGE
    {
        public ushort code;
        public string prefix;
        public uint rate;
    }

    public class ST_EXCHANGE_PROFILE
    {
        public string ProfileName;
        public bool IsActive;
        public byte NumberOfCurrency;
        public ST_EXCHANGE[] ExchangeRecords = new ST_EXCHANGE[4];
    }

    public class ST_PAYMENT_APPLICATION_INFO
    {
        public ushort u16BKMId;
        public ushort u16AppId;
        public byte AppType;
        public string name;
    }

    public class ST_LOYALTY_SERVICE_INFO
    {
        public ushort u16AppId;
        public ushort ServiceId;
        public string name;
    }

    public class ST_CARD
    {
        public string pan;
        public string holderName;
    }

    public class ST_PAYMENT_ERR_MESSAGE
    {
        public uint ErrorCode;
        public string ErrorMsg;
        public uint AppErrorCode;
        public string AppErrorMsg;
    }

    public class ST_BANK_PAYMENT
    {
        public string bankName;
        public string authorizeCode;
        public ushort bkmId;
        public ushort numberOfInstallments;
        public uint batchNo;
        public uint stan;
        public string merchantId;
        public string terminalId;
        public string rrn;
        public string referenceCodeOfTransaction;
        public ST_CARD stCard = new ST_CARD();
        public ST_PAYMENT_ERR_MESSAGE stPaymentErrMessage = new ST_PAYMENT_ERR_MESSAGE();
    }

    public class ST_PAYMENT
    {
        public ulong typeOfPayment;
        public uint subtypeOfPayment;
        public uint payAmount;
        public ushort payAmountCurrencyCode;
        public ST_BANK_PAYMENT stBankPayment = new ST_BANK_PAYMENT();
    }

    public class ST_PAYMENT_RESPONSE
    {
        public uint payAmount;
        public uint flags;
        public ulong typeOfPayment;
        public ST_BANK_PAYMENT stBankPayment = new ST_BANK_PAYMENT();
    }

    public class ST_SALEINFO
    {
        public string Name;
        public uint ItemPrice;
        public uint ItemCount;
        public byte ItemCountPrecision;
        public byte DeptIndex;
        public uint DiscountAmount;
        public bool IsVoided;
    }

    public class ST_TICKET
    {
        public TTicketType ticketType;
        public ushort FNo;
        public ushort ZNo;
        public uint TotalReceiptAmount;
        public uint TotalReceiptPayment;
        public uint KatkiPayiAmount;
        public uint KasaAvansAmount;
        public uint invoiceAmount;
        public uint CashBackAmount;
        public uint KasaPaymentAmount;
        public uint TransactionFlags;
        public ushort totalNumberOfItems;
        public ushort totalNumberOfPayments;
        public ST_SALEINFO[] SaleInfo = new ST_SALEINFO[256];
        public ST_PAYMENT[] stPayment = new ST_PAYMENT[24];
        public byte[] uniqueId = new byte[24];
    }

    public class ST_ORG_TRANS_DATA
    {
        public byte TransactionType;
        public uint TransactionAmount;
        public ushort NumberOfinstallments;
        public uint LoyaltyAmount;
        public byte[] TransactionDate;
        public byte[] rrn;
        public byte[] MerchantId;
        public byte[] AuthorizationCode;
        public byte[] referenceCodeOfTransaction;
    }

    public class ST_PAYMENT_REQUEST
    {
        public ulong typeOfPayment;
        public uint subtypeOfPayment;
        public uint payAmount;
        public uint payAmountBonus;
        public ushort payAmountCurrencyCode;
        public ushort bankBkmId;
        public ushort numberOfinstallments;
        public uint transactionFlag;
        public uint batchNo;
        public uint stanNo;
        public byte[] terminalId;
        public byte[] rawData;
        public ushort rawDataLen;
        public string BankPaymentUniqueId;
        public string PaymentProvisionId;
        public ushort LoyaltyServiceId;
        public ST_ORG_TRANS_DATA OrgTransData = new ST_ORG_TRANS_DATA();
    }

    public class ST_ITEM
    {
        public byte type;
        public byte subType;
        public byte deptIndex;
        public uint amount;
        public uint count;
        public byte countPrecition;
        public ushort currency;
        public byte unitType;
        public byte pluPriceIndex;
        public string name;
        public string barcode;
    }

    public class ST_USER_MESSAGE
    {
        public uint flag;
        public string message;
        public byte len;
    }

    public class ST_INVIOCE_INFO
    {
        public byte source;
        public byte[] no;
        public byte[] tck_no;
        public byte[] vk_no;
        public byte[] date;
    }

    public class ST_MULTIPLE_RETURN_CODE
    {
        public ushort indexOfSubCommand;
        public uint subCommand;
        public uint retcode;
    }

    public class ST_MULTIPLE_BANK_RESPONSE
    {
        public ushort bkmId;
        public string bankName;
        public uint batchNo;
        public uint retcode;
        public uint totalAmount;
        public ushort totalCount;
    }

    public class ST_UNIQUE_ID
    {
        public byte[] uniqueId = new byte[24];
    }

    public class ST_TAX_RATE
    {
        public ushort taxRate;
    }

    public class ST_DEPARTMENT
    {
        public string szDeptName;
        public byte u8TaxIndex;
        public byte iUnitType;
        public ulong u64Price;
        public ushort iCurrencyType;
        public ulong u64Limit;
        public bool bLuchVoucher;
    }

    public class ST_TICKET_HEADER
    {
        public ushort index;
        public string szMerchName1;
        public string szMerchName2;
        public string szMerchAddr1;
        public string szMerchAddr2;
        public string szMerchAddr3;
        public string VATOffice;
        public string VATNumber;
        public string MersisNo;
        public string TicariSicilNo;
        public string WebAddress;
    }

    public class ST_ALLOWED_KDV_INFO
    {
        public byte KdvCount;
        public ushort[] KdvList = new ushort[8];
    }

    public class ST_NACE_INFO
    {
        public byte NaceCount;
        public string[] NaceList = new string[8];
    }

    public class ST_PASSWORD
    {
        public string supervisor;
    }

    public class ST_DATE
    {
        public byte day;
        public byte month;
        public byte year;
    }

    public class ST_TIME
    {
        public byte hour;
        public byte minute;
        public byte second;
    }

    public class ST_DATE_TIME_RANGE_POINT
    {
        public uint ZNo;
        public uint FNo;
        public ST_DATE date = new ST_DATE();
        public ST_TIME time = new ST_TIME();
    }

    public class ST_FUNCTION_PARAMETERS
    {
        public ST_PASSWORD Password = new ST_PASSWORD();
        public ST_DATE_TIME_RANGE_POINT start = new ST_DATE_TIME_RANGE_POINT();
        public ST_DATE_TIME_RANGE_POINT finish = new ST_DATE_TIME_RANGE_POINT();
        public uint EKUNo;
    }

    public class ST_EKU_DEVICE_INFO
    {
        public string szSoftVersion;
        public string szHardVersion;
        public string szCompileDate;
        public string szDescription;
        public string szHardwareReference;
        public string szHardwareSerial;
        public string szCpuID;
    }

    public class ST_EKU_LAST_RECORD
    {
        public ushort ZNo;
        public ushort FNo;
        public byte Type;
        public string DateTime;
        public byte Status;
    }

    public class ST_EKU_INFO
    {
        public ST_EKU_LAST_RECORD LastRecord = new ST_EKU_LAST_RECORD();
        public uint DataUsedArea;
        public uint DataFreeArea;
        public ushort HeaderUsed;
        public ushort HeaderTotal;
    }

    public class ST_EKU_MODULE_INFO
    {
        public ST_EKU_DEVICE_INFO Device = new ST_EKU_DEVICE_INFO();
        public ST_EKU_INFO Eku = new ST_EKU_INFO();
    }

    public class ST_MODULE_USAGE_INFO
    {
        public string szHardwareReference;
        public string szHardwareSerial;
        public uint DataUsedArea;
        public uint DataFreeArea;
        public uint MapUsedArea;
        public uint MapFreeArea;
    }

    public class ST_Z_REPORT_COUNTERS
    {
        public uint increaments;
        public uint decreases;
        public uint corrections;
        public uint fiscalReceipts;
        public uint nonfiscalReceipts;
        public uint customerReceipts;
        public uint voidReceipts;
        public uint invoiceSaleReceipts;
        public uint yemekcekiReceipts;
        public uint carParkingEntryReceipts;
        public uint fiscalReportReceipts;
        public uint tasnifDisiReceipts;
        public uint invoiceReceipts;
        public uint matrahsizReceipts;
        public uint serviceModeEntry;
        public uint advanceReceipts;
        public uint openAccountReceipts;
    }

    public class ST_Z_REPORT_OTHER_PAYMENTS
    {
        public ulong mobil;
        public ulong hediyeCeki;
        public ulong ikram;
        public ulong odemesiz;
        public ulong kapora;
        public ulong puan;
        public ulong giderPusulasi;
        public ulong eParaAmount;
    }

    public class ST_Z_REPORT_QR_PAYMENTS
    {
        public ulong cardAmount;
        public ulong fastAmount;
        public ulong mobileAmount;
        public ulong otherAmount;
    }

    public class ST_Z_REPORT_PAYMENTS
    {
        public ulong cashTotal;
        public ulong creditTotal;
        public ulong otherTotal;
        public ST_Z_REPORT_OTHER_PAYMENTS other = new ST_Z_REPORT_OTHER_PAYMENTS();
        public ST_Z_REPORT_QR_PAYMENTS trKarekod = new ST_Z_REPORT_QR_PAYMENTS();
    }

    public class ST_Z_REPORT_DEPARTMENT
    {
        public byte[] name = new byte[20];
        public ulong totalAmount;
        public uint totalQuantity;
    }

    public class ST_Z_REPORT
    {
        public ushort ZNo;
        public ushort FNo;
        public ushort EJNo;
        public byte[] Date = new byte[3];
        public byte[] Time = new byte[2];
        public ST_Z_REPORT_COUNTERS countOf = new ST_Z_REPORT_COUNTERS();
        public ulong IncTotAmount;
        public ulong DecTotAmount;
        public ulong SaleVoidTotAmount;
        public ulong CorrectionTotAmount;
        public ulong DailyTotAmount;
        public ulong DailyTotTax;
        public ulong CumulativeTotAmount;
        public ulong CumulativeTotTax;
        public ulong AvansTotalAmount;
        public ulong OdemeTotalAmount;
        public ulong TaxRefundTotalAmount;
        public ulong MatrahsizTotalAmount;
        public ulong OpenAccountTotalAmount;
        public ST_Z_REPORT_PAYMENTS payment = new ST_Z_REPORT_PAYMENTS();
        public ST_Z_REPORT_DEPARTMENT[] department = NewDepartments();

        private static ST_Z_REPORT_DEPARTMENT[] NewDepartments()
        {
            ST_Z_REPORT_DEPARTMENT[] list = new ST_Z_REPORT_DEPARTMENT[12];
            for (int i = 0; i < list.Length; i++)
            {
                list[i] = new ST_Z_REPORT_DEPARTMENT();
            }
            return list;
        }
    }

    public class ST_ZReportP16_InfoTicketDetail
    {
        public uint Count;
        public ulong CashAmount;
        public ulong CreditAmount;
        public ulong OtherAmount;
    }

    public class ST_ZReportP16_InfoTickets
    {
        public ST_ZReportP16_InfoTicketDetail stInvoiceInfo;
        public ST_ZReportP16_InfoTicketDetail stE_InvoiceInfo;
        public ST_ZReportP16_InfoTicketDetail stE_ArchiveInvoiceInfo;
        public ST_ZReportP16_InfoTicketDetail stFoodTicket;
        public ST_ZReportP16_InfoTicketDetail stOtopark;
        public ST_ZReportP16_InfoTicketDetail stMoneyCollection;
        public ST_ZReportP16_InfoTicketDetail stCurrentAccount;
        public ST_ZReportP16_InfoTicketDetail stTaxFree;
        public ST_ZReportP16_InfoTicketDetail stCashAdvance;
        public ST_ZReportP16_InfoTicketDetail stCashPayment;
        public ST_ZReportP16_InfoTicketDetail stCustomerAdvance;
        public ST_ZReportP16_InfoTicketDetail stSMM;
        public ST_ZReportP16_InfoTicketDetail stExpenseTicket;
        public ST_ZReportP16_InfoTicketDetail stETicket;
        public ST_ZReportP16_InfoTicketDetail stEWaybill;
    }

    public class ST_ZReportP16_ECR_Document
    {
        public uint TotalCount;
        public ulong TotalAmount;
        public ulong TaxAmount_1;
        public ulong TaxAmount_2;
        public ulong TaxAmount_3;
        public ulong TaxAmount_4;
        public ulong CashPayment;
        public ulong CreditPayment;
        public ulong OtherPayment;
    }

    public class ST_ZReportP16_ECR_Documents
    {
        public ST_ZReportP16_ECR_Document stECRReceipt;
        public ST_ZReportP16_ECR_Document stInvoice;
        public ST_ZReportP16_ECR_Document stSMM;
        public ST_ZReportP16_ECR_Document stExpenseTicket;
        public ST_ZReportP16_ECR_Document stMM;
        public ST_ZReportP16_ECR_Document stTicket;
        public ST_ZReportP16_ECR_Document stVoid;
        public ST_ZReportP16_ECR_Document stOther;
    }

    public class ST_ZReportP16_Currency
    {
        public ushort CurrencyCode;
        public uint Count;
        public ulong TotalAmount;
        public ulong TotalAmountInTL;
    }

    public class ST_ZReportP16_PaymentInfo
    {
        public byte CurrencyCount;
        public ST_ZReportP16_Currency[] currency = new ST_ZReportP16_Currency[0];
    }

    public class ST_ZReportP16_PaymentDetail
    {
        public ST_ZReportP16_PaymentInfo stCash;
        public ST_ZReportP16_PaymentInfo stCredit;
        public ST_ZReportP16_PaymentInfo stVirtualPos;
        public ST_ZReportP16_PaymentInfo stTransferEft;
        public ST_ZReportP16_PaymentInfo stE_MoneyFastMoney;
        public ST_ZReportP16_PaymentInfo stCheckBillOpenAccount;
        public ST_ZReportP16_PaymentInfo stGiftCard;
        public ST_ZReportP16_PaymentInfo stTransportCard;
        public ST_ZReportP16_PaymentInfo stFoodCard;
        public ST_ZReportP16_PaymentInfo stMobile;
        public ST_ZReportP16_PaymentInfo stPoint;
        public ST_ZReportP16_PaymentInfo stTrQRFast;
        public ST_ZReportP16_PaymentInfo stTrQRCard;
        public ST_ZReportP16_PaymentInfo stTrQRMobile;
        public ST_ZReportP16_PaymentInfo stTrQROther;
    }

    public class ST_ZReportP16_Vat
    {
        public ushort Rate;
        public ulong TotalVat;
        public ulong TaxlessAmount;
        public ulong TotalAmount;
    }

    public class ST_ZReportP16_Department
    {
        public string Name;
        public ulong TotalAmount;
        public uint Count;
        public ushort VatRate;
    }

    public class ST_ZReportP16_Cashier
    {
        public string Name;
        public ulong TotalAmount;
    }

    public class ST_Z_REPORT_P16
    {
        public byte Versiyon;
        public uint Flag;
        public string szDate;
        public string szTime;
        public uint ReceiptSeqNo;
        public uint ZSeqNo;
        public uint EkuNo;
        public uint IncrementTotalCount;
        public ulong IncrementTotalAmount;
        public uint DecrementTotalCount;
        public ulong DecrementTotalAmount;
        public uint CorrectionTotalCount;
        public ulong CorrectionTotalAmount;
        public uint FiscalReceiptCount;
        public uint NonFiscalReceiptCount;
        public uint CustomerReceiptCount;
        public uint VoidSaleCount;
        public ulong VoidSaleTotalAmount;
        public string szUVKN;
        public string szEcrVersion;
        public ulong TotalAmount;
        public ulong TotalVAT;
        public ulong CumulativeTotalAmount;
        public ulong CumulativeTotalVat;
        public ulong TaxFreeRefundAmount;
        public ulong AccommondationTaxAmount;
        public ushort AccommondationTaxRate;
        public ST_ZReportP16_InfoTickets stInfoTicketDetail = new ST_ZReportP16_InfoTickets();
        public ST_ZReportP16_ECR_Documents stECR_Document = new ST_ZReportP16_ECR_Documents();
        public ST_ZReportP16_PaymentDetail stPaymentDetail = new ST_ZReportP16_PaymentDetail();
        public ST_ZReportP16_Vat[] stVatTable = new ST_ZReportP16_Vat[8];
        public ST_ZReportP16_Department[] stDepartment = new ST_ZReportP16_Department[12];
        public ST_ZReportP16_Cashier[] stCashier = new ST_ZReportP16_Cashier[8];
    }

    public class ST_DM_KDV_GROUP
    {
        public uint VergiToplamTutari;
        public uint VergiToplamKDV;
        public ushort VergiOrani;
    }

    public class ST_DM_DOCUMENT
    {
        public uint SatisTutariToplami;
        public uint KDV_Toplami;
        public uint ToplamAdedi;
    }

    public class ST_DM_OTHER_DOCUMENTS
    {
        public ST_DM_DOCUMENT stFatura = new ST_DM_DOCUMENT();
        public ST_DM_DOCUMENT stSMM = new ST_DM_DOCUMENT();
        public ST_DM_DOCUMENT stGiderPusulasi = new ST_DM_DOCUMENT();
        public ST_DM_DOCUMENT stMM = new ST_DM_DOCUMENT();
        public ST_DM_DOCUMENT stBilet = new ST_DM_DOCUMENT();
    }

    public class ST_DM_INFO_SLIP
    {
        public uint ToplamTutari;
        public uint Adedi;
    }

    public class ST_DM_INFO_SLIPS
    {
        public ST_DM_INFO_SLIP stFaturaBilgi = new ST_DM_INFO_SLIP();
        public ST_DM_INFO_SLIP stFaturaTahsilati = new ST_DM_INFO_SLIP();
        public ST_DM_INFO_SLIP stYemekKarti = new ST_DM_INFO_SLIP();
        public ST_DM_INFO_SLIP stAvans = new ST_DM_INFO_SLIP();
        public ST_DM_INFO_SLIP stCariHesap = new ST_DM_INFO_SLIP();
        public ST_DM_INFO_SLIP stDiger = new ST_DM_INFO_SLIP();
        public ST_DM_INFO_SLIP stGenelToplam = new ST_DM_INFO_SLIP();
        public uint OtoparkFisiAdedi;
        public uint MaliFisYemekKartiTutari;
        public uint MaliFisFaturaTahsilatTutari;
        public uint MaliFisDigerMatrahsiz;
    }

    public class ST_DM_OKC_DOCUMENTS
    {
        public ST_DM_DOCUMENT stOKCFisi = new ST_DM_DOCUMENT();
        public ST_DM_OTHER_DOCUMENTS stDiger = new ST_DM_OTHER_DOCUMENTS();
        public ST_DM_INFO_SLIPS stBilgiFisleri = new ST_DM_INFO_SLIPS();
    }

    public class ST_DM_PAYMENT_TOTALS
    {
        public uint Nakit;
        public uint KrediKarti;
        public uint YemekKarti;
        public uint SanalPos;
        public uint HediyeKarti;
        public uint HavaleEFT;
        public uint E_ParaHizliPara;
        public uint SenetCek;
        public uint KrediliVadeliAcikHesap;
        public uint Diger;
    }

    public class ST_DM_REPORT
    {
        public byte versiyon;
        public string IsyeriVKN;
        public uint AylikRaporNo;
        public uint GunlukRaporNo;
        public string RaporUretilmeTarihi;
        public string RaporUretilmeSaati;
        public string RaporDonemiBaslangicTarihi;
        public string RaporDonemiBitisTarihi;
        public uint ToplamSatisTutari;
        public uint ToplamKDV_Tutari;
        public uint BeyanEdilecekKDV_Tutari;
        public uint IndirimToplamTutari;
        public uint ArtirimToplamTutari;
        public uint IptalEdilenBelgeToplamTutari;
        public uint IptalEdilenBelgeAdedi;
        public uint KumulatifToplamSatisTutari;
        public uint KumulatifToplamKDV_Tutari;
        public byte KDV_GrupAdedi;
        public ST_DM_KDV_GROUP[] stKDV_Grubu = new ST_DM_KDV_GROUP[8];
        public ST_DM_OKC_DOCUMENTS stOKC_Belge = new ST_DM_OKC_DOCUMENTS();
        public ST_DM_PAYMENT_TOTALS stOdemeToplami = new ST_DM_PAYMENT_TOTALS();
        public uint EkuNo;
    }
}
