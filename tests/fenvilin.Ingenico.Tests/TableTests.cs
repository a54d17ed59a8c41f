/*
 * Opens the table menus and flattens each row into a "|"-joined string to compare with the
 * device's fixed data: tax rates and departments on the main form, cashiers and currency profiles
 * in dialogs, and open transactions in DBForm. The last test leaves a gateway receipt part paid so
 * that the transaction table shows it. It pays the rest in a finally block, so the receipt is
 * closed even when a check fails.
 */
using System;
using System.Linq;
using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class TableTests
    {
        readonly App app;

        public TableTests(App app)
        {
            this.app = app;
        }

        static string[] Rows(ListView list)
        {
            // Each row is its subitems' text joined with "|", with the first subitem holding the
            // item's own text.
            return list.Items.Cast<ListViewItem>().Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();
        }

        static string[] Rows(DataGridView grid)
        {
            // Cell values are joined as objects, so a null value becomes an empty field and a bool
            // becomes "False" or "True".
            return grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
        }

        /// <summary>Opens a table dialog, reads its rows and closes it.</summary>
        string[] DialogRows<TForm>(string item, Func<TForm, string[]> read) where TForm : Form
        {
            string[] rows = null;
            app.Click(item, f =>
            {
                rows = read((TForm)f);
                // Closing inside the callback ends the dialog once its rows are read.
                f.Close();
            });
            return rows;
        }

        [Fact]
        public void TaxAndDepartmentsFillTheListAndTheGrid()
        {
            // The menu fills controls on the main form itself, which are then read on the UI
            // thread.
            app.Click("m_TaxAndDeptMenuItem");

            var taxes = app.Ui(() => Rows(app.Get<ListView>("m_listTax")));
            var departments = app.Ui(() => Rows(app.Get<DataGridView>("dataGridView1")));
            Assert.Equal(new[] { "0|%0.00", "1|%1.00", "2|%10.00", "3|%20.00" }, taxes);
            Assert.Equal(12, departments.Length);
            // Department rows have seven columns; the first and fourth rows differ in their first
            // column.
            Assert.Equal("1|KISIM 1|1|0|949|0|False", departments[0]);
            Assert.Equal("0|KISIM 4|1|0|949|0|False", departments[3]);
        }

        [Fact]
        public void CashierTableListsTheDeviceCashiers()
        {
            var rows = DialogRows<CashierForm>("m_cashierTableMenuItem", f => Rows(f.listView1));

            Assert.Equal(new[] { "1|KASIYER 1", "2|KASIYER 2", "3|YONETICI" }, rows);
        }

        [Fact]
        public void CurrencyTableListsTheProfilesAndTheirRates()
        {
            var rows = DialogRows<CurrencyProfileForm>("m_currencyTableMenuItem", f => Rows(f.listView1));

            Assert.Equal(2, rows.Length);
            Assert.Matches(@"^TL\|\*?\|TL 1.00$", rows[0]);
            // The DOVIZ profile lists three rates, and the "*" column may be empty or marked.
            Assert.Matches(@"^DOVIZ\|\*?\|TL 1.00, USD 42.00, EUR 49.00$", rows[1]);
            // Exactly one profile carries the active marker.
            Assert.Single(rows, r => r.Contains("|*|"));
        }

        [Fact]
        public void TransactionsShowTheTicketThatAPartPaidOrderLeavesOpenUntilTheRestIsPaid()
        {
            // The gateway's path: the batch opens the receipt, the first order of a split payment pays part.
            app.Send("{\"IsPrintPlugHeader\":false}**");
            // 12.00 of the order's 32.00 is paid in cash, which leaves the receipt open.
            Assert.Equal("24", app.Send("{\"PaymentType\":5,\"Total\":\"12.00\"," + GatewayTests.Items + "}|"));
            try
            {
                var open = DialogRows<DBForm>("m_transactionsMenuItem", f => Rows(f.dataGridView1));

                Assert.NotEqual(0UL, Form1.ACTIVE_TRX_HANDLE);
                Assert.Single(open);
                // The one open row starts with 1, the active transaction handle and False.
                Assert.StartsWith("1|" + Form1.ACTIVE_TRX_HANDLE + "|False|", open[0]);
            }
            finally
            {
                // The remaining 20.00 closes the receipt so later tests start without one open.
                Assert.Equal("24", app.Send("{\"PaymentType\":5,\"Total\":\"20.00\"," + GatewayTests.Items + "}|"));
            }

            // Once the receipt is paid in full, the table must list no open transactions.
            Assert.Empty(DialogRows<DBForm>("m_transactionsMenuItem", f => Rows(f.dataGridView1)));
        }
    }
}
