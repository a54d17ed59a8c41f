/*
 * Exercises the settings menu items through the shared app. Each test reads the current device
 * value, writes a new one through the item's input dialog, reads it back and writes the old value
 * back, so later tests in the collection find the device unchanged. Values are read from a dialog
 * caption (Caption and Read, which cancel the dialog), from the message a menu item shows
 * (MessageAfter), or from a dialog's controls. Assertions come after the restore, so a failing
 * check does not skip it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace fenvilin.Ingenico.Tests
{
    [Collection("app")]
    public class SettingsTests
    {
        const string Standby = "setStandbyTimeToolStripMenuItem";
        const string Scenario = "setCommScenarioToolStripMenuItem";
        const string Limit = "setTicketLimitToolStripMenuItem";
        /// <summary>
        /// ShowLimit only shows the current limit as a message; Limit sets it.
        /// </summary>
        const string ShowLimit = "fisLimitiToolStripMenuItem";
        const string Header = "m_getSetTicketHeaderMenuItem";

        readonly App app;

        public SettingsTests(App app)
        {
            this.app = app;
        }

        string MessageAfter(string item, params Action<Form>[] answers)
        {
            // The count is taken before the click, so MessageSince returns the message this click
            // shows.
            int count = app.Messages.Count;
            app.Click(item, answers);
            return app.MessageSince(count);
        }

        /// <summary>Opens the item's first dialog, reads it and cancels it.</summary>
        string Read(string item, Func<Form, string> read)
        {
            // Stays null if the click opens no dialog.
            string text = null;
            app.Click(item, f =>
            {
                text = read(f);
                // Cancelling the dialog means a read never writes anything.
                f.DialogResult = DialogResult.Cancel;
            });
            return text;
        }

        /// <summary>The caption of the item's input dialog, which shows the device value.</summary>
        string Caption(string item)
        {
            return Read(item, f => f.Text);
        }

        [Fact]
        public void StandbyTimeIsSetOnTheDevice()
        {
            string old = Caption(Standby);

            app.Click(Standby, App.Input("300"));
            string now = Caption(Standby);
            // The caption ends in four hex digits, the value shown low byte first.
            string hex = old.Substring(old.Length - 4);
            // Swaps the two byte pairs before parsing, so "2C01" becomes "012C" = 300, and writes
            // that old value back.
            app.Click(Standby, App.Input(Convert.ToUInt16(hex.Substring(2) + hex.Substring(0, 2), 16).ToString()));

            // 300 is stored low byte first.
            Assert.Equal("Set Standby Time : Current VAL = 2C01", now);
            Assert.Equal(old, Caption(Standby));
        }

        [Fact]
        public void ReceiptLimitIsSetOnTheDevice()
        {
            string old = MessageAfter(ShowLimit);

            // 123456 is shown below as "1234 TL", with the last two digits dropped.
            app.Click(Limit, App.Input("123456"));
            string now = MessageAfter(ShowLimit);
            // From "Fis Limiti: 1234 TL dir." the third word is "1234", and appending "00" gives
            // the entry "123400".
            app.Click(Limit, App.Input(old.Split(' ')[2] + "00"));

            // The entry is in kuruş; the limit is shown in lira.
            Assert.Equal("Fis Limiti: 1234 TL dir.", now);
            Assert.Equal(old, MessageAfter(ShowLimit));
        }

        [Fact]
        public void CommScenarioIsSetOnTheDevice()
        {
            string old = Caption(Scenario);
            // The last two caption characters give the current scenario; "01" gives 1 % 3 + 1 = 2.
            // Values 0 to 3 always map to a different value in 1 to 3.
            int value = int.Parse(old.Substring(old.Length - 2)) % 3 + 1;

            app.Click(Scenario, App.Input(value.ToString()));
            string now = Caption(Scenario);
            // Restores using only the last character, so "02" is entered as "2".
            app.Click(Scenario, App.Input(old.Substring(old.Length - 1)));

            // The caption shows the current scenario as two digits, hence the "0".
            Assert.Equal("1:ETH, 2:GPRS, 3:ETH_GPRS #Current :0" + value, now);
            Assert.Equal(old, Caption(Scenario));
        }

        [Fact]
        public void NonNumericEntriesAreRejectedAndNothingIsWritten()
        {
            // All three values are read first so the checks below can show nothing was written.
            string standby = Caption(Standby), scenario = Caption(Scenario), limit = MessageAfter(ShowLimit);

            Assert.Equal("Enter Numeric Char set...", MessageAfter(Standby, App.Input("5 dk")));
            Assert.Equal("Enter Numeric Char set...", MessageAfter(Limit, App.Input("15O0")));
            Assert.Equal("Check Input value...", MessageAfter(Scenario, App.Input("ETH")));

            Assert.Equal(standby, Caption(Standby));
            Assert.Equal(scenario, Caption(Scenario));
            Assert.Equal(limit, MessageAfter(ShowLimit));
        }

        [Fact]
        public void FlightModeTogglesTheDeviceValueAndBack()
        {
            var item = app.Get<ToolStripMenuItem>("flightModeToolStripMenuItem");
            // Two toggles return the device to its starting flight mode.
            for (int i = 0; i < 2; i++)
            {
                // The starting state comes from the connection status message.
                bool on = MessageAfter("checkConnStatusToolStripMenuItem").Contains("FLIGHT_MODE = YES");

                app.Click("flightModeToolStripMenuItem");

                // The menu text names the state just set.
                Assert.Equal(on ? "FlightMode OFF(Now)" : "FlightMode ON(Now)", app.Ui(() => item.Text));
                string status = MessageAfter("checkConnStatusToolStripMenuItem");
                Assert.Contains(on ? "FLIGHT_MODE = NO" : "FLIGHT_MODE = YES", status);
                // Each state is listed, a clear bit as NO.
                Assert.Contains(on ? "ETHERNET_CONNECTED = YES" : "ETHERNET_CONNECTED = NO", status);
                Assert.Contains("GPRS_CONNECTED = NO", status);
            }
        }

        string ActiveProfile()
        {
            string active = null;
            app.Click("m_currencyTableMenuItem", f =>
            {
                // Joins the names of the rows whose second column is "*", the active marker.
                active = string.Join(",", ((CurrencyProfileForm)f).listView1.Items.Cast<ListViewItem>().Where(i => i.SubItems[1].Text == "*").Select(i => i.Text));
                f.Close();
            });
            return active;
        }

        void SetProfile(string name)
        {
            // Selects the profile by its list item text and accepts the dialog.
            app.Click("setCurrencyProfileToolStripMenuItem", App.Ok<FormProfilesSelection>(f => f.listBox1.SelectedItem = name));
        }

        [Fact]
        public void SetCurrencyProfileMakesTheChosenProfileActive()
        {
            string old = ActiveProfile();
            // Picks whichever of the two profiles is not active now.
            string other = old == "TL" ? "DOVIZ" : "TL";

            SetProfile(other);
            string now = ActiveProfile();
            // Restores the old profile before the checks run.
            SetProfile(old);

            Assert.Equal(other, now);
            Assert.Equal(old, ActiveProfile());
        }

        // A null password cancels the password dialog.
        void SetHeaderName(string name, string password)
        {
            var answers = new List<Action<Form>> { App.Input(name) };
            // Nine further input dialogs are accepted as they are, before the password dialog.
            answers.AddRange(Enumerable.Repeat(App.Ok<GetInputForm>(), 9));
            answers.Add(password == null ? (Action<Form>)(f => f.DialogResult = DialogResult.Cancel) : App.Ok<PassForm>(f => f.textBoxPass.Text = password));
            app.Click(Header, answers.ToArray());
        }

        [Fact]
        public void TicketHeaderIsChangedOnlyWithTheSupervisorPassword()
        {
            // Reads the header name from the text box of the first input dialog.
            Func<string> name = () => Read(Header, f => ((GetInputForm)f).textBox1.Text);
            string old = name(), fresh = old + " 2";
            int count = app.Messages.Count;

            SetHeaderName(fresh, "1234");
            // The wrong password "1234" leaves this error text in the status label.
            string refused = app.Ui(() => app.Get<Label>("label1").Text);
            string afterWrong = name();
            long log = App.LogMark();
            // A cancelled password dialog must not reach the device call in the log.
            SetHeaderName(fresh, null);
            string cancelled = App.LogSince(log);
            SetHeaderName(fresh, "0000");
            string afterRight = name();
            SetHeaderName(old, "0000");

            Assert.Equal("2317 Hatalı. İşlemi Tekrarlayın.", refused);
            Assert.Equal(old, afterWrong);
            Assert.DoesNotContain("FP3_FunctionChangeTicketHeader", cancelled);
            // The first message since the count reports the available space of 20.
            Assert.StartsWith("Total Space to SET Ticket Header = 20\n", app.MessageSince(count));
            Assert.Equal(fresh, afterRight);
            Assert.Equal(old, name());
        }

        [Fact]
        public void EditInterfaceSavesIpAndPort()
        {
            string old = null;
            app.Click("editInterface", App.Ok<InterfaceEditForm>(f =>
            {
                // The old ip and port are saved as "ip:port" so they can be written back.
                old = f.textBoxIp.Text + ":" + f.textBoxPort.Text;
                f.textBoxIp.Text = "10.1.2.3";
                f.textBoxPort.Text = "7600";
            }));
            string now = Read("editInterface", f => ((InterfaceEditForm)f).textBoxIp.Text + ":" + ((InterfaceEditForm)f).textBoxPort.Text);
            app.Click("editInterface", App.Ok<InterfaceEditForm>(f =>
            {
                f.textBoxIp.Text = old.Split(':')[0];
                f.textBoxPort.Text = old.Split(':')[1];
            }));

            // The new values must be shown when the dialog opens again.
            Assert.Equal("10.1.2.3:7600", now);
            Assert.Equal(old, Read("editInterface", f => ((InterfaceEditForm)f).textBoxIp.Text + ":" + ((InterfaceEditForm)f).textBoxPort.Text));
        }
    }
}
