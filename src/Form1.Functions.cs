/*
 * Sends one device function to the fiscal terminal, chosen by the radio button that is checked in
 * groupBox8, and gathers each function's inputs through modal dialogs. The click handler turns the
 * button's name into a FunctionFlags value, and a switch builds the matching request. For refunds
 * and cancels it lists the payment or VAS applications on the device and lets the user pick one.
 * It then prompts field by field and calls the matching FP3_ entry point with a 2 * 60 * 1000 =
 * 120000 timeout. Each path logs its call through setFunctionCallLog and leaves the status in rv.
 * Any cancelled dialog returns at once, which also skips the final HandleErrorCode call.
 */
namespace fenvilin.Ingenico
{
    using System;
    using System.Net.Http;
    using System.Text;
    using System.Windows.Forms;

    public partial class Form1 : Form
    {
        /// <summary>
        /// Handles the send button. Every path either returns early on a cancelled dialog, a failed
        /// query or an empty list, or breaks out of the switch and reaches the single
        /// HandleErrorCode(rv) at the end. rv stays 0 for a path that sends nothing, such as a
        /// report with an empty password.
        /// </summary>
        private void m_btnSendFunctionMessage_Click(object sender, EventArgs e)
        {
            // Status of the last device call. Each case overwrites it, and the HandleErrorCode
            // call after the switch reads whatever the last call left here.
            UInt32 rv = 0;
            ST_FUNCTION_PARAMETERS stFunctionParameters = new ST_FUNCTION_PARAMETERS();
            ST_PAYMENT_REQUEST stPaymentRequest = new ST_PAYMENT_REQUEST();
            // Passed by ref to the list queries. In the loyalty query it is preset to 5 before the
            // call.
            byte ui8AppCount = 0;
            // Passed by ref to the list queries. After the call the code uses it as the number of
            // entries returned: it sizes the selection form, and 0 means none.
            byte ui8AppStartIndex = 0;
            // Buffer of 24 entries for the application lists. The bank list queries pass 24 as the
            // capacity, and the VAS query receives the same 24 through ui8MaxAppCount.
            ST_PAYMENT_APPLICATION_INFO[] pstPaymentApplicationInfo = new ST_PAYMENT_APPLICATION_INFO[24];
            // Never changed in this method, so every request built here starts with payAmount 0.
            // On the bank refund path that always triggers the amount prompt.
            UInt32 amountToPay = 0;
            DialogResult dr;
            GetInputForm gif;
            PaymentAppForm paf;
            BankRefundParameters brp = new BankRefundParameters();
            BankAppParams bap = new BankAppParams();
            // Capacity passed by ref to FP3_GetVasApplicationInfo. It matches the 24-entry buffer.
            byte ui8MaxAppCount = 24;
            // Count written back by FP3_GetVasApplicationInfo. The VAS path sizes its selection
            // form with this value and treats 0 as no application found.
            byte ui8RetAppCount = 0;
            // Currency code copied into the VAS payment requests. The bank paths write the same
            // literal 949 directly.
            UInt16 u16AmountTransactionCurrencyCode = 949;
            // Buffer of 32 loyalty service entries, filled by FP3_GetVasLoyaltyServiceInfo on the
            // VAS application type 9 path.
            ST_LOYALTY_SERVICE_INFO[] stLoyaltyServiceInfo = new ST_LOYALTY_SERVICE_INFO[32];


            // Fills every slot with a fresh object before the array is passed by ref, so each slot
            // already holds an instance when the list query runs.
            for (int i = 0; i < stLoyaltyServiceInfo.Length; i++)
            {
                stLoyaltyServiceInfo[i] = new ST_LOYALTY_SERVICE_INFO();
            }

            // Stays 0 if no button in groupBox8 is checked. The cast then yields the FunctionFlags
            // value 0, whatever case that matches.
            int functionFlag = 0;
            // Every control in groupBox8 must be a RadioButton, because the cast on the next line
            // throws for anything else. If several buttons were checked, the last checked one in
            // control order would win.
            foreach (var v in groupBox8.Controls)
            {
                RadioButton rb = (RadioButton)v;
                if (rb.Checked)
                {
                    // Reads the flag from the last two characters of the button name. For example,
                    // a button named radioButton12 gives "12" and flag 12. A name whose last two
                    // characters are not digits makes Convert.ToInt32 throw.
                    functionFlag = Convert.ToInt32(rb.Name.Substring(rb.Name.Length - 2));
                }
            }

            // Plain integer cast. A number with no matching enum member still casts and simply
            // hits no case below.
            FunctionFlags functionFlags = (FunctionFlags)functionFlag;

            {
                // Dispatches on the selected function. Only the listed members do work; any other
                // value leaves rv at 0.
                switch (functionFlags)
                {
                    // VAS cancel. This path lists the VAS applications, lets the user pick one,
                    // builds a request whose fields depend on the application type, and sends
                    // FP3_FunctionVasPaymentRefund.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_PAYMENT_VAS_IPTAL:
                        {
                            // The VAS query receives this array by ref, so each slot gets a fresh
                            // instance first. The bank cases below pass the array without this
                            // step.
                            for (int i = 0; i < pstPaymentApplicationInfo.Length; i++)
                            {
                                pstPaymentApplicationInfo[i] = new ST_PAYMENT_APPLICATION_INFO();
                            }

                            // Queries at most ui8MaxAppCount (24) VAS applications. The device
                            // writes the count it returned into ui8RetAppCount. The last argument,
                            // 9, is passed as given.
                            rv = Json_GMPSmartDLL.FP3_GetVasApplicationInfo(CurrentInterface, ref ui8MaxAppCount, ref ui8RetAppCount, ref pstPaymentApplicationInfo, 9);
                            setFunctionCallLog("FP3_GetVasApplicationInfo", rv);

                            if (rv != 0)
                            {
                                HandleErrorCode(rv);
                            }
                            else
                            {
                                // An empty list shows an error box. Control then falls to the
                                // break, and the HandleErrorCode(rv) call after the switch runs
                                // with rv 0.
                                if (ui8RetAppCount == 0)
                                {
                                    MessageBox.Show ("ÖKC Üzerinde Ödeme Uygulanaması Bulunamadı", "HATA", MessageBoxButtons.OK);
                                }
                                else
                                {
                                    // The form shows ui8RetAppCount entries. The chosen entry is
                                    // read back from pstPaymentApplicationInfoSelected after OK.
                                    paf = new PaymentAppForm(ui8RetAppCount, pstPaymentApplicationInfo);
                                    dr = paf.ShowDialog();
                                    if (dr != DialogResult.OK)
                                    {
                                        return;
                                    }
                                    else
                                    {
                                        // OK without a selection leaves the selected entry null,
                                        // so the code stops here before it reads any of its
                                        // fields.
                                        if (paf.pstPaymentApplicationInfoSelected == null)
                                        {
                                            MessageBox.Show("Lütfen UYGULAMA Seçiniz");
                                            return;
                                        }
                                        // A selected application whose u16BKMId is 0 is refused
                                        // before any further prompt.
                                        if (paf.pstPaymentApplicationInfoSelected.u16BKMId == 0)
                                        {
                                            MessageBox.Show("UYGULAMA ID = 0");
                                            return;
                                        }
                                        // The application type chooses the flow. 9 lists loyalty
                                        // services and asks for a service, a provision id and a
                                        // payment type. 8 fixes typeOfPayment to 8. 10 asks for a
                                        // payment type. 8 and 10 take the application's BKM id.
                                        // Any other type still reaches the refund call with only
                                        // the default request fields.
                                        if (paf.pstPaymentApplicationInfoSelected.AppType == 9)
                                        {
                                            // Passed by ref to the loyalty query. ui8AppStartIndex
                                            // is reset to 0 so that a result of 0 can be read as
                                            // no services.
                                            ui8AppCount  = 5;
                                            ui8AppStartIndex = 0;

                                            // Lists the loyalty services of the chosen
                                            // application, keyed by its u16AppId, into
                                            // stLoyaltyServiceInfo. On failure the error is
                                            // handled and the method returns.
                                            rv = Json_GMPSmartDLL.FP3_GetVasLoyaltyServiceInfo(CurrentInterface, ref ui8AppCount, ref ui8AppStartIndex, ref stLoyaltyServiceInfo,
                                                                                            (paf.pstPaymentApplicationInfoSelected.u16AppId) );
                                            setFunctionCallLog("FP3_GetVasLoyaltyServiceInfo", rv);
                                            if (rv != 0)
                                            {
                                                HandleErrorCode(rv);
                                                return;
                                            }
                                            else
                                            {
                                                // Uses ui8AppStartIndex as the number of services
                                                // returned, so 0 means the list is empty.
                                                if (ui8AppStartIndex == 0)
                                                {
                                                    MessageBox.Show("ÖKC Üzerinde Servis Listesi Bulunamadı", "HATA", MessageBoxButtons.OK);
                                                    return;
                                                }
                                                else
                                                {
                                                    // Reuses paf for the service list. From here on,
                                                    // paf.pstLoyaltyServiceInfoSelected is the chosen
                                                    // service, not an application.
                                                    paf = new PaymentAppForm(ui8AppStartIndex, stLoyaltyServiceInfo);
                                                    dr = paf.ShowDialog();
                                                    if (dr != DialogResult.OK)
                                                    {
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        // The form's m_stLoyaltyServiceInfo is checked for
                                                        // null before the selection is used.
                                                        if (paf.m_stLoyaltyServiceInfo == null)
                                                        {
                                                            MessageBox.Show("Lütfen Servis Seçiniz");
                                                            return;
                                                        }

                                                        // Prompt for the provision id. The text is copied
                                                        // into the request only after both this dialog and
                                                        // the payment type dialog return OK.
                                                        gif = new GetInputForm("PROVISION ID", "", 2);
                                                        dr = gif.ShowDialog();
                                                        if (dr != DialogResult.OK)
                                                        {
                                                            return;
                                                        }

                                                        // PaymentAppForm built with 1 acts as a payment type
                                                        // chooser, and its result is read from
                                                        // m_paymentType.
                                                        PaymentAppForm payTypeForm = new PaymentAppForm(1);
                                                        dr = payTypeForm.ShowDialog();
                                                        if (dr != DialogResult.OK)
                                                        {
                                                            return;
                                                        }

                                                        // The request takes the provision text, the chosen
                                                        // payment type, currency 949 and amount 0. It also
                                                        // takes the service's u16AppId as bankBkmId and its
                                                        // ServiceId as LoyaltyServiceId.
                                                        stPaymentRequest.PaymentProvisionId = gif.textBox1.Text;
                                                        stPaymentRequest.typeOfPayment = payTypeForm.m_paymentType;
                                                        stPaymentRequest.payAmountCurrencyCode = u16AmountTransactionCurrencyCode;
                                                        stPaymentRequest.payAmount = amountToPay;
                                                        stPaymentRequest.bankBkmId = paf.pstLoyaltyServiceInfoSelected.u16AppId;
                                                        stPaymentRequest.LoyaltyServiceId = paf.pstLoyaltyServiceInfoSelected.ServiceId;
                                                    }
                                                }
                                            }
                                        }
                                        else if (paf.pstPaymentApplicationInfoSelected.AppType == 8)
                                        {
                                            // Type 8 asks only for the provision id. The payment
                                            // type is fixed to 8 instead of prompted.
                                            gif = new GetInputForm("PROVISION ID", "", 2);
                                            dr = gif.ShowDialog();
                                            if (dr != DialogResult.OK)
                                            {
                                                return;
                                            }
                                            stPaymentRequest.PaymentProvisionId = gif.textBox1.Text;
                                            stPaymentRequest.typeOfPayment = 8;
                                            stPaymentRequest.payAmountCurrencyCode = u16AmountTransactionCurrencyCode;
                                            stPaymentRequest.payAmount = amountToPay;
                                            // For types 8 and 10 the bankBkmId comes from the
                                            // application itself, which was already checked to be
                                            // non-zero.
                                            stPaymentRequest.bankBkmId = paf.pstPaymentApplicationInfoSelected.u16BKMId;
                                        }
                                        else if (paf.pstPaymentApplicationInfoSelected.AppType == 10)
                                        {
                                            // Type 10 asks for a provision id and then a payment
                                            // type, like type 9 but with no service list.
                                            gif = new GetInputForm("PROVISION ID", "", 2);
                                            dr = gif.ShowDialog();
                                            if (dr != DialogResult.OK)
                                            {
                                                return;
                                            }
                                            PaymentAppForm payTypeForm = new PaymentAppForm(1);
                                            dr = payTypeForm.ShowDialog();
                                            if (dr != DialogResult.OK)
                                            {
                                                return;
                                            }

                                            stPaymentRequest.PaymentProvisionId = gif.textBox1.Text;
                                            stPaymentRequest.typeOfPayment = payTypeForm.m_paymentType;
                                            stPaymentRequest.payAmountCurrencyCode = u16AmountTransactionCurrencyCode;
                                            stPaymentRequest.payAmount = amountToPay;
                                            stPaymentRequest.bankBkmId = paf.pstPaymentApplicationInfoSelected.u16BKMId;
                                        }

                                        // Sends the VAS refund with the request built above. Any
                                        // failure status reaches HandleErrorCode only through the
                                        // call after the switch.
                                        rv = Json_GMPSmartDLL.FP3_FunctionVasPaymentRefund(CurrentInterface, ref stPaymentRequest, 2 * 60 * 1000);
                                        setFunctionCallLog("FP3_FunctionVasPaymentRefund", rv);
                                    }
                                }
                            }
                            break;
                        }

                    // Bank refund. This path picks a bank application, sets payment type 17, asks
                    // for the refund subtype and the subtype's extra fields, then a terminal id,
                    // and sends FP3_FunctionBankingRefundExt.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BANKA_IADE:
                        {
                            // ui8AppCount and ui8AppStartIndex are both still 0 here. The capacity
                            // passed is 24, the size of pstPaymentApplicationInfo.
                            rv = Json_GMPSmartDLL.FP3_GetPaymentApplicationInfo(CurrentInterface, ref ui8AppCount, ref ui8AppStartIndex, ref pstPaymentApplicationInfo, 24);
                            
                            setFunctionCallLog("FP3_GetPaymentApplicationInfo", rv);
                            
                            
                            if (rv != 0)
                            {
                                HandleErrorCode(rv);

                                return;
                            }

                            // The returned ui8AppStartIndex is used as the number of applications
                            // listed, and 0 ends the flow.
                            if (ui8AppStartIndex == 0)
                            {
                                MessageBox.Show("ÖKC Üzerinde Ödeme Uygulaması Bulunamadı", "HATA", MessageBoxButtons.OK);
                                return;
                            }

                            // The form lists ui8AppStartIndex entries from the buffer.
                            paf = new PaymentAppForm(ui8AppStartIndex, pstPaymentApplicationInfo);
                            dr = paf.ShowDialog();
                            if (dr != DialogResult.OK)
                            {
                                return;
                            }


                            // A confirmed form with no selection returns before bankBkmId is read.
                            if (paf.pstPaymentApplicationInfoSelected == null)
                            {
                                MessageBox.Show("Select BANK first...");
                                return;
                            }
                            // u16BKMId is compared with null through Equals, and whichever branch
                            // runs, bankBkmId ends up holding the selected entry's value.
                            if ((paf.pstPaymentApplicationInfoSelected.u16BKMId).Equals(null))
                            {
                                stPaymentRequest.bankBkmId = 0;
                            }
                            else
                            {
                                stPaymentRequest.bankBkmId = paf.pstPaymentApplicationInfoSelected.u16BKMId;
                            }

                            // Payment type 17 marks this request as a bank refund for
                            // FP3_FunctionBankingRefundExt.
                            stPaymentRequest.typeOfPayment = 17;

                            stPaymentRequest.payAmount = amountToPay;
                            stPaymentRequest.payAmountCurrencyCode = 949;

                            // BankAppParams is opened with true. Its only output read here is
                            // missingInput.
                            bap = new BankAppParams(true);
                            dr = bap.ShowDialog();
                            if (dr != DialogResult.OK)
                            {
                                return;
                            }

                            // When BankAppParams reports missingInput, bit 28 (1 << 28 =
                            // 0x10000000) is ORed into transactionFlag and the other bits are
                            // kept.
                            if (bap.missingInput)
                            {
                                stPaymentRequest.transactionFlag |= (1 << 28);
                            }

                                // PaymentRefundForm's choice is read from the static
                                // PaymentRefundForm.PaymentRefundIndex, not from the instance.
                                PaymentRefundForm pr = new PaymentRefundForm();
                                dr = pr.ShowDialog();
                                if (dr != DialogResult.OK)
                                {
                                    return;
                                }

                                // Reset so that an index outside 0 to 4 leaves subtypeOfPayment at
                                // 0.
                                stPaymentRequest.subtypeOfPayment = 0;

                                // Maps the index to a subtype: 0 sale, 1 combined, 2 instalment, 3
                                // dollar cancel, 4 euro cancel.
                                switch (PaymentRefundForm.PaymentRefundIndex)
                                {
                                    case 0:
                                        stPaymentRequest.subtypeOfPayment = (uint)PaymentMethodSubtypes.PAY_SUBTYPE_SALE;
                                        break;
                                    case 1:
                                        stPaymentRequest.subtypeOfPayment = (uint)PaymentMethodSubtypes.PAY_SUBTYPE_COMBINED;
                                        break;
                                    case 2:
                                        stPaymentRequest.subtypeOfPayment = (uint)PaymentMethodSubtypes.PAY_SUBTYPE_INSTALMENT;
                                        break;
                                    case 3:
                                        stPaymentRequest.subtypeOfPayment = (uint)PaymentMethodSubtypes.PAY_SUBTYPE_CANCEL_DOLAR;
                                        break;
                                    case 4:
                                        stPaymentRequest.subtypeOfPayment = (uint)PaymentMethodSubtypes.PAY_SUBTYPE_CANCEL_EURO;
                                        break;
                                }

                                // A combined refund asks for the loyalty part separately. The text
                                // is parsed once the dialog is confirmed.
                                if (stPaymentRequest.subtypeOfPayment == (uint)PaymentMethodSubtypes.PAY_SUBTYPE_COMBINED)
                                {
                                    gif = new GetInputForm("LOYALTY AMOUNT TO REFUND", "0", 2);
                                    dr = gif.ShowDialog();

                                    if (dr != DialogResult.OK)
                                    {
                                        return;
                                    }

                                    // Convert.ToUInt32 throws on empty or non-numeric text, so the
                                    // default "0" must stay a number.
                                    stPaymentRequest.payAmountBonus = Convert.ToUInt32(gif.textBox1.Text);
                                }

                                // An instalment refund asks for the count and then the loyalty
                                // amount. It does not open the BankRefundParameters step below.
                                if (stPaymentRequest.subtypeOfPayment == (uint)PaymentMethodSubtypes.PAY_SUBTYPE_INSTALMENT)
                                {
                                    // Preset to 1, then overwritten by the parsed count once the
                                    // user confirms non-empty text.
                                    stPaymentRequest.numberOfinstallments = 1;
                                    gif = new GetInputForm(Localization.InstalmentCount, "0-9", 2);
                                    dr = gif.ShowDialog();
                                    if (dr != DialogResult.OK)
                                    {
                                        return;
                                    }

                                    // Empty text is refused with a message. Non-numeric text still
                                    // reaches Convert.ToUInt16, which throws.
                                    if ((gif.textBox1.Text == null) || (gif.textBox1.Text == ""))
                                    {
                                        MessageBox.Show("Enter number of installment count...");
                                        return;
                                    }

                                    // For example, "3" sets numberOfinstallments to 3. A value
                                    // above 65535 makes the conversion throw.
                                    stPaymentRequest.numberOfinstallments = Convert.ToUInt16(gif.textBox1.Text);

                                    // Second prompt on the instalment path. It sets payAmountBonus
                                    // the same way the combined path does.
                                    gif = new GetInputForm("LOYALTY AMOUNT TO REFUND", "0", 2);
                                    dr = gif.ShowDialog();

                                    if (dr != DialogResult.OK)
                                    {
                                        return;
                                    }
                                    stPaymentRequest.payAmountBonus = Convert.ToUInt32(gif.textBox1.Text);
                                }

                                // Sale and the cancel subtypes open BankRefundParameters. Its
                                // boolean flags decide which of the following prompts appear.
                                if (stPaymentRequest.subtypeOfPayment == (uint)PaymentMethodSubtypes.PAY_SUBTYPE_SALE ||
                                    stPaymentRequest.subtypeOfPayment == (uint)PaymentMethodSubtypes.PAY_SUBTYPE_CANCEL ||
                                    stPaymentRequest.subtypeOfPayment == (uint)PaymentMethodSubtypes.PAY_SUBTYPE_CANCEL_DOLAR ||
                                    stPaymentRequest.subtypeOfPayment == (uint)PaymentMethodSubtypes.PAY_SUBTYPE_CANCEL_EURO)
                                {
                                    // The chosen bankBkmId is passed in, so the form can depend on
                                    // the bank.
                                    brp = new BankRefundParameters(stPaymentRequest.bankBkmId);
                                    dr = brp.ShowDialog();

                                    if (dr != DialogResult.OK)
                                    {
                                        return;
                                    }

                                // Since payAmount starts at 0, this prompt always appears on this
                                // path. Text that is not a number is refused.
                                if (stPaymentRequest.payAmount == 0)
                                {
                                                // The typed amount goes straight into payAmount
                                                // through TryParse. For example, "1500" gives 1500.
                                                gif = new GetInputForm("AMOUNT TO BE REFUNDED", "0", 2);
                                                dr = gif.ShowDialog();

                                                if (dr != DialogResult.OK)
                                    {
                                        return;
                                    }
                                                if (!UInt32.TryParse (gif.textBox1.Text, out stPaymentRequest.payAmount))
                                                {
                                                    MessageBox.Show("Check Input value...");
                                                    return;
                                                }
                                        }


                                            // Asked only when the form requests it and no bonus
                                            // was set earlier. On this path payAmountBonus is
                                            // still at its initial value.
                                            if (brp._LoyaltyPointToRefund && stPaymentRequest.payAmountBonus == 0)
                                            {
                                                gif = new GetInputForm("LOYALTY AMOUNT TO REFUND", "0", 2);
                                                dr = gif.ShowDialog();

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                                stPaymentRequest.payAmountBonus = Convert.ToUInt32(gif.textBox1.Text);
                                            }

                                            // Asked only when the currency code is still 0. The
                                            // bank refund path set it to 949 above, so this prompt
                                            // is skipped there.
                                            if (brp._CurrencyCodeOfAmountToRefund && stPaymentRequest.payAmountCurrencyCode == 0)
                                            {
                                                gif = new GetInputForm("CURRENCY CODE", "0", 2);
                                                dr = gif.ShowDialog();

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                                stPaymentRequest.payAmountCurrencyCode = Convert.ToUInt16(gif.textBox1.Text);
                                            }

                                            // The entered RRN text becomes bytes with the system
                                            // default encoding. The value is stored before the
                                            // dialog result is checked, but a cancel returns
                                            // before anything is sent, so it is discarded.
                                            if (brp._RRN)
                                            {
                                                gif = new GetInputForm("REFRRN (max 12)", "123456789012", 2);
                                                dr = gif.ShowDialog();

                                                stPaymentRequest.OrgTransData.rrn = Encoding.Default.GetBytes(gif.textBox1.Text);

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                            }

                                            // The merchant id is encoded the same way as the RRN,
                                            // and the prompt text gives 15 as the maximum.
                                            if (brp._OriginalMerchantId)
                                            {
                                                gif = new GetInputForm("MERCHANT ID (max 15)", "123456789012345", 2);
                                                dr = gif.ShowDialog();

                                                stPaymentRequest.OrgTransData.MerchantId = Encoding.Default.GetBytes(gif.textBox1.Text);

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                            }

                                            // The authorization code is stored as default-encoded
                                            // bytes of the typed text.
                                            if (brp._AuthorizationNumber)
                                            {
                                                gif = new GetInputForm("AUTHORIZATION NUMBER (max 6)", "ABC123", 2);
                                                dr = gif.ShowDialog();

                                                stPaymentRequest.OrgTransData.AuthorizationCode = Encoding.Default.GetBytes(gif.textBox1.Text);

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                            }

                                            
                                            // The transaction reference code is stored as
                                            // default-encoded bytes of the typed text.
                                            if (brp._TransactionReferenceCode)
                                            {
                                                gif = new GetInputForm("REF CODE OF TRANSACTION (max 10)", "1234567890", 2);
                                                dr = gif.ShowDialog();

                                                stPaymentRequest.OrgTransData.referenceCodeOfTransaction = Encoding.Default.GetBytes(gif.textBox1.Text);

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                            }
                                            
                                                

                                            // The prompt offers 1 sale, 2 instalment, 3 point
                                            // sale. Text that fails Byte.TryParse sets
                                            // TransactionType to 0.
                                            if (brp._OriginalTransactionType)
                                            {
                                                gif = new GetInputForm("TYPE 1:SALE 2:INSTALMENT 3:POINT SALE", "1", 2);
                                                dr = gif.ShowDialog();
                                                Byte.TryParse (gif.textBox1.Text, out stPaymentRequest.OrgTransData.TransactionType);

                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                            }

                                            // Text that fails UInt32.TryParse sets
                                            // TransactionAmount to 0.
                                            if (brp._OriginalTransactionAmount)
                                            {
                                                gif = new GetInputForm("ORG TRANSACTION AMOUNT", "0", 2);
                                                dr = gif.ShowDialog();
                                                UInt32.TryParse(gif.textBox1.Text, out stPaymentRequest.OrgTransData.TransactionAmount);
                                                if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                            }

                                            // The instalment count is asked only when the form
                                            // requests it and the TransactionType entered above
                                            // equals the INSTALMENT_SALE_NO_INTEREST value.
                                            if (brp._OriginalInstallmentCount && stPaymentRequest.OrgTransData.TransactionType == (uint)PaymentMethodSubtypes.INSTALMENT_SALE_NO_INTEREST)
                                            {
                                                gif = new GetInputForm("INSTALMENT NUMBER (1-9)", "0", 2);
                                                dr = gif.ShowDialog();
                                            // This first parse runs before the dialog result is
                                            // checked. The result that counts comes from the
                                            // second parse after OK.
                                            UInt16.TryParse (gif.textBox1.Text, out stPaymentRequest.OrgTransData.NumberOfinstallments);

                                            if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                                // After the user confirms, text that is not a count is refused.
                                                if (!UInt16.TryParse(gif.textBox1.Text, out stPaymentRequest.OrgTransData.NumberOfinstallments))
                                                {
                                                    MessageBox.Show("Check Input value...");
                                                    return;
                                                }
                                            }

                                            // The original loyalty amount is parsed with
                                            // Convert.ToUInt32 after OK, so non-numeric text
                                            // throws.
                                            if (brp._OriginalLoyaltyAmount)
                                            {
                                                gif = new GetInputForm("ORG LOYALTY AMOUNT", "0", 2);
                                                dr = gif.ShowDialog();

                                        if (dr != DialogResult.OK)
                                                {
                                                    return;
                                                }
                                                stPaymentRequest.OrgTransData.LoyaltyAmount = Convert.ToUInt32(gif.textBox1.Text);
                                            }

                                                // The prompt asks for the original date as
                                                // YYMMDDHHMM, for example 1510221350.
                                                if (brp._OriginalTransactionDate)
                                                {
                                                    gif = new GetInputForm("ORGINAL DATE YYMMDDHHMM", "1510221350", 2);
                                                    dr = gif.ShowDialog();

                                            // A new five-byte array is allocated each time.
                                            // ConvertStringToHexArray fills it from the typed text
                                            // with length 5.
                                            stPaymentRequest.OrgTransData.TransactionDate = new byte[5];
                                            ConvertStringToHexArray (gif.textBox1.Text, ref stPaymentRequest.OrgTransData.TransactionDate, 5);

                                            if (dr != DialogResult.OK)
                                                    {
                                                        return;
                                                    }
                                                }
                                }

                            // Every bank refund path reaches this prompt, whatever its subtype.
                            // The terminal id is stored as default-encoded bytes before the result
                            // is checked.
                            gif = new GetInputForm("TERMINAL ID (max 8)", "12345678", 2);
                            dr = gif.ShowDialog();

                            stPaymentRequest.terminalId = Encoding.Default.GetBytes(gif.textBox1.Text);

                            if (dr != DialogResult.OK)
                            {
                                return;
                            }

                                // Fixed raw data text. rawDataLen is its byte length, cast to
                                // ushort.
                                stPaymentRequest.rawData = Encoding.Default.GetBytes("RawData from external application for the payment application");
                                stPaymentRequest.rawDataLen = (ushort)stPaymentRequest.rawData.Length;
                                // A fresh id from GenerateUniqueId tags this refund request.
                                stPaymentRequest.BankPaymentUniqueId = GenerateUniqueId();

                                var pstPaymentResponse =
                                    new ST_PAYMENT_RESPONSE();

                                // Sends the refund request and receives the response by ref in a
                                // freshly constructed ST_PAYMENT_RESPONSE.
                                rv = Json_GMPSmartDLL.FP3_FunctionBankingRefundExt(CurrentInterface, ref stPaymentRequest,
                                    ref pstPaymentResponse, 2 * 60 * 1000);

                                setFunctionCallLog("FP3_FunctionBankingRefundExt", rv);

                                // The response is displayed whatever rv is, so a failed call shows
                                // the response as the call left it.
                                DisplayPaymentResponse(pstPaymentResponse);

                                break;

                        }

                    // Bank cancel. This path sets payment type 28, picks a bank application, asks
                    // for terminal id, batch number and STAN, and sends FP3_FunctionBankingRefund.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BANKA_IPTAL:
                        {
                            // Type 28 with subtype 0, amount 0 and currency 949 are set before the
                            // application list is read.
                            stPaymentRequest.typeOfPayment = 28;
                            stPaymentRequest.subtypeOfPayment = 0;
                            stPaymentRequest.payAmount = amountToPay;
                            stPaymentRequest.payAmountCurrencyCode = 949;
                            // This id is replaced by a new GenerateUniqueId call before sending,
                            // so the request carries the later one.
                            stPaymentRequest.BankPaymentUniqueId = GenerateUniqueId();

                            // Same application query as the refund path, with capacity 24. The
                            // returned ui8AppStartIndex is the count listed.
                            rv = Json_GMPSmartDLL.FP3_GetPaymentApplicationInfo(CurrentInterface, ref ui8AppCount, ref ui8AppStartIndex, ref pstPaymentApplicationInfo, 24);
                            setFunctionCallLog("FP3_GetPaymentApplicationInfo", rv);
                            if (rv != 0)
                            {
                                HandleErrorCode(rv);
                                return;
                            }

                            if (ui8AppStartIndex == 0)
                            {
                                MessageBox.Show("ÖKC Üzerinde Ödeme Uygulanaması Bulunamadı", "HATA", MessageBoxButtons.OK);
                                return;
                            }

                            paf = new PaymentAppForm(ui8AppStartIndex, pstPaymentApplicationInfo);
                            dr = paf.ShowDialog();
                            if (dr != DialogResult.OK)
                            {
                                return;
                            }

                            if (paf.pstPaymentApplicationInfoSelected == null)
                            {
                                MessageBox.Show("Select BANK first...");
                                return;
                            }
                            if ((paf.pstPaymentApplicationInfoSelected.u16BKMId).Equals(null))
                            {
                                stPaymentRequest.bankBkmId = 0;
                            }
                            else
                            {
                                stPaymentRequest.bankBkmId = paf.pstPaymentApplicationInfoSelected.u16BKMId;
                            }

                            // The terminal id is stored as default-encoded bytes. A cancel returns
                            // before the request is used.
                            gif = new GetInputForm("TERMINAL ID (max 8)", "12345678", 2);
                            dr = gif.ShowDialog();

                            stPaymentRequest.terminalId = Encoding.Default.GetBytes(gif.textBox1.Text);

                            if (dr != DialogResult.OK)
                            {
                                return;
                            }

                            gif = new GetInputForm("BATCH NO", "0", 2);
                            dr = gif.ShowDialog();
                            // The batch and STAN numbers are parsed once their dialog is confirmed.
                            if (dr != DialogResult.OK)
                            {
                                return;
                            }
                            // Convert.ToUInt32 throws on empty or non-numeric text, for example if
                            // the default "0" is erased.
                            stPaymentRequest.batchNo = Convert.ToUInt32(gif.textBox1.Text);

                            gif = new GetInputForm("STAN NO", "0", 2);
                            dr = gif.ShowDialog();

                            if (dr != DialogResult.OK)
                            {
                                return;
                            }
                            // The STAN is parsed the same way as the batch number.
                            stPaymentRequest.stanNo = Convert.ToUInt32(gif.textBox1.Text);

                            stPaymentRequest.rawData = Encoding.Default.GetBytes("RawData from external application for the payment application");
                            stPaymentRequest.rawDataLen = (ushort)stPaymentRequest.rawData.Length;
                            stPaymentRequest.BankPaymentUniqueId = GenerateUniqueId();

                            // Sends the cancel with no response structure. Only the status in rv
                            // is kept.
                            rv = Json_GMPSmartDLL.FP3_FunctionBankingRefund(CurrentInterface, ref stPaymentRequest, 2 * 60 * 1000);
                            setFunctionCallLog("FP3_FunctionBankingRefund", rv);

                            break;


                        }

                    // Opens the cash drawer. It takes no input and has no timeout.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_CEKMECE_ACMA:
                        {
                            rv = GMPSmartDLL.FP3_FunctionOpenDrawer(CurrentInterface);
                            setFunctionCallLog("FP3_FunctionOpenDrawer", rv);
                            break;
                        }

                    // Bank end-of-day for the bank whose BKM id is entered.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_BANKA_GUN_SONU:
                        {
                            UInt16 pu16BkmId = 0;
                            UInt16 pu16BatchCount = 0;

                            // The BKM ID entered selects which bank runs end-of-day. It is parsed
                            // once the dialog is confirmed.
                            gif = new GetInputForm("BKM ID", "0", 2);
                            dr = gif.ShowDialog();
                            if (dr != DialogResult.OK)
                            {
                                return;
                            }
                            // Convert.ToUInt16 accepts 0 to 65535 and throws on anything else.
                            pu16BkmId = Convert.ToUInt16(gif.textBox1.Text);

                            // Room for 24 per-bank results. The call fills it and writes the batch
                            // count into pu16BatchCount by ref, and neither is displayed here.
                            var apstMultipleBankResponses
                                = new ST_MULTIPLE_BANK_RESPONSE[24];

                            rv = Json_GMPSmartDLL.FP3_FunctionBankingBatch(CurrentInterface, pu16BkmId, ref pu16BatchCount,
                                ref apstMultipleBankResponses, 2 * 60 * 1000);
                            setFunctionCallLog("FP3_FunctionBankingBatch", rv);

                            break;
                        }

                    // Loads bank parameters. Only the timeout is passed.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_BANKA_PARAM_YUKLE:
                        {
                            rv = GMPSmartDLL.FP3_FunctionBankingParameter(CurrentInterface, 2 * 60 * 1000);
                            setFunctionCallLog("FP3_FunctionBankingParameter", rv);
                            break;
                        }

                    // Loads the terminal's own parameters. Only the timeout is passed.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_PARAM_YUKLE:
                        {
                            rv = GMPSmartDLL.FP3_FunctionEcrParameter(CurrentInterface, 2 * 60 * 1000);
                            setFunctionCallLog("FP3_FunctionEcrParameter", rv);
                            break;
                        }

                    // Runs the device's NTP check. It needs no parameters.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_NTP_CHECK:
                        {
                            rv = GMPSmartDLL.FP3_FunctionNTP_Check(CurrentInterface);
                            setFunctionCallLog("FP3_FunctionNTP_Check", rv);
                            break;
                        }

                    // Ejects the paper. It needs no parameters.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_PAPER_EJECT:
                        {
                            rv = GMPSmartDLL.FP3_FunctionPaperEject(CurrentInterface);
                            setFunctionCallLog("FP3_FunctionPaperEject", rv);
                            break;
                        }


                    // Looks up a payment by the id typed or picked in comboBoxUniquId, trimmed of
                    // surrounding spaces.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_CHECK_PAYMENT_STATUS:
                        {
                            var paymentResponse = new ST_PAYMENT_RESPONSE();
                            // The id goes to the device as a char array. The response is displayed
                            // whatever status comes back.
                            rv = Json_GMPSmartDLL.FP3_FunctionPaymentCheck(CurrentInterface, comboBoxUniquId.Text.Trim().ToCharArray(), ref paymentResponse, 2*60*1000);
                        setFunctionCallLog ("FP3_FunctionPaymentCheck", rv);
                        DisplayPaymentResponse (paymentResponse);
                            break;
                        }


                    // All report functions share this parameter block. Three of them have their
                    // own read calls, and the rest go through FP3_FunctionReports with the flag
                    // value as the function code.
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_X_RAPOR:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_MALI_RAPOR:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_EKU_RAPOR:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_MALI_KUMULATIF:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SON_FIS_KOPYA:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SON_KOPYA:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_IKI_TARIH_ARASI:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_FISTEN_FISE:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_DETAIL:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_EKU_RAPOR_SUMMARY:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_AYLIK_RAPOR_GONDER:
                    case FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER_P16:
                        {
                            // Each range box is parsed only when it is non-empty, so a blank box
                            // leaves its field as constructed. A box that holds non-numeric text
                            // makes Convert.ToUInt32 throw.
                            if (m_ZNo_Start.Text != "")
                            {
                                stFunctionParameters.start.ZNo = Convert.ToUInt32(m_ZNo_Start.Text);
                            }
                            if (m_ZNo_Finish.Text != "")
                            {
                                stFunctionParameters.finish.ZNo = Convert.ToUInt32(m_ZNo_Finish.Text);
                            }
                            if (m_FNo_Start.Text != "")
                            {
                                stFunctionParameters.start.FNo = Convert.ToUInt32(m_FNo_Start.Text);
                            }
                            if (m_FNo_Finish.Text != "")
                            {
                                stFunctionParameters.finish.FNo = Convert.ToUInt32(m_FNo_Finish.Text);
                            }
                            if (m_EkuNo.Text != "")
                            {
                                stFunctionParameters.EKUNo = Convert.ToUInt32(m_EkuNo.Text);
                            }

                            // The supervisor password starts empty. An empty password from the
                            // PassForm skips the generic report call below, and then nothing is
                            // sent.
                            stFunctionParameters.Password.supervisor = "";
                            PassForm pasf = new PassForm();
                            // The dialog result is ignored. Only m_PASS is read afterwards.
                            pasf.ShowDialog();
                            if (pasf.m_PASS != "")
                            {
                                stFunctionParameters.Password.supervisor = pasf.m_PASS;
                            }
                            // With checkBox1 checked, the start and end pickers fill the date and
                            // time fields. Otherwise those fields stay as constructed.
                            if (checkBox1.Checked)
                            {
                        stFunctionParameters.start.date.day = (byte)(m_Date_Start.Value.Day);
                        stFunctionParameters.start.date.month = (byte)(m_Date_Start.Value.Month);
                                // The year is cut to two digits. For example, 2015 becomes "2015",
                                // then Substring(2, 2) gives "15", then the byte 15.
                                stFunctionParameters.start.date.year = Convert.ToByte((m_Date_Start.Value.Year).ToString().Substring(2, 2));
                                stFunctionParameters.start.time.hour = (byte)(m_Date_Start.Value.Hour);
                                stFunctionParameters.start.time.minute = (byte)(m_Date_Start.Value.Minute);
                                stFunctionParameters.start.time.second = (byte)(m_Date_Start.Value.Second);
                                stFunctionParameters.finish.date.day = (byte)(m_Date_Finish.Value.Day);
                        stFunctionParameters.finish.date.month = (byte)(m_Date_Finish.Value.Month);
                    
                                stFunctionParameters.finish.date.year = Convert.ToByte((m_Date_Finish.Value.Year).ToString().Substring(2, 2));
                                stFunctionParameters.finish.time.hour = (byte)(m_Date_Finish.Value.Hour);
                                stFunctionParameters.finish.time.minute = (byte)(m_Date_Finish.Value.Minute);
                                stFunctionParameters.finish.time.second = (byte)(m_Date_Finish.Value.Second);
                            }

                            // The Z report is read into ST_Z_REPORT and displayed only when the
                            // call returns 0. This branch runs even with an empty password.
                            if (functionFlags == FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER)
                            {
                                var stZReport = new ST_Z_REPORT();
                                rv = Json_GMPSmartDLL.FP3_FunctionReadZReport(CurrentInterface, ref stFunctionParameters, ref stZReport, 2*60*1000);
                        setFunctionCallLog ("FP3_FunctionReadZReport", rv);
                        if (rv == 0)
                                {
                            DisplayZReport(stZReport);
                                }
                            }
                            else if (functionFlags == FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_Z_RAPOR_GONDER_P16)
                            {
                                // The P16 Z report goes through its own call and structure, and is
                                // displayed only when the call returns 0.
                                var stZReportP16 = new ST_Z_REPORT_P16();
                                rv = Json_GMPSmartDLL.FP3_FunctionReadZReportP16(CurrentInterface, ref stFunctionParameters, ref stZReportP16, 2 * 60 * 1000);
                                if (rv == 0)
                                {
                                    DisplayZReportP16(stZReportP16);
                                }
                            }
                            else if (functionFlags == FunctionFlags.GMP_EXT_DEVICE_FUNC_BIT_AYLIK_RAPOR_GONDER)
                            {
                                // The monthly report is read into ST_DM_REPORT and shown only when
                                // the call returns 0.
                                var stDmReport = new ST_DM_REPORT();
                                rv = Json_GMPSmartDLL.FP3_FunctionReadDM_Report(CurrentInterface, ref stFunctionParameters, ref stDmReport, 2*60*1000);
                        setFunctionCallLog ("FP3_FunctionReadDM_Report", rv);
                        if (rv == 0)
                                {
                            DisplayDM_Report(stDmReport);
                                }

                            }
                            else if (pasf.m_PASS != "")
                            {
                                // The remaining report flags are passed as an int function code
                                // together with the filled parameter block.
                                rv = Json_GMPSmartDLL.FP3_FunctionReports(CurrentInterface, (int)functionFlags, ref stFunctionParameters, 2 * 60 * 1000);
                                setFunctionCallLog("FP3_FunctionReports", rv);

                            }
                            break;
                        }
                    }

                // Reached by every case that breaks out of the switch, with the last rv. The VAS
                // path calls it a second time when the list query has already failed. Paths that
                // return early never get here.
                HandleErrorCode(rv);
            }


        }
    }
}
