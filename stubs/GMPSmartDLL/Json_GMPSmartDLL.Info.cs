// Stand-in for the vendor's GMP3 wrapper and the ÖKC (fiscal cash register); not the real one.
// Device information, applications, bank functions and reports.

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Lib_GMPSmartDLL_Wrapper_v4
{
    public static partial class Json_GMPSmartDLL
    {
        /// <summary>
        /// Like every function in this stub, this ignores the interface handle hInt and any timeout
        /// and sends nothing; it answers from the in-process Device state. The real library talks
        /// to the ÖKC that the handle addresses and waits up to the timeout for its reply.
        /// </summary>
        public static uint FP3_GetPaymentApplicationInfo(uint hInt, ref byte total, ref byte received, ref ST_PAYMENT_APPLICATION_INFO[] applications, int max)
        {
            received = FillApps(Device.PaymentApps.Take(max).ToList(), ref applications);
            total = (byte)Device.PaymentApps.Count;
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_GetVasApplicationInfo(uint hInt, ref byte total, ref byte received, ref ST_PAYMENT_APPLICATION_INFO[] applications, ushort vasType)
        {
            List<ST_PAYMENT_APPLICATION_INFO> apps = Device.VasApps.Where(a => a.AppType == vasType).ToList();
            received = FillApps(apps, ref applications);
            total = (byte)apps.Count;
            return GMPSmartDLL.GMP_OK;
        }

        private static byte FillApps(List<ST_PAYMENT_APPLICATION_INFO> apps, ref ST_PAYMENT_APPLICATION_INFO[] target)
        {
            target = target ?? new ST_PAYMENT_APPLICATION_INFO[apps.Count];
            int count = Math.Min(apps.Count, target.Length);
            for (int i = 0; i < count; i++)
            {
                target[i] = target[i] ?? new ST_PAYMENT_APPLICATION_INFO();
                target[i].u16BKMId = apps[i].u16BKMId;
                target[i].u16AppId = apps[i].u16AppId;
                target[i].AppType = apps[i].AppType;
                target[i].name = apps[i].name;
            }
            return (byte)count;
        }

        public static uint FP3_GetVasLoyaltyServiceInfo(uint hInt, ref byte total, ref byte received, ref ST_LOYALTY_SERVICE_INFO[] services, ushort appId)
        {
            List<ST_LOYALTY_SERVICE_INFO> list = Device.LoyaltyServices.Where(s => s.u16AppId == appId).ToList();
            services = services ?? new ST_LOYALTY_SERVICE_INFO[list.Count];
            int count = Math.Min(list.Count, services.Length);
            for (int i = 0; i < count; i++)
            {
                services[i] = services[i] ?? new ST_LOYALTY_SERVICE_INFO();
                services[i].u16AppId = list[i].u16AppId;
                services[i].ServiceId = list[i].ServiceId;
                services[i].name = list[i].name;
            }
            total = (byte)list.Count;
            received = (byte)count;
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_FunctionVasPaymentRefund(uint hInt, ref ST_PAYMENT_REQUEST request, int timeout)
        {
            ushort id = request == null ? (ushort)0 : request.bankBkmId;
            ST_PAYMENT_APPLICATION_INFO app = Device.VasApps.FirstOrDefault(a => a.u16BKMId == id || a.u16AppId == id);
            if (app == null)
            {
                return Device.NoPaymentApp;
            }
            Device.Print(null, new string('-', Device.PaperWidth), Device.Center("IADE"), app.name,
                Device.Row("TUTAR", Device.Amount(request.payAmount)), new string('-', Device.PaperWidth));
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_FunctionBankingRefund(uint hInt, ref ST_PAYMENT_REQUEST request, int timeout)
        {
            ST_PAYMENT_RESPONSE response = null;
            return FP3_FunctionBankingRefundExt(hInt, ref request, ref response, timeout);
        }

        // A refund (or, with type 28, a void) through a bank application. The original payment is
        // found by its bank unique id, or by batch and STAN; a void needs it, a refund of amount 0
        // takes its amount. The refund is kept under the request's own unique id.
        public static uint FP3_FunctionBankingRefundExt(uint hInt, ref ST_PAYMENT_REQUEST request, ref ST_PAYMENT_RESPONSE response, int timeout)
        {
            if (request == null)
            {
                return Device.InvalidValue;
            }
            ST_PAYMENT_REQUEST r = request;
            ST_PAYMENT_APPLICATION_INFO app = r.bankBkmId == 0 ? Device.PaymentApps[0] : Device.PaymentApps.FirstOrDefault(a => a.u16BKMId == r.bankBkmId);
            if (app == null)
            {
                return Device.NoPaymentApp;
            }
            BankRecord original = Device.BankRecords.FirstOrDefault(b => !b.Voided && b.Payment.stBankPayment.bkmId == app.u16BKMId
                && (b.UniqueId == r.BankPaymentUniqueId || (b.BatchNo == r.batchNo && b.Payment.stBankPayment.stan == r.stanNo)));
            bool isVoid = r.typeOfPayment == BankVoidType;
            if (isVoid && original == null)
            {
                return Device.NotFound;
            }
            uint amount = r.payAmount != 0 || original == null ? r.payAmount : original.Payment.payAmount;
            if (amount == 0)
            {
                return Device.InvalidValue;
            }
            if (isVoid)
            {
                original.Voided = true;
            }
            ST_PAYMENT refund = BankPayment(app, amount, r.typeOfPayment, r.BankPaymentUniqueId, r.numberOfinstallments);
            Device.Print(null, new string('-', Device.PaperWidth), Device.Center(isVoid ? "IPTAL" : "IADE"), app.name,
                Device.Row("TUTAR", Device.Amount(amount)), "ONAY KODU: " + refund.stBankPayment.authorizeCode,
                "ISLEM NO: " + refund.stBankPayment.referenceCodeOfTransaction, new string('-', Device.PaperWidth));
            response = Response(refund, false, response);
            return GMPSmartDLL.GMP_OK;
        }

        private static ST_PAYMENT_RESPONSE Response(ST_PAYMENT payment, bool voided, ST_PAYMENT_RESPONSE response)
        {
            response = response ?? new ST_PAYMENT_RESPONSE();
            response.payAmount = payment.payAmount;
            response.flags = voided ? 1u : 0u;
            response.typeOfPayment = payment.typeOfPayment;
            response.stBankPayment = payment.stBankPayment;
            return response;
        }

        // Bank end of day: each application's (or one BKM id's) current batch is closed.
        public static uint FP3_FunctionBankingBatch(uint hInt, ushort bkmId, ref ushort count, ref ST_MULTIPLE_BANK_RESPONSE[] responses, int timeout)
        {
            List<ST_PAYMENT_APPLICATION_INFO> apps = Device.PaymentApps.Where(a => bkmId == 0 || a.u16BKMId == bkmId).ToList();
            if (apps.Count == 0)
            {
                return Device.NoPaymentApp;
            }
            responses = responses ?? new ST_MULTIPLE_BANK_RESPONSE[apps.Count];
            count = 0;
            Device.Print(null, new string('-', Device.PaperWidth), Device.Center("BANKA GUN SONU"));
            foreach (ST_PAYMENT_APPLICATION_INFO app in apps.Take(responses.Length))
            {
                uint batch = BatchNo(app);
                List<BankRecord> records = Device.BankRecords.Where(b => b.Payment.stBankPayment.bkmId == app.u16BKMId && b.BatchNo == batch
                    && !b.Voided && b.Payment.typeOfPayment == (ulong)EPayment.PAYMENT_MULTINET).ToList();
                ST_MULTIPLE_BANK_RESPONSE response = responses[count] ?? new ST_MULTIPLE_BANK_RESPONSE();
                response.bkmId = app.u16BKMId;
                response.bankName = app.name;
                response.batchNo = batch;
                response.retcode = GMPSmartDLL.GMP_OK;
                response.totalCount = (ushort)records.Count;
                response.totalAmount = (uint)records.Sum(b => (long)b.Payment.payAmount);
                responses[count++] = response;
                Device.BankBatch[app.u16BKMId] = batch + 1;
                Device.Print(null, Device.Row(app.name + " GRUP " + batch, response.totalCount + " ADET  " + Device.Amount(response.totalAmount)));
            }
            Device.Print(null, new string('-', Device.PaperWidth));
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_FunctionPaymentCheck(uint hInt, char[] uniqueId, ref ST_PAYMENT_RESPONSE response, int timeout)
        {
            string id = uniqueId == null ? "" : new string(uniqueId).Trim('\0', ' ');
            BankRecord record = Device.BankRecords.LastOrDefault(b => b.UniqueId == id);
            if (record == null)
            {
                return Device.NotFound;
            }
            response = Response(record.Payment, record.Voided, response);
            return GMPSmartDLL.GMP_OK;
        }

        /// <summary>
        /// Status, ECR mode and cashier number are fixed values here, and the date and time come
        /// from the host's clock. A real device reports its own state and its own clock.
        /// </summary>
        public static uint FP3_Echo(uint hInt, ref ST_ECHO echo, int timeout)
        {
            echo = echo ?? new ST_ECHO();
            echo.status = 0;
            echo.ecrMode = 1;
            echo.activeCashierNo = 1;
            echo.activeCashier = Device.Cashiers[0];
            echo.date = DateTime.Now.ToString("dd.MM.yyyy");
            echo.time = DateTime.Now.ToString("HH:mm:ss");
            return GMPSmartDLL.GMP_OK;
        }

        /// <summary>
        /// Pairing here always succeeds without any exchange with a device and returns a fixed
        /// brand, model and serial number. The real call pairs with the connected ÖKC and reports
        /// that device's identity.
        /// </summary>
        public static uint FP3_StartPairingInit(uint hInt, ref ST_GMP_PAIR pair, ref ST_GMP_PAIR_RESP response)
        {
            response = response ?? new ST_GMP_PAIR_RESP();
            response.ErrorCode = 0;
            response.szEcrBrand = "OKC";
            response.szEcrModel = "STAND-IN";
            response.szEcrSerialNumber = "SI00000001";
            Device.Paired = true;
            return GMPSmartDLL.GMP_OK;
        }

        // Unique ids of the receipts printed (finished or voided), a page from offset on.
        public static uint FP3_FunctionGetUniqueIdList(uint hInt, ref ST_UNIQUE_ID[] list, ushort max, ushort offset, ref ushort total, ref ushort received, int timeout)
        {
            List<byte[]> ids = Device.Journal.Where(j => !j.IsZ).Select(j => j.UniqueId).ToList();
            list = list ?? new ST_UNIQUE_ID[max];
            int count = Math.Max(0, Math.Min(Math.Min(max, list.Length), ids.Count - offset));
            for (int i = 0; i < count; i++)
            {
                list[i] = list[i] ?? new ST_UNIQUE_ID();
                list[i].uniqueId = (byte[])ids[offset + i].Clone();
            }
            total = (ushort)ids.Count;
            received = (ushort)count;
            return GMPSmartDLL.GMP_OK;
        }

        /// <summary>
        /// The function argument is ignored, and the version, description and hardware strings and
        /// the 8 MB capacity are constants in this stub. The real call reads them from the device's
        /// journal module. Only the last record and the used area are derived from Device.Journal.
        /// </summary>
        public static uint FP3_FunctionEkuReadInfo(uint hInt, int function, ref ST_EKU_MODULE_INFO info, int timeout)
        {
            info = info ?? new ST_EKU_MODULE_INFO();
            info.Device.szSoftVersion = "1.0.0";
            info.Device.szHardVersion = "1.0";
            info.Device.szCompileDate = "01.12.2025";
            info.Device.szDescription = "OKC STAND-IN";
            info.Device.szHardwareReference = "SI-EKU-01";
            info.Device.szHardwareSerial = "SI00000001";
            info.Device.szCpuID = "00000001";
            JournalEntry last = Device.Journal.LastOrDefault();
            if (last != null)
            {
                info.Eku.LastRecord.ZNo = last.ZNo;
                info.Eku.LastRecord.FNo = last.FNo;
                info.Eku.LastRecord.Type = (byte)(last.IsZ ? 1 : 0);
                info.Eku.LastRecord.DateTime = last.Time.ToString("dd.MM.yyyy HH:mm");
            }
            info.Eku.DataUsedArea = JournalBytes();
            info.Eku.DataFreeArea = 8 * 1024 * 1024 - info.Eku.DataUsedArea;
            info.Eku.HeaderUsed = (ushort)(Device.Header.index + 1);
            info.Eku.HeaderTotal = Device.HeaderMax;
            return GMPSmartDLL.GMP_OK;
        }

        private static uint JournalBytes()
        {
            return (uint)Device.Journal.Sum(j => j.Lines.Sum(l => Encoding.UTF8.GetByteCount(l) + 2));
        }

        // 0xDFEE76: EKU module, 0xDFEE75: fiscal module.
        public static uint FP3_FunctionModuleReadInfo(uint hInt, uint tag, ref ST_MODULE_USAGE_INFO info, int timeout)
        {
            if (tag != 0xDFEE76 && tag != 0xDFEE75)
            {
                return Device.InvalidValue;
            }
            info = info ?? new ST_MODULE_USAGE_INFO();
            bool eku = tag == 0xDFEE76;
            info.szHardwareReference = eku ? "SI-EKU-01" : "SI-MALI-01";
            info.szHardwareSerial = eku ? "SE00000001" : "SM00000001";
            info.DataUsedArea = eku ? JournalBytes() : (uint)Device.Journal.Count(j => j.IsZ) * 64;
            info.DataFreeArea = (eku ? 8u * 1024 * 1024 : 64u * 1024) - info.DataUsedArea;
            info.MapUsedArea = (uint)Device.Journal.Count * 16;
            info.MapFreeArea = 64 * 1024 - info.MapUsedArea;
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_GetTaxRates(uint hInt, ref int total, ref int received, ref ST_TAX_RATE[] taxRates, uint max)
        {
            taxRates = taxRates ?? new ST_TAX_RATE[Device.TaxRates.Length];
            received = (int)Math.Min(Math.Min(Device.TaxRates.Length, max), taxRates.Length);
            for (int i = 0; i < received; i++)
            {
                taxRates[i] = taxRates[i] ?? new ST_TAX_RATE();
                taxRates[i].taxRate = Device.TaxRates[i];
            }
            total = Device.TaxRates.Length;
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_GetDepartments(uint hInt, ref int total, ref int received, ref ST_DEPARTMENT[] departments, uint max)
        {
            departments = departments ?? new ST_DEPARTMENT[Device.DeptTax.Length];
            received = (int)Math.Min(Math.Min(Device.DeptTax.Length, max), departments.Length);
            for (int i = 0; i < received; i++)
            {
                departments[i] = departments[i] ?? new ST_DEPARTMENT();
                departments[i].szDeptName = DeptName(i);
                departments[i].u8TaxIndex = Device.DeptTax[i];
                departments[i].iUnitType = 1;
                departments[i].u64Price = 0;
                departments[i].iCurrencyType = 949;
                departments[i].u64Limit = 0;
                departments[i].bLuchVoucher = false;
            }
            total = Device.DeptTax.Length;
            return GMPSmartDLL.GMP_OK;
        }

        private static string DeptName(int index)
        {
            return "KISIM " + (index + 1);
        }

        public static uint FP3_GetCurrencyProfile(uint hInt, ref ST_EXCHANGE_PROFILE[] profiles)
        {
            profiles = profiles ?? new ST_EXCHANGE_PROFILE[Device.Profiles.Count];
            for (int i = 0; i < profiles.Length; i++)
            {
                profiles[i] = profiles[i] ?? new ST_EXCHANGE_PROFILE();
                if (i < Device.Profiles.Count)
                {
                    profiles[i].ProfileName = Device.Profiles[i].ProfileName;
                    profiles[i].IsActive = Device.Profiles[i].IsActive;
                    profiles[i].NumberOfCurrency = Device.Profiles[i].NumberOfCurrency;
                    profiles[i].ExchangeRecords = Device.Profiles[i].ExchangeRecords;
                }
            }
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_SetCurrencyProfile(uint hInt, string profileName, int timeout)
        {
            if (!Device.Profiles.Any(p => p.ProfileName == profileName))
            {
                return Device.InvalidValue;
            }
            foreach (ST_EXCHANGE_PROFILE profile in Device.Profiles)
            {
                profile.IsActive = profile.ProfileName == profileName;
            }
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_GetCashierTable(uint hInt, ref ushort total, ref ST_CASHIER[] cashiers, ushort max)
        {
            cashiers = cashiers ?? new ST_CASHIER[Device.Cashiers.Length];
            total = (ushort)Math.Min(Math.Min(Device.Cashiers.Length, max), cashiers.Length);
            for (int i = 0; i < total; i++)
            {
                cashiers[i] = cashiers[i] ?? new ST_CASHIER();
                cashiers[i].index = (ushort)(i + 1);
                cashiers[i].name = Device.Cashiers[i];
            }
            return GMPSmartDLL.GMP_OK;
        }

        public static uint FP3_GetTicketHeader(uint hInt, ushort index, ref ST_TICKET_HEADER header, ref ushort max, int timeout)
        {
            header = CopyHeader(Device.Header, header ?? new ST_TICKET_HEADER());
            max = Device.HeaderMax;
            return GMPSmartDLL.GMP_OK;
        }

        // Needs the supervisor password; each change takes the next of HeaderMax header slots.
        public static uint FP3_FunctionChangeTicketHeader(uint hInt, string password, ref ushort max, ref ushort used, ref ST_TICKET_HEADER header, int timeout)
        {
            if (password != Device.Password)
            {
                return Device.WrongPassword;
            }
            if (header == null || Device.Header.index + 1 >= Device.HeaderMax)
            {
                return Device.InvalidValue;
            }
            ushort index = (ushort)(Device.Header.index + 1);
            Device.Header = CopyHeader(header, new ST_TICKET_HEADER());
            Device.Header.index = index;
            header.index = index;
            max = Device.HeaderMax;
            used = (ushort)(index + 1);
            return GMPSmartDLL.GMP_OK;
        }

        private static ST_TICKET_HEADER CopyHeader(ST_TICKET_HEADER from, ST_TICKET_HEADER to)
        {
            to.index = from.index;
            to.szMerchName1 = from.szMerchName1;
            to.szMerchName2 = from.szMerchName2;
            to.szMerchAddr1 = from.szMerchAddr1;
            to.szMerchAddr2 = from.szMerchAddr2;
            to.szMerchAddr3 = from.szMerchAddr3;
            to.VATOffice = from.VATOffice;
            to.VATNumber = from.VATNumber;
            to.MersisNo = from.MersisNo;
            to.TicariSicilNo = from.TicariSicilNo;
            to.WebAddress = from.WebAddress;
            return to;
        }

        public static uint FP3_GetAllowedKDVInfo(uint hInt, ref ST_ALLOWED_KDV_INFO info, int timeout)
        {
            info = info ?? new ST_ALLOWED_KDV_INFO();
            info.KdvCount = (byte)Device.TaxRates.Length;
            info.KdvList = (ushort[])Device.TaxRates.Clone();
            return GMPSmartDLL.GMP_OK;
        }

        /// <summary>
        /// The NACE list is a fixed pair of codes here, not the activity codes configured on a
        /// device.
        /// </summary>
        public static uint FP3_GetNACEInfo(uint hInt, ref ST_NACE_INFO info, int timeout)
        {
            info = info ?? new ST_NACE_INFO();
            info.NaceList = new[] { "56.10.01", "56.30.01" };
            info.NaceCount = (byte)info.NaceList.Length;
            return GMPSmartDLL.GMP_OK;
        }
    }
}
