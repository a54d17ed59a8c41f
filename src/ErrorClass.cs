/*
 * Turns a device error code into text, shows it on the shared form's label and appends most codes
 * to a log file. The message comes from GMPSmartDLL. A fixed set of codes replace it with their
 * own text, and code 0 shows a green "HAZIR". Some codes then return before anything is logged.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace fenvilin.Ingenico
{
    public class ErrorClass
    {

        /// <summary>
        /// Must be assigned before DisplayErrorMessage runs, since its label is written on every
        /// call.
        /// </summary>
        public static Form1 errorForm;

        /// <summary>
        /// Bu fonksiyon hataları yaratır / ekrana yazar / dosyalara yazar.
        /// </summary> 
        public static void DisplayErrorMessage(String functionName, UInt32 errorCode)
        {
           
            Byte[] errorMessage = new Byte[256];
           
            //Metodlardan gelen hata kodları, metin olarak log dosyasına kaydedilmiştir.Hata kodunun manasını görmek için log dosyasına bakınız.
            GMPSmartDLL.GetErrorMessage(errorCode, errorMessage);
            // The 256-byte buffer is decoded, and its null padding is removed.
            string errorText = GMP_Tools.SetEncoding(errorMessage).Replace("\0", string.Empty);

            string StrErrString = errorText;

            if (errorCode == 61468)
            {
                StrErrString = "61468 " + "ÖKC Meşgul / Satış Ekranında Değil. Lütfen yazarkasayı Satış Kasiyer konumuna alınız!";
            }

            if (errorCode == 61467)
            {
                StrErrString = "61467" + " ÖKC Bilgi Alınamadı";
            }

            if (errorCode == 61472)
            {
                StrErrString = "61472" + " Eşleşme Gerekiyor";
            }


            if (errorCode == 61443)
            {
                StrErrString = "61443" + " Haberleşme Zaman Aşımı";
            }

            if (errorCode == 2358)
            {
                StrErrString = "2358" + " Fiş Bulunamadı. İşlemi Tekrarlayın.";
            }

            if (errorCode == 2341)
            {
                StrErrString = "Başarısız. İşlemi Tekrarlayın.";
            }

            if (errorCode == 2317)
            {
                StrErrString = "2317" + " Hatalı. İşlemi Tekrarlayın.";
            }

            if (errorCode == 32)
            {
                StrErrString = "32" + " ÖKC de KAĞIT BİTTİ";
            }

            if (errorCode == 2333)
            {
                StrErrString = "2333" + " GMP Hizmeti bulunamadı! Lütfen Gmp Hizmeti satın aldığınızdan emin olunuz!";
            }
            if (errorCode == 61440)
            {
                StrErrString = "61440" + " Yazarkasa bağlantısı sağlanamadı! Lütfen ip kontrolü yapınız!";
            }
            // The colour is reset first, so a green left by an earlier success does not carry over
            // to an error.
            ErrorClass.errorForm.label1.ResetForeColor();
            if (errorCode == 0)
            {
                ErrorClass.errorForm.label1.ForeColor= Color.Green;
                StrErrString = "HAZIR";
            }

            ErrorClass.errorForm.label1.Text = StrErrString;

            // Codes 2085, 2086, 32 and 61445 update the label only and are never logged.
            if ((errorCode == 2086) || (errorCode == 2085))
            {
                return;
            }
            if (errorCode == 32)
            {
                return;
            }

            if (errorCode == 61445)
            {
                return;
            }
            // Success, 2317 and 2021 are also left out of the log.
            switch (errorCode)
            {
                case (int)Errors.GMP_SUCCESS:
                    break;

                case 2317:
                    break;

                case 2021:
                    break;
                default:
                    // The log gets the device text, not the override. Code 2358 becomes "Hata =
                    // 0x0936 : " plus that text, because X2 yields 936 and PadLeft widens it to
                    // four digits.
                    var now = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                    StreamWriter yazici = new StreamWriter("zenvofenIngenicolog.txt", true);
                   
                    yazici.WriteLine("HATA:" + now + "");
                    yazici.WriteLine("Hata = 0x" + errorCode.ToString("X2").PadLeft(4, '0') + " : " + errorText);

                    yazici.Close();
                    break;
            }





        }
    }
}
