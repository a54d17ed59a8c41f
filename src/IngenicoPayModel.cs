/*
 * Plain data class with public get/set properties that the POS order maps onto; it holds no logic.
 * Amounts such as Total, ETotal and DiscountTotal are strings, while each line in OrderList
 * carries decimal amounts of its own.
 */
using System.Collections.Generic;

namespace fenvilin.Ingenico
{
    /// <summary>
    /// The order (or the header flag) the POS sends on the socket as JSON.
    /// </summary>
    public class IngenicoPayModel
    {
        public bool IsPrintPlugHeader { get; set; }

        public bool IsInvoice { get; set; }

        public bool IsZReporting { get; set; }

        public string ETotal { get; set; }

        public string Total { get; set; }

        public string DiscountTotal { get; set; }

        public string TaxNumber { get; set; }

        public string PlugNo { get; set; }

        public string BankIngencio { get; set; }

        public string YemekCekiType { get; set; }

        public string DayNo { get; set; }

        public string PersonName { get; set; }

        public string MasaNo { get; set; }

        public string CellPhone1 { get; set; }

        public string PersonAddress { get; set; }

        public string CellPhone2 { get; set; }

        public int PaymentType { get; set; }

        public ulong EPaymentType2 { get; set; }

        /// <summary>
        /// The element type lives in the fenvilin.POS namespace, hence the full name here.
        /// </summary>
        public List<fenvilin.POS.OrderModel> OrderList { get; set; }
    }
}
