using System;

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

        internal const string Items = "\"OrderList\":[" +
            "{\"Index\":0,\"OrderSaleTotal\":0,\"IsCharge\":false,\"OrderLineTotal\":25.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":12.50,\"PriceFactor\":1,\"Quantity\":2,\"QuantityTypeId\":1,\"StockName\":\"KOFTE\"}," +
            "{\"Index\":1,\"OrderSaleTotal\":1.00,\"IsCharge\":false,\"OrderLineTotal\":8.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":8.00,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"AYRAN\"}]";

        [Fact]
        public void CashSalePrintsItemsDiscountTotalCashAndFooter()
        {
            long mark = NewReceipt();

            string reply = app.Send("{\"PaymentType\":5,\"Total\":\"30.00\",\"DiscountTotal\":\"2.00\"," + Items + "}|");

            Assert.Equal("24", reply);
            string paper = App.PaperSince(mark);
            Assert.Contains("KOFTE", paper);
            Assert.Contains("AYRAN", paper);
            Assert.Contains("TOPLAM", paper);
            Assert.Contains("NAKIT", paper);
            Assert.Contains("F NO", paper);
        }

        // Sends the header flag so that the next order opens its own receipt; answers where the paper ends.
        long NewReceipt()
        {
            app.Send("{\"IsPrintPlugHeader\":false}**");
            return App.PaperMark();
        }

        string Order(string fields)
        {
            return app.Send("{" + fields + "," + Items + "}|");
        }

        static int Count(string text, string part)
        {
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        [Fact]
        public void CardSalePaysThroughTheBankAndAnUnknownBankLeavesTheReceiptOpenForCash()
        {
            long mark = NewReceipt();
            Assert.Equal("24", Order("\"Total\":\"32.00\",\"BankIngencio\":\"64\""));
            string paper = App.PaperSince(mark);
            Assert.Contains("KREDI KARTI IS BANKASI", paper);
            Assert.Contains("F NO", paper);

            mark = NewReceipt();
            Assert.Equal("2086", Order("\"Total\":\"32.00\",\"BankIngencio\":\"99\""));
            Assert.Contains("KOFTE", App.PaperSince(mark));
            Assert.DoesNotContain("F NO", App.PaperSince(mark));

            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"32.00\""));
            paper = App.PaperSince(mark);
            Assert.Equal(1, Count(paper, "F NO"));
            Assert.Contains("NAKIT", paper);
            Assert.DoesNotContain("KREDI KARTI", paper);
        }

        [Fact]
        public void MealVoucherSalePrintsTheVoucherHeaderAndPayment()
        {
            long mark = NewReceipt();
            Assert.Equal("24", Order("\"Total\":\"32.00\",\"YemekCekiType\":\"201\""));
            string paper = App.PaperSince(mark);
            Assert.Contains("YEMEK CEKI FISI", paper);
            Assert.Contains("YEMEK CEKI SODEXO", paper);
            Assert.Contains("F NO", paper);
        }

        [Fact]
        public void SodexoPaysAndAnUnknownPaymentTypeVoidsTheReceipt()
        {
            long mark = NewReceipt();
            Assert.Equal("24", Order("\"PaymentType\":-1,\"Total\":\"32.00\""));
            Assert.Contains("YEMEK KARTI", App.PaperSince(mark));

            mark = NewReceipt();
            Assert.Equal("2092", Order("\"EPaymentType2\":77,\"Total\":\"32.00\""));
            Assert.Contains("FIS IPTAL", App.PaperSince(mark));

            mark = NewReceipt();
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"32.00\""));
            Assert.Contains("F NO", App.PaperSince(mark));
        }

        [Fact]
        public void InvoicePrintsInvoiceHeaderItemsAndPayment()
        {
            long mark = NewReceipt();
            string reply = Order("\"IsInvoice\":true,\"TaxNumber\":\"1234567890\",\"PlugNo\":\"A000123\",\"ETotal\":\"32.00\",\"PaymentType\":5,\"Total\":\"32.00\"");

            Assert.Equal("24", reply);
            string paper = App.PaperSince(mark);
            Assert.Contains("FATURA NO: A000123", paper);
            Assert.Contains("VKN/TCKN: 1234567890", paper);
            Assert.Contains("KOFTE", paper);
            Assert.Contains("NAKIT", paper);
            Assert.Contains("F NO", paper);
        }

        [Fact]
        public void ZReportPrintsTheDayTotals()
        {
            long mark = NewReceipt();
            Assert.Equal("24", app.Send("{\"IsZReporting\":true}|"));
            string paper = App.PaperSince(mark);
            Assert.Contains("Z RAPORU", paper);
            Assert.Contains("MALI FIS SAYISI", paper);
        }

        [Fact]
        public void SplitPaymentAddsToTheOpenReceiptAndTheHeaderFlagStartsANewOne()
        {
            long mark = NewReceipt();
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"12.00\""));
            Assert.DoesNotContain("F NO", App.PaperSince(mark));
            Assert.Equal("24", Order("\"Total\":\"20.00\",\"BankIngencio\":\"62\""));
            string paper = App.PaperSince(mark);
            Assert.Equal(1, Count(paper, "SATIS FISI"));
            Assert.Equal(1, Count(paper, "F NO"));
            Assert.Contains("NAKIT", paper);
            Assert.Contains("KREDI KARTI GARANTI BBVA", paper);

            mark = NewReceipt();
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"32.00\""));
            paper = App.PaperSince(mark);
            Assert.Contains("SATIS FISI", paper);
            Assert.Contains("F NO", paper);
        }

        [Fact]
        public void OrderOverTheReceiptLimitAnswers2067AndPrintsNothing()
        {
            string total = Form1.limit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            long mark = NewReceipt();

            Assert.Equal("2067", Order("\"PaymentType\":5,\"Total\":\"" + total + "\",\"DiscountTotal\":\"2.00\""));
            Assert.Equal("", App.PaperSince(mark));
        }
    }
}
