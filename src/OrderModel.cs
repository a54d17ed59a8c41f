/*
 * Plain data for one order line with get/set properties only. Amounts and quantities are decimal,
 * except StockDetailPrice, which is a string, and QuantityTypeId, which may be null.
 */
namespace fenvilin.POS
{
    /// <summary>
    /// One line of the order the POS sends inside IngenicoPayModel.OrderList.
    /// </summary>
    public class OrderModel
    {
        public int Index { get; set; }

        public decimal OrderSaleTotal { get; set; }

        public bool IsCharge { get; set; }

        public decimal OrderLineTotal { get; set; }

        public int VatTypeNo { get; set; }

        public string StockDetailPrice { get; set; }

        public decimal Price { get; set; }

        public decimal PriceFactor { get; set; }

        public decimal Quantity { get; set; }

        public int? QuantityTypeId { get; set; }

        public string StockName { get; set; }
    }
}
