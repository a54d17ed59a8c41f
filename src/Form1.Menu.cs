/*
 * Menu, tray and button handlers of the main form that drive the device on CurrentInterface
 * through GMPSmartDLL and Json_GMPSmartDLL calls. Most handlers follow one pattern: they call a
 * library function with a timeout, log it with setFunctionCallLog, pass nonzero codes to
 * HandleErrorCode, and then fill a list, a grid or a dialog. Transaction work goes through a
 * per-interface handle. FP3_Start obtains it and AddTrxHandles records it, later calls fetch it
 * with GetTransactionHandle, and DeleteTrxHandles removes it after a successful FP3_Close. When
 * batchMode is set, YemekCeki and CancelItem only encode their command with a prepare_ function
 * and queue it with AddIntoCommandBatch. That batch list can be saved to, and loaded from, a
 * comma-separated text file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace fenvilin.Ingenico
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Opens a ticket of type TYemekceki. In batch mode the header command is only encoded into
        /// a 1024-byte buffer and queued. Otherwise it is sent to the device, first starting a
        /// transaction if the interface has no handle yet. In batch mode ret stays 0, so the
        /// closing HandleErrorCode receives 0.
        /// </summary>
        public void YemekCeki()
        {
            uint ret = 0;
            unchecked
            {
                if (batchMode)
                {
                    byte[] requestBuf = new Byte[1024];
                    int lenBuf = 0;
                    lenBuf = GMPSmartDLL.prepare_TicketHeader(requestBuf, requestBuf.Length, TTicketType.TYemekceki);
                    AddIntoCommandBatch("prepare_TicketHeader", GMPSmartDLL.GMP_EXT_COMMAND, requestBuf, lenBuf);
                }
                else
                {
                    if (GetTransactionHandle(CurrentInterface) == 0)
                    {
                        ulong transactionHandle = 0;
                        // Starts a transaction with the interface's unique id, passed with length
                        // 24 and no extra data; the new handle comes back through the ref
                        // argument.
                        ret = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), 24, null, 0, null, 0, 10000);
                        // The handle is recorded before ret is checked, so whatever FP3_Start
                        // wrote into transactionHandle is stored for the interface.
                        AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
                        if (ret != 0) HandleErrorCode(ret);

                        ulong OptionFlags = 0;
                        // GetTransactionHandle here reads back the handle that AddTrxHandles has
                        // just stored, which is why this call comes after it.
                        ret = GMPSmartDLL.FP3_OptionFlags(CurrentInterface, GetTransactionHandle(CurrentInterface), ref OptionFlags, 0x00000007, 0x00000000, 10000);
                        if (ret != 0) HandleErrorCode(ret);
                    }
                    // The header goes to the handle stored for CurrentInterface, whether it was
                    // just started or was already open. Its result is reported by the
                    // HandleErrorCode call below.
                    ret = GMPSmartDLL.FP3_TicketHeader(CurrentInterface, GetTransactionHandle(CurrentInterface), TTicketType.TYemekceki, 10000);
                }
                HandleErrorCode(ret);
            }
        }

        /// <summary>
        /// Polls the device status until the reply code is something other than 0xF01C, waiting one
        /// second between tries, and repeats for as long as that code comes back. On success the
        /// reply is handed to ParserClass.DisplayEcrStatus together with pairingResp.
        /// </summary>
        public void GetEcho()
        {
            uint ret = 0xF01C;
            while (ret == 0xF01C)
            {
                // A fresh structure is used on each pass, so nothing from a previous reply carries
                // over.
                ST_ECHO echoText = new ST_ECHO();
                ret = Json_GMPSmartDLL.FP3_Echo(CurrentInterface, ref echoText, 10000);
                if (ret == 0)
                {
                    ParserClass.DisplayEcrStatus(pairingResp, echoText);
                }
                // Runs on every pass, including passes that end in the retry code and successful
                // passes, where it receives 0.
                HandleErrorCode(ret);

                if (ret == 0xF01C)
                    System.Threading.Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Builds a single-entry payment request and returns whatever GetPaymentV2 returns. The
        /// amount text is the parsed total times 100. For example, totals "12.50" gives 1250.00,
        /// formatted in the current culture, and getAmount turns that text into the uint amount.
        /// Convert.ToDecimal parses with the current culture and throws on text it cannot parse.
        /// </summary>
        public uint SetPayment(bool batchMode, string totals, ulong ePaymentType, IngenicoPayModel model)
        {
            uint amount = 0;
            // Every request built here carries this fixed currency code.
            ushort currencyCode = 949;
            string total = Convert.ToDecimal(totals) * 100 + "";
            ST_PAYMENT_REQUEST[] psPayReq = new ST_PAYMENT_REQUEST[1];

            if (!string.IsNullOrEmpty(total))
                amount = (uint)getAmount(total);

            for (int i = 0; i < psPayReq.Length; i++)
                psPayReq[i] = new ST_PAYMENT_REQUEST();
            // The subtype is always 0, and the count of 1 passed to GetPaymentV2 matches the
            // one-element array.
            psPayReq[0].typeOfPayment = ePaymentType;
            psPayReq[0].subtypeOfPayment = 0;
            psPayReq[0].payAmount = amount;
            psPayReq[0].payAmountCurrencyCode = currencyCode;
            return GetPaymentV2(psPayReq, 1, batchMode, model);
        }

        /// <summary>
        /// Voids one item of the open ticket. m_index counts from 1 and is converted to the 0-based
        /// index the device expects, so 3 voids the item at index 2. A value of 0 is rejected with
        /// a message before anything is sent. The quantity is always 1. In batch mode the command
        /// is only queued; otherwise the device returns the updated ticket, which is then
        /// displayed.
        /// </summary>
        public void CancelItem(int m_index)
        {
            uint ret;
            ulong DivideQuantity = 0x0000000000000001;
            ST_TICKET m_ticket = new ST_TICKET();

            if (m_index == 0)
            {
                MessageBox.Show("Index degeri 1 den baslamalı...");
                return;
            }

            if (batchMode)
            {
                byte[] requestBuf = new Byte[1024];
                int lenBuf = 0;
                lenBuf = GMPSmartDLL.prepare_VoidItem(requestBuf, requestBuf.Length, (ushort)(m_index - 1), (long)DivideQuantity, 0);
                AddIntoCommandBatch("prepare_VoidItem", GMPSmartDLL.GMP_EXT_COMMAND, requestBuf, lenBuf);
            }
            else
            {
                // Acts on the handle already stored for CurrentInterface; when the call fails, the
                // error is reported and the ticket view is left unchanged.
                ret = Json_GMPSmartDLL.FP3_VoidItem(CurrentInterface, GetTransactionHandle(CurrentInterface), (ushort)(m_index - 1), DivideQuantity, 0, ref m_ticket, 10000);
                if (ret != 0)
                {
                    HandleErrorCode(ret);
                    return;
                }
                DisplayTransaction(m_ticket, false);
            }
        }

        /// <summary>
        /// Closes the transaction on CurrentInterface and returns the close result, which is also
        /// kept in RetCode. It first calls FP3_Start with TsmSign, using length 0 when TsmSign is
        /// null, and records the returned handle. A start result of 0x0820 leads to
        /// ReloadTransaction before closing. Only a successful close removes the handle and clears
        /// the interface's unique id; after a failure both stay in place and the nonzero code is
        /// returned.
        /// </summary>
        public uint close()
        {
            ulong transactionHandle = 0;
            uint startRet = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, GetUniqueIdByInterface(CurrentInterface), 24, TsmSign, TsmSign == null ? 0 : TsmSign.Length, null, 0, 10000);
            AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
            if (startRet == 0x0820)
                ReloadTransaction();

            // Uses the handle looked up again after AddTrxHandles and any reload, not the local
            // transactionHandle.
            RetCode = GMPSmartDLL.FP3_Close(CurrentInterface, GetTransactionHandle(CurrentInterface), 10000);
            if (RetCode != 0)
            {
                HandleErrorCode(RetCode);
                return RetCode;
            }
            // The handle is read before it is deleted, so the entry removed is the one just
            // closed.
            DeleteTrxHandles(CurrentInterface, GetTransactionHandle(CurrentInterface));
            ClearTransactionUniqueId(CurrentInterface);
            return RetCode;
        }

        private void notifyIcon1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Minimizing the window hands it to NotifyIcon, which hides the form and shows the tray
        /// icon instead.
        /// </summary>
        private void Form1_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState)
            {
                NotifyIcon();
            }
        }

        /// <summary>
        /// Hides the form, makes the tray icon visible with its tooltip and balloon texts, and
        /// shows the balloon with a 2000 ms timeout.
        /// </summary>
        private void NotifyIcon()
        {
            this.WindowState = FormWindowState.Minimized;
            this.Hide();
            notify_Icon.Visible = true;
            notify_Icon.Text = "DorvoRo Gateway";
            notify_Icon.BalloonTipTitle = "DorvoRo Gateway";
            notify_Icon.BalloonTipText = "DorvoRo Gateway";
            notify_Icon.BalloonTipIcon = ToolTipIcon.None;
            notify_Icon.ShowBalloonTip(2000);
            // The handler is taken off first, so that it stays attached once however often the window is minimized.
            notify_Icon.MouseDoubleClick -= new MouseEventHandler(notifyIcon1_MouseDoubleClick);
            notify_Icon.MouseDoubleClick += new MouseEventHandler(notifyIcon1_MouseDoubleClick);
        }

        /// <summary>
        /// Only hides the form, so the application keeps running, unlike the handler below that
        /// calls Application.Exit.
        /// </summary>
        private void çıkışToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Hide();
        }

        /// <summary>
        /// Show alone would leave a minimized window minimized, so the state is also set back to
        /// Normal.
        /// </summary>
        private void gösterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Show();
            WindowState = FormWindowState.Normal;
        }

        private void çıkışToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Opens the interface editor modally for the current interface, then reloads the interface
        /// list once the editor closes, whichever button closed it. A load failure is shown in a
        /// message box instead of being thrown.
        /// </summary>
        private void editInterface_Click(object sender, EventArgs e)
        {
          InterfaceEditForm interfaceEditForm = new InterfaceEditForm();
          interfaceEditForm.CurrentInterface = Form1.CurrentInterface;
          interfaceEditForm.ShowDialog(this);
          try
          {
            this.LoadInterfaces();
          }
          catch (Exception ex)
          {
            MessageBox.Show(this, "Yükleme Hatası : " + ex.Message);
          }
        }

        /// <summary>
        /// Leave fires when focus moves away from the form, and the instance field is cleared at
        /// that point.
        /// </summary>
        private void Form1_Leave(object sender, EventArgs e)
        {
            instance = null;
        }

        private void m_btnSendOnCable_Click(object sender, EventArgs e)
        {
            ProcessBatchCommand("123456789012");
        }

        private void m_btnClearList_Click(object sender, EventArgs e)
        {
            m_listBatchCommand.Items.Clear();
        }

        /// <summary>
        /// Writes each batch row as its first four subitem texts, joined by ", " and ended with
        /// CRLF, replacing any existing file. m_btnOpenList_Click reads the same layout back.
        /// </summary>
        private void m_btnSaveList_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog.Filter = "WorldLine Batch File (*.wbf)|*.wbf";
            saveFileDialog.Title = "Save a file";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                System.IO.StreamWriter outfile = new System.IO.StreamWriter(saveFileDialog.FileName, false);

                for (int i = 0; i < m_listBatchCommand.Items.Count; i++)
                {
                    // Each row needs four subitems, SubItems[0] being the item's own text.
                    outfile.Write(m_listBatchCommand.Items[i].SubItems[0].Text);
                    outfile.Write(", ");
                    outfile.Write(m_listBatchCommand.Items[i].SubItems[1].Text);
                    outfile.Write(", ");
                    outfile.Write(m_listBatchCommand.Items[i].SubItems[2].Text);
                    outfile.Write(", ");
                    outfile.Write(m_listBatchCommand.Items[i].SubItems[3].Text);
                    outfile.Write("\r\n");
                }
                outfile.Flush();
                outfile.Close();
            }
        }

        /// <summary>
        /// Replaces the batch list with the rows of a chosen file. Each line is split on commas and
        /// its first four parts are trimmed, so "A, B, C, D" gives A, B, C and D. Lines with fewer
        /// than four parts are skipped and parts after the fourth are dropped, so a field that
        /// itself contains a comma does not come back as written.
        /// </summary>
        private void m_btnOpenList_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();

            openFileDialog.Filter = "WorldLine Batch File (*.wbf)|*.wbf";
            openFileDialog.Title = "Open a file";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string line;

                // The list is cleared before reading, so a file with no usable lines leaves it
                // empty.
                m_listBatchCommand.Items.Clear();
                // Instantiate the file.
                using (System.IO.StreamReader file = new System.IO.StreamReader(openFileDialog.FileName))
                {
                    while ((line = file.ReadLine()) != null)
                    {
                        string[] items = line.Split(',');

                        if (items.Length >= 4)
                        {
                            ListViewItem m_list = new ListViewItem(items[0].Trim());
                            m_list.SubItems.Add(items[1].Trim());
                            m_list.SubItems.Add(items[2].Trim());
                            m_list.SubItems.Add(items[3].Trim());
                            m_listBatchCommand.Items.Add(m_list);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the unique-id list in pages into a 256-slot buffer. Each call asks for a full page
        /// of 256 and passes the count already received as the offset, so a total of 300 takes two
        /// calls. The loop stops on the first error, or once the offset reaches the total the
        /// device reports. A total of 0 ends it after one call.
        /// </summary>
        private void m_setUniqueIDMenuItem_Click(object sender, EventArgs e)
        {
            uint ret;
            ushort cbTotalNumberOfIds = 0;
            ushort cbNumberOfIdsSent = 0;
            ushort usNumberOfIdsRead = 0;
            // The same 256-slot buffer is reused for every page, and each page fills it from slot
            // 0, so its rows are added to the list before the next call overwrites them.
            ST_UNIQUE_ID[] uniqueId = new ST_UNIQUE_ID[256];

            m_lstUniqueID.Items.Clear();

            for (int i = 0; i < uniqueId.Length; i++)
                uniqueId[i] = new ST_UNIQUE_ID();
            usNumberOfIdsRead = 0;

            do
            {
                ret = Json_GMPSmartDLL.FP3_FunctionGetUniqueIdList(CurrentInterface, ref uniqueId, (ushort)uniqueId.Length, usNumberOfIdsRead, ref cbTotalNumberOfIds, ref cbNumberOfIdsSent, 50000);
                setFunctionCallLog("FP3_FunctionGetUniqueIdList", ret);
                if (ret != 0)
                {
                    break;
                }
                else
                {
                    // Only the first cbNumberOfIdsSent slots of this page are read, each shown
                    // as 24 bytes in hex, so 48 characters.
                    for (int c = 0; c < cbNumberOfIdsSent; c++)
                    {
                        string item_uniqueid = "";
                        for (int j = 0; j < 24; j++)
                            item_uniqueid += uniqueId[c].uniqueId[j].ToString("X2");
                        m_lstUniqueID.Items.Add(item_uniqueid);
                    }
                    // The running count becomes the offset for the next call and is also what the
                    // loop condition compares with the total.
                    usNumberOfIdsRead += cbNumberOfIdsSent;
                }

            } while (usNumberOfIdsRead < cbTotalNumberOfIds);

            // After a normal finish ret is 0. After a failed page it holds that page's error, and
            // the IDs from earlier pages stay listed.
            HandleErrorCode(ret);
        }

        /// <summary>
        /// Shows the interface's unique id by running a start and close round trip, and does
        /// nothing when a transaction handle already exists. The stored id is cleared and fetched
        /// again, the start uses it, and only a successful start stores it back. The hex text is
        /// then built from the stored id, and the transaction is closed at once, its handle being
        /// removed only if the close succeeds.
        /// </summary>
        private void m_getUniqueIDMenuItem_Click(object sender, EventArgs e)
        {
            uint ret;
            if (GetTransactionHandle(CurrentInterface) == 0)
            {
                ulong transactionHandle = 0;
                ClearTransactionUniqueId(CurrentInterface);
                byte[] UniqueID = GetUniqueIdByInterface(CurrentInterface);

                ret = GMPSmartDLL.FP3_Start(CurrentInterface, ref transactionHandle, isBackground, UniqueID, 24, null, 0, null, 0, 10000);
                setFunctionCallLog("FP3_Start", ret);
                if (ret == 0) SetUniqueIdByInterface(CurrentInterface, UniqueID);
                AddTrxHandles(CurrentInterface, transactionHandle, isBackground);
                if (ret == 0)
                {
                    textBox1.Text = "UNIQUE ID: ";
                    UniqueID = GetUniqueIdByInterface(CurrentInterface);
                    // Each byte becomes two uppercase hex digits after the label, so n bytes give
                    // 2n characters.
                    for (int i = 0; i < UniqueID.Length; i++)
                        textBox1.Text += UniqueID[i].ToString("X2");

                    var TrxHandle = GetTransactionHandle(CurrentInterface);
                    ret = GMPSmartDLL.FP3_Close(CurrentInterface, TrxHandle, 10000);
                    setFunctionCallLog("FP3_Close", ret);
                    if (ret == 0) DeleteTrxHandles(CurrentInterface, TrxHandle);
                }
                // ret holds the start result when the start failed, and the close result
                // otherwise.
                HandleErrorCode(ret);
            }
        }
        private void m_getTSMUniqueIDMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Switches to the second tab and reads module info twice, with two different tags, into
        /// the same structure. The device and EKU listing is printed only when both reads succeed;
        /// the first failure is reported and returned. On success the returned value is 0.
        /// </summary>
        private uint LoadEkuModuleInfo()
        {
            this.tabControl1.SelectedIndex = 1;
            uint ret = 0;
            ST_EKU_MODULE_INFO ekuModuleInfo = new ST_EKU_MODULE_INFO();

            ret = Json_GMPSmartDLL.FP3_FunctionEkuReadInfo(CurrentInterface, 0xEF10, ref ekuModuleInfo, 10000);
            setFunctionCallLog("FP3_FunctionEkuReadInfo", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return ret;
            }

            ret = Json_GMPSmartDLL.FP3_FunctionEkuReadInfo(CurrentInterface, 0xEF16, ref ekuModuleInfo, 10000);
            setFunctionCallLog("FP3_FunctionEkuReadInfo", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return ret;
            }

            TransactionInfo(this.m_listTransaction, "EKU MODULE INFO (DEVICE)");
            TransactionInfo(this.m_listTransaction, "------------------------");
            TransactionInfo(this.m_listTransaction, String.Format("SW VERS     : {0}", ekuModuleInfo.Device.szSoftVersion));
            TransactionInfo(this.m_listTransaction, String.Format("HW VERS     : {0}", ekuModuleInfo.Device.szHardVersion));
            TransactionInfo(this.m_listTransaction, String.Format("COMPL DATE  : {0}", ekuModuleInfo.Device.szCompileDate));
            TransactionInfo(this.m_listTransaction, String.Format("DESCRIPTION : {0}", ekuModuleInfo.Device.szDescription));
            TransactionInfo(this.m_listTransaction, String.Format("HW REF      : {0}", ekuModuleInfo.Device.szHardwareReference));
            TransactionInfo(this.m_listTransaction, String.Format("HW S/N      : {0}", ekuModuleInfo.Device.szHardwareSerial));
            TransactionInfo(this.m_listTransaction, String.Format("CPU         : {0}", ekuModuleInfo.Device.szCpuID));
            TransactionInfo(this.m_listTransaction, String.Format("BOOT        : {0}", ekuModuleInfo.Device.szCpuID));

            TransactionInfo(this.m_listTransaction, "\n");
            TransactionInfo(this.m_listTransaction, "EKU MODULE INFO (EKU)");
            TransactionInfo(this.m_listTransaction, "------------------------");
            TransactionInfo(this.m_listTransaction, "LAST RECORD");
            TransactionInfo(this.m_listTransaction, String.Format("  ZNO       : {0}", ekuModuleInfo.Eku.LastRecord.ZNo));
            TransactionInfo(this.m_listTransaction, String.Format("  FNO       : {0}", ekuModuleInfo.Eku.LastRecord.FNo));
            TransactionInfo(this.m_listTransaction, String.Format("  TYPE      : {0}", ekuModuleInfo.Eku.LastRecord.Type));
            TransactionInfo(this.m_listTransaction, String.Format("  DATETIME  : {0}", ekuModuleInfo.Eku.LastRecord.DateTime));
            TransactionInfo(this.m_listTransaction, String.Format("  STATUS    : {0}", ekuModuleInfo.Eku.LastRecord.Status));

            TransactionInfo(this.m_listTransaction, "\n");
            TransactionInfo(this.m_listTransaction, "CAPACITY");
            TransactionInfo(this.m_listTransaction, String.Format("  DATA USED : {0}", ekuModuleInfo.Eku.DataUsedArea));
            TransactionInfo(this.m_listTransaction, String.Format("  DATA FREE : {0}", ekuModuleInfo.Eku.DataFreeArea));
            TransactionInfo(this.m_listTransaction, String.Format("  HEADER USED: {0}", ekuModuleInfo.Eku.HeaderUsed));
            // Free header space is derived rather than read: HeaderTotal 50 with HeaderUsed 12
            // shows 38.
            TransactionInfo(this.m_listTransaction, String.Format("  HEADER FREE: {0}", (ekuModuleInfo.Eku.HeaderTotal - ekuModuleInfo.Eku.HeaderUsed)));
            HandleErrorCode(ret);
            return ret;
        }

        /// <summary>
        /// Lists the device's tax rates and departments. Fixed buffers hold up to 8 rates and 12
        /// departments, and the loops run to the counts the library returns. The tax list is
        /// cleared before the reads, so if either read fails the error is reported, the tax list
        /// stays empty and the department grid keeps its earlier contents.
        /// </summary>
        private void m_TaxAndDeptMenuItem_Click(object sender, EventArgs e)
        {
            this.tabControl1.SelectedTab = this.tabPage6;
            this.m_listTax.Items.Clear();
            ST_TAX_RATE[] taxRates = new ST_TAX_RATE[8];
            ST_DEPARTMENT[] departments = new ST_DEPARTMENT[12];
            int totalNumberTaxes = 0, totalNumberDepartments = 0;

            uint ret = Json_GMPSmartDLL.FP3_GetTaxRates(CurrentInterface, ref numberOfTotalTaxRates, ref totalNumberTaxes, ref taxRates, (uint)taxRates.Length);
            setFunctionCallLog("FP3_GetTaxRates", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }

            ret = Json_GMPSmartDLL.FP3_GetDepartments(CurrentInterface, ref numberOfTotalDepartments, ref totalNumberDepartments, ref departments, (uint)departments.Length);
            setFunctionCallLog("FP3_GetDepartments", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }

            this.m_listTax.Items.Clear();
            for (int i = 0; i < totalNumberTaxes; i++)
            {
                ListViewItem item = new ListViewItem(i.ToString());
                // The rate is split into value / 100 and value % 100, the latter padded to two
                // digits, so 1800 gives "%18.00", 850 gives "%8.50" and 5 gives "%0.05".
                item.SubItems.Add(String.Format("%{0}.{1}", (taxRates[i].taxRate / 100), (taxRates[i].taxRate % 100).ToString().PadLeft(2, '0')));
                this.m_listTax.Items.Add(item);
            }

            // DataSource is cleared first because Rows.Clear is not allowed on a grid that is
            // still data-bound.
            this.dataGridView1.DataSource = null;
            this.dataGridView1.Rows.Clear();
            this.dataGridView1.Refresh();

            // The new table replaces the one held in the table field, and every column holds text.
            table = new DataTable();
            table.Columns.Add("Tax Index");
            table.Columns.Add("Name");
            table.Columns.Add("Unit Type");
            table.Columns.Add("Amount");
            table.Columns.Add("Currency");
            table.Columns.Add("Limit Amount");
            table.Columns.Add("Lunch Card");
            for (int i = 0; i < totalNumberDepartments; i++)
            {
                DataRow row = table.NewRow();
                row[0] = departments[i].u8TaxIndex.ToString();
                row[1] = departments[i].szDeptName.ToString();
                row[2] = departments[i].iUnitType.ToString();
                row[3] = departments[i].u64Price.ToString();
                row[4] = departments[i].iCurrencyType.ToString();
                row[5] = departments[i].u64Limit.ToString();
                row[6] = departments[i].bLuchVoucher.ToString();
                table.Rows.Add(row);
            }

            this.dataGridView1.DataSource = table;
            HandleErrorCode(ret);
        }

        private void m_cashierTableMenuItem_Click(object sender, EventArgs e)
        {
            CashierForm cashierForm = new CashierForm();
            cashierForm.ShowDialog();
        }

        /// <summary>
        /// retcode is read right after construction: the dialog is shown only when it is 0, and the
        /// form is disposed otherwise.
        /// </summary>
        private void m_currencyTableMenuItem_Click(object sender, EventArgs e)
        {
            CurrencyProfileForm currencyProfileForm = new CurrencyProfileForm();
          if (currencyProfileForm.retcode == 0)
          {
            currencyProfileForm.ShowDialog();
          }
          else
            currencyProfileForm.Dispose();
        }

        private void m_transactionsMenuItem_Click(object sender, EventArgs e)
        {
            DBForm dbForm = new DBForm();
            dbForm.ShowDialog();
        }

        /// <summary>
        /// Reads up to four exchange profiles and offers their non-blank names in a selection
        /// dialog. A read failure goes to ErrorClass.DisplayErrorMessage instead of
        /// HandleErrorCode, and no dialog is shown.
        /// </summary>
        private void setCurrencyProfileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            uint ret;
            ST_EXCHANGE_PROFILE[] exchangeProfile = new ST_EXCHANGE_PROFILE[4];

            ret = Json_GMPSmartDLL.FP3_GetCurrencyProfile(CurrentInterface, ref exchangeProfile);
            setFunctionCallLog("FP3_GetCurrencyProfile", ret);
            if (ret != 0)
            {
                ErrorClass.DisplayErrorMessage("FP3_GetCurrencyProfile", ret);
                return;
            }

            IList<string> profileNames = new List<string>();
            foreach (var profile in exchangeProfile)
            {
                if (!String.IsNullOrWhiteSpace(profile.ProfileName))
                {
                    profileNames.Add(profile.ProfileName);
                }
            }

            var currencyForm = new FormProfilesSelection();
            currencyForm.SetProfileNames(profileNames);

            currencyForm.ShowDialog();
        }

        /// <summary>
        /// Shows the current value of tag 0xDFEE6D as hex and writes back what the user types. The
        /// prompt appears even when the read fails, using cbTlvValue bytes of the buffer. Input
        /// must parse as a ushort from 0 to 65535. It is sent as the two bytes from
        /// BitConverter.GetBytes in the machine's byte order, so 30 becomes 1E 00 on a
        /// little-endian machine.
        /// </summary>
        private void setStandbyTimeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string inputVal = "";
            uint ret = 0;
            byte[] tlvValue = new byte[100];
            short cbTlvValue = 0;

            ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFEE6D, tlvValue, (short)tlvValue.Length, ref cbTlvValue);
            setFunctionCallLog("FP3_GetTlvData", ret);
            HandleErrorCode(ret);

            var getInputForm = new GetInputForm("Set Standby Time : Current VAL = " + ConvertByteArrayToString(tlvValue, cbTlvValue), inputVal, 2);
            getInputForm.ShowDialog();

            inputVal = getInputForm.textBox1.Text;

            ushort val = 0;
            if (ushort.TryParse(inputVal, out val))
            {
                byte[] setVal = BitConverter.GetBytes(val);
                ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFEE6D, setVal, (ushort)setVal.Length);
                setFunctionCallLog("FP3_SetTlvData", ret);
                HandleErrorCode(ret);
            }
            else
            {
                MessageBox.Show("Enter Numeric Char set...");
                return;
            }
        }

        /// <summary>
        /// Same read, prompt and write flow for tag 0xDFED54, but the prompt does not show the
        /// current value. Input must parse as an Int32. The text is then left-padded with zeros to
        /// 12 characters and converted into a 6-byte array, so "1500" is passed as "000000001500".
        /// </summary>
        private void setTicketLimitToolStripMenuItem_Click(object sender, EventArgs e)
        {

            string inputVal = "";
            uint ret = 0;
            byte[] tlvValue = new byte[100];
            short cbTlvValue = 0;

            ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFED54, tlvValue, (short)tlvValue.Length, ref cbTlvValue);
            setFunctionCallLog("FP3_GetTlvData", ret);
            HandleErrorCode(ret);

            var getInputForm = new GetInputForm("Ticket Limit", inputVal, 2);
            getInputForm.ShowDialog();

            inputVal = getInputForm.textBox1.Text;

            int val = 0;
            if (Int32.TryParse(inputVal, out val))
            {
                byte[] setVal = new byte[6];
                ConvertStringToHexArray(inputVal.PadLeft(12, '0'), ref setVal, 6);

                ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFED54, setVal, (ushort)setVal.Length);
                setFunctionCallLog("FP3_SetTlvData", ret);
                HandleErrorCode(ret);
            }
            else
            {
                MessageBox.Show("Enter Numeric Char set...");
            }

        }

        /// <summary>
        /// Accepts only 1, 2 or 3, labelled ETH, GPRS and ETH_GPRS in the prompt, and writes that
        /// number as a single byte to tag 0xDFEE6C. Anything else, including non-numeric text, only
        /// shows a message. The three branches differ only in the byte they write.
        /// </summary>
        private void setCommScenarioToolStripMenuItem_Click(object sender, EventArgs e)
        {

            string inputVal = "";
            uint ret = 0;
            byte[] tlvValue = new byte[100];
            short cbTlvValue = 0;

            ret = GMPSmartDLL.FP3_GetTlvData(CurrentInterface, 0xDFEE6C, tlvValue, (short)tlvValue.Length, ref cbTlvValue);
            setFunctionCallLog("FP3_GetTlvData", ret);
            HandleErrorCode(ret);

            var getInputForm = new GetInputForm("1:ETH, 2:GPRS, 3:ETH_GPRS #Current :" + ConvertByteArrayToString(tlvValue, cbTlvValue), inputVal, 2);
            getInputForm.ShowDialog();

            inputVal = getInputForm.textBox1.Text;

            int val = 0;
            if (int.TryParse(inputVal, out val) && Convert.ToInt32(inputVal) >= 1 && Convert.ToInt32(inputVal) <= 3)
            {
                byte[] setVal = new byte[1];
                if (Convert.ToInt32(inputVal) == 1)
                {
                    setVal[0] = 1; //ETH
                    ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFEE6C, setVal, (ushort)setVal.Length);
                    setFunctionCallLog("FP3_SetTlvData", ret);
                    HandleErrorCode(ret);
                }
                else if (Convert.ToInt32(inputVal) == 2)
                {
                    setVal[0] = 2; //GPRS
                    ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFEE6C, setVal, (ushort)setVal.Length);
                    setFunctionCallLog("FP3_SetTlvData", ret);
                    HandleErrorCode(ret);
                }
                else if (Convert.ToInt32(inputVal) == 3)
                {
                    setVal[0] = 3; //ETH_GPRS
                    ret = GMPSmartDLL.FP3_SetTlvData(CurrentInterface, 0xDFEE6C, setVal, (ushort)setVal.Length);
                    setFunctionCallLog("FP3_SetTlvData", ret);
                    HandleErrorCode(ret);
                }
            }
            else
            {
                MessageBox.Show("Check Input value...");
                return;
            }

        }
        /// <summary>
        /// A return of 0 from FP3_IsGmpPairingDone counts as not paired, and any other value as
        /// paired. Both cases end in a warning box, each with its own text.
        /// </summary>
        private void checkInterfacePairingStatusToolStripMenuItem_Click(object sender, EventArgs e)
        {
            uint pairingResponse = GMPSmartDLL.FP3_IsGmpPairingDone(CurrentInterface);
            setFunctionCallLog("FP3_IsGmpPairingDone", pairingResponse);
            if (pairingResponse == 0)
            {
                MessageBox.Show("Eşleşme yapılmamış", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            MessageBox.Show("Eşleşme yapılmış. Fakat eşlenilen ÖKC ile harici cihaza takılı ÖKC aynı cihaz olmayabilir. Lütfen kontrol ediniz.", "Warning!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Formats the first byteArrayLen bytes as uppercase hex, two digits each, so {0x1E, 0x00}
        /// with length 2 gives "1E00" and length 0 gives "". Any exception, such as a null array or
        /// a length past its end, returns "0" instead.
        /// </summary>
        public static string ConvertByteArrayToString(byte[] byteArray, int byteArrayLen)
        {
            try
            {
                StringBuilder hex = new StringBuilder();
                for (int i = 0; i < byteArrayLen; i++)
                {
                    hex.Append(byteArray[i].ToString("X2"));
                }
                return hex.ToString();
            }
            catch
            {
                return "0";
            }
        }

        /// <summary>
        /// Each click flips ACTIVATE_PING between on and off.
        /// </summary>
        private void m_pingMenuItem_Click(object sender, EventArgs e)
        {
            ACTIVATE_PING = !ACTIVATE_PING;
        }

        /// <summary>
        /// Same polling loop as GetEcho, except that each call is logged and errors go through the
        /// HandleErrorCode overload that takes the function name.
        /// </summary>
        public void m_echoTestMenuItem_Click(object sender, EventArgs e)
        {
            uint ret = 0xF01C;
            while (ret == 0xF01C)
            {
                ST_ECHO echoText = new ST_ECHO();
                ret = Json_GMPSmartDLL.FP3_Echo(CurrentInterface, ref echoText, 10000);
                setFunctionCallLog("FP3_Echo", ret);
                if (ret == 0)
                {
                    ParserClass.DisplayEcrStatus(pairingResp, echoText);
                }
                HandleErrorCode("FP3_Echo", ret);

                if (ret == 0xF01C)
                    System.Threading.Thread.Sleep(1000);
            }
        }

        private void m_startPairingMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void m_ekuInfoMenuItem_Click(object sender, EventArgs e)
        {
            LoadEkuModuleInfo();
        }

        /// <summary>
        /// Reads the current ticket header, lets the user edit its fields one prompt at a time,
        /// confirms the header space, asks for a password and sends the changed header. Each prompt
        /// starts with the field's current value. Its text is copied into the structure before the
        /// dialog result is checked, so cancelling any prompt ends the method without sending
        /// anything.
        /// </summary>
        private void m_getSetTicketHeaderMenuItem_Click(object sender, EventArgs e)
        {
            ST_TICKET_HEADER ticketHeader = new ST_TICKET_HEADER();
            ushort cbHeaderMax = 0, cbUserIndex = 0;
            uint ret = Json_GMPSmartDLL.FP3_GetTicketHeader(CurrentInterface, 255, ref ticketHeader, ref cbHeaderMax, 10000);
            setFunctionCallLog("FP3_GetTicketHeader", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }

            GetInputForm getInputForm;
            DialogResult dresult;
            getInputForm = new GetInputForm("CUSTOMER NAME 1", ticketHeader.szMerchName1, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.szMerchName1 = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER NAME 2", ticketHeader.szMerchName2, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.szMerchName2 = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER ADDRESS 1", ticketHeader.szMerchAddr1, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.szMerchAddr1 = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER ADDRESS 2", ticketHeader.szMerchAddr2, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.szMerchAddr2 = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER ADDRESS 3", ticketHeader.szMerchAddr3, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.szMerchAddr3 = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER TAX OFFICE", ticketHeader.VATOffice, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.VATOffice = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER TAX NUMBER", ticketHeader.VATNumber, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.VATNumber = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER MERSIS NUMBER", ticketHeader.MersisNo, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.MersisNo = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER TICARI SICIL NUMBER", ticketHeader.TicariSicilNo, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.TicariSicilNo = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            getInputForm = new GetInputForm("CUSTOMER WEB", ticketHeader.WebAddress, 2);
            dresult = getInputForm.ShowDialog();
            ticketHeader.WebAddress = getInputForm.textBox1.Text;
            if (dresult != DialogResult.OK)
                return;

            // Used is index + 1 and free is the maximum minus that, so cbHeaderMax 20 with index 4
            // shows 5 used and 15 free.
            if (MessageBox.Show(String.Format("Total Space to SET Ticket Header = {0}\nUsed = {1}\nFree = {2}", cbHeaderMax, (ticketHeader.index + 1), (cbHeaderMax - (ticketHeader.index + 1))), "Continue to SET a new Ticket Header", MessageBoxButtons.OKCancel) != DialogResult.OK)
                return;

            PassForm passForm = new PassForm();
            // The password entered here is passed to the change call as passForm.m_PASS.
            if (passForm.ShowDialog() != DialogResult.OK)
                return;

            // This call uses a longer timeout than the reads.
            ret = Json_GMPSmartDLL.FP3_FunctionChangeTicketHeader(CurrentInterface, passForm.m_PASS, ref cbHeaderMax, ref cbUserIndex, ref ticketHeader, 100000 /*Timeout*/);
            setFunctionCallLog("FP3_FunctionChangeTicketHeader", ret);
            HandleErrorCode(ret);
        }

        /// <summary>
        /// Clears the transaction list, switches to the second tab, and lists the hardware
        /// reference, the serial number and the data and map usage figures from a single module
        /// read.
        /// </summary>
        private void eKUKullanimBilgileriToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.m_listTransaction.Items.Clear();
            this.tabControl1.SelectedIndex = 1;
            uint ret = 0;
            ST_MODULE_USAGE_INFO eKUInfo = new ST_MODULE_USAGE_INFO();

            // If this read fails, the error is reported and nothing is listed.
            ret = Json_GMPSmartDLL.FP3_FunctionModuleReadInfo(CurrentInterface, 0xDFEE76, ref eKUInfo, 10000);
            setFunctionCallLog("FP3_FunctionModuleReadInfo", ret);
            if (ret != 0)
            {
                HandleErrorCode(ret);
                return;
            }

            TransactionInfo(this.m_listTransaction, "EKU MODULE INFO (DEVICE)");
            TransactionInfo(this.m_listTransaction, "------------------------");
            TransactionInfo(this.m_listTransaction, String.Format("HW REF      : {0}", eKUInfo.szHardwareReference));
            TransactionInfo(this.m_listTransaction, String.Format("HW S/N      : {0}", eKUInfo.szHardwareSerial));

            TransactionInfo(this.m_listTransaction, "\n");
            TransactionInfo(this.m_listTransaction, "EKU MODULE INFO (EKU)");
            TransactionInfo(this.m_listTransaction, "------------------------");

            TransactionInfo(this.m_listTransaction, "\n");
            TransactionInfo(this.m_listTransaction, "CAPACITY");
            TransactionInfo(this.m_listTransaction, String.Format("  DATA USED : {0} bytes", eKUInfo.DataUsedArea));
            TransactionInfo(this.m_listTransaction, String.Format("  DATA FREE : {0} bytes", eKUInfo.DataFreeArea));
            TransactionInfo(this.m_listTransaction, String.Format("  MAP USED:   {0} bytes", eKUInfo.MapUsedArea));
            TransactionInfo(this.m_listTransaction, String.Format("  MAP FREE:   {0} bytes", eKUInfo.MapFreeArea));
            HandleErrorCode(ret);
        }
    }
}
