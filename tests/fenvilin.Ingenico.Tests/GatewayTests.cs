namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class GatewayTests
    {
        readonly App app;

        public GatewayTests(App app)
        {
            this.app = app;
        }

        const string Items = "\"OrderList\":[" +
            "{\"Index\":0,\"OrderSaleTotal\":0,\"IsCharge\":false,\"OrderLineTotal\":25.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":12.50,\"PriceFactor\":1,\"Quantity\":2,\"QuantityTypeId\":1,\"StockName\":\"KOFTE\"}," +
            "{\"Index\":1,\"OrderSaleTotal\":1.00,\"IsCharge\":false,\"OrderLineTotal\":8.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":8.00,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"AYRAN\"}]";

        [Fact]
        public void CashSalePrintsItemsDiscountTotalCashAndFooter()
        {
            app.Send("{\"IsPrintPlugHeader\":false}**");
            long mark = App.PaperMark();

            string reply = app.Send("{\"PaymentType\":5,\"Total\":\"30.00\",\"DiscountTotal\":\"2.00\"," + Items + "}|");

            Assert.Equal("24", reply);
            string paper = App.PaperSince(mark);
            Assert.Contains("KOFTE", paper);
            Assert.Contains("AYRAN", paper);
            Assert.Contains("TOPLAM", paper);
            Assert.Contains("NAKIT", paper);
            Assert.Contains("F NO", paper);
        }
    }
}
