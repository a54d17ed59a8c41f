/*
 * Drives the main form's function tab through the shared app fixture. Each test picks a numbered
 * radio button in groupBox8, clears the status label and clicks the send button, handing over
 * answer callbacks for the dialogs the function opens, in the order the test expects them to
 * appear. Results are checked in the printed paper since a mark, the log since a mark, the list
 * text or the status label. Tests that need an earlier card payment first run a card sale through
 * the gateway and read its transaction number from the slip. All tests share one app instance
 * through the "app" collection, so they run one after another and see the device state earlier
 * tests leave.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    /// <summary>The function tab (tabPage8): a radio button of groupBox8 picks the function, "Gönder" runs it.</summary>
    [Collection("app")]
    public class FunctionTests
    {
        readonly App app;

        /// <summary>
        /// xUnit hands in the one App instance shared by every class in the "app" collection.
        /// </summary>
        public FunctionTests(App app)
        {
            this.app = app;
        }

        /// <summary>
        /// Answer for the password dialog: types "0000" into the password box and accepts it, for
        /// the functions that ask for a password.
        /// </summary>
        static readonly Action<Form> Password = App.Ok<PassForm>(f => f.textBoxPass.Text = "0000");

        /// <summary>
        /// Answer that selects the first entry of the PaymentAppForm list and accepts it.
        /// </summary>
        static readonly Action<Form> First = App.Ok<PaymentAppForm>(f => f.listBox1.SelectedIndex = 0);

        /// <summary>
        /// The function number is formatted with two digits, so 6 finds "m_rbFunction06". The
        /// status label is cleared first so that Status afterwards shows only what this run wrote,
        /// and an empty status means nothing wrote to it.
        /// </summary>
        void Run(int function, params Action<Form>[] answers)
        {
            var box = app.Get<GroupBox>("groupBox8");
            // The radio button is found by name in the group box's own Controls and checked on the
            // UI thread.
            app.Ui(() => ((RadioButton)box.Controls["m_rbFunction" + function.ToString("00")]).Checked = true);
            app.Ui(() => app.Get<Label>("label1").Text = "");
            app.Click("m_btnSendFunctionMessage", answers);
        }

        string Status()
        {
            return app.Ui(() => app.Get<Label>("label1").Text);
        }

        /// <summary>A card sale through the gateway; answers the bank unique id its slip shows.</summary>
        string CardSale()
        {
            // The header flag comes first so the sale opens its own receipt instead of adding to
            // one left open.
            app.Send("{\"IsPrintPlugHeader\":false}**");
            // The mark is taken after the header flag, so PaperSince below holds only this sale's
            // slip.
            long mark = App.PaperMark();
            // PaymentType 1 with BankIngencio "62" pays one 12.50 line by card, and "24" is the
            // reply the tests expect for a completed order.
            Assert.Equal("24", app.Send("{\"PaymentType\":1,\"BankIngencio\":\"62\",\"Total\":\"12.50\",\"DiscountTotal\":\"0\",\"OrderList\":[" +
                "{\"Index\":0,\"OrderLineTotal\":12.50,\"VatTypeNo\":1,\"StockDetailPrice\":\"\",\"Price\":12.50,\"PriceFactor\":1,\"Quantity\":1,\"QuantityTypeId\":1,\"StockName\":\"KOFTE\"}]}|"));
            // Takes the non-space token after "ISLEM NO: " on the slip; with no match
            // Groups[1].Value is an empty string.
            return Regex.Match(App.PaperSince(mark), @"ISLEM NO: (\S+)").Groups[1].Value;
        }

        string CheckPayment(string uniqueId)
        {
            // The id must be in the combo box before function 21 runs.
            app.Ui(() => app.Get<ComboBox>("comboBoxUniquId").Text = uniqueId);
            Run(21);
            return app.ListText();
        }

        [Fact]
        public void EachReportWithThePasswordIsPrinted()
        {
            // The first two characters of each entry are the function number and the rest is the
            // text expected on paper, so "13DETAY" runs function 13 and looks for "DETAY".
            var reports = new[] { "02X RAPORU", "01Z RAPORU", "03MALI HAFIZA RAPORU", "04EKU RAPORU", "05KUMULATIF RAPOR", "09SON FIS KOPYASI",
                "10SON Z KOPYASI", "11IKI TARIH ARASI", "12FISTEN FISE", "13DETAY", "14EKU RAPORU - OZET" };
            foreach (string report in reports)
            {
                long mark = App.PaperMark();
                Run(int.Parse(report.Substring(0, 2)), Password);
                Assert.Contains(report.Substring(2), App.PaperSince(mark));
                // Each report must also leave the status label at "HAZIR".
                Assert.Equal("HAZIR", Status());
            }
        }

        [Fact]
        public void ReportWithAnEmptyPasswordIsNotSent()
        {
            long mark = App.PaperMark(), log = App.LogMark();
            // Ok with no action accepts the password dialog with its box left empty.
            Run(1, App.Ok<PassForm>());
            Run(2, App.Ok<PassForm>());
            Assert.Equal("", App.PaperSince(mark));
            // No paper and no FP3_FunctionReports entry in the log show that the device was never
            // called.
            Assert.DoesNotContain("FP3_FunctionReports", App.LogSince(log));
        }

        [Fact]
        public void CancelledDialogReturnsWithoutADeviceCall()
        {
            long mark = App.PaperMark(), log = App.LogMark();
            // Functions 22 and 16 run here with no answers at all, and the status label must stay
            // empty.
            Run(22);
            Assert.Equal("", Status());
            Run(16);
            Assert.Equal("", Status());
            // Cancelled with the box emptied: end-of-day BKM id, bank void batch number, combined refund loyalty amount.
            Action<Form> emptied = f =>
            {
                ((GetInputForm)f).textBox1.Text = "";
                f.DialogResult = DialogResult.Cancel;
            };
            Run(16, emptied);
            // Function 23 reaches the emptied input after the first payment app is chosen and one
            // input dialog is accepted.
            Run(23, First, App.Ok<GetInputForm>(), emptied);
            // The refund path selects index 1 in PaymentRefundForm before the emptied input.
            Run(22, First, App.Ok<BankAppParams>(), App.Ok<PaymentRefundForm>(f => f.listBox1.SelectedIndex = 1), emptied);
            Assert.Equal("", Status());
            Assert.Equal("", App.PaperSince(mark));
            // No FP3_FunctionBanking entry in the log shows that none of the cancelled runs
            // reached the device.
            Assert.DoesNotContain("FP3_FunctionBanking", App.LogSince(log));
        }

        [Fact]
        public void ReadZReportZReportP16AndMonthlyReportAreListed()
        {
            // Functions 6, 7 and 8 ask for the password and write their results to the list, which
            // is read after each run.
            Run(6, Password);
            Assert.Contains("*** Z REPORT ***\nZ NO   : ", app.ListText());
            Assert.Contains("EJNO   : 1", app.ListText());
            Run(7, Password);
            Assert.Contains("Versiyon               : 16", app.ListText());
            Run(8, Password);
            Assert.Contains("*** AYLIK RAPOR ***\nversiyon                     : 1", app.ListText());
        }

        [Fact]
        public void BankRefundPrintsTheSlipAndListsTheResponse()
        {
            long mark = App.PaperMark();
            // Answer chain: first payment app, accept the bank parameters, refund form and refund
            // parameters, enter the amount "1500", then accept the last input.
            Run(22, First, App.Ok<BankAppParams>(), App.Ok<PaymentRefundForm>(), App.Ok<BankRefundParameters>(), App.Input("1500"), App.Ok<GetInputForm>());

            string paper = App.PaperSince(mark);
            Assert.Contains("IADE", paper);
            Assert.Contains("GARANTI BBVA", paper);
            // The entered 1500 appears as "15,00" on the slip and as 1500 in the listed response.
            Assert.Contains("15,00", paper);
            string list = app.ListText();
            Assert.Contains("*** REFUND Response ***\nTutar                    : 1500", list);
            Assert.Contains("Bank Name                : GARANTI BBVA", list);

            // An original instalment count that is not a number is refused, and nothing is refunded.
            mark = App.PaperMark();
            // The message count is taken before the run so MessageSince returns only the message
            // this run shows.
            int count = app.Messages.Count;
            // With both checkboxes set, two more inputs follow the amount: "2", then "iki" for the
            // instalment count.
            Run(22, First, App.Ok<BankAppParams>(), App.Ok<PaymentRefundForm>(), App.Ok<BankRefundParameters>(f =>
            {
                f.checkBoxOriginalTransactionType.Checked = true;
                f.checkBoxOriginalInstallmentCount.Checked = true;
            }), App.Input("1500"), App.Input("2"), App.Input("iki"));
            Assert.Equal("Check Input value...", app.MessageSince(count));
            Assert.Equal("", App.PaperSince(mark));
        }

        [Fact]
        public void PaymentStatusCheckFindsAnEarlierCardPaymentByItsUniqueId()
        {
            string uniqueId = CardSale();

            string list = CheckPayment(uniqueId);
            // The 12.50 sale from CardSale is listed as 1250.
            Assert.Contains("Tutar                    : 1250", list);
            Assert.Contains("Bank Name                : GARANTI BBVA", list);
            // The listed reference must equal the transaction number read from the sale's slip.
            Assert.Contains("referenceCodeOfTransaction             : " + uniqueId, list);
            Assert.Equal("HAZIR", Status());
        }

        [Fact]
        public void BankVoidFindsAnEarlierCardPaymentByBatchAndStan()
        {
            string list = CheckPayment(CardSale());
            // Batch number and STAN are read as digit runs from the payment status list.
            string batch = Regex.Match(list, @"Batch No +: (\d+)").Groups[1].Value;
            string stan = Regex.Match(list, @"STAN +: (\d+)").Groups[1].Value;
            long mark = App.PaperMark();

            int count = app.Messages.Count;
            // Accepting the payment app dialog without a selection must stop with a message and
            // print nothing.
            Run(23, App.Ok<PaymentAppForm>());
            Assert.Equal("Select BANK first...", app.MessageSince(count));
            Assert.Equal("", App.PaperSince(mark));

            // The void path takes the first payment app, accepts one input, then enters the batch
            // number and the STAN.
            Run(23, First, App.Ok<GetInputForm>(), App.Input(batch), App.Input(stan));

            string paper = App.PaperSince(mark);
            Assert.Contains("IPTAL", paper);
            Assert.Contains("GARANTI BBVA", paper);
            // The void slip shows the 12.50 of the earlier sale.
            Assert.Contains("12,50", paper);
            Assert.Equal("HAZIR", Status());
        }

        [Fact]
        public void VasRefundPrintsTheSlip()
        {
            long mark = App.PaperMark();
            // Three list dialogs take their first entry, with "PRV123" typed in between.
            Run(24, First, First, App.Input("PRV123"), First);

            string paper = App.PaperSince(mark);
            Assert.Contains("IADE", paper);
            Assert.Contains("PUAN PROGRAMI", paper);
            Assert.Equal("HAZIR", Status());
        }

        [Fact]
        public void DrawerBankEndOfDayParameterLoadsNtpAndPaperEjectAnswerReady()
        {
            long mark = App.PaperMark();
            // Same scheme as the reports: a two-digit function number, then the device call name
            // expected in the log followed by " = 0 ".
            foreach (string call in new[] { "15FP3_FunctionOpenDrawer", "16FP3_FunctionBankingBatch", "17FP3_FunctionBankingParameter",
                "18FP3_FunctionEcrParameter", "19FP3_FunctionNTP_Check", "20FP3_FunctionPaperEject" })
            {
                long log = App.LogMark();
                // A single "0" answers the input dialog each of these functions opens.
                Run(int.Parse(call.Substring(0, 2)), App.Input("0"));
                Assert.Equal("HAZIR", Status());
                Assert.Contains(call.Substring(2) + " = 0 ", App.LogSince(log));
            }
            // Checked once over all six runs, since only the banking batch is expected to print
            // "BANKA GUN SONU".
            Assert.Contains("BANKA GUN SONU", App.PaperSince(mark));
        }
    }
}
