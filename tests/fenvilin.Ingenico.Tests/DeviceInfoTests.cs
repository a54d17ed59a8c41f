using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    /// <summary>
    /// Every test class in the "app" collection drives the same form through App, and xUnit runs
    /// tests of one collection one at a time rather than in parallel.
    /// </summary>
    [Collection("app")]
    public class DeviceInfoTests
    {
        readonly App app;

        public DeviceInfoTests(App app)
        {
            this.app = app;
        }

        string ListAfter(string item)
        {
            var list = app.Get<ListBox>("m_listTransaction");
            // Emptying the list first leaves only the lines this menu item adds, so output left by
            // an earlier test cannot satisfy the asserts.
            app.Ui(() => list.Items.Clear());
            app.Click(item);
            return app.ListText();
        }

        string MessageAfter(string item)
        {
            // The count taken before the click marks where this item's messages begin.
            int count = app.Messages.Count;
            app.Click(item);
            return app.MessageSince(count);
        }

        [Fact]
        public void EchoListsThePairedDeviceAndItsEchoAnswer()
        {
            string list = ListAfter("m_echoTestMenuItem");

            Assert.Contains("ÖKC Sicil No : SI00000001", list);
            Assert.Contains("Durum        : 0x0000", list);
            Assert.Contains("Kasiyer      : 1 KASIYER 1", list);
        }

        [Fact]
        public void EkuInfoListsTheModuleInfo()
        {
            string list = ListAfter("m_ekuInfoMenuItem");

            Assert.Contains("DESCRIPTION : OKC STAND-IN", list);
            Assert.Contains("HW S/N      : SI00000001", list);
            Assert.Contains("HEADER USED:", list);
        }

        [Fact]
        public void EkuAndFiscalUsageListTheirModules()
        {
            Assert.Contains("HW S/N      : SE00000001", ListAfter("eKUKullanimBilgileriToolStripMenuItem"));
            string fiscal = ListAfter("fISCALKullanimBilgileriToolStripMenuItem");
            Assert.Contains("FISCAL MODULE INFO (DEVICE)", fiscal);
            Assert.Contains("HW S/N      : SM00000001", fiscal);
        }

        [Fact]
        public void PairingStatusSaysThePairingIsDone()
        {
            Assert.StartsWith("Eşleşme yapılmış.", MessageAfter("checkInterfacePairingStatusToolStripMenuItem"));
        }

        [Fact]
        public void ConnectionStatusShowsTheDeviceBits()
        {
            // Exact match, trailing newline included: every status line ends with "\n".
            Assert.Equal("FLIGHT_MODE = NO\nGPRS_CONNECTED = NO\nETHERNET_CONNECTED = YES\n", MessageAfter("checkConnStatusToolStripMenuItem"));
        }

        [Fact]
        public void ReceiptLimitShowsTheDeviceLimitInLira()
        {
            Assert.Equal("Fis Limiti: 3000 TL dir.", MessageAfter("fisLimitiToolStripMenuItem"));
        }

        [Fact]
        public void AllowedVatListShowsTheDeviceRates()
        {
            Assert.Equal("Terminal allowed KDV List:\n1: %0,00\n2: %1,00\n3: %10,00\n4: %20,00\n", MessageAfter("allowedKDVListToolStripMenuItem"));
        }

        [Fact]
        public void NaceListShowsTheDeviceCodes()
        {
            Assert.Equal("Terminal NACE List:\n1: 56.10.01\n2: 56.30.01\n", MessageAfter("nACEListToolStripMenuItem"));
        }
    }
}
