/*
 * Runs the whole main window once for all tests through the App fixture and drives it as a user
 * would. Tests click its tool strip buttons and fill in the forms shown in its container panel,
 * while a UI timer answers each dialog that opens. Before building the window, App sets up
 * everything it talks to: a temporary directory, an environment variable naming a JSON file whose
 * presence plugs in a USB logger, SMTP and cloud servers on free ports, the mail and upload
 * settings, an empty users table and a registry deployment flag. Tests read MainForm's private
 * fields by reflection. Until and Said wait by pumping the message loop until a condition holds or
 * a message has been answered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Windows.Forms;
using LanroVel.Conf;
using LanroVel.Consts;
using LanroVel.Forms.FDA.User;
using LanroVel.Forms.Misc;
using LanroVel.Models;
using LanroVel.Utils;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using Xunit;

namespace LanroVel.Tests
{
    /// <summary>
    /// The program's main window as Program.Main builds it, with the compliance module deployed,
    /// mail going to aiosmtpd and the cloud stand-in running. MainForm starts the device monitors
    /// for the life of the process, so these tests run in a process of their own (tests/run).
    /// </summary>
    public class MainFormTests : IClassFixture<MainFormTests.App>
    {
        /// <summary>
        /// AnswerDialogs types these credentials into AddAdmin and Login, and Audit filters the
        /// logs table by this user name.
        /// </summary>
        public const string Admin = "admin", AdminPassword = "admin123";
        /// <summary>
        /// App sets the Deploy value under this registry key to True before the window is built,
        /// and Dispose removes the key.
        /// </summary>
        const string FdaKey = @"SOFTWARE\WOW6432Node\{BA3BA252-6989-4856-AAD0-F762C42DC072}";

        /// <summary>
        /// The running program: one main window for all the tests, and a user answering its
        /// dialogs.
        /// </summary>
        public class App : IDisposable
        {
            public readonly MainForm Form;
            /// <summary>
            /// Holds the text of every message box answered so far, in order; each test's
            /// constructor clears it.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>How the user answers a message box.</summary>
            public DialogResult Reply = DialogResult.OK;
            /// <summary>How the user answers another dialog; true when it did.</summary>
            public Func<Form, bool> Answer = f => false;
            public readonly string Stubs, UsbLogger, Mail, Cloud;
            /// <summary>
            /// Server processes started by App; Dispose kills any that are still running.
            /// </summary>
            private readonly List<Process> servers = new List<Process>();
            /// <summary>
            /// Dialogs already handled are skipped, so a dialog still open on the next tick while
            /// it closes is not filled in or counted twice.
            /// </summary>
            private readonly HashSet<Form> answered = new HashSet<Form>();
            /// <summary>
            /// A Windows Forms timer ticks on the UI thread, including inside the modal loop of a
            /// dialog shown with ShowDialog. It can therefore answer dialogs that block the code
            /// that opened them.
            /// </summary>
            private readonly System.Windows.Forms.Timer user = new System.Windows.Forms.Timer { Interval = 100 };

            public App()
            {
                Stubs = Path.GetFullPath(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(Stubs, "stubs"))) Stubs = Path.GetDirectoryName(Stubs);
                Stubs = Path.Combine(Stubs, "stubs");
                // The USB logger file is not created here, so the window starts with no USB logger
                // plugged in; ConnectUsbLogger copies the file in later.
                string temp = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
                UsbLogger = Path.Combine(temp, "usb-logger.json");
                Mail = Path.Combine(temp, "mail");
                Cloud = Path.Combine(temp, "cloud");
                Directory.CreateDirectory(temp);
                Environment.SetEnvironmentVariable("LANROVEL_USB_LOGGER", UsbLogger);

                int smtp = SettingsMailCloudTests.FreePort(), cloud = SettingsMailCloudTests.FreePort();
                // aiosmtpd listens on the free port and stores each received mail in the Mail
                // directory as a maildir. The mail test counts the files in its new folder.
                servers.Add(SettingsMailCloudTests.StartServer(smtp, "-m aiosmtpd -n -l 127.0.0.1:" + smtp + " -c aiosmtpd.handlers.Mailbox " + Mail));
                // The cloud script gets its port, the account that the upload settings use, and
                // the directory where uploaded data sets appear as serial_id.json.
                servers.Add(SettingsMailCloudTests.StartServer(cloud, Path.Combine(Stubs, "cloud.py") + " " + cloud + " cloud-user cloud-pass " + Cloud));
                Db db = Db.GetDb();
                // With no users in the table, the window starts behind AddAdmin and then Login,
                // which AnswerDialogs fills in; the first test checks the outcome.
                db.Execute("DELETE FROM users");
                db.SaveConfig("GeneralEmail", new Email { Server = "127.0.0.1", Port = smtp, Account = "logger@example.com", Recipients = "qa@example.com" });
                db.SaveConfig("UploadConf", new UploadConf { Enable = true, IPAdd = "127.0.0.1:" + cloud, UserName = "cloud-user", Password = "cloud-pass" });
                Registry.LocalMachine.CreateSubKey(FdaKey).SetValue("Deploy", "True");

                // The timer starts before MainForm is built, so any dialog opened while the window
                // is constructed or shown is answered. Started later, such a dialog would block
                // the test forever.
                user.Tick += (s, e) => AnswerDialogs();
                user.Start();
                Form = new MainForm();
                Form.Show();
                Until(() => Form.Visible);
            }

            private void AnswerDialogs()
            {
                // ToArray takes a copy, because closing a form during the loop changes
                // Application.OpenForms.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                {
                    // The main window, hidden forms, forms embedded in the container panel with
                    // TopLevel false, and forms already answered are skipped.
                    if (f == Form || !f.Visible || f.TopLevel == false || answered.Contains(f)) continue;
                    if (f is AddAdmin addAdmin)
                    {
                        answered.Add(f);
                        addAdmin.txtUsername.Text = Admin;
                        addAdmin.txtFullname.Text = "Administrator";
                        addAdmin.txtPassword.Text = addAdmin.txtConfirm.Text = AdminPassword;
                        addAdmin.btnSave.PerformClick();
                    }
                    else if (f is Login login)
                    {
                        answered.Add(f);
                        login.txtUsername.Text = Admin;
                        login.txtPassword.Text = AdminPassword;
                        login.btnLogin.PerformClick();
                    }
                    else if (f.GetType().Name == "MessageBoxForm")
                    {
                        answered.Add(f);
                        // The box's message is read from its private msgbox_text field, because
                        // the form's Text holds only the caption.
                        Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        // Reply decides what the code that opened the box gets back, and Close
                        // ends the box's modal loop.
                        f.DialogResult = Reply;
                        f.Close();
                    }
                    else if (Answer(f))
                    {
                        answered.Add(f);
                    }
                }
            }

            public void Dispose()
            {
                // The timer stops first so no dialog is answered during teardown.
                user.Stop();
                // This flag lets closing go ahead without the exit question, which nothing would
                // answer once the timer has stopped.
                Default.ExitAppNoConfirm = true;
                Form.Close();
                File.Delete(UsbLogger);
                foreach (Process server in servers)
                {
                    if (!server.HasExited) server.Kill();
                }
                // The static login and module state and the users table are reset, so a later run
                // against the same database starts again from the first admin.
                Registry.LocalMachine.DeleteSubKeyTree(FdaKey);
                Public.EnableFDAModule = false;
                Public.LoginUser = new Account();
                Db.GetDb().Execute("DELETE FROM users");
            }
        }

        private readonly App app;

        /// <summary>A type from outside the program, which no .elt holds.</summary>
        [Serializable]
        public class Foreign : USBParameters { }

        public MainFormTests(App app)
        {
            this.app = app;
            // xUnit builds this class for every test while App is shared, so Messages, Reply and
            // Answer are reset here to keep one test's answers from leaking into the next.
            app.Messages.Clear();
            app.Reply = DialogResult.OK;
            app.Answer = f => false;
        }

        /// <summary>
        /// Runs the program's message loop until done holds.
        /// </summary>
        internal static void Until(Func<bool> done, int seconds = 30)
        {
            // Pumps the message loop every 20 ms so the window keeps working while the test waits.
            // After the timeout, done is checked once more and the test fails with timed out.
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed.TotalSeconds < seconds)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.True(done(), "timed out");
        }

        private T Field<T>(string name)
        {
            // Reads a public or private instance field of the main window. A wrong name gives a
            // null FieldInfo and a NullReferenceException rather than a failed assertion. The cast
            // unboxes value fields such as currentParametersID.
            return (T)typeof(MainForm).GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app.Form);
        }

        private void Click(string button)
        {
            Field<ToolStripButton>(button).PerformClick();
        }

        private T Shown<T>() where T : Form
        {
            T form = null;
            // Waits until the container panel holds a visible form of type T or of a subtype, and
            // returns the first such form.
            Until(() => (form = Field<Panel>("pnlContainer").Controls.OfType<T>().FirstOrDefault(f => f.Visible)) != null);
            return form;
        }

        private static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).Single();
        }

        private void Said(string message)
        {
            var watch = Stopwatch.StartNew();
            // Waits until the timer has answered a message box with exactly this text.
            while (!app.Messages.Contains(message) && watch.Elapsed.TotalSeconds < 30)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            Assert.Contains(message, app.Messages);
        }

        private string Status
        {
            get { return Field<ToolStripStatusLabel>("slblStatus").Text; }
        }

        private DataTable Audit(string action)
        {
            // Audit entries of the given action logged for the admin user.
            return Db.GetDb().Query("SELECT details FROM logs WHERE action = @p0 AND username = @p1", action, Admin);
        }

        private JObject ConnectUsbLogger()
        {
            // The file is copied in only when it is missing; its presence is what plugs in the USB
            // logger. The returned JSON gives the serial number and readings the test expects.
            if (!File.Exists(app.UsbLogger))
            {
                File.Copy(Path.Combine(app.Stubs, "usb-logger.json"), app.UsbLogger);
            }
            JObject logger = JObject.Parse(File.ReadAllText(app.UsbLogger));
            Until(() => Status != T._("未连接设备"));
            // Being connected is not enough. Before a test acts, the read that follows the
            // connection must have set currentParameters, closed its progress dialog and stopped
            // the auto-download timer.
            Until(() => Field<Parameters>("currentParameters") != null && Field<Form>("frmDownloadProgress") == null && !Field<System.Windows.Forms.Timer>("tmrAutoDownload").Enabled);
            return logger;
        }

        private void DisconnectUsbLogger()
        {
            // Deleting the file unplugs the logger, which the status label then reports.
            File.Delete(app.UsbLogger);
            Until(() => Status == T._("未连接设备"));
        }

        [Fact]
        public void StartsBehindTheFirstAdminAndTheLogin()
        {
            // The title is the company name and the software version separated by a space.
            Assert.Equal(Public.companyName + " " + Public.softwareVersion, app.Form.Text);
            Assert.Equal(Admin, Public.LoginUser.Username);
            Assert.Equal("admin", Public.LoginUser.Type);
            Assert.True(Field<ToolStripButton>("sbtnAuditTrail").Visible);
            Assert.NotEmpty(Audit("LOGIN").Rows);
        }

        [Fact]
        public void UsbLoggerIsShownReadSavedUploadedMailedAndUnplugged()
        {
            // A logger left plugged in by another test is unplugged first, so the read below comes
            // from a fresh connection.
            if (File.Exists(app.UsbLogger)) DisconnectUsbLogger();
            // The query form is opened before connecting so the end of the test can check that it
            // survives the closing of the logger's summary.
            Click("sbtnQuery");
            Shown<Forms.Query.Base>();
            JObject logger = ConnectUsbLogger();
            string serial = (string)logger["SerialNum"];
            Shown<Forms.Summary.USB.Base>();
            Parameters read = Field<Parameters>("currentParameters");
            Assert.Equal(serial, read.SerialNum);
            // Every reading in the file must be read, saved under currentParametersID, and
            // uploaded as serial_id.json into the cloud directory.
            Assert.Equal(((JArray)logger["Readings"]).Count, read.RecordDT.Rows.Count);
            int id = Field<int>("currentParametersID");
            Assert.Equal(serial, Db.GetDb().LoadData(id).SerialNum);
            Until(() => File.Exists(Path.Combine(app.Cloud, serial + "_" + id + ".json")));
            Assert.Contains(Audit("SAVE_DATA").Rows.Cast<DataRow>(), r => r["details"].ToString().Contains(read.ModelDesc));

            // after a filter in 数据图表 and a new read, 发送邮件 sends the new read
            Click("sbtnChart");
            DateTime first = (DateTime)read.RecordDT.Rows[0]["Time"];
            // Filtering the data view to a single timestamp narrows what it shows.
            Shown<Forms.DataView.Base>().Filter(first, first);
            Click("sbtnDownload");
            Until(() => Field<Form>("frmDownloadProgress") == null);
            Click("sbtnSendMail");
            Said(T._("发送邮件成功"));
            // The mail must carry the full record count of the read, not the filtered view.
            Assert.Equal(read.RecordDT.Rows.Count, Public.generalEmail.listPar[0].RecordDT.Rows.Count);

            // unplugged, its summary closes and the query form opened before stays for reuse
            DisconnectUsbLogger();
            Assert.Empty(Field<Panel>("pnlContainer").Controls.OfType<Forms.Summary.USB.Base>());
            Assert.False(Field<Form>("frmQuery").IsDisposed);
        }

        [Fact]
        public void UsbLoggerIsStoppedFormattedAndConfigured()
        {
            ConnectUsbLogger();
            try
            {
                var summary = Shown<Forms.Summary.USB.Base>();
                Find<Button>(summary, "btnStop").PerformClick();
                Said(T._("设备停止成功"));
                // Stopping the logger writes device state 8 back into its file.
                Assert.Equal(8, (int)JObject.Parse(File.ReadAllText(app.UsbLogger))["DeviceStateValue"]);

                Until(() => Field<Form>("frmDownloadProgress") == null);
                // The summary is looked up again after the progress dialog closes, instead of
                // reusing the first reference.
                summary = Shown<Forms.Summary.USB.Base>();
                Find<Button>(summary, "btnQuickFormat").PerformClick();
                Said(T._("快速格式化成功"));
                // Quick format empties the Readings array in the file.
                Assert.Empty((JArray)JObject.Parse(File.ReadAllText(app.UsbLogger))["Readings"]);

                Click("sbtnSetting");
                var setting = Shown<Forms.Setting.USB.Base>();
                Find<TextBox>(setting, "txtInterval").Text = "120";
                Find<Button>(setting, "btnSave").PerformClick();
                Said(T._("参数设置成功"));
                Assert.Equal(120, (int)JObject.Parse(File.ReadAllText(app.UsbLogger))["IntervalValue"]);
            }
            finally
            {
                // The logger is unplugged in finally, so the next connection copies a fresh file
                // instead of finding this stopped, emptied one.
                DisconnectUsbLogger();
            }
        }

        [Fact]
        public void SerialLoggerIsShownAndRead()
        {
            string file = Path.Combine(Path.GetDirectoryName(app.UsbLogger), "serial-logger.json");
            // The serial logger template is copied into the temporary directory, overwriting any
            // earlier copy.
            File.Copy(Path.Combine(app.Stubs, "serial-logger.json"), file, true);
            var logger = Process.Start(new ProcessStartInfo("python3", Path.Combine(app.Stubs, "serial-logger.py") + " " + file) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // The script prints ready once it is set up. Waiting for that line before watching
                // the status keeps the timeout from running while the script starts.
                Assert.Equal("ready", logger.StandardOutput.ReadLine());
                Until(() => Status != T._("未连接设备"));
                // Up to 60 seconds for the serial read: the current data set must be serial data
                // with records, and no progress dialog may be open.
                Until(() => Field<Parameters>("currentParameters") is COMParameters p && p.RecordDT.Rows.Count > 0 && Field<Form>("frmDownloadProgress") == null, 60);
                Shown<Forms.Summary.COM.Base>();
                Assert.Equal((string)JObject.Parse(File.ReadAllText(file))["serial"], Field<Parameters>("currentParameters").SerialNum);
            }
            finally
            {
                // The process is killed and waited on so that the status is back to 未连接设备 before
                // the next test.
                logger.Kill();
                logger.WaitForExit();
                Until(() => Status == T._("未连接设备"));
            }
        }

        /// <summary>
        /// 历史数据 finds a saved data set, opens it in 数据图表; the data view writes it as an
        /// .elt that 导入数据 opens again; 发送邮件 mails it and 上传云端 uploads it.
        /// </summary>
        [Fact]
        public void SavedDataIsQueriedChartedExportedImportedMailedAndUploaded()
        {
            // The time of day in the serial number keeps repeated runs against the same database
            // apart.
            Parameters saved = TestData.Logger<USBParameters>("MF" + DateTime.Now.ToString("HHmmss"), ModelType.ET8TH, "ET8TH");
            int id = Db.GetDb().SaveData(saved);

            Click("sbtnQuery");
            var query = Shown<Forms.Query.Base>();
            query.dtpFrom.Value = TestData.Start.AddDays(-1);
            query.dtpTo.Value = TestData.Start.AddDays(1);
            query.txtSerialNum.Text = saved.SerialNum;
            query.btnQuery.PerformClick();
            // The first result row is selected before Open, which opens the chosen data set in the
            // data view.
            query.dgvResult.Rows[0].Selected = true;
            query.btnOpen.PerformClick();
            var view = Shown<Forms.DataView.Base>();
            Assert.Equal(saved.RecordDT.Rows.Count, view.dgvRecords.Rows.Count);
            Assert.Equal(id, Field<int>("currentParametersID"));

            Click("sbtnChart");
            view = Shown<Forms.DataView.Base>();
            string elt = Path.Combine(Path.GetDirectoryName(app.UsbLogger), saved.SerialNum + ".elt");
            Assert.True(view.Export(elt));

            // Matches the file dialog by its type name, puts the path into its second combo box
            // and clicks its Open button. The lambda reads elt when it runs, so reassigning elt
            // below makes the next import open foreign.elt.
            app.Answer = f =>
            {
                if (f.GetType().Name != "DialogForm") return false;
                f.Controls.OfType<ComboBox>().ElementAt(1).Text = elt;
                f.Controls.OfType<Button>().First(b => b.Text == "Open").PerformClick();
                return true;
            };
            Click("sbtnImport");
            Said(T._("导入成功"));
            Assert.Equal(saved.SerialNum, Shown<Forms.DataView.Base>().shown[0].SerialNum);

            // a file holding a type that no .elt holds is refused
            elt = Path.Combine(Path.GetDirectoryName(app.UsbLogger), "foreign.elt");
            using (var stream = File.Create(elt)) new BinaryFormatter().Serialize(stream, new Foreign { SerialNum = "foreign" });
            Click("sbtnImport");
            Said(T._("导入失败"));

            // The new folder may not exist before the first mail, hence the count of zero; after
            // sending, exactly one more message must have arrived.
            int mails = Directory.Exists(Path.Combine(app.Mail, "new")) ? Directory.GetFiles(Path.Combine(app.Mail, "new")).Length : 0;
            Click("sbtnSendMail");
            Said(T._("发送邮件成功"));
            Assert.Equal(mails + 1, Directory.GetFiles(Path.Combine(app.Mail, "new")).Length);

            Click("sbtnCloud");
            Upload upload = null;
            // The upload window opens as a top-level window of its own, so it is found in
            // Application.OpenForms rather than in the container panel.
            Until(() => (upload = Application.OpenForms.OfType<Upload>().FirstOrDefault()) != null);
            upload.txtSerial.Text = saved.SerialNum;
            upload.dtpFrom.Value = TestData.Start.AddDays(-1);
            upload.btnQuery.PerformClick();
            // Ticking the choose column of the first result marks that data set for upload.
            upload.data.Rows[0]["choose"] = true;
            upload.btnUpload.PerformClick();
            Until(() => File.Exists(Path.Combine(app.Cloud, saved.SerialNum + "_" + id + ".json")));
            upload.Close();
        }

        [Fact]
        public void SettingsAboutAndExitAnswerTheUser()
        {
            string dateType = Default.DateType;
            app.Answer = f =>
            {
                if (!(f is SysSettings settings)) return false;
                settings.cmbDateFormat.SelectedItem = "dd.MM.yyyy";
                settings.btnSave.PerformClick();
                return true;
            };
            Click("sbtnSysSettings");
            Until(() => Default.DateType == "dd.MM.yyyy");
            Assert.Equal("dd.MM.yyyy", Db.ReadGeneralConf().DateFormat);
            // The saved format and the static one are put back and the date-time format is
            // rebuilt, so other tests format times as before.
            Db.SaveGeneralConf(new General { DateFormat = dateType, TimeFormat = Default.TimeType });
            Default.DateType = dateType;
            Default.ResetDateTimeFormat();

            string about = null;
            app.Answer = f =>
            {
                if (!(f is AboutBox box)) return false;
                about = box.lblInfo.Text;
                box.Close();
                return true;
            };
            Click("sbtnAbout");
            Until(() => about != null);
            Assert.Contains(Public.softwareVersion, about);
            Assert.Contains(Public.companyName, about);

            // The closing handler is invoked directly with fresh arguments, so the shared window
            // is asked whether to close without really closing.
            MethodInfo closing = typeof(MainForm).GetMethod("MainForm_FormClosing", BindingFlags.NonPublic | BindingFlags.Instance);
            var stay = new FormClosingEventArgs(CloseReason.UserClosing, false);
            app.Reply = DialogResult.Cancel;
            closing.Invoke(app.Form, new object[] { app.Form, stay });
            Assert.True(stay.Cancel);
            var leave = new FormClosingEventArgs(CloseReason.UserClosing, false);
            app.Reply = DialogResult.OK;
            closing.Invoke(app.Form, new object[] { app.Form, leave });
            Assert.False(leave.Cancel);
            // The constructor cleared Messages, so these two exit questions must be the only boxes
            // answered in this test.
            Assert.Equal(new[] { T._("您确定要退出系统吗?"), T._("您确定要退出系统吗?") }, app.Messages);
            Assert.NotEmpty(Audit("LOGOUT").Rows);
        }

        /// <summary>
        /// 审计 lists the audit trail for a user who may see it and refuses one who may not; 用户
        /// shows the logged-in user.
        /// </summary>
        [Fact]
        public void AuditTrailAndUserFollowThePermissions()
        {
            Click("sbtnAuditTrail");
            var manage = Shown<Forms.FDA.AuditTrail.Manage>();
            Assert.NotEqual(0, manage.dgvLogs.Rows.Count);

            Account admin = Public.LoginUser;
            // A user with no permissions replaces the admin. The finally block restores the admin
            // so later tests in the shared window keep its rights.
            Public.LoginUser = new Account { Username = "viewer", Permissions = new List<string>() };
            try
            {
                Click("sbtnAuditTrail");
                Said(string.Format(T._("您没有 {0} 权限"), T._("VIEW_AUDIT_TRAIL")));
                Click("sbtnSetting");
                Said(string.Format(T._("您没有 {0} 权限"), T._("CONFIGURE_DEVICE")));
            }
            finally
            {
                Public.LoginUser = admin;
            }

            bool shown = false;
            app.Answer = f =>
            {
                if (!(f is UserInfo info)) return false;
                // Labels are searched one level below the dialog's direct children, and one of
                // them must show the admin's user name.
                shown = info.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<Label>()).Any(l => l.Text == Admin);
                info.DialogResult = DialogResult.Cancel;
                info.Close();
                return true;
            };
            Click("sbtnUser");
            Until(() => shown);
        }
    }
}
