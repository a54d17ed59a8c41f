// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// Enumerations shared by the program and the stand-in; the values are the stand-in's own.

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    public enum TTicketType
    {
        TProcessSale = 1,
        TInvoice = 2,
        TYemekceki = 3,
        TEmvSignature = 4
    }

    public enum EPayment : ulong
    {
        PAYMENT_CASH = 1,
        PAYMENT_INVOICE = 2,
        PAYMENT_MULTINET = 3,
        PAYMENT_SODEXO_SODEXO = 4,
        PAYMENT_YEMEKCEKI = 5
    }

    public enum ECurrency
    {
        CURRENCY_NONE = 0,
        CURRENCY_TL = 949
    }

    public enum ENUM_PRNT_MESSAGE_TO_RECEIPT_FLAG : uint
    {
        BOLD_OFF_SMALL_ON = 0x01,
        ALIGNLEFT = 0x02,
        ALIGNCENTER = 0x04,
        ENABLEBOLD = 0x08
    }

    public enum FunctionFlags
    {
        GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR = 1,
        GMP_EXT_DEVICE_FUNC_BIT_X_RAPOR = 2,
        GMP_EXT_DEVICE_FUNC_BIT_MALI_RAPOR = 3,
        GMP_EXT_DEVICE_FUNC_BIT_EKU_RAPOR = 4,
        GMP_EXT_DEVICE_FUNC_BIT_MALI_KUMULATIF = 5,
        GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER = 6,
        GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER_P16 = 7,
        GMP_EXT_DEVICE_FUNC_BIT_AYLIK_RAPOR_GONDER = 8,
        GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SON_FIS_KOPYA = 9,
        GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SON_KOPYA = 10,
        GMP_EXT_DEVICE_FUNC_EKU_RAPOR_IKI_TARIH_ARASI = 11,
        GMP_EXT_DEVICE_FUNC_EKU_RAPOR_FISTEN_FISE = 12,
        GMP_EXT_DEVICE_FUNC_EKU_RAPOR_DETAIL = 13,
        GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SUMMARY = 14,
        GMP_EXT_DEVICE_FUNC_BIT_CEKMECE_ACMA = 15,
        GMP_EXT_DEVICE_FUNC_BIT_BANKA_GUN_SONU = 16,
        GMP_EXT_DEVICE_FUNC_BIT_BANKA_PARAM_YUKLE = 17,
        GMP_EXT_DEVICE_FUNC_BIT_PARAM_YUKLE = 18,
        GMP_EXT_DEVICE_FUNC_NTP_CHECK = 19,
        GMP_EXT_DEVICE_FUNC_PAPER_EJECT = 20,
        GMP_EXT_DEVICE_FUNC_CHECK_PAYMENT_STATUS = 21,
        GMP_EXT_DEVICE_FUNC_BANKA_IADE = 22,
        GMP_EXT_DEVICE_FUNC_BANKA_IPTAL = 23,
        GMP_EXT_DEVICE_FUNC_PAYMENT_VAS_IPTAL = 24
    }

    public enum PaymentMethodSubtypes : uint
    {
        PAY_SUBTYPE_SALE = 0,
        PAY_SUBTYPE_COMBINED = 1,
        PAY_SUBTYPE_INSTALMENT = 2,
        PAY_SUBTYPE_CANCEL = 4,
        PAY_SUBTYPE_CANCEL_DOLAR = 5,
        PAY_SUBTYPE_CANCEL_EURO = 6,
        INSTALMENT_SALE_NO_INTEREST = 2
    }

    public enum Errors : uint
    {
        GMP_SUCCESS = 0
    }
}
