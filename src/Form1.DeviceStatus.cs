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
            m_listTransaction.Items.Clear();
            tabControl1.SelectedIndex = 1;
            uint num = 0U;
            ST_MODULE_USAGE_INFO st_MODULE_USAGE_INFO = new ST_MODULE_USAGE_INFO();
            num = Json_GMPSmartDLL.FP3_FunctionModuleReadInfo(CurrentInterface, 14675573, ref st_MODULE_USAGE_INFO, 10000);
            setFunctionCallLog("FP3_FunctionModuleReadInfo", num);
            bool flag = num != 0U;
            if (flag)
            {
                HandleErrorCode(num);
                return;
            }
            TransactionInfo(m_listTransaction, "FISCAL MODULE INFO (DEVICE)");
            TransactionInfo(m_listTransaction, "------------------------");
            TransactionInfo(m_listTransaction, string.Format("HW REF      : {0}", st_MODULE_USAGE_INFO.szHardwareReference));
            TransactionInfo(m_listTransaction, string.Format("HW S/N      : {0}", st_MODULE_USAGE_INFO.szHardwareSerial));
            TransactionInfo(m_listTransaction, "\n");
            TransactionInfo(m_listTransaction, "FISCAL MODULE INFO (FISCAL)");
            TransactionInfo(m_listTransaction, "------------------------");
            TransactionInfo(m_listTransaction, "\n");
            TransactionInfo(m_listTransaction, "CAPACITY");
            TransactionInfo(m_listTransaction, string.Format("  DATA USED : {0} bytes", st_MODULE_USAGE_INFO.DataUsedArea));
            TransactionInfo(m_listTransaction, string.Format("  DATA FREE : {0} bytes", st_MODULE_USAGE_INFO.DataFreeArea));
            TransactionInfo(m_listTransaction, string.Format("  MAP USED:   {0} bytes", st_MODULE_USAGE_INFO.MapUsedArea));
            TransactionInfo(m_listTransaction, string.Format("  MAP FREE:   {0} bytes", st_MODULE_USAGE_INFO.MapFreeArea));
            HandleErrorCode(num);
        }

        private void flightModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            uint num = 0U;
            byte[] array = new byte[1];
            short num2 = 0;
            // Runs the echo test before the flight mode tag is read.
            m_echoTestMenuItem.PerformClick();
            num = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 14675561, array, (short)array.Length, ref num2);
            setFunctionCallLog("FP3_GetTlvData", num);
            HandleErrorCode(num);
            bool flag2 = num == 0U;
            if (flag2)
            {
                // The label first shows the state read from the terminal, then is overwritten only
                // if the write succeeds, so a failed write leaves the old state shown.
                bool flag3 = array[0] == 1;
                if (flag3)
                {
                    flightModeToolStripMenuItem.Text = "FlightMode ON(Now)";
                }
                else
                {
                    flightModeToolStripMenuItem.Text = "FlightMode  OFF(Now)";
                }
                // The new value is the inverse of the one just read, so each click toggles flight
                // mode. A read value other than 0 or 1 writes nothing and leaves the label as
                // "OFF".
                bool flag4 = array[0] == 0;
                if (flag4)
                {
                    array[0] = 1;
                    num = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 14675561U, array, (ushort)array.Length);
                    setFunctionCallLog("FP3_SetTlvData", num);
                    HandleErrorCode(num);
                    bool flag6 = num == 0U;
                    if (flag6)
                    {
                        flightModeToolStripMenuItem.Text = "FlightMode ON(Now)";
                    }
                }
                else
                {
                    bool flag7 = array[0] == 1;
                    if (flag7)
                    {
                        array[0] = 0;
                        num = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 14675561U, array, (ushort)array.Length);
                        setFunctionCallLog("FP3_SetTlvData", num);
                        HandleErrorCode(num);
                        bool flag9 = num == 0U;
                        if (flag9)
                        {
                            flightModeToolStripMenuItem.Text = "FlightMode OFF(Now)";
                        }
                    }
                }
            }
        }

        private void checkConnStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            uint num = 0U;
            byte[] array = new byte[1];
            short num2 = 0;
            num = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 14675563, array, (short)array.Length, ref num2);
            bool flag = num != 0U;
            setFunctionCallLog("FP3_GetTlvData", num);
            if (flag)
            {
                HandleErrorCode(num);
            }
            bool flag2 = num == 0U;
            if (flag2)
            {
                // Base-2 text of the status byte, one digit per state: 5 gives "101", 1 gives "001".
                string text = Convert.ToString(array[0], 2).PadLeft(3, '0');
                string[] array2 = new string[]
                {
                    "FLIGHT_MODE",
                    "GPRS_CONNECTED",
                    "ETHERNET_CONNECTED"
                };
                int num3 = 7;
                string text2 = "";
                for (int i = 0; i < text.Length; i++)
                {
                    // Reads the binary string from its rightmost character, so bit 0 maps to
                    // FLIGHT_MODE, bit 1 to GPRS_CONNECTED and bit 2 to ETHERNET_CONNECTED. A value
                    // with more than three bits would run past the name array.
                    num3 = Convert.ToInt32(text.Substring(text.Length - 1 - i, 1));
                    int num4 = num3;
                    int num5 = num4;
                    if (num5 != 0)
                    {
                        if (num5 == 1)
                        {
                            text2 = text2 + array2[i] + " = YES\n";
                        }
                    }
                    else
                    {
                        text2 = text2 + array2[i] + " = NO\n";
                    }
                }
                MessageBox.Show(text2);
            }
        }

        private void m_btnCreateUniqueID_Click(object sender, EventArgs e)
        {
            uint num = 0U;
            byte[] array = new byte[24];
            num = GMPSmartDLL.FP3_FunctionCreateUniqueId(CurrentInterface, array, 10000);
            setFunctionCallLog("FP3_FunctionCreateUniqueId", num);
            if (num != 0U)
            {
                HandleErrorCode(num);
                return;
            }
            string text = "";
            // Each of the 24 bytes becomes two uppercase hex digits, giving a 48-character
            // identifier.
            for (int i = 0; i < 24; i++)
            {
                text += array[i].ToString("X2");
            }
            MessageBox.Show(text);
        }

        private void fisLimitiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string str = "";
            byte[] arr = new byte[100];
            short arrLen = 0;
            // A failed read is reported, and no limit is shown.
            uint num = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 14675284, arr, (short)arr.Length, ref arrLen);
            if (num != 0U)
            {
                HandleErrorCode(num);
                return;
            }
            ConvertBcdArrayToAsc(ref str, arr, (int)arrLen);
            str = str.TrimStart(new char[]
            {
                '0'
            });
            // Keeps all but the last two digits, so the value is read as kurus and the kurus are
            // dropped: "0000150000" trims to "150000" and shows 1500. Three or fewer digits after
            // trimming show "1" or "0".
            string lira = str.Length > 2 ? str.Substring(0, str.Length - 2) : "0";
            MessageBox.Show("Fis Limiti: " + lira + " TL dir.");
        }

        /// <summary>
        /// Writes each byte as two characters, high nibble first: 0x12 gives "12". Nibbles 10 to 15
        /// come out as 'A' to 'F', so the output is hex-like rather than strictly decimal. Only the
        /// first arrLen bytes are read, and arrLen must not exceed arr.Length.
        /// </summary>
        public static void ConvertBcdArrayToAsc(ref string str, byte[] arr, int arrLen)
        {
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < arrLen; i++)
            {
                byte b = arr[i];
                byte b2 = (byte)(((int)b & 240) >> 4);
                byte b3 = (byte)((int)b & 15);
                // A byte cannot be negative, so the lower bound always holds.
                bool flag = b2 <= 9 && b2 >= 0;
                if (flag)
                {
                    stringBuilder.Append(Convert.ToChar(b2 + 48));
                }
                else
                {
                    stringBuilder.Append(Convert.ToChar(b2 + 65 - 10));
                }
                bool flag2 = b3 <= 9 && b3 >= 0;
                if (flag2)
                {
                    stringBuilder.Append(Convert.ToChar(b3 + 48));
                }
                else
                {
                    stringBuilder.Append(Convert.ToChar(b3 + 65 - 10));
                }
            }
            str = stringBuilder.ToString();
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
        }

        private void m_functionMessageMenuItem_Click(object sender, EventArgs e)
        {
            this.tabControl1.SelectedTab = this.tabPage8;
        }
    }
}
