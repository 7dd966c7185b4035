/*
 * Drives the settings, mail, cloud-upload and about forms and helpers end to end against local
 * Python servers. A test that needs a server gets a free loopback port from FreePort, starts
 * python3 on it through StartServer and waits until it accepts connections; the process is
 * recorded in servers so Dispose kills it. The SMTP server and the cloud script both write into
 * folder, a random temp directory that the assertions read and Dispose deletes. Because xUnit
 * builds a new instance per test, each test gets its own folder and server list, and Dispose also
 * resets the shared Public.uploadConf.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LanroVel.Conf;
using LanroVel.Consts;
using LanroVel.Controls;
using LanroVel.Forms.Misc;
using LanroVel.Models;
using LanroVel.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanroVel.Tests
{
    public class SettingsMailCloudTests : IDisposable
    {
        /// <summary>
        /// The cloud script is started with these credentials, so logins and uploads succeed only
        /// when a test passes exactly this pair.
        /// </summary>
        private const string User = "cloud-user", Password = "cloud-pass";
        private readonly List<Process> servers = new List<Process>();
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public void Dispose()
        {
            foreach (Process server in servers)
            {
                if (!server.HasExited) server.Kill();
                server.WaitForExit();
            }
            Public.uploadConf = new UploadConf();
            if (Directory.Exists(folder)) Directory.Delete(folder, true);
        }

        /// <summary>
        /// Binding to port 0 lets the OS pick an unused port; the listener is stopped at once so
        /// the port is free for the server, and a test that connects to it with nothing listening
        /// gets a refused connection.
        /// </summary>
        internal static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Starts a Python server on a free port and waits until it accepts connections.
        /// </summary>
        private int Start(Func<int, string> arguments)
        {
            int port = FreePort();
            servers.Add(StartServer(port, arguments(port)));
            return port;
        }

        internal static Process StartServer(int port, string arguments)
        {
            Process server = Process.Start(new ProcessStartInfo("/usr/bin/python3", arguments) { UseShellExecute = false });
            // Polls up to 100 times at 100 ms, about ten seconds, returning as soon as one
            // connection is accepted; the probe client is disposed immediately.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port)) return server;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("server on " + port + " did not start");
        }

        private UploadConf Cloud()
        {
            // Walks up from the test output folder, trimming a trailing slash so GetDirectoryName
            // moves to the parent, until a stubs/cloud.py is found below it.
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "stubs", "cloud.py"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            string stub = Path.Combine(dir, "stubs", "cloud.py");
            // The script takes its port, the account it accepts and the folder it writes uploads
            // into.
            int port = Start(p => $"\"{stub}\" {p} {User} {Password} \"{folder}\"");
            return new UploadConf { Enable = true, IPAdd = "127.0.0.1:" + port, UserName = User, Password = Password };
        }

        /// <summary>
        /// A saved logger's data as MainForm mails it: read back, curve drawn and saved
        /// (DrawCurveImage), Excel report written.
        /// </summary>
        private static Email Report(string serial, int port)
        {
            Db db = Db.GetDb();
            // SaveData returns the new row's id and LoadData reads it back, so the mail reports
            // what the database holds rather than the in-memory set.
            var list = new List<Parameters> { db.LoadData(db.SaveData(TestData.Logger<USBParameters>(serial, ModelType.ET8TH, "ET8TH"))) };
            var curve = new Curve();
            curve.SetShowType(list[0].SensorNumberValue);
            curve.CurveDisplayState = new List<bool> { true };
            curve.GetGraph(list);
            curve.SaveBtmp();
            // Recipients are separated by a semicolon and a space; the mail test checks that both
            // addresses reach the envelope.
            var email = new Email { Server = "127.0.0.1", Port = port, Account = "logger@example.com", Recipients = "a@example.com; b@example.com", listPar = list, bodyMessage = "", GeneralOrSecurity = true };
            Assert.True(email.ExportReportExcel());
            return email;
        }

        [Fact]
        public void SettingsSavedInSysSettingsAreThereAfterReloadAndTheDateFormatShowsInAnExport()
        {
            // The general settings are restored from this copy afterwards, while the mail and
            // cloud settings are replaced by empty objects instead.
            General before = Db.ReadGeneralConf();
            try
            {
                using (var frm = new SysSettings(Public.generalEmail))
                {
                    frm.Show();
                    frm.cmbDateFormat.SelectedItem = "dd.MM.yyyy";
                    frm.cmbTimeFormat.SelectedItem = "hh:mm:ss tt";
                    frm.txtServer.Text = "127.0.0.1";
                    frm.numPort.Value = 2525;
                    frm.txtAccount.Text = "logger@example.com";
                    frm.txtPassword.Text = "mail-pass";
                    frm.txtRecipients.Text = "a@example.com;b@example.com";
                    frm.chkCloud.Checked = true;
                    frm.txtCloudAddress.Text = "127.0.0.1:8080";
                    frm.txtCloudUser.Text = User;
                    frm.txtCloudPassword.Text = Password;
                    frm.btnSave.PerformClick();
                }
                // read back as MainForm_Load does
                Email email = JsonConvert.DeserializeObject<Email>(Db.GetDb().ReadConfig("GeneralEmail"));
                Assert.Equal(("127.0.0.1", 2525, "logger@example.com", "mail-pass", "a@example.com;b@example.com"), (email.Server, email.Port, email.Account, email.Password, email.Recipients));
                UploadConf cloud = Db.ReadUploadConf();
                Assert.Equal((true, "127.0.0.1:8080", User, Password), (cloud.Enable, cloud.IPAdd, cloud.UserName, cloud.Password));
                General general = Db.ReadGeneralConf();
                Assert.Equal(("dd.MM.yyyy", "hh:mm:ss tt"), (general.DateFormat, general.TimeFormat));

                // The export is expected to carry today's date in the chosen format, so the check
                // uses DateTime.Now rather than the records' fixed dates.
                string txt = ExportTests.Temp(".txt");
                Assert.True(new ExportReport(0).ExportTxt(new List<Parameters> { TestData.Logger<USBParameters>("F7007", ModelType.ET8TH, "ET8TH") }, txt));
                Assert.Contains(DateTime.Now.ToString("dd.MM.yyyy"), File.ReadAllText(txt, Encoding.Default));
            }
            finally
            {
                Db.SaveGeneralConf(before);
                Db.GetDb().SaveConfig("GeneralEmail", new Email());
                Db.GetDb().SaveConfig("UploadConf", new UploadConf());
                Public.generalEmail = new Email();
                // The static Default formats are put back to the first available entries so later
                // tests format dates as before.
                Default.DateType = Default.AvailableDateFormats[0];
                Default.TimeType = Default.AvailableTimeFormats[0];
                Default.ResetDateTimeFormat();
            }
        }

        [Fact]
        public void MailingASavedLoggerDeliversOneMessageWithItsRecordsInTheExcelAttachment()
        {
            // aiosmtpd runs in the foreground (-n) on the free port with its Mailbox handler,
            // which stores each message as a maildir file under folder/new and prepends an
            // X-RcptTo header listing the envelope recipients.
            int port = Start(p => $"-m aiosmtpd -n -l 127.0.0.1:{p} -c aiosmtpd.handlers.Mailbox \"{folder}\"");
            Email email = Report("M5005", port);
            // Send returns null on success and an error text on failure.
            Assert.Null(email.Send());

            string mail = File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(folder, "new"))));
            Assert.Contains("X-RcptTo: a@example.com, b@example.com", mail);
            string boundary = Regex.Match(mail, "boundary=\"?([^\";\r\n]+)").Groups[1].Value;
            // Splitting on the boundary marker and picking the one part that mentions .xls
            // isolates the attachment.
            string part = mail.Split(new[] { "--" + boundary }, StringSplitOptions.None).Single(s => s.Contains(".xls"));
            // The first blank line ends the part's headers; what follows is the base64 body, whose
            // line breaks are stripped before decoding.
            string base64 = Regex.Split(part, @"\r?\n\r?\n")[1];
            string xls = ExportTests.Temp(".xls");
            File.WriteAllBytes(xls, Convert.FromBase64String(Regex.Replace(base64, @"\s", "")));
            string text = ExportTests.ExcelText(xls);
            Assert.Contains("M5005", text);
            // 9.5 is the temperature TestData.Logger gives record 3, the reading above the upper
            // limit of 8.
            Assert.Contains("9.5", text);
        }

        [Fact]
        public void MailingToAnUnreachableServerGivesTheFailure()
        {
            // Nothing listens on a fresh free port, so the connection is refused and Send must
            // return a non-empty message.
            Email email = Report("M5006", FreePort());
            Assert.False(string.IsNullOrEmpty(email.Send()));
        }

        [Fact]
        public void CloudLoginSucceedsOnlyWithTheRightAccount()
        {
            UploadConf conf = Cloud();
            string url = string.Format("http://{0}/apiLoginAction.do", conf.IPAdd);
            Assert.Equal("True", HttpHelper.LoginCloud(url, User, Password));
            Assert.NotEqual("True", HttpHelper.LoginCloud(url, User, "wrong"));
        }

        [Fact]
        public void AnUploadLeavesTheLoggersRecordsOnThePlatformAndAWrongAccountLeavesNothing()
        {
            UploadConf conf = Cloud();
            var p = TestData.Logger<COMParameters>("K6006", ModelType.RC4HA, "RC-4HA");
            int id = Db.GetDb().SaveData(p);
            var list = new List<Parameters> { p };
            // A wrong password must fail before anything is written, so the folder stays empty.
            Assert.False(HttpHelper.AutoUploadFile(list, new UploadConf { IPAdd = conf.IPAdd, UserName = User, Password = "wrong" }, id, p.SerialNum));
            Assert.Empty(Directory.GetFiles(folder));

            Assert.True(HttpHelper.AutoUploadFile(list, conf, id, p.SerialNum));
            // The upload is expected as serial_id.json, keyed by the saved row's id; Logger's
            // default of eight records and record 3's 9.5 are what should arrive.
            JObject uploaded = JObject.Parse(File.ReadAllText(Path.Combine(folder, $"K6006_{id}.json")));
            var records = (JArray)uploaded["records"];
            Assert.Equal(8, records.Count);
            Assert.Equal(9.5, (double)records[3]["Value1"]);
        }

        [Fact]
        public void TheUploadFormUploadsTheChosenDataSet()
        {
            Public.uploadConf = Cloud();
            // A random serial makes the query match only the data set saved here, whatever else
            // the database holds.
            string serial = "W" + Guid.NewGuid().ToString("N").Substring(0, 8);
            int id = Db.GetDb().SaveData(TestData.Logger<USBParameters>(serial, ModelType.ET8T, "ET8T"));
            using (var frm = new Upload())
            {
                frm.Show();
                frm.dtpFrom.Value = TestData.Start.AddDays(-1);
                frm.dtpTo.Value = TestData.Start.AddDays(1);
                frm.txtSerial.Text = serial;
                frm.btnQuery.PerformClick();
                Assert.Equal(1, frm.dgvData.Rows.Count);
                // Column 0 is the selection check box and column 6 the status the form fills in
                // after uploading.
                frm.dgvData.Rows[0].Cells[0].Value = true;
                frm.btnUpload.PerformClick();
                Assert.Equal(T._("上传成功"), frm.dgvData.Rows[0].Cells[6].Value);
            }
            Assert.Equal(8, JObject.Parse(File.ReadAllText(Path.Combine(folder, $"{serial}_{id}.json")))["records"].Count());
        }

        [Fact]
        public void TheAboutBoxShowsTheProgramsNameVersionCompanyAndWebAddress()
        {
            using (var frm = new AboutBox())
            {
                // Each expected text must appear somewhere in the single info label.
                foreach (string fact in new[] { "LanroVel", "V1.0.0", "www.lanrovel.com" })
                    Assert.Contains(fact, frm.lblInfo.Text);
            }
        }
    }
}
