/*
 * Tests of the form's unique-ID features, run through the shared App fixture, which clicks named
 * controls, sends protocol strings and reads controls on the UI thread. ListedIds opens the
 * unique-ID list and copies its entries, so tests can compare the list before and after an action
 * or against the device's count.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class UniqueIdTests
    {
        /// <summary>
        /// Anchored at both ends, so an ID must be exactly 48 uppercase hex characters.
        /// </summary>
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
            // Items are read inside app.Ui so the ListBox is touched only on its own thread.
            return app.Ui(() => list.Items.Cast<string>().ToList());
        }

        [Fact]
        public void ListShowsTheIdOfAReceiptJustPrinted()
        {
            var before = ListedIds();
            app.Send("{\"IsPrintPlugHeader\":false}**");
            // The receipt reply must be "24" before the list is read again; the single line's 8.00
            // matches Total.
            Assert.Equal("24", app.Send("{\"PaymentType\":5,\"Total\":\"8.00\",\"DiscountTotal\":\"0\",\"OrderList\":[" +
                "{\"Index\":0,\"OrderLineTotal\":8.00,\"VatTypeNo\":1,\"Price\":8.00,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"AYRAN\"}]}|"));

            var after = ListedIds();

            Assert.Equal(before.Count + 1, after.Count);
            Assert.Matches(Hex48, after.Last());
            Assert.DoesNotContain(after.Last(), before);
        }

        [Fact]
        public void ListPagesPastTheFirst256Ids()
        {
            // Voided receipts count too: 257 of them, straight on the device.
            for (int i = 0; i < 257; i++)
            {
                ulong handle = 0;
                GMPSmartDLL.FP3_Start(Form1.CurrentInterface, ref handle, false, new byte[24], 24, null, 0, null, 0, 1000);
                GMPSmartDLL.FP3_TicketHeader(Form1.CurrentInterface, handle, TTicketType.TProcessSale, 1000);
                GMPSmartDLL.FP3_Close(Form1.CurrentInterface, handle, 1000);
            }
            ushort total = 0, received = 0;
            var none = new ST_UNIQUE_ID[0];
            // With a zero-length array and zero counts, the call is used only to fill total, which
            // the listed count must then match.
            Json_GMPSmartDLL.FP3_FunctionGetUniqueIdList(Form1.CurrentInterface, ref none, 0, 0, ref total, ref received, 1000);

            // Runs off the test thread so a list that never stops paging fails at the 30-second
            // wait instead of hanging the test.
            var listed = Task.Run(() => ListedIds());

            Assert.True(listed.Wait(TimeSpan.FromSeconds(30)), "the list did not end");
            Assert.Equal(total, listed.Result.Count);
            // A distinct count equal to total means no ID was listed twice.
            Assert.Equal(total, listed.Result.Distinct().Count());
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
            // Counted first so MessageSince reads only what the create button adds.
            int count = app.Messages.Count;

            app.Click("m_btnCreateUniqueID");

            string id = app.MessageSince(count);
            Assert.Matches(Hex48, id);
            // An all-zero string still matches Hex48, so it is ruled out separately.
            Assert.NotEqual(new string('0', 48), id);
        }
    }
}
