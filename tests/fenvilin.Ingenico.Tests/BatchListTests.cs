/*
 * Tests the window's batch command list through the shared App fixture: commands are queued
 * without reaching the device, then sent, saved to a .wbf file, cleared and reopened by clicking
 * the window's own buttons. Queue empties the list and sets the static batch mode only while
 * queuing, and Rows flattens each list row into its sub-item texts joined by "|". Both tests clear
 * the list in finally, so the next test in the collection starts empty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using fenvilin.POS;

namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class BatchListTests
    {
        readonly App app;

        public BatchListTests(App app)
        {
            this.app = app;
        }

        /// <summary>Queues with the window's own batch-mode methods (nothing reaches the device yet).</summary>
        void Queue(Action<Form1> queue)
        {
            app.Click("m_btnClearList");
            app.Ui(() =>
            {
                // The previous value is restored in finally, so a failing queue call cannot leave
                // the static flag set for later tests in the collection.
                bool was = Form1.batchMode;
                Form1.batchMode = true;
                try
                {
                    queue(app.Form);
                }
                finally
                {
                    Form1.batchMode = was;
                }
            });
        }

        List<string> Rows()
        {
            // Each row becomes one string, so a row whose last column reads BAŞARILI ends with
            // "|BAŞARILI", which the EndsWith check relies on.
            return app.Ui(() => app.Get<ListView>("m_listBatchCommand").Items.Cast<ListViewItem>()
                .Select(i => string.Join("|", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToList());
        }

        [Fact]
        public void QueuedSaleIsSentToTheDeviceAndEachRowGetsItsStatus()
        {
            // Paper length before the test; only text printed after this mark is checked.
            long mark = App.PaperMark();
            var order = new List<OrderModel> { new OrderModel { OrderLineTotal = 7.5m, VatTypeNo = 1, StockDetailPrice = "", Price = 7.5m, PriceFactor = 1, Quantity = 2, QuantityTypeId = 1, StockName = "MERCIMEK" } };
            Queue(f =>
            {
                f.HandleAc();
                f.FisBaligiYazdir();
                f.FlagAc();
                f.DepartmentSaleV2(true, "", order);
                // The cash amount of 15.00 equals quantity 2 at a price of 7.5.
                f.PayCashV2(true, "15.00", null);
                f.ToplamYazdir();
                f.MFOnceYazdir();
                f.MFYazdir();
                f.HandleKapat();
            });
            // Nine queued calls give nine rows, and nothing is printed yet because batch mode only
            // lists them.
            Assert.Equal(9, Rows().Count);
            Assert.Equal("", App.PaperSince(mark));
            try
            {
                // Sending runs the queued rows on the device, after which each row's last column
                // should read BAŞARILI.
                app.Click("m_btnSendOnCable");

                Assert.All(Rows(), r => Assert.EndsWith("|BAŞARILI", r));
                string paper = App.PaperSince(mark);
                Assert.Contains("MERCIMEK", paper);
                Assert.Contains("NAKIT", paper);
                Assert.Contains("F NO", paper);
                // A zero handle means the queued HandleKapat closed the receipt.
                Assert.Equal(0UL, Form1.ACTIVE_TRX_HANDLE);
            }
            finally
            {
                app.Click("m_btnClearList");
                // If the run stopped midway with a receipt still open, it is voided so that later
                // tests sharing the fixture do not start inside it.
                if (Form1.ACTIVE_TRX_HANDLE != 0)
                {
                    app.Ui(() => app.Form.OnBnClickedButtonVoidAll());
                }
            }
        }

        [Fact]
        public void ListSavedToWbfComesBackTheSameAfterClear()
        {
            // A unique temp file name keeps runs apart, and the file is deleted in finally.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".wbf");
            Queue(f =>
            {
                f.HandleAc();
                f.FisBaligiYazdir();
                f.ToplamYazdir();
            });
            var saved = Rows();
            try
            {
                app.Click("m_btnSaveList", FileDialog(path));
                // Three queued rows are written as three lines.
                Assert.Equal(3, File.ReadAllLines(path).Length);

                app.Click("m_btnClearList");
                Assert.Empty(Rows());

                app.Click("m_btnOpenList", FileDialog(path));
                // Reopening must rebuild exactly the same row texts as before saving.
                Assert.Equal(saved, Rows());
            }
            finally
            {
                app.Click("m_btnClearList");
                File.Delete(path);
            }
        }

        /// <summary>
        /// Mono's file dialog form: goes to the file's folder, types the file name and presses Save/Open.
        /// The dialog opens in the folder of its last use (~/.mono/mwf_config), or on the virtual desktop
        /// (~/Desktop) where that folder is gone; pressing Save/Open in a folder that does not exist shows
        /// a message box first, which the harness cannot answer from inside this answer (the run hangs), so
        /// the folder is chosen before the name is typed.
        /// </summary>
        static Action<Form> FileDialog(string path)
        {
            const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return form =>
            {
                // The dialog form's owner field holds the FileDialog, whose private view and
                // controls are then reached by reflection.
                object dialog = form.GetType().GetField("owner", Any).GetValue(form);
                object view = typeof(FileDialog).GetField("mwfFileView", Any).GetValue(dialog);
                view.GetType().GetMethod("ChangeDirectory", Any, null, new[] { typeof(object), typeof(string) }, null)
                    .Invoke(view, new object[] { null, Path.GetDirectoryName(path) });
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dialog)).PerformClick();
            };
        }
    }
}
