using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class UniqueIdTests
    {
        const string Hex48 = "^[0-9A-F]{48}$";

        readonly App app;

        public UniqueIdTests(App app)
        {
            this.app = app;
        }

        List<string> ListedIds()
        {
            app.Click("m_setUniqueIDMenuItem");
            var list = app.Get<ListBox>("m_lstUniqueID");
            return app.Ui(() => list.Items.Cast<string>().ToList());
        }

        [Fact]
        public void ListShowsTheIdOfAReceiptJustPrinted()
        {
            var before = ListedIds();
            app.Send("{\"IsPrintPlugHeader\":false}**");
            Assert.Equal("24", app.Send("{\"PaymentType\":5,\"Total\":\"8.00\",\"DiscountTotal\":\"0\",\"OrderList\":[" +
                "{\"Index\":0,\"OrderLineTotal\":8.00,\"VatTypeNo\":1,\"Price\":8.00,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"AYRAN\"}]}|"));

            var after = ListedIds();

            Assert.Equal(before.Count + 1, after.Count);
            Assert.Matches(Hex48, after.Last());
            Assert.DoesNotContain(after.Last(), before);
        }

        [Fact]
        public void GetShowsANewIdEachTimeAndLeavesNoTicketOpen()
        {
            var box = app.Get<TextBox>("textBox1");
            app.Ui(() => box.Text = "");

            app.Click("m_getUniqueIDMenuItem");
            string first = app.Ui(() => box.Text);
            app.Click("m_getUniqueIDMenuItem");
            string second = app.Ui(() => box.Text);

            // A ticket left open (on the device or in the window) would make the second get fail.
            Assert.Matches("^UNIQUE ID: [0-9A-F]{48}$", first);
            Assert.Matches("^UNIQUE ID: [0-9A-F]{48}$", second);
            Assert.NotEqual(first, second);
            Assert.Equal(0UL, Form1.ACTIVE_TRX_HANDLE);
        }

        [Fact]
        public void CreateShowsA48CharacterId()
        {
            int count = app.Messages.Count;

            app.Click("m_btnCreateUniqueID");

            string id = app.MessageSince(count);
            Assert.Matches(Hex48, id);
            Assert.NotEqual(new string('0', 48), id);
        }
    }
}
