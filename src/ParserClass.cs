/*
 * Writes the device details as labelled lines through Form1.instance.TransactionInfo, one call per
 * line.
 */
namespace fenvilin.Ingenico
{
    /// <summary>
    /// Shows the device's pairing and echo answers in the transaction list.
    /// </summary>
    public static class ParserClass
    {
        public static void DisplayEcrStatus(ST_GMP_PAIR_RESP pairingResp, ST_ECHO echo)
        {
            Form1 form = Form1.instance;

            // Without a pairing response, the brand, model and serial lines are left out and only
            // the echo lines appear.
            if (pairingResp != null)
            {
                form.TransactionInfo("ÖKC Marka    : " + pairingResp.szEcrBrand);
                form.TransactionInfo("ÖKC Model    : " + pairingResp.szEcrModel);
                form.TransactionInfo("ÖKC Sicil No : " + pairingResp.szEcrSerialNumber);
            }

            // The status is printed as four-digit hex; for example, 26 becomes 0x001A.
            form.TransactionInfo("Durum        : 0x" + echo.status.ToString("X4"));
            form.TransactionInfo("Mod          : " + echo.ecrMode);
            form.TransactionInfo("Kasiyer      : " + echo.activeCashierNo + " " + echo.activeCashier);
            form.TransactionInfo("Tarih / Saat : " + echo.date + " " + echo.time);
        }
    }
}
