/*
 * Decides at startup whether the program may keep running, using a license service and a local
 * state file. GetAuthorityControl reads a connection string from a fixed config file and looks up
 * this computer's row to fill _BaseString. When the network and license host answer, it calls
 * CheckLicense, which asks the server through GetL and records the outcome in the state file
 * through DaysToEnd. Offline, it accepts only a state file already marked as activated. The static
 * fields carry values between calls, so _BaseString must be loaded before any file check, and
 * _DefDays and _Runed must be set just before DaysToEnd, because MakeHideFile writes them.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using System.Data;
using System.Data.SqlClient;
using System.Xml;
using System.Linq;
using Microsoft.VisualBasic;

namespace fenvilin.Ingenico
{
    public class DefaultProcess
    {
        /// <summary>
        /// State file beside the executable, holding one line "ticks;days;runed;base" as written by
        /// MakeHideFile and split by CheckHideFile.
        /// </summary>
        private static string _HideFilePath = Application.StartupPath + "\\dmdsti.dmg";

        /// <summary>
        /// Filled from column 1 of this computer's PC_NAME row and stored as the last field of the
        /// state file; a file whose last field differs is not counted.
        /// </summary>
        private static string _BaseString;

        /// <summary>
        /// Day allowance that callers set before a write; CheckHideFile later replaces it with the
        /// remaining-day count.
        /// </summary>
        private static Int32 _DefDays;

        /// <summary>
        /// Flag written to the state file; the value 1 makes CheckHideFile return 99.
        /// </summary>
        private static Int32 _Runed;

        // internet var mı?
        public static bool IsNetwork()
        {
            // The adapter check lets the ping be skipped when no interface is up; any exception,
            // such as a blocked ping, counts as offline.
            try
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                    return false;

                using (var sender = new Ping())
                {
                    var reply = sender.Send("8.8.8.8", 1000); // Google DNS
                    return (reply != null && reply.Status == IPStatus.Success);
                }
            }
            catch
            {
                return false;
            }
        }



        public static bool IsSiteReachable()
        {
            try
            {
                var req = (HttpWebRequest)WebRequest.Create("https://connect.license.example");
                req.Method = "HEAD";
                req.Timeout = 3000;

                // GetResponse throws on non-success statuses and on the 3-second timeout, so those
                // cases reach the catch; only a 200 answer returns true.
                using (var resp = (HttpWebResponse)req.GetResponse())
                {
                    return resp.StatusCode == HttpStatusCode.OK;
                }
            }
            catch
            {
                return false;
            }
        }

        public static async Task<bool> GetAuthorityControl()
        {
            try
            {
                var _ComputerName = SystemInformation.ComputerName;
                string _ConnSTR = "";
                // A failed config read leaves the connection string empty, so the failure shows up
                // at con.Open and is reported by the outer catch.
                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(@"C:\ZENVOFEN\RESPOS\RESPOS.exe.config");
                    var nlnode = xmlDoc.DocumentElement.SelectSingleNode("connectionStrings");
                    _ConnSTR = nlnode.ChildNodes[0].Attributes["connectionString"]?.InnerText;
                }
                catch
                {
                }

                var con = new SqlConnection(_ConnSTR);
                con.Open();

                using (SqlCommand cmd = new
                    SqlCommand("select * from PC_NAME WHERE Name=@Name", con))
                {
                    cmd.Parameters.AddWithValue("@Name", _ComputerName);
                    cmd.CommandTimeout = 0;
                    using (SqlDataReader dr = cmd.ExecuteReader())
                    {
                        // Only the first matching row is used; with no row, _BaseString keeps
                        // whatever it held before.
                        if (dr.Read())
                        {
                            _BaseString = dr[1].ToString();
                        }
                    }
                }
                con.Close();

                bool authControlStatus = true;

                // Online, the server answer decides; offline, only a state file marked as
                // activated lets the program run.
                if (IsNetwork() && IsSiteReachable())
                {
                    if (!(await CheckLicense()))
                    {
                        var now = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                        StreamWriter yazici = new StreamWriter("zenvofenIngenicolog.txt", true);
                        yazici.WriteLine("HATA:" + "LL" + "");

                        yazici.Close();
                        Application.Exit();
                        return false;
                    }
                }
                else
                {
                    // With -1 here, a missing state file is created with -1 and DaysToEnd returns
                    // -1, which fails the 99 check below.
                    DefaultProcess._DefDays = -1;
                    if (DefaultProcess.DaysToEnd() != 99)
                    {
                        System.Windows.Forms.MessageBox.Show("Lisans bulunamadı!", "Dikkat", MessageBoxButtons.OK);
                        Application.Exit();
                        return false;
                    }

                }

                return authControlStatus;
            }
            catch (Exception exc)
            {

                MessageBox.Show(exc.Message, "Hata", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
                return false;
            }
        }

        private static int DaysToEnd(bool? rewrite = false)
        {
            // A first call creates the file from the current statics and returns _DefDays without
            // reading it back, for example 5 in CheckLicense's grace path.
            if (!new FileInfo(_HideFilePath).Exists)
            {
                MakeHideFile();
                return _DefDays;
            }
            // Rewriting first stamps the file with the current time, so the day count restarts
            // from today.
            if (rewrite.GetValueOrDefault())
            {
                MakeHideFile();
            }
            return CheckHideFile();
        }
        private static void MakeHideFile()
        {
            string text = DateTime.Now.Ticks.ToString() + ";";
            text = string.Concat(new string[]
            {
                text,
                _DefDays.ToString(),";" ,_Runed.ToString(),";", _BaseString
            });
            FileReadWrite.WriteFile(_HideFilePath, text);
        }

        private static int CheckHideFile()
        {
            string[] array = FileReadWrite.ReadFile(_HideFilePath).Split(new char[]
            {
                ';'
            });
            // When the last field does not match _BaseString, the current _DefDays is returned
            // unchanged.
            if (_BaseString == array[3])
            {
                int days = Convert.ToInt32(array[1]);
                _Runed = Convert.ToInt32(array[2]);
                if (_Runed == 1)
                {
                    return 99;
                }
                // A stored count of zero or less counts as expired and also resets both statics to
                // -1.
                if (days <= 0)
                {
                    _Runed = -1;
                    _DefDays = -1;
                    return -1;
                }
                // Remaining days are the stored count minus whole calendar days since the write: 5
                // stored three days ago gives 5 - 3 = 2. Abs makes a date in the future count the
                // same way.
                DateTime d = new DateTime(Convert.ToInt64(array[0]));
                long num = DateAndTime.DateDiff(DateInterval.Day, d.Date, DateTime.Now.Date,
                            FirstDayOfWeek.Saturday, FirstWeekOfYear.FirstFullWeek);

                _DefDays = Convert.ToInt32(array[1]);
                num = Math.Abs(num);
                _DefDays = _DefDays - Convert.ToInt32(num);
            }
            return _DefDays;

        }

        public static async Task<JobModel> GetL(string code)
        {
            var model = new JobModel();
            // Fallback answer, returned on a non-success status or an exception; CheckLicense
            // treats Job "hh" as the server giving no verdict.
            model.Job = "hh";
            try
            {
                var strFirst = Uri.EscapeDataString(code);
                var endpoint = $"https://connect.license.example/lsdfd/bbIngenico/?h={strFirst}";

                using (var httpClient = new HttpClient())
                {
                    httpClient.Timeout = TimeSpan.FromSeconds(5);
                    var response = await httpClient.GetAsync(endpoint);
                    if (!response.IsSuccessStatusCode) return model;

                    var content = await response.Content.ReadAsStringAsync();
                    // Date fields in the response are parsed as day.month.year.
                    model = JsonConvert.DeserializeObject<JobModel>(content, new JsonConverter[]
                    {
                        new IsoDateTimeConverter{DateTimeFormat  = "dd.MM.yyyy"}
                    });
                    return model;
                }
            }
            catch (Exception ex)
            {
                var now = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                StreamWriter yazici = new StreamWriter("zenvofenIngenicolog.txt", true);
                yazici.WriteLine("HATA:" + "GetL" + ex.Message);

                yazici.Close();
                // After logging, an exit is requested, but the fallback model is still returned to
                // the caller.
                Application.Exit();
                return model;
            }
        }
        public static async void SaveL()
        {
            var _ConnSTR = "";
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(@"C:\ZENVOFEN\RESPOS\RESPOS.exe.config");
                var nlnode = xmlDoc.DocumentElement.SelectSingleNode("connectionStrings");
                _ConnSTR = nlnode.ChildNodes[0].Attributes["connectionString"]?.InnerText;
            }
            catch
            {
            }

            var con = new SqlConnection(_ConnSTR);
            con.Open();
            DataTable dt = new DataTable();
            using (SqlCommand cmd = new SqlCommand("select * from COMPANIE WHERE BranchCode is NULL ", con))
            {
                cmd.CommandTimeout = 0;
                using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                {
                    using (DataTable dtK = new DataTable())
                    {
                        da.Fill(dtK);
                        dt = dtK;
                    }
                }
            }
            con.Close();
            var r = dt.Rows.GetEnumerator();
            lcModel m1 = new lcModel();
            if (dt != null && dt.Rows.Count > 0)
            {

                // Each row overwrites m1, so only the last row is posted; with no rows, m1 stays
                // empty and nothing is sent.
                while (r.MoveNext())
                {
                    m1 = new lcModel();
                    DataRow rr = (DataRow)r.Current;
                    m1.Name = rr["Name"].ToString();
                    m1.SignBoardName = rr["SignBoardName"].ToString();
                    m1.Address = rr["Address "].ToString();
                    m1.Phone = rr["Phone"].ToString();
                    m1.TaxNo = rr["TaxNo"].ToString();
                    m1.TaxOffice = rr["TaxOffice"].ToString();
                    m1.CityId = Convert.ToInt32(rr["CityId"].ToString());
                    m1.TownId = Convert.ToInt32(rr["TownId"].ToString());
                    // The computer's base string travels in the CreatedOn field.
                    m1.CreatedOn = _BaseString;

                }
            }

            if (!string.IsNullOrEmpty(m1.SignBoardName))
            {


                await PostJsonToServerAsync(new lcModel
                {
                    Name = m1.Name,
                    SignBoardName = m1.SignBoardName,
                    Address = m1.Address,
                    Phone = m1.Phone,
                    TaxNo = m1.TaxNo,
                    TaxOffice = m1.TaxOffice,
                    CityId = m1.CityId,
                    TownId = m1.TownId,
                    CreatedOn = m1.CreatedOn
                });

            }
        }
        /// <summary>
        /// Posts the model as JSON and returns either the response body or an error text; every
        /// exception is caught, so callers must inspect the text to tell success from failure.
        /// </summary>
        public static async Task<string> PostJsonToServerAsync(object model)
        {
            try
            {
                var endpoint = $"https://connect.license.example/lsdfd/ssIngenicoV2/";

                var jsonString = new System.Web.Script.Serialization.JavaScriptSerializer().Serialize(model);
                var content = new StringContent(jsonString, System.Text.Encoding.UTF8, "application/json");

                using (HttpClient httpClient = new HttpClient())
                {
                    HttpResponseMessage response = await httpClient.PostAsync(endpoint, content);

                    if (!response.IsSuccessStatusCode)
                    {
                        return $"Hata (HTTP {(int)response.StatusCode}): {response.ReasonPhrase}";
                    }

                    return await response.Content.ReadAsStringAsync();
                }
            }
            catch (HttpRequestException ex)
            {
                return $"Bağlantı hatası: {ex.Message}";
            }
            catch (TaskCanceledException)
            {
                return "Zaman aşımı!";
            }
            catch (Exception ex)
            {
                return $"Hata: {ex.Message}";
            }
        }
        /// <summary>
        /// Returns true when the server reports an active license, or when it gives no verdict and
        /// the state file still allows more than zero days.
        /// </summary>
        private static async Task<bool> CheckLicense()
        {
            try
            {
                bool license = false;
                var licenseKey = "ab";
                // If this check fails, no branch runs and false is returned.
                if (hModel.hashControl(licenseKey, _BaseString))
                {
                    var gCode = await GetL(hModel.u(licenseKey));
                    license = true;
                    // Grace path: the first call creates the file with 5 days; later calls count
                    // down from that stored date without rewriting it, and zero or less exits.
                    if (gCode.Job == "hh")
                    {
                        license = true;
                        _DefDays = 5;
                        if (DaysToEnd() <= 0)
                        {
                            license = false;
                            Application.Exit();
                        }
                    }
                    else if (!(gCode.IsActive))
                    {
                        license = false;
                        var r = await hModel.ll(licenseKey, _BaseString);
                        // gCode.IsActive is already false in this branch, so this condition always
                        // holds.
                        if (string.IsNullOrEmpty(licenseKey) || !r || !(gCode.IsActive))
                        {
                            Guid o;
                            var gId = System.Guid.TryParse(licenseKey, out o);
                            var m2 = await GetL(hModel.u(licenseKey));

                            // SaveL is async void, so the post is not awaited before the exit
                            // below.
                            if (string.IsNullOrEmpty(m2.Job))
                            {
                                SaveL();
                            }
                            // Writing runed 0 and days 0 makes any later grace or offline check
                            // read the file as expired.
                            _Runed = 0;
                            _DefDays = 0;
                            DaysToEnd(true);
                            MessageBox.Show("Lisans bulunamadı!", "Dikkat", MessageBoxButtons.OK);
                            Application.Exit();
                        }
                    }
                    else
                    {
                        // The file is rewritten with runed 1, so CheckHideFile returns 99 now and
                        // on later offline starts while _BaseString still matches.
                        _Runed = 1;
                        _DefDays = -1;
                        if (DaysToEnd(true) == 99)
                        {
                            license = true;
                        }
                    }
                }
                return license;
            }
            catch (Exception ex)
            {
                // Any error here is logged and reported as no license; GetAuthorityControl then
                // exits.
                var now = DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss");
                StreamWriter yazici = new StreamWriter("zenvofenIngenicolog.txt", true);
                yazici.WriteLine("HATA:" + "l" + ex);

                yazici.Close();
                return false;
            }
        }
    }
}
