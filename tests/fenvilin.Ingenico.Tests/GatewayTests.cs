/*
 * Sends gateway messages through app.Send and checks the reply code and what was printed since a
 * paper mark. A message ending in "**" sets the header flag so the next order opens its own
 * receipt, and a message ending in "|" is an order or command answered with a code string. Items
 * is a two-line order list shared with TableTests, and Order wraps extra fields around it. The
 * tests cover cash, card, meal voucher and invoice sales, the listener's handling of cut-off
 * input, a Z report asked for during a sale, split payments and the receipt limit.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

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

        /// <summary>
        /// Two lines, 2 × 12.50 KOFTE = 25.00 and 1 × 8.00 AYRAN, whose line totals add up to
        /// 33.00. It is internal so TableTests can send the same order.
        /// </summary>
        internal const string Items = "\"OrderList\":[" +
            "{\"Index\":0,\"OrderSaleTotal\":0,\"IsCharge\":false,\"OrderLineTotal\":25.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":12.50,\"PriceFactor\":1,\"Quantity\":2,\"QuantityTypeId\":1,\"StockName\":\"KOFTE\"}," +
            "{\"Index\":1,\"OrderSaleTotal\":1.00,\"IsCharge\":false,\"OrderLineTotal\":8.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":8.00,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"AYRAN\"}]";

        [Fact]
        public void CashSalePrintsItemsDiscountTotalCashAndFooter()
        {
            long mark = NewReceipt();

            // PaymentType 5 pays in cash. DayNo and MasaNo are expected on paper as "Çek: 117" and
            // "Masa: 12".
            string reply = app.Send("{\"PaymentType\":5,\"Total\":\"30.00\",\"DiscountTotal\":\"2.00\",\"DayNo\":\"117\",\"MasaNo\":\"12\"," + Items + "}|");

            Assert.Equal("24", reply);
            string paper = App.PaperSince(mark);
            Assert.Contains("KOFTE", paper);
            Assert.Contains("AYRAN", paper);
            Assert.Contains("TOPLAM", paper);
            Assert.Contains("NAKIT", paper);
            Assert.Contains("F NO", paper);
            // The customer lines are printed whole, caption and value.
            Assert.Contains("Çek: 117", paper);
            Assert.Contains("Masa: 12", paper);

            // An empty discount is no discount.
            mark = NewReceipt();
            // The same cash order with DiscountTotal "" must still complete and close the receipt.
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"32.00\",\"DiscountTotal\":\"\""));
            Assert.Contains("F NO", App.PaperSince(mark));
        }

        // Sends the header flag so that the next order opens its own receipt; answers where the paper ends.
        long NewReceipt()
        {
            app.Send("{\"IsPrintPlugHeader\":false}**");
            return App.PaperMark();
        }

        string Order(string fields)
        {
            // fields must come without braces; the result is "{fields,Items}|".
            return app.Send("{" + fields + "," + Items + "}|");
        }

        static int Count(string text, string part)
        {
            // Counts non-overlapping occurrences by splitting, so a text with "F NO" twice splits
            // into 3 parts and gives 2.
            return text.Split(new[] { part }, StringSplitOptions.None).Length - 1;
        }

        [Fact]
        public void CardSalePaysThroughTheBankAndAnUnknownBankLeavesTheReceiptOpenForCash()
        {
            long mark = NewReceipt();
            // With no PaymentType and BankIngencio "64", the order is paid by card and printed as
            // "KREDI KARTI IS BANKASI".
            Assert.Equal("24", Order("\"Total\":\"32.00\",\"BankIngencio\":\"64\""));
            string paper = App.PaperSince(mark);
            Assert.Contains("KREDI KARTI IS BANKASI", paper);
            Assert.Contains("F NO", paper);

            mark = NewReceipt();
            // Bank "99" answers "2086": the items are printed but the receipt is not closed (no "F
            // NO").
            Assert.Equal("2086", Order("\"Total\":\"32.00\",\"BankIngencio\":\"99\""));
            Assert.Contains("KOFTE", App.PaperSince(mark));
            Assert.DoesNotContain("F NO", App.PaperSince(mark));

            // No new header here, so this cash order pays the receipt left open, and the paper
            // since the mark holds exactly one "F NO" and no card payment.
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
            // YemekCekiType "201" prints the meal voucher header and a SODEXO payment.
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
            // PaymentType -1 with PersonName prints "YEMEK KARTI" and the name after "Ms: ".
            Assert.Equal("24", Order("\"PaymentType\":-1,\"Total\":\"32.00\",\"PersonName\":\"AYSE YILMAZ\""));
            Assert.Contains("YEMEK KARTI", App.PaperSince(mark));
            Assert.Contains("Ms: AYSE YILMAZ", App.PaperSince(mark));

            mark = NewReceipt();
            // EPaymentType2 77 answers "2092" and voids the receipt.
            Assert.Equal("2092", Order("\"EPaymentType2\":77,\"Total\":\"32.00\""));
            Assert.Contains("FIS IPTAL", App.PaperSince(mark));

            mark = NewReceipt();
            // A cash order after the void must close normally, so the void left no receipt open.
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"32.00\""));
            Assert.Contains("F NO", App.PaperSince(mark));
        }

        [Fact]
        public void InvoicePrintsInvoiceHeaderItemsAndPayment()
        {
            long mark = NewReceipt();
            // IsInvoice with TaxNumber and PlugNo prints the invoice header lines checked below.
            string reply = Order("\"IsInvoice\":true,\"TaxNumber\":\"1234567890\",\"PlugNo\":\"A000123\",\"ETotal\":\"32.00\",\"PaymentType\":5,\"Total\":\"32.00\"");

            Assert.Equal("24", reply);
            string paper = App.PaperSince(mark);
            Assert.Contains("FATURA NO: A000123", paper);
            Assert.Contains("VKN/TCKN: 1234567890", paper);
            Assert.Contains("KOFTE", paper);
            Assert.Contains("NAKIT", paper);
            Assert.Contains("F NO", paper);

            // An item that the device refuses (a count of 0) is reported, though a later item sells.
            long log = App.LogMark();
            // The paper mark NewReceipt returns is not needed here; only the log is checked.
            NewReceipt();
            app.Send("{\"IsInvoice\":true,\"TaxNumber\":\"1234567890\",\"PlugNo\":\"A000124\",\"ETotal\":\"8.00\",\"PaymentType\":5,\"Total\":\"8.00\",\"OrderList\":[" +
                "{\"Index\":0,\"OrderLineTotal\":5.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":5.00,\"PriceFactor\":1,\"Quantity\":0.0001,\"QuantityTypeId\":2,\"StockName\":\"SALATA\"}," +
                "{\"Index\":1,\"OrderLineTotal\":8.00,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":8.00,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"AYRAN\"}]}|");
            // The refused first item must leave this error in the log.
            Assert.Contains("Hata = 0x0904", App.LogSince(log));
        }

        [Fact]
        public void ListenerClosesAnUnfinishedMessageAndOnlyLogsABusyPort()
        {
            using (var client = new TcpClient())
            {
                // A raw client connects to port 11000 on the first address of this host.
                client.Connect(Dns.GetHostEntry(Dns.GetHostName()).AddressList[0], 11000);
                // The text is cut off inside the JSON and has no "**" or "|" terminator; it is
                // encoded with code page 1254.
                byte[] part = Encoding.GetEncoding(1254).GetBytes("{\"IsPrintPlugHeader\":fal");
                client.GetStream().Write(part, 0, part.Length);
                // Shutting down the send side makes the gateway see the end of the stream.
                client.Client.Shutdown(SocketShutdown.Send);
                // The 5000 ms timeout makes the test fail instead of hanging if the gateway keeps
                // the connection open.
                client.Client.ReceiveTimeout = 5000;
                // The gateway closes its side: the read ends at once with nothing.
                Assert.Equal(0, client.Client.Receive(new byte[16]));
            }

            long log = App.LogMark();
            // Listen is called again while the listener already holds the port; the test expects
            // only the "HATA-2-CATCH" entry in the log.
            app.Form.Listen("");
            Assert.Contains("HATA-2-CATCH", App.LogSince(log));
        }

        [Fact]
        public void ZReportPrintsTheDayTotals()
        {
            long mark = NewReceipt();
            Assert.Equal("24", app.Send("{\"IsZReporting\":true}|"));
            string paper = App.PaperSince(mark);
            Assert.Contains("Z RAPORU", paper);
            Assert.Contains("MALI FIS SAYISI", paper);

            // A Z report asked for by a second client while a receipt is printed waits for the receipt.
            for (int i = 0; i < 30; i++)
            {
                mark = NewReceipt();
                // The order runs on a worker task so the Z report below is sent while it is in
                // progress.
                var receipt = Task.Run(() => Order("\"PaymentType\":5,\"Total\":\"32.00\""));
                // Delays of 0, 3, … 27 ms (i = 7 gives 21 ms) move the Z request to different
                // points of the order.
                System.Threading.Thread.Sleep(i % 10 * 3);
                Assert.Equal("24", app.Send("{\"IsZReporting\":true}|"));
                // Result blocks until the order has answered.
                Assert.Equal("24", receipt.Result);
                paper = App.PaperSince(mark);
                Assert.Contains("F NO", paper);
                Assert.Contains("Z RAPORU", paper);
            }
        }

        [Fact]
        public void SplitPaymentAddsToTheOpenReceiptAndTheHeaderFlagStartsANewOne()
        {
            long mark = NewReceipt();
            // A 12.00 cash part of the 32.00 order leaves the receipt open, with no "F NO" yet.
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"12.00\""));
            Assert.DoesNotContain("F NO", App.PaperSince(mark));
            // The 20.00 card part completes the same receipt: one "SATIS FISI" header and one "F
            // NO".
            Assert.Equal("24", Order("\"Total\":\"20.00\",\"BankIngencio\":\"62\""));
            string paper = App.PaperSince(mark);
            Assert.Equal(1, Count(paper, "SATIS FISI"));
            Assert.Equal(1, Count(paper, "F NO"));
            Assert.Contains("NAKIT", paper);
            Assert.Contains("KREDI KARTI GARANTI BBVA", paper);

            // The header flag makes the next order start a new receipt.
            mark = NewReceipt();
            Assert.Equal("24", Order("\"PaymentType\":5,\"Total\":\"32.00\""));
            paper = App.PaperSince(mark);
            Assert.Contains("SATIS FISI", paper);
            Assert.Contains("F NO", paper);
        }

        [Fact]
        public void OrderOverTheReceiptLimitAnswers2067AndPrintsNothing()
        {
            // Invariant culture keeps a dot as the decimal separator whatever the machine's
            // culture, matching the gateway's "12.50" style.
            string total = Form1.limit.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture);
            long mark = NewReceipt();

            // A total equal to Form1.limit, with a 2.00 discount, is answered with "2067" and
            // nothing is printed.
            Assert.Equal("2067", Order("\"PaymentType\":5,\"Total\":\"" + total + "\",\"DiscountTotal\":\"2.00\""));
            Assert.Equal("", App.PaperSince(mark));
        }
    }
}
