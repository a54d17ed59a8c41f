/*
 * Device queries and settings are read or changed through GMPSmartDLL and Json_GMPSmartDLL calls
 * on CurrentInterface. Each handler logs the call through setFunctionCallLog and passes a nonzero
 * return code to HandleErrorCode. Results go either into m_listTransaction or into a MessageBox.
 * The handlers share no state beyond CurrentInterface and the form's controls, so none depends on
 * another having run. ConvertBcdArrayToAsc is a static helper that turns a byte buffer into digit
 * text for the limit handler.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Management;
using System.Text;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    public partial class Form1 : Form
    {
        private void fISCALKullanimBilgileriToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clearing the list and switching to the tab at index 1 first means the report
            // replaces any earlier output and is on screen when it is written.
            m_listTransaction.Items.Clear();
            tabControl1.SelectedIndex = 1;
            uint ret = 0;
            ST_MODULE_USAGE_INFO fiscalInfo = new ST_MODULE_USAGE_INFO();
            // The struct is passed by ref and filled by the call; its fields are only printed
            // after a zero return.
            ret = Json_GMPSmartDLL.FP3_FunctionModuleReadInfo(CurrentInterface, 0xDFEE75, ref fiscalInfo, 10000);
            setFunctionCallLog("FP3_FunctionModuleReadInfo", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }
            TransactionInfo(m_listTransaction, "FISCAL MODULE INFO (DEVICE)");
            TransactionInfo(m_listTransaction, "------------------------");
            TransactionInfo(m_listTransaction, string.Format("HW REF      : {0}", fiscalInfo.szHardwareReference));
            TransactionInfo(m_listTransaction, string.Format("HW S/N      : {0}", fiscalInfo.szHardwareSerial));
            TransactionInfo(m_listTransaction, "\n");
            TransactionInfo(m_listTransaction, "FISCAL MODULE INFO (FISCAL)");
            TransactionInfo(m_listTransaction, "------------------------");
            TransactionInfo(m_listTransaction, "\n");
            TransactionInfo(m_listTransaction, "CAPACITY");
            TransactionInfo(m_listTransaction, string.Format("  DATA USED : {0} bytes", fiscalInfo.DataUsedArea));
            TransactionInfo(m_listTransaction, string.Format("  DATA FREE : {0} bytes", fiscalInfo.DataFreeArea));
            TransactionInfo(m_listTransaction, string.Format("  MAP USED:   {0} bytes", fiscalInfo.MapUsedArea));
            TransactionInfo(m_listTransaction, string.Format("  MAP FREE:   {0} bytes", fiscalInfo.MapFreeArea));
            HandleErrorCode(ret);
        }

        /// <summary>
        /// Reads the current one-byte setting, shows it, then writes the opposite value back. Each
        /// click therefore toggles between 0 and 1. A stored value other than 0 or 1 is shown as
        /// OFF and is left unchanged.
        /// </summary>
        private void flightModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            uint ret = 0;
            byte[] tlvValue = new byte[1];
            short cbTlvValue = 0;
            // PerformClick raises the echo test item's Click event here, so that handler runs
            // before the setting is read.
            m_echoTestMenuItem.PerformClick();
            ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFEE69, tlvValue, (short)tlvValue.Length, ref cbTlvValue);
            setFunctionCallLog("FP3_GetTlvData", ret);
            HandleErrorCode(ret);
            if (ret == 0)
            {
                if (tlvValue[0] == 1)
                {
                    flightModeToolStripMenuItem.Text = "FlightMode ON(Now)";
                }
                else
                {
                    flightModeToolStripMenuItem.Text = "FlightMode  OFF(Now)";
                }
                // The menu text set just above is overwritten only when the write returns zero; on
                // a failed write it keeps showing the state that was read.
                if (tlvValue[0] == 0)
                {
                    tlvValue[0] = 1;
                    ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFEE69, tlvValue, (ushort)tlvValue.Length);
                    setFunctionCallLog("FP3_SetTlvData", ret);
                    HandleErrorCode(ret);
                    if (ret == 0)
                    {
                        flightModeToolStripMenuItem.Text = "FlightMode ON(Now)";
                    }
                }
                else
                {
                    if (tlvValue[0] == 1)
                    {
                        tlvValue[0] = 0;
                        ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFEE69, tlvValue, (ushort)tlvValue.Length);
                        setFunctionCallLog("FP3_SetTlvData", ret);
                        HandleErrorCode(ret);
                        if (ret == 0)
                        {
                            flightModeToolStripMenuItem.Text = "FlightMode OFF(Now)";
                        }
                    }
                }
            }
        }

        private void checkConnStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            uint ret = 0;
            byte[] tlvValue = new byte[1];
            short cbTlvValue = 0;
            // Only the first byte of the reply is used. Its low three bits are decoded below.
            ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFEE6B, tlvValue, (short)tlvValue.Length, ref cbTlvValue);
            setFunctionCallLog("FP3_GetTlvData", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
            }
            if (ret == 0)
            {
                // Base-2 text of the status byte, one digit per state: 5 gives "101", 1 gives "001".
                string bits = Convert.ToString(tlvValue[0], 2).PadLeft(3, '0');
                string[] states = new string[]
                {
                    "FLIGHT_MODE",
                    "GPRS_CONNECTED",
                    "ETHERNET_CONNECTED"
                };
                string message = "";
                for (int i = 0; i < bits.Length; i++)
                {
                    // Reads the binary string from its rightmost character, so bit 0 maps to
                    // FLIGHT_MODE, bit 1 to GPRS_CONNECTED and bit 2 to ETHERNET_CONNECTED. A value
                    // with more than three bits would run past the name array.
                    int bit = Convert.ToInt32(bits.Substring(bits.Length - 1 - i, 1));
                    if (bit != 0)
                    {
                        // For example, a status byte of 6 gives "110": FLIGHT_MODE = NO,
                        // GPRS_CONNECTED = YES, ETHERNET_CONNECTED = YES.
                        if (bit == 1)
                        {
                            message = message + states[i] + " = YES\n";
                        }
                    }
                    else
                    {
                        message = message + states[i] + " = NO\n";
                    }
                }
                MessageBox.Show(message);
            }
        }

        private void m_btnCreateUniqueID_Click(object sender, EventArgs e)
        {
            uint ret = 0;
            // The buffer size must match the 24-byte loop below, which indexes it directly.
            byte[] uniqueId = new byte[24];
            ret = GMPSmartDLL.FP3_FunctionCreateUniqueId(CurrentInterface, uniqueId, 10000);
            setFunctionCallLog("FP3_FunctionCreateUniqueId", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }
            string text = "";
            // Each of the 24 bytes becomes two uppercase hex digits, giving a 48-character
            // identifier.
            for (int i = 0; i < 24; i++)
            {
                text += uniqueId[i].ToString("X2");
            }
            MessageBox.Show(text);
        }

        private void fisLimitiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string str = "";
            // The 100-byte buffer caps the reply; only the first arrLen bytes reported by the call
            // are converted.
            byte[] arr = new byte[100];
            short arrLen = 0;
            // A failed read is reported, and no limit is shown.
            uint ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFED54, arr, (short)arr.Length, ref arrLen);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }
            ConvertBcdArrayToAsc(ref str, arr, arrLen);
            // Worked example: bytes 00 00 12 34 50 give "0000123450". Trimming leading zeros
            // leaves "123450". Dropping the last two digits leaves "1234". A text of two digits or
            // fewer, including an all-zero value that trims to empty, is shown as "0".
            str = str.TrimStart('0');
            string lira = str.Length > 2 ? str.Substring(0, str.Length - 2) : "0";
            MessageBox.Show("Fis Limiti: " + lira + " TL dir.");
        }

        /// <summary>
        /// Writes two characters per byte, high nibble first. Nibbles 0 to 9 become '0' to '9' and
        /// 10 to 15 become 'A' to 'F', so 0x1A gives "1A". The previous contents of str are
        /// replaced. An arrLen of zero yields an empty string. An arrLen larger than arr throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static void ConvertBcdArrayToAsc(ref string str, byte[] arr, int arrLen)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < arrLen; i++)
            {
                byte high = (byte)((arr[i] & 0xF0) >> 4);
                byte low = (byte)(arr[i] & 0x0F);
                if (high <= 9 && high >= 0)
                {
                    // Adding 48 maps 0 to 9 onto the character codes of '0' to '9'.
                    stringBuilder.Append(Convert.ToChar(high + 48));
                }
                else
                {
                    // Adding 65 - 10 maps 10 onto 'A', so 15 becomes 'F'.
                    stringBuilder.Append(Convert.ToChar(high + 65 - 10));
                }
                if (low <= 9 && low >= 0)
                {
                    stringBuilder.Append(Convert.ToChar(low + 48));
                }
                else
                {
                    stringBuilder.Append(Convert.ToChar(low + 65 - 10));
                }
            }
            str = stringBuilder.ToString();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
        }

        private void m_functionMessageMenuItem_Click(object sender, EventArgs e)
        {
            // The tab is chosen by reference here, unlike the index-based switch used for the
            // fiscal report.
            this.tabControl1.SelectedTab = this.tabPage8;
        }
    }
}
