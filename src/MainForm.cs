/*
 * Runs the main window. It connects the USB and COM device monitors to handlers that track one
 * connected device at a time. It swaps per-model summary, setting, query, data-view and audit
 * forms into pnlContainer, and it downloads, saves, imports, charts and mails recorded data.
 * Monitor callbacks that arrive off the UI thread call themselves again through Invoke, using the
 * private delegate types. ParametersLoaded sets currentParameters and currDsn, the toolbar
 * handlers read them, DownloadComplete fills allParameters and saves, and DeviceDisconnected
 * clears the device state. Before the window is built, the constructor reads a registry flag, may
 * require an admin account and a login, and ends the process when no admin account is available.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using LanroVel.Consts;
using LanroVel.Conf;
using LanroVel.Models;
using LanroVel.Monitor;
using LanroVel.Forms.Chart;
using LanroVel.Forms.DataView;
using LanroVel.Forms.Misc;
using LanroVel.Forms.Query;
using LanroVel.Forms.Setting.USB;
using LanroVel.Forms.Setting.COM;
using LanroVel.Forms.Summary.USB;
using LanroVel.Forms.Summary.COM;
using LanroVel.Utils;
using System.Windows;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Imaging;
using LanroVel.Controls;
using System.Threading.Tasks;
using LanroVel.Forms.FDA.AuditTrail;
using Action = System.Action;
using Message = LanroVel.Utils.Message;
using LanroVel.Forms.FDA;
using LanroVel.Forms.FDA.User;
using LanroVel.Audit;

namespace LanroVel
{
    public partial class MainForm : Form
    {

        /// <summary>
        /// Each delegate matches the signature of the handler that uses it, so that a monitor
        /// callback raised on another thread can pass itself to Invoke and run again on the UI
        /// thread with the same arguments.
        /// </summary>
        private delegate void DDeviceDisconnected(string dsn);
        private delegate void DDownloadComplete(Parameters p);
        private delegate void DNotify(bool hasError, string msg);
        private delegate void DParametersLoaded(Parameters p, string dsn);
        private delegate void DSetParameters(Parameters p, int mode);
        private delegate void DFilterResult(List<Parameters> parameters);
        private delegate void DQueryDataLoaded(List<Parameters> parameters, List<int> pids);

        /// <summary>
        /// Both monitors come from GetInstance in InitMonitor and keep running for the life of the
        /// form; every device action calls one or the other depending on whether the parameters are
        /// USBParameters or COMParameters.
        /// </summary>
        private CUSB usbMonitor;
        private CCOM comMonitor;
        /// <summary>
        /// Parameters of the single device this form is tracking; null until ParametersLoaded runs
        /// and again after DeviceDisconnected, so the toolbar handlers that read it return early on
        /// null.
        /// </summary>
        private Parameters currentParameters;
        /// <summary>
        /// Database id of the record set last saved by AutoSaveData or of the single record chosen
        /// in a query; the data view and the cloud upload both receive it.
        /// </summary>
        private int currentParametersID;

        private DownloadProgress frmDownloadProgress;
        private Forms.Query.Base frmQuery;
        private Manage frmAuditTrail;
        private PasswordInput frmCheckDevicePassword;
        /// <summary>
        /// Device key that owns this window; an empty string means no device is claimed, and
        /// ParametersLoaded only accepts a new device while it is empty.
        /// </summary>
        private string currDsn = "";

        /// <summary>
        /// allParameters holds the record sets currently shown (one after a download or import, any
        /// number after a query). cloneParameters holds whatever the data view last reported
        /// through EFilterResult. Mailing prefers cloneParameters when it has exactly one entry.
        /// </summary>
        private List<Parameters> allParameters = new List<Parameters>();
        private List<Parameters> cloneParameters = new List<Parameters>();

        private Image iconUSB;
        private Image iconCOM;

        /// <summary>
        /// Set once the device password dialog succeeds and cleared on disconnect, so the password
        /// is asked at most once for each connected device.
        /// </summary>
        private bool passwordConfirmed;
        /// <summary>
        /// One Curve instance is reused for every mail, so the show type and display flags that
        /// DrawCurveImage sets carry over between calls.
        /// </summary>
        private Curve curve = new Curve();

        private Db db = Db.GetDb();
        /// <summary>
        /// Created eagerly so that AddAdminResult can close it from its callback while ShowDialog
        /// is blocking inside InitializeAdminAccount.
        /// </summary>
        private AddAdmin frmInitializeAdmin = new AddAdmin();
        private bool addAdmin;
        private ExportReport exportClass = null;
        public MainForm()
        {
            // The sensor display names are set before any check or dialog, so every form built
            // later reads the same names.
            Public.Sensor1Name = T._("温度");
            Public.Sensor2Name = T._("湿度");
            // A result of 0 means the registry flag is on but no admin account exists or could be
            // created; the process then exits before any control is built.
            if (CheckFDA() == 0)
            {
                CloseAPP();
                return;
            }
            // A result of 1 means the flag is on and an admin account exists, so a modal login
            // runs before the form is built. The login must set Public.LoginUser, which Init
            // reads.
            if (CheckFDA() == 1)
            {
                Login frmLogin = new Login();
                frmLogin.ShowDialog();
                // A positive inactivity timeout installs the application-wide message filter and
                // records that it is active.
                if (Default.SecurityPolicy.InactiveTimeout > 0)
                {
                    Program.AddMessageFilter();
                    Default.IsHookSystemMessage = true;
                }
            }          
            // The designer controls must exist before LoadLang sets their texts and Init sets the
            // user tooltip and starts the monitors.
            InitializeComponent();
            LoadLang();
            Init();
        }
       
        /// <summary>
        /// Maps the startup state to three codes. 2 means the registry flag is off or unreadable. 1
        /// means the flag is on and an admin account is present or was just created. 0 means the
        /// flag is on but no admin account is available.
        /// </summary>
        private int CheckFDA()
        {
            if (InitFDA())
            {
                if (CanInjectFDA())
                {
                    return 1;
                }
                else
                {
                    return 0;
                }
            }
            return 2;
        }
        /// <summary>
        /// Looks through every user row and returns true at the first row whose type string equals
        /// the admin enum name. With no such row it falls back to the modal admin-creation dialog
        /// and returns that dialog's outcome.
        /// </summary>
        private bool CanInjectFDA()
        {
            DataTable dt = db.GetAllUsers();
            foreach (DataRow row in dt.Rows)
            {
                string userType = row["type"].ToString();
                if (userType == EnumAccountType.admin.ToString())
                {
                    return true;               
                }
            }
            //判断是否设置了Admin账号
            if (InitializeAdminAccount())
            {
                return true;                
            }
            return false;
        }       
      
        /// <summary>
        /// Attaches AddAdminResult to the dialog and blocks in ShowDialog. The return value is
        /// whatever the callback last stored in addAdmin, and it stays false if the dialog closes
        /// without calling back.
        /// </summary>
        private bool InitializeAdminAccount()
        {
            
            frmInitializeAdmin.delegateAddUser += new addUserResult(AddAdminResult);
            frmInitializeAdmin.ShowDialog();
            return addAdmin;
        }
        /// <summary>
        /// Both outcomes close the admin dialog, which ends ShowDialog in InitializeAdminAccount,
        /// and then record the result in addAdmin for that method to return.
        /// </summary>
        private void AddAdminResult(bool result)
        {
            if (result)
            {
                if (frmInitializeAdmin != null)
                {
                    frmInitializeAdmin.Close();
                }
                addAdmin = result;
            }
            else
            {
                if (frmInitializeAdmin != null)
                {
                    frmInitializeAdmin.Close();
                }
                addAdmin = result;
            }
        }

        /// <summary>
        /// Loads system configuration first, because the title, mail settings and cloud settings
        /// below all read values it prepares. The cloud button is shown only when uploading is
        /// enabled.
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            Public.loadSysConfig();
            this.Text = $"{Public.companyName} {Public.softwareVersion}";
            // The mail settings are kept as JSON under the GeneralEmail config key;
            // sbtnSendMail_Click checks the result for null before using it.
            Public.generalEmail = Newtonsoft.Json.JsonConvert.DeserializeObject<Email>(db.ReadConfig("GeneralEmail"));
            Public.uploadConf = Db.ReadUploadConf();
            sbtnCloud.Visible = Public.EnableUploadCloud;
            //加上载入日期格式设置
            CheckDateTimeFormat();
            //云平台自动登陆
            if (Public.EnableUploadCloud)
            {
                LoadCloud(Public.uploadConf);
            }
        }
        #region cloud
        /// <summary>
        /// Logs in to the upload platform on a background task so that the HTTP call does not block
        /// Load. Only the exact reply string "True" counts as success; any other reply is logged as
        /// a failure. Nothing else waits for this task.
        /// </summary>
        private void LoadCloud(UploadConf conf)
        {
            Task task = new Task(new System.Action(() =>
            {
                string url = string.Format("http://{0}/apiLoginAction.do", conf.IPAdd);
                string login = HttpHelper.LoginCloud(url, conf.UserName, conf.Password);
                if (login == "True")
                {
                    string res = T._("自动登陆平台成功");
                    logger.Info(Actions.DOWNLOAD_DATA, res);
                }
                else
                {
                    string res = T._("自动登陆平台失败");
                    logger.Info(Actions.DOWNLOAD_DATA, res);
                }
            }));
            task.Start();
        }
        #endregion
        /// <summary>
        /// Resolves the active date and time formats. When none is stored, a language-based default
        /// is chosen and saved: for language "zh" the current Default.DateType, otherwise
        /// Default.DateFormatEn, and Default.TimeType in both cases. A stored value is applied only
        /// if it appears in the matching Available list; otherwise Default keeps its current value.
        /// ResetDateTimeFormat runs last so that it sees the final choice.
        /// </summary>
        private void CheckDateTimeFormat()
        {
            
            General generalConf = Db.ReadGeneralConf();
            if(generalConf.DateFormat==null)
            {
                if (T.CurrLang == "zh")
                {
                    generalConf.DateFormat = Default.DateType;
                    generalConf.TimeFormat = Default.TimeType;
                }
                else
                {
                    generalConf.DateFormat = Default.DateFormatEn;
                    generalConf.TimeFormat = Default.TimeType;
                }
                Db.SaveGeneralConf(generalConf);
            }
            //再读取时间格式设置
            foreach (var dateStr in Default.AvailableDateFormats)
            {
                // Exact string match: a stored format that is not in AvailableDateFormats is
                // ignored rather than applied.
                if (dateStr == generalConf.DateFormat)
                {
                    Default.DateType = generalConf.DateFormat;
                    break;
                }
            }
            foreach (var timeStr in Default.AvailableTimeFormats)
            {
                if (timeStr == generalConf.TimeFormat)
                {
                    Default.TimeType = generalConf.TimeFormat;
                    break;
                }
            }
            Default.ResetDateTimeFormat();
        }

        /// <summary>
        /// Handles a device removal reported by either monitor. A removal of any device other than
        /// the tracked one is ignored. For the tracked device it resets the status bar, closes one
        /// open summary or setting form, disables the device buttons, closes any password prompt
        /// and clears the device state so that the next ParametersLoaded can claim a device.
        /// </summary>
        private void DeviceDisconnected(string dsn)
        {
            Console.WriteLine("disconnected DSN: " + dsn);
            // This check runs before marshalling, so a removal of some other device never reaches
            // the UI thread. Example: currDsn "A" and dsn "B" returns here.
            if (currDsn != dsn) return;
            if (this.InvokeRequired)
            {
                DDeviceDisconnected f = new DDeviceDisconnected(DeviceDisconnected);
                this.Invoke(f, dsn);
            }
            else
            {
                slblStatus.Text = T._("未连接设备");
                slblDeviceType.Image = null;
                string disconnected = string.Format(T._("{0} 断开连接"), currentParameters.ModelDesc);
                logger.Info(Actions.SYSTEM_EVENT, disconnected);

                foreach (Form frm in pnlContainer.Controls)
                {
                    if (frm is Forms.Setting.COM.Base ||
                        frm is Forms.Setting.USB.Base ||
                        frm is Forms.Summary.COM.Base ||
                        frm is Forms.Summary.USB.Base &&
                        frm != null)
                    {
                        frm.Close();
                        // Only the first matching form is closed, because pnlContainer holds one
                        // device form at a time once ClearContainer has run.
                        break;
                    }
                }
                DisableBtns();
                if (frmCheckDevicePassword != null)
                {
                    frmCheckDevicePassword.Close();
                }
                // Clearing these three fields returns the form to the no-device state; currDsn set
                // to "" lets ParametersLoaded accept any device next.
                passwordConfirmed = false;
                currentParameters = null;
                currDsn = "";
            }
        }
        /// <summary>
        /// Writes parameters to the device on the UI thread. Both the setting forms
        /// (EShowSetParameters) and the summary forms (QuickFormat) raise it. The wait cursor it
        /// sets stays until Notify or DownloadComplete sets the default cursor again.
        /// </summary>
        private void SetParameters(Parameters p,int mode)
        {
            if (this.InvokeRequired)
            {
                DSetParameters f = new DSetParameters(SetParameters);
                this.Invoke(f, p, mode);
            }
            else
            {
                InProgress();
                if (p is COMParameters)
                {
                    comMonitor.SetParameters(p as COMParameters,mode);
                }
                else if (p is USBParameters)
                {
                    usbMonitor.SetParameters(p as USBParameters, mode);
                }
            }
        }

        private void InProgress()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        /// <summary>
        /// The data view reports its current filtered list here; sbtnSendMail_Click later reads it.
        /// </summary>
        private void FilterResult(List<Parameters> parameters)
        {
            cloneParameters = parameters;
        }

        /// <summary>
        /// Logs the stop request with model and serial number, then sends it to the monitor that
        /// matches the parameter type. A type that is neither COMParameters nor USBParameters is
        /// only logged.
        /// </summary>
        private void SetStop(Parameters p)
        {
            if (this.InvokeRequired)
            {
                Action<Parameters> f = new Action<Parameters>(SetStop);
                this.Invoke(f, p);
            }
            else
            {
                string msg = string.Format(T._("用户停止了记录, 型号：{0} SN：{1}"), p.ModelDesc, p.SerialNum);
                logger.Info(Actions.CONFIGURE_DEVICE, msg);

                if (p is COMParameters)
                {
                    comMonitor.SetStop(p as COMParameters);
                }
                else if (p is USBParameters)
                {
                    usbMonitor.SetStop(p as USBParameters);
                }
            }
        }

        /// <summary>
        /// 读取影子数据
        /// </summary>
        /// <param name="p"></param>
        private void DownloadShadowData(Parameters p)
        {
            // Only the model is placed in the message; the serial number is passed but the format
            // has one placeholder. The download then runs through the same path as a normal
            // download.
            string msg = string.Format(T._("{0} 读取影子数据"), p.ModelDesc, p.SerialNum);
            logger.Info(Actions.DOWNLOAD_DATA, msg);
            StartDownload();
        }
        /// <summary>
        /// Claims the first device whose parameters load and ignores others until a disconnect. The
        /// device state is stored before marshalling. When Invoke re-enters on the UI thread,
        /// currDsn already equals dsn, so the guard passes. Example: currDsn "" and device "A"
        /// loads: A is claimed, then device "B" returns early.
        /// </summary>
        private void ParametersLoaded(Parameters p, string dsn)
        {
            Console.WriteLine("loaded DSN: " + dsn);
            if (currDsn != "" && currDsn != dsn) return;
            currentParameters = p;
            currDsn = dsn;
            if (this.InvokeRequired)
            {
                DParametersLoaded f = new DParametersLoaded(ParametersLoaded);
                this.Invoke(f, p, dsn);
            }
            else
            {
               
                string connected = string.Format(T._("{0} 已连接"), p.ModelDesc);
                logger.Info(Actions.SYSTEM_EVENT, connected);

                slblStatus.Text = p.ModelDesc;
                // The status icon follows the protocol mode; if the icon files failed to load in
                // InitMonitor, the image is simply null.
                slblDeviceType.Image = (p.DeviceProtocolMode == Enums.ProtocolMode.USB) ? iconUSB : iconCOM;
                EnableBtns();
                // This runs after EnableBtns so that a device that does not allow settings has its
                // setting button disabled again.
                sbtnSetting.Enabled = p.CanSet;
               
                // A device that already holds records starts the 500 ms timer, whose tick clicks
                // the download button once. A device without records opens the setting form if
                // that button was the checked one, and the summary form otherwise.
                if (p.RecordsNumberActual > 0)
                {                    
                    tmrAutoDownload.Enabled = true;
                   
                }
                else
                {
                    if (sbtnSetting.Checked)
                    {
                        ShowSettingForm(p);
                    }
                    else
                    {
                        ShowSummaryForm(p);
                    }
                }            
            }
        }

        private void EnableBtns()
        {
            sbtnSummary.Enabled = true;
            sbtnSetting.Enabled = true;
            sbtnDownload.Enabled = true;
        }

        private void DisableBtns()
        {
            sbtnSummary.Enabled = false;
            sbtnSetting.Enabled = false;
            sbtnDownload.Enabled = false;
        }

        /// <summary>
        /// The shadow-data flag is cleared for a normal download; DownloadShadowData skips this
        /// handler, calls StartDownload directly and leaves the flag as it finds it.
        /// </summary>
        private void sbtnDownload_Click(object sender, EventArgs e)
        {
            Public.IsDownloadShadowData = false;
            if (currentParameters == null) return;
            if (!CheckDevicePassword(Actions.DOWNLOAD_DATA))
            {
                return;
            }
            SetToolbarCurrBtn(sbtnDownload);
            
            StartDownload();
        }

        /// <summary>
        /// Creates a fresh progress dialog, attaches its Progress and cancel handlers to both
        /// monitors, starts the download on the monitor that matches the parameter type, and then
        /// blocks in ShowDialog. DownloadComplete detaches the progress handlers and closes the
        /// dialog, which ends the block.
        /// </summary>
        private void StartDownload()
        {
            string msg = string.Format(T._("{0} 读取数据"), currentParameters.ModelDesc);
            logger.Info(Actions.DOWNLOAD_DATA, msg);
            frmDownloadProgress = new DownloadProgress();
            
                     
            usbMonitor.EDownloadProgress += frmDownloadProgress.Progress;
            comMonitor.EDownloadProgress += frmDownloadProgress.Progress;
            frmDownloadProgress.EDownloadCancel += usbMonitor.DownloadCancel;
            frmDownloadProgress.EDownloadCancel += comMonitor.DownloadCancel;
            

            if (currentParameters is USBParameters)
            {
                usbMonitor.Download(currentParameters as USBParameters);
            }
            else
            {
                comMonitor.Download(currentParameters as COMParameters);
            }
         
            // ShowDialog is called after Download starts, so the dialog is only shown once the
            // download has been handed to the monitor.
            frmDownloadProgress.ShowDialog(this);
        }

        /// <summary>
        /// Runs on the UI thread when a download finishes. It closes the progress dialog and, when
        /// records came back, makes them the single shown record set, shows the summary, saves to
        /// the database and, if that save succeeds and cloud upload is on, uploads in the
        /// background. A null RecordDT only closes the dialog and restores the cursor.
        /// </summary>
        private void DownloadComplete(Parameters p)
        {
            if (this.InvokeRequired)
            {
                DDownloadComplete f = new DDownloadComplete(DownloadComplete);
                this.Invoke(f, p);
            }
            else
            {
                this.Cursor = Cursors.WaitCursor;
                // Failures while detaching the handlers or closing the dialog are swallowed, so
                // the records below are still handled.
                try
                {
                    usbMonitor.EDownloadProgress -= frmDownloadProgress.Progress;
                    comMonitor.EDownloadProgress -= frmDownloadProgress.Progress;
                    if (frmDownloadProgress != null)
                    {
                        frmDownloadProgress.Close();
                        frmDownloadProgress = null;
                    }
                }
                catch (Exception)
                {

                }

                if (p.RecordDT != null)
                {
                    currentParameters = p;
                    allParameters.Clear();
                    allParameters.Add(p);
                    // Both lists point at the same List instance here, so mailing right after a
                    // download finds exactly one entry.
                    cloneParameters = allParameters;
                    slblStatus.Text = p.ModelDesc;
                    ShowSummaryForm(currentParameters);
                    //保存数据
                    if (AutoSaveData())
                    {
                        // 自动上传数据至平台
                        if (Public.EnableUploadCloud)
                        {
                            // The id written by AutoSaveData is copied before the task starts, so
                            // the upload uses this save's id even if currentParametersID changes
                            // before the task runs.
                            int uploadedID = currentParametersID;
                            // The task's bool result is not read; success or failure only shows up
                            // in the log.
                            Task.Factory.StartNew(() =>
                            {
                                string serName = p.SerialNum;
                                if (HttpHelper.AutoUploadFile(new List<Parameters> { p }, Public.uploadConf, uploadedID, serName))
                                {
                                    string msg = string.Format(T._("{0} 上传平台成功"), p.ModelDesc);
                                    logger.Info(Actions.DOWNLOAD_DATA, msg);
                                    return true;
                                }
                                else
                                {
                                    string msg = string.Format(T._("{0} 上传平台失败"), p.ModelDesc);
                                    logger.Info(Actions.DOWNLOAD_DATA, msg);
                                    return false;
                                }
                            });
                        }
                    }
                }
                this.Cursor = Cursors.Default;
            }
        }
        private void AutoUpLoadThreead()
        {
            string serName = allParameters[0].SerialNum;
            if (HttpHelper.AutoUploadFile(allParameters, Public.uploadConf, currentParametersID,serName))
            {
                string msg = string.Format(T._("{0} 上传平台成功"), currentParameters.ModelDesc);
                logger.Info(Actions.DOWNLOAD_DATA, msg);
            }
            else
            {
                string msg = string.Format(T._("{0} 上传平台失败"), currentParameters.ModelDesc);
                logger.Info(Actions.DOWNLOAD_DATA, msg);
            }
        }

        /// <summary>
        /// 自动保存数据 不提示任何信息 会记录操作日志
        /// </summary>
        /// <returns></returns>
        private bool AutoSaveData()
        {
            // Saves currentParameters without any message box and returns true only when the
            // database returns an id above zero. It returns false for an empty record table, for
            // an id of 0 or below, and for any exception, which is swallowed without a log entry.
            // On success the id becomes currentParametersID.
            int id = 0;
            try
            {
                
                // A device with parameters but no rows is logged and not saved; DownloadComplete
                // then skips the upload.
                if (currentParameters.RecordDT.Rows.Count == 0)
                {
                    string res = string.Format(T._("{0} 有参数无数据"), currentParameters.ModelDesc);
                    logger.Info(Actions.SAVE_DATA, res);
                    return false;
                }
                Db db = Db.GetDb();
                id = db.SaveData(currentParameters);
                if (id > 0)
                {
                    currentParametersID = id;
                    string res = string.Format(T._("{0} 成功保存数据"), currentParameters.ModelDesc);
                    logger.Info(Actions.SAVE_DATA, res, id);
                    return true;
                }
                else
                {
                    string res = string.Format(T._("{0} 保存数据失败"), currentParameters.ModelDesc);
                    logger.Info(Actions.SAVE_DATA, res);
                    return false;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Receives the record sets chosen in the query form. Only a single selection updates
        /// currentParametersID; with several ids, the previous id is passed on to the data view.
        /// Exceptions, including those thrown inside Invoke, are swallowed.
        /// </summary>
        private void QueryDataLoaded(List<Parameters> parameters, List<int> pids)
        {
            try
            {
                if (this.InvokeRequired)
                {
                    DQueryDataLoaded f = new DQueryDataLoaded(QueryDataLoaded);
                    this.Invoke(f, parameters, pids);
                }
                else
                {
                    allParameters = parameters;
                    if (pids.Count == 1) currentParametersID = pids[0];
                    ShowRecordsForm(allParameters);
                }
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Loads the image named after the product from Images\Products under the current
        /// directory. If the file is missing or unreadable, the old image stays, but the name label
        /// is still set and both controls are shown.
        /// </summary>
        private void ShowProductInfo(string productName)
        {
            try
            {
                string filename = Environment.CurrentDirectory + "\\Images\\Products\\" + productName + ".png";
                pboxProduct.Image = Image.FromFile(filename);
            }
            catch (Exception) { }
            lblProductName.Text = productName;

            pboxProduct.Show();
            lblProductName.Show();
        }

        private void HideProductInfo()
        {
            pboxProduct.Hide();
            lblProductName.Hide();
        }

        /// <summary>
        /// Shows the per-model summary form while the wait cursor is on and marks the summary
        /// toolbar button. A parameter object of neither protocol type leaves the container as it
        /// was.
        /// </summary>
        private void ShowSummaryForm(Parameters p)
        {
            ImBusy();
            SetToolbarCurrBtn(sbtnSummary);
            if (p is USBParameters)
            {
                ShowUsbSummaryForm(p);
            }
            else if (p is COMParameters)
            {
                ShowComSummaryForm(p);
            }
            this.Focus();
            ImFree();
        }

        /// <summary>
        /// Clears the container, then builds the summary form for the USB model. An unlisted model
        /// returns after the clear, which leaves pnlContainer empty. Every listed form must derive
        /// from Forms.Summary.USB.Base, because the cast result is used directly for the event
        /// wiring.
        /// </summary>
        private void ShowUsbSummaryForm(Parameters p)
        {
            ClearContainer();
            Form frm = new Form();
            USBParameters p0 = p as USBParameters;
            switch (p.ModelValue)
            {
                case ModelType.ET6:
                    frm = new Forms.Summary.USB.LogEt6(p0);
                    break;
                case ModelType.ET8F:
                    frm = new Forms.Summary.USB.LogEt8F(p0);
                    break;
                case ModelType.ET8S:
                    frm = new Forms.Summary.USB.LogEt8S(p0);
                    break;
                case ModelType.ET8T:
                    frm = new Forms.Summary.USB.LogEt8T(p0);
                    break;
                case ModelType.ET8TE:
                    frm = new Forms.Summary.USB.LogEt8TE(p0);
                    break;
                case ModelType.ET8TH:
                    frm = new Forms.Summary.USB.LogEt8TH(p0);
                    break;

                case ModelType.ET11P:
                    frm = new Forms.Summary.USB.Rc11p(p0);
                    break;
                case ModelType.ET21:
                    frm = new Forms.Summary.USB.Rc21(p0);
                    break;
                case ModelType.ET51:
                    frm = new Forms.Summary.USB.Rc51(p0);
                    break;
                case ModelType.ET51H:
                    frm = new Forms.Summary.USB.Rc51H(p0);
                    break;
                case ModelType.ET5P:
                    frm = new Forms.Summary.USB.Rc5p(p0);
                    break;

                case ModelType.ET18:
                    frm = new Forms.Summary.USB.Rc18(p0);
                    break;
                case ModelType.ET19:
                    frm = new Forms.Summary.USB.Rc19(p0);
                    break;
                case ModelType.ET55:
                    frm = new Forms.Summary.USB.Rc55(p0);
                    break;
                case ModelType.ET20:
                    frm = new Forms.Summary.USB.TemLog20(p0);
                    break;
                case ModelType.ET20H:
                    frm = new Forms.Summary.USB.TemLog20H(p0);
                    break;
                case ModelType.MSL1:
                    frm = new Forms.Summary.USB.Msl51(p0);
                    break;
                case ModelType.MSL1H:
                    frm = new Forms.Summary.USB.Msl51H(p0);
                    break;
                    
                case ModelType.ET106:
                    frm = new Forms.Summary.USB.LogEt1(p0);
                    break;
                case ModelType.ET106TH:
                    frm = new Forms.Summary.USB.LogEt1TH(p0);
                    break;
                case ModelType.ET106BIO:
                    frm = new Forms.Summary.USB.LogEt1BIO(p0);
                    break;
                case ModelType.ET8PTE:
                    frm = new Forms.Summary.USB.LogEt8PTE(p0);
                    break;
                case ModelType.ET8THE:
                    frm = new Forms.Summary.USB.LogEt8THE(p0);
                    break;
                  
                case ModelType.TL100:
                    frm = new Forms.Summary.USB.Tlog100(p0);
                    break;
                case ModelType.TL100E:
                    frm = new Forms.Summary.USB.Tlog100E(p0);
                    break;
                case ModelType.TL100H:
                    frm = new Forms.Summary.USB.Tlog100H(p0);
                    break;
                case ModelType.TL100EH:
                    frm = new Forms.Summary.USB.Tlog100EH(p0);
                    break;
                case ModelType.GSP08A:
                    frm = new Forms.Summary.USB.GSP8A(p0);
                    break;
                case ModelType.ET8BLE:
                    frm = new Forms.Summary.USB.LOGET8BLE(p0);
                    break;
                case ModelType.TL100EC:
                    frm = new Forms.Summary.USB.Tlog100EC(p0);
                    break;
                case ModelType.TLB100:
                    frm = new Forms.Summary.USB.TlogB100(p0);
                    break;
                case ModelType.TLB100H:
                    frm = new Forms.Summary.USB.TlogB100H(p0);
                    break;
                case ModelType.TLB100E:
                    frm = new Forms.Summary.USB.TlogB100E(p0);
                    break;
                case ModelType.TLB100EH:
                    frm = new Forms.Summary.USB.TlogB100EH(p0);
                    break;
                case ModelType.TL100EL:
                    frm = new Forms.Summary.USB.Tlog100EL(p0);
                    break;
                case ModelType.ET8UTE:
                    frm = new Forms.Summary.USB.LogEt8UTE(p0);
                    break;
                default:
                    return;
            }
            (frm as Forms.Summary.USB.Base).EShowSetParameter += ShowUsbSettingForm;
            (frm as Forms.Summary.USB.Base).ESetStop += SetStop;
            (frm as Forms.Summary.USB.Base).EDownloadShadowData += DownloadShadowData;
            (frm as Forms.Summary.USB.Base).QuickFormat += SetParameters;
            pnlContainer.Controls.Add(frm);
            frm.Show();
        }

        /// <summary>
        /// Builds the COM summary form for the model in the same way as the USB version. An
        /// unlisted model returns after ClearContainer, and every listed form must derive from
        /// Forms.Summary.COM.Base. COM summaries have no shadow-data event.
        /// </summary>
        private void ShowComSummaryForm(Parameters p)
        {
            ClearContainer();
            Form frm = new Form();

            COMParameters p0 = p as COMParameters;
            switch (p.ModelValue)
            {
                case ModelType.EC4A:
                    frm = new Forms.Summary.COM.Ec4A(p0);
                    break;
                case ModelType.EC4C:
                    frm = new Forms.Summary.COM.Ec4C(p0);
                    break;
                case ModelType.GSP06:
                    frm = new Forms.Summary.COM.Gsp6(p0);
                    break;
                case ModelType.RC4:
                    frm = new Forms.Summary.COM.Rc4(p0);
                    break;
                case ModelType.RC4HA:
                    frm = new Forms.Summary.COM.Rc4HA(p0);
                    break;
                case ModelType.RC4HC:
                    frm = new Forms.Summary.COM.Rc4HC(p0);
                    break;
                case ModelType.RC4HD:
                    frm = new Forms.Summary.COM.Rc4HD(p0);
                    break;
                case ModelType.RC4HE:
                    frm = new Forms.Summary.COM.Rc4HE(p0);
                    break;
                case ModelType.RC5:
                    frm = new Forms.Summary.COM.Rc5(p0);
                    break;
                case ModelType.RC61:
                    frm = new Forms.Summary.COM.Rc61(p0);
                    break;
                
                case ModelType.RC61S:
                    frm = new Forms.Summary.COM.RC61S(p0);
                    break;
                
                case ModelType.GSP08:
                    frm = new Forms.Summary.COM.Gsp8(p0);
                    break;
                default:
                    return;
            }
            (frm as Forms.Summary.COM.Base).EShowSetParameter += ShowComSettingForm;
            (frm as Forms.Summary.COM.Base).ESetStop += SetStop;
            (frm as Forms.Summary.COM.Base).QuickFormat += SetParameters;
            pnlContainer.Controls.Add(frm);
            frm.Show();
        }

        /// <summary>
        /// Shows the setting form for the connected device and marks the setting toolbar button,
        /// with the wait cursor on only while the form is built.
        /// </summary>
        private void ShowSettingForm(Parameters p)
        {
            ImBusy();
            SetToolbarCurrBtn(sbtnSetting);
            if (p is USBParameters)
            {
                ShowUsbSettingForm(p);
            }
            else if (p is COMParameters)
            {
                ShowComSettingForm(p);
            }
            ImFree();
        }

        /// <summary>
        /// USB setting forms are chosen by model in the same way as the summaries. An unlisted
        /// model leaves the container empty. Each form must derive from Forms.Setting.USB.Base so
        /// that its save request can be routed to SetParameters.
        /// </summary>
        private void ShowUsbSettingForm(Parameters p)
        {
            ClearContainer();
            Form frm = new Form();
            USBParameters p0 = p as USBParameters;
            switch (p.ModelValue)
            {
                case ModelType.ET6:
                    frm = new Forms.Setting.USB.LogEt6(p0);
                    break;               
                case ModelType.ET8F:
                    frm = new Forms.Setting.USB.LogEt8F(p0);
                    break;
                case ModelType.ET8S:
                    frm = new Forms.Setting.USB.LogEt8S(p0);
                    break;
                case ModelType.ET8T:
                    frm = new Forms.Setting.USB.LogEt8T(p0);
                    break;
                case ModelType.ET8TE:
                    frm = new Forms.Setting.USB.LogEt8TE(p0);
                    break;
                case ModelType.ET8TH:
                    frm = new Forms.Setting.USB.LogEt8TH(p0);
                    break;
                case ModelType.ET11P:
                    frm = new Forms.Setting.USB.Rc11p(p0);
                    break;
                case ModelType.ET21:
                    frm = new Forms.Setting.USB.Rc21(p0);
                    break;
                case ModelType.ET51:
                    frm = new Forms.Setting.USB.Rc51(p0);
                    break;
                case ModelType.ET51H:
                    frm = new Forms.Setting.USB.Rc51H(p0);
                    break;
                case ModelType.ET5P:
                    frm = new Forms.Setting.USB.Rc5p(p0);
                    break;
                case ModelType.ET18:
                    frm = new Forms.Setting.USB.Rc18(p0);
                    break;
                case ModelType.ET19:
                    frm = new Forms.Setting.USB.Rc19(p0);
                    break;
                case ModelType.ET55:
                    frm = new Forms.Setting.USB.Rc55(p0);
                    break;
                case ModelType.ET20:
                    frm = new Forms.Setting.USB.TemLog20(p0);
                    break;
                case ModelType.ET20H:
                    frm = new Forms.Setting.USB.TemLog20H(p0);
                    break;
                case ModelType.MSL1:
                    frm = new Forms.Setting.USB.Msl51(p0);
                    break;
                case ModelType.MSL1H:
                    frm = new Forms.Setting.USB.Msl51H(p0);
                    break;

                case ModelType.ET106:
                    frm = new Forms.Setting.USB.LogET1(p0);
                    break;
                case ModelType.ET106TH:
                    frm = new Forms.Setting.USB.LogEt1TH(p0);
                    break;
                case ModelType.ET106BIO:
                    frm = new Forms.Setting.USB.LogEt1BIO(p0);
                    break;
                case ModelType.ET8PTE:
                    frm = new Forms.Setting.USB.LogEt8PTE(p0);
                    break;
                case ModelType.ET8THE:
                    frm = new Forms.Setting.USB.LogEt8THE(p0);
                    break;
                  
                case ModelType.TL100:
                    frm = new Forms.Setting.USB.Tlog100(p0);
                    break;
                case ModelType.TL100E:
                    frm = new Forms.Setting.USB.Tlog100E(p0);
                    break;
                case ModelType.TL100H:
                    frm = new Forms.Setting.USB.Tlog100H(p0);
                    break;
                case ModelType.TL100EH:
                    frm = new Forms.Setting.USB.Tlog100EH(p0);
                    break;
                case ModelType.GSP08A:
                    frm = new Forms.Setting.USB.GSP8A(p0);
                    break;
                case ModelType.ET8BLE:
                    frm = new Forms.Setting.USB.LOGET8BLE(p0);
                    break;
                case ModelType.TL100EC:
                    frm = new Forms.Setting.USB.Tlog100EC(p0);
                    break;
                case ModelType.TLB100:
                    frm = new Forms.Setting.USB.TlogB100(p0);
                    break;
                case ModelType.TLB100H:
                    frm = new Forms.Setting.USB.TlogB100H(p0);
                    break;
                case ModelType.TLB100E:
                    frm = new Forms.Setting.USB.TlogB100E(p0);
                    break;
                case ModelType.TLB100EH:
                    frm = new Forms.Setting.USB.TlogB100EH(p0);
                    break;
                case ModelType.TL100EL:
                    frm = new Forms.Setting.USB.Tlog100EL(p0);
                    break;
                case ModelType.ET8UTE:
                    frm = new Forms.Setting.USB.LogEt8UTE(p0);
                    break;
                default:
                    return;
            }
            (frm as Forms.Setting.USB.Base).EShowSetParameters += SetParameters;
            pnlContainer.Controls.Add(frm);
            frm.Show();
        }

        /// <summary>
        /// COM counterpart of ShowUsbSettingForm; the same empty-container rule applies for
        /// unlisted models, and the same base-class rule applies for the listed ones.
        /// </summary>
        private void ShowComSettingForm(Parameters p)
        {
            ClearContainer();
            Form frm = new Form();
            COMParameters p0 = p as COMParameters;
            switch (p.ModelValue)
            {
                case ModelType.EC4A:
                    frm = new LanroVel.Forms.Setting.COM.Ec4A(p0);
                    break;
                case ModelType.EC4C:
                    frm = new Forms.Setting.COM.Ec4C(p0);
                    break;
                case ModelType.GSP06:
                    frm = new Forms.Setting.COM.Gsp6(p0);
                    break;
                case ModelType.RC4:
                    frm = new Forms.Setting.COM.Rc4(p0);
                    break;
                case ModelType.RC4HA:
                    frm = new Forms.Setting.COM.Rc4HA(p0);
                    break;
                case ModelType.RC4HC:
                    frm = new Forms.Setting.COM.Rc4HC(p0);
                    break;
                case ModelType.RC4HD:
                    frm = new Forms.Setting.COM.Rc4HD(p0);
                    break;
                case ModelType.RC4HE:
                    frm = new Forms.Setting.COM.Rc4HE(p0);
                    break;
                case ModelType.RC5:
                    frm = new Forms.Setting.COM.Rc5(p0);
                    break;
                case ModelType.RC61:
                    frm = new Forms.Setting.COM.Rc61(p0);
                    break;
                case ModelType.RC61S:
                    frm = new Forms.Setting.COM.RC61S(p0);
                    break;
                case ModelType.GSP08:
                    frm = new Forms.Setting.COM.Gsp8(p0);
                    break;
                default:
                    return;
            }
            (frm as Forms.Setting.COM.Base).EShowSetParameters += SetParameters;
            pnlContainer.Controls.Add(frm);
            frm.Show();
        }

        /// <summary>
        /// Shows the data view for the given record sets together with the current record id, and
        /// subscribes to its filter results so that mailing can use the filtered list.
        /// </summary>
        private void ShowRecordsForm(List<Parameters> parameters)
        {
            ClearContainer();
            Forms.DataView.Base frm = new Forms.DataView.Base(parameters, currentParametersID);
            frm.EFilterResult += FilterResult;
            pnlContainer.Controls.Add(frm);
            frm.Show();
            this.Focus();
            SetToolbarCurrBtn(sbtnChart);
        }

        /// <summary>
        /// Empties pnlContainer before a new form is added. The query form and the audit-trail form
        /// are only hidden, so that their cached instances stay usable; all others are closed. The
        /// loop runs over a copy of the control list because closing removes the form from
        /// pnlContainer.Controls during the loop. Every control in the panel must be a Form, or the
        /// foreach cast throws.
        /// </summary>
        private void ClearContainer()
        {
            foreach (Form frm in new System.Collections.ArrayList(pnlContainer.Controls))
            {
                if (frm is LanroVel.Forms.Query.Base || frm is LanroVel.Forms.FDA.AuditTrail.Manage)
                {
                    frm.Hide();
                }
                else
                {
                    frm.Close();
                }
            }
        }

        private void sbtnExit_Click(object sender, EventArgs e)
        {
            Close( );
        }

        /// <summary>
        /// Shows a monitor's result message on the UI thread and first resets the cursor, which
        /// ends the wait cursor set by SetParameters.
        /// </summary>
        private void Notify(bool hasError, string msg)
        {
            if (this.InvokeRequired)
            {
                DNotify f = new DNotify(Notify);
                this.Invoke(f, hasError, msg);
            }
            else
            {
                this.Cursor = Cursors.Default;
                if (hasError)
                {
                    Message.ShowError(msg);
                }
                else
                {
                    Message.ShowInfo(msg );
                }
            }
        }
        /// <summary>
        /// Public.LoginUser must be set before this runs, because the user tooltip reads its name
        /// fields.
        /// </summary>
        private void Init()
        {
            sbtnUser.ToolTipText = string.Format("{0} ({1})", Public.LoginUser.Username, Public.LoginUser.Fullname);
            InitMonitor();
        }
        /// <summary>
        /// Returns the module flag stored under the registry key. A missing value, a value that
        /// Convert.ToBoolean cannot parse, or any other failure all give false. The result is also
        /// stored in Public.EnableFDAModule, which LoadLang and MainForm_Shown read.
        /// </summary>
        private bool InitFDA()
        {
            try
            {
                RegistryHelper rh = new RegistryHelper();
                if (!rh.IsRegistryExist("{BA3BA252-6989-4856-AAD0-F762C42DC072}", "Deploy"))
                {
                    Public.EnableFDAModule = false;
                    return Public.EnableFDAModule;
                }
                Public.EnableFDAModule = Convert.ToBoolean(rh.GetRegistryData("{BA3BA252-6989-4856-AAD0-F762C42DC072}", "Deploy"));
                return Public.EnableFDAModule;
            }
            catch (Exception)
            {
                Public.EnableFDAModule = false;
                return Public.EnableFDAModule;

            }
        }
        /// <summary>
        /// Attaches the disconnect, parameters, download-complete and notify handlers to both
        /// singleton monitors before calling Run on each. Then it loads the two status-bar icons;
        /// if either load fails, both stay unset, and ParametersLoaded shows no icon.
        /// </summary>
        private void InitMonitor()
        {
            //Init USB
            usbMonitor = CUSB.GetInstance();
            usbMonitor.EDeviceDisconnected += DeviceDisconnected;
            usbMonitor.EParametersLoaded += ParametersLoaded;
            usbMonitor.EDownloadComplete += DownloadComplete;
            usbMonitor.ENotify += Notify;
            // Init COM
            comMonitor = CCOM.GetInstance();
            comMonitor.EDeviceDisconnected += DeviceDisconnected;
            comMonitor.EParametersLoaded += ParametersLoaded;
            comMonitor.EDownloadComplete += DownloadComplete;
            comMonitor.ENotify += Notify;

            //init Monitor
            usbMonitor.Run();
            comMonitor.Run();

            try
            {
                iconUSB = Image.FromFile(Environment.CurrentDirectory + "/Images/Icons/icon-statusbar-usb@16.png");
                iconCOM = Image.FromFile(Environment.CurrentDirectory + "/Images/Icons/icon-statusbar-com@16.png");
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Replaces the designer texts and tooltips with T._ values and applies Default.EnFont to
        /// most toolbar items. The audit button, the user button and the separator before them are
        /// visible only while the module flag from InitFDA is on.
        /// </summary>
        private void LoadLang()
        {
            sbtnSummary.Text = T._("概要信息");
            sbtnSetting.Text = T._("设置参数");
            sbtnDownload.Text = T._("读取数据");
            sbtnChart.Text = T._("数据图表");
            sbtnQuery.Text = T._("历史数据");
            sbtnImport.Text = T._("导入数据");
            sbtnSendMail.Text = T._("发送邮件");
            sbtnSysSettings.Text = T._("系统设置");
            sbtnExit.Text = T._("退出");
            sbtnAbout.Text = T._("关于我们");
            tsbHellp.Text = T._("帮助");
            slblStatus.Text = T._("未连接设备");
            sbtnUser.Text = T._("用户");
            sbtnAuditTrail.Text = T._("审计");
            sbtnCloud.Text = T._("上传云端");

            sbtnSummary.ToolTipText = T._("设备概要信息");
            sbtnSetting.ToolTipText = T._("设置设备的参数");
            sbtnDownload.ToolTipText = T._("读取设备中的数据");
            sbtnChart.ToolTipText = T._("显示曲线图和数据表");
            sbtnQuery.ToolTipText = T._("查询历史数据");
            sbtnImport.ToolTipText = T._("导入 ELT 格式数据(*.elt)");
            sbtnSendMail.ToolTipText = T._("发送邮件至指定邮箱");
            sbtnSysSettings.ToolTipText = T._("设置系统参数");
            sbtnExit.ToolTipText = T._("退出系统");
            slblStatus.ToolTipText = T._("未连接设备");
            sbtnCloud.ToolTipText = T._("上传数据至云平台");
            this.Font = Default.EnFont;
            sbtnSummary.Font = Default.EnFont;
            sbtnDownload.Font = Default.EnFont;
            sbtnSetting.Font = Default.EnFont;
            sbtnChart.Font = Default.EnFont;
            sbtnQuery.Font = Default.EnFont;
            sbtnImport.Font = Default.EnFont;
            sbtnSendMail.Font = Default.EnFont;
            sbtnSysSettings.Font = Default.EnFont;
            sbtnAbout.Font = Default.EnFont;
            sbtnExit.Font = Default.EnFont;
            slblStatus.Font = Default.EnFont;
            slblCopyright.Font = Default.EnFont;
            sbtnCloud.Font = Default.EnFont;

            sbtnAuditTrail.Visible = Public.EnableFDAModule;
            toolStripSeparator6.Visible = Public.EnableFDAModule;
            sbtnUser.Visible = Public.EnableFDAModule;
        }

        /// <summary>
        /// Checks in this order: the CONFIGURE_DEVICE permission, a connected device, then the
        /// device password. Only after all three pass does the setting form open.
        /// </summary>
        private void sbtnParameters_Click(object sender, EventArgs e)
        {
            if (!Public.LoginUser.HasPermission(Permissions.CONFIGURE_DEVICE.ToString()))
            {
                Message.ShowWarning(string.Format( T._("您没有 {0} 权限"), T._("CONFIGURE_DEVICE")));
                return;
            }
            if (currentParameters == null) return;
            if (!CheckDevicePassword(Actions.CONFIGURE_DEVICE)) {
                return;
            }
            ShowSettingForm(currentParameters);
        }

        private void ImBusy()
        {
            this.Cursor = Cursors.WaitCursor;
        }

        private void ImFree()
        {
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Asks for the device password only when the device sets PasswordAllowValue to 1 and it
        /// has not been confirmed yet. Cancel returns false and leaves passwordConfirmed unset, so
        /// the next action asks again. Any other dialog result sets passwordConfirmed until the
        /// next disconnect.
        /// </summary>
        private bool CheckDevicePassword(Actions action)
        {

            if (currentParameters.PasswordAllowValue == 1 && !passwordConfirmed)
            {
                string msg = string.Format(T._("{0} 验证设备密码"), currentParameters.ModelDesc);
                logger.Info(action, msg);
                
                // The dialog is kept in a field so that DeviceDisconnected can close it if the
                // device is removed while it is open.
                frmCheckDevicePassword = new PasswordInput(T._("请输入设备密码"), currentParameters.Password,action);
                if (frmCheckDevicePassword.ShowDialog() == DialogResult.Cancel) return false;
                passwordConfirmed = true;

            }
            return true;
        }

        /// <summary>
        /// Checks exactly one toolbar button and unchecks every other button; separators are
        /// skipped because they are not ToolStripButtons.
        /// </summary>
        private void SetToolbarCurrBtn(ToolStripButton currBtn)
        {
            foreach (ToolStripItem item in toolbar.Items)
            {
                if (item is ToolStripButton)
                {
                    (item as ToolStripButton).Checked = ((item as ToolStripButton) == currBtn);
                }
            }
        }


        /// <summary>
        /// Closing asks for confirmation unless Default.ExitAppNoConfirm is set. OK logs the logout
        /// and lets the close go ahead; any other answer cancels it.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (Default.ExitAppNoConfirm) return;
            if (Message.ShowConfirm(T._("您确定要退出系统吗?")) == DialogResult.OK)
            {
                e.Cancel = false;
                logger.Info(Actions.LOGOUT, T._("退出系统"));
            }
            else
            {
                e.Cancel = true;
            }
        }

        private void toolStripButton1_Click(object sender, EventArgs e)
        {
            ClearContainer();

            Forms.Chart.Base frm = new Forms.Chart.Base(allParameters);
            frm.Show();
            pnlContainer.Controls.Add(frm);
        }

        /// <summary>
        /// Marks the chart button, clears the container and shows the data view for the given
        /// record sets. Any exception is swallowed, so a failure simply leaves the container empty.
        /// </summary>
        private void ShowChartForm(List<Parameters> parameters)
        {
            try
            {
                SetToolbarCurrBtn(sbtnChart);
                ClearContainer();

                Forms.DataView.Base frm = new Forms.DataView.Base(parameters, currentParametersID);
                frm.EFilterResult += FilterResult;
                pnlContainer.Controls.Add(frm);
                frm.Show();
                this.Focus();
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Reuses one query form across clicks and creates a new one only when none exists or the
        /// old one was disposed. ClearContainer only hides that form, which is why it can be added
        /// to the panel again.
        /// </summary>
        private void sbtnQuery_Click(object sender, EventArgs e)
        {
            try
{
                ClearContainer();
                SetToolbarCurrBtn(sbtnQuery);
                if (frmQuery == null || frmQuery.IsDisposed)
                {
                    frmQuery = new Forms.Query.Base();
                    frmQuery.EQueryDataLoaded += QueryDataLoaded;
                }
                pnlContainer.Controls.Add(frmQuery);
                if (!frmQuery.IsDisposed) frmQuery.Show();
                this.Focus();
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// With nothing downloaded, imported or queried, only a message is shown; otherwise the
        /// data view opens for the current record sets.
        /// </summary>
        private void sbtnChart_Click(object sender, EventArgs e)
        {
            if (allParameters.Count == 0)
            {
                Message.ShowInfo(T._("没有数据"));
                return;
            }

            ShowChartForm(allParameters);

        }

        private void sbtnDataView_Click(object sender, EventArgs e)
        {
            if (allParameters.Count == 0)
            {
                return;
            }
        }

        /// <summary>
        /// Imports one .elt file with BinaryFormatter. EltBinder limits which types it may create.
        /// The result replaces allParameters with that single record set and opens the data view.
        /// Any failure, including a rejected type, ends in the import-failed message and a log
        /// entry with the exception text. The logged count is always 1, because the list is cleared
        /// before the one add.
        /// </summary>
        private void sbtnImport_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "File(*.elt)|*.elt";
                if (fileDialog.ShowDialog() == DialogResult.OK)
                {
                    // The binder is attached before Deserialize is called, so every type named in
                    // the file passes through BindToType.
                    BinaryFormatter bFormat = new BinaryFormatter { Binder = new EltBinder() };
                    Parameters p;
                    using (System.IO.Stream stream = new System.IO.FileStream(fileDialog.FileName,
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read,
                        System.IO.FileShare.Read))
                    {
                        p = (Parameters)bFormat.Deserialize(stream);
                    }
                    allParameters.Clear();
                    allParameters.Add(p);

                    ShowChartForm(allParameters);
                    Message.ShowInfo(T._("导入成功"));
                    //导入条数
                    string importInfo = string.Format(T._("导入了 {0} 条数据"), allParameters.Count);
                    logger.Info(Actions.IMPORT_DATA, importInfo);
                }
            }
            catch (Exception ex)
            {
                Message.ShowInfo(T._("导入失败"));
                logger.Info(Actions.IMPORT_DATA, "导入失败" + ex.ToString());
            }
        }

        /// <summary>
        /// elt 文件里只有导出时写入的类型（参数、记录表、标记、签名和操作记录），导入时只建这些类型，其它类型一律拒绝
        /// </summary>
        internal class EltBinder : System.Runtime.Serialization.SerializationBinder
        {
            /// <summary>
            /// Fixed allow-list of the types that an .elt stream may name; any type name outside it
            /// stops deserialization.
            /// </summary>
            private static readonly Type[] types = { typeof(USBParameters), typeof(COMParameters), typeof(Enums.ProtocolMode), typeof(DataTable), typeof(Version),
                typeof(List<string>), typeof(List<Record>), typeof(List<SignInfo>), typeof(List<UserLog>), typeof(Record), typeof(SignInfo), typeof(UserLog) };

            /// <summary>
            /// Matches the stream's type name exactly against each allowed type's FullName and
            /// ignores the assembly name. For generic lists, the full name includes the generic
            /// argument, so the stream must name that exact closed type. A name with no match
            /// throws SerializationException, which stops the Deserialize call.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Array.Find(types, t => t.FullName == typeName);
                if (type == null) throw new System.Runtime.Serialization.SerializationException(typeName);
                return type;
            }
        }

        /// <summary>
        /// Requires the CHANGE_OPTIONS permission. The settings dialog can end the application
        /// through CloseAPP. After the dialog returns, the cloud button's visibility is read again
        /// because the dialog may change Public.EnableUploadCloud.
        /// </summary>
        private void sbtnSysSettings_Click(object sender, EventArgs e)
        {
            if (!Public.LoginUser.HasPermission(Permissions.CHANGE_OPTIONS.ToString()))
            {
                Message.ShowWarning(string.Format(T._("您没有 {0} 权限"), T._("CHANGE_OPTIONS")));
                return;
            }
            SysSettings frm = new SysSettings(Public.generalEmail);
            frm.CloseApp += CloseAPP;
            frm.ShowDialog();
            sbtnCloud.Visible = Public.EnableUploadCloud;
        }
        
        /// <summary>
        /// Environment.Exit ends the process at once with code 0, so MainForm_FormClosing and its
        /// confirmation are not reached.
        /// </summary>
        private void CloseAPP()
        {
            //关闭程序
            Environment.Exit(0);
        }
        /// <summary>
        /// The timer is turned off first so that the download is triggered only once for each
        /// ParametersLoaded that started it.
        /// </summary>
        private void tmrAutoDownload_Tick(object sender, EventArgs e)
        {
            tmrAutoDownload.Enabled = false;
            // 读取数据
            sbtnDownload.PerformClick();
        }



        private void sbtnSummary_Click(object sender, EventArgs e)
        {
            if (currentParameters == null) return;
            ShowSummaryForm(currentParameters);
        }

        /// <summary>
        /// Mails exactly one record set. It prefers the filtered list when that list has one entry
        /// and otherwise uses the shown list when it has one entry. Example: with cloneParameters
        /// holding 3 entries and allParameters holding 1, allParameters is sent. With more than one
        /// entry, or none, a message is shown instead. The chart image is drawn first, then the
        /// Excel report is exported, and only after both succeed is the mail sent.
        /// </summary>
        private void sbtnSendMail_Click(object sender, EventArgs e)
        {
            try
            {
                List<Parameters> Parlist = new List<Parameters>();
                if (cloneParameters.Count == 1)
                {
                    Parlist = cloneParameters;
                }
                else if (allParameters.Count == 1)
                {
                    Parlist = allParameters;
                }
                else
                {
                    if (cloneParameters.Count > 1)
                    {
                        Message.ShowInfo(T._("只能显示一条设备的数据"));
                        this.Cursor = Cursors.Default;
                        return;
                    }
                    else if (allParameters.Count > 1)
                    {
                        Message.ShowInfo(T._("只能发送一条设备的数据"));
                        this.Cursor = Cursors.Default;
                        return;
                    }
                    else if (allParameters.Count == 0 || cloneParameters.Count == 0)
                    {
                        Message.ShowInfo(T._("没有数据"));
                        this.Cursor = Cursors.Default;
                        return;
                    }
                }
                this.Cursor = Cursors.WaitCursor;
                // DrawCurveImage saves the chart bitmap that the report export can use, so it must
                // run before ExportReportExcel.
                if (DrawCurveImage(Parlist))
                {
                    if (Public.generalEmail != null)
                    {
                        //复制拥有的全部数据
                        Public.generalEmail.listPar = Parlist;
                        if (Public.generalEmail.ExportReportExcel())
                        {
                            // The body is cleared and GeneralOrSecurity is set to true before
                            // sending, so this send uses the general mail path rather than another
                            // kind.
                            Public.generalEmail.bodyMessage = string.Empty;
                            //正常邮件发送
                            Public.generalEmail.GeneralOrSecurity = true;
                            Public.generalEmail.SendEmail();
                        }
                        else
                        {
                            Message.ShowInfo(T._("发送邮件失败"));
                            this.Cursor = Cursors.Default;
                        }
                    }
                    else
                    {
                        this.Cursor = Cursors.Default;
                    }
                }
                else
                {
                    this.Cursor = Cursors.Default;
                    Message.ShowInfo(T._("发送邮件失败"));
                    return;
                }
                this.Cursor = Cursors.Default;
            }
            catch (Exception)
            {
                this.Cursor = Cursors.Default;
                Message.ShowInfo(T._("发送邮件失败"));
            }
        }
        /// <summary>
        /// Renders and saves a chart bitmap for a single record set and returns false for any other
        /// count or for any exception. For GSP08A, the show type follows the sensor type text: the
        /// T._ value of 内置 gives 1, the T._ value of 外置 gives 0, and any other text keeps the
        /// previous show type. Other models use their sensor count as the show type. Every curve is
        /// marked visible.
        /// </summary>
        private bool DrawCurveImage(List<Parameters> Parlist)
        {
            try
            {
                if (Parlist.Count == 1)
                {
                    List<bool> lstCurveDisplay = new List<bool>();
                    for (int i = 0; i < Parlist.Count; i++)
                    {
                        lstCurveDisplay.Add(true);
                    }
                    if (Parlist.Count == 1)
                    {
                        
                        if(Parlist[0].ModelValue == ModelType.GSP08A)
                        {
                            //特殊处理：gsp08双温机型区分内置和外置
                            if(Parlist[0].SensorTypeTempDesc ==T._("内置"))
                            {
                                curve.SetShowType(1);
                            }else if(Parlist[0].SensorTypeTempDesc == T._("外置"))
                            {
                                curve.SetShowType(0);
                            }
                        }
                        else
                        {
                            curve.SetShowType(Parlist[0].SensorNumberValue);

                        }
                        
                    }
                    else
                    {
                        curve.SetShowType(1);
                    }
                    curve.CurveDisplayState = lstCurveDisplay;
                    curve.GetGraph(Parlist);
                    curve.SaveBtmp();
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private void tmrCheckTimeout_Tick(object sender, EventArgs e)
        {

        }

        private void sbtnAbout_Click(object sender, EventArgs e)
        {
            AboutBox fm = new LanroVel.Forms.Misc.AboutBox();
            fm.ShowDialog();
        }

        private void sbtnFDA_Click(object sender, EventArgs e)
        {
            Config config = new Config();
            config.ShowDialog();
        }

        private void sbtnAuditTrail_Click(object sender, EventArgs e)
        {
           ShowAuditTrailForm();
        }
        /// <summary>
        /// Requires VIEW_AUDIT_TRAIL, then shows the cached audit form in the container. The form
        /// is created only when the field is null, and ClearContainer only hides it.
        /// </summary>
        private void ShowAuditTrailForm()
        {
            if(!Public.LoginUser.HasPermission(Permissions.VIEW_AUDIT_TRAIL.ToString()))
            {
                Message.ShowWarning(string.Format(T._("您没有 {0} 权限"), T._("VIEW_AUDIT_TRAIL")));
                return;
            }
            SetToolbarCurrBtn(sbtnAuditTrail);
            ClearContainer();            
            if(frmAuditTrail == null)
            {
                frmAuditTrail = new Manage();                
            }
            pnlContainer.Controls.Add(frmAuditTrail);
            frmAuditTrail.Show();
            this.Focus();
        }

        private void sbtnUser_Click(object sender, EventArgs e)
        {
            UserInfo frm = new UserInfo(false);
            frm.ShowDialog();
        }

        /// <summary>
        /// With the module on, a user who has never changed their password, or whose password has
        /// expired, gets a warning and a modal password-change dialog, and the handler returns
        /// right after it.
        /// </summary>
        private void MainForm_Shown(object sender, EventArgs e)
        {
            if(Public.EnableFDAModule)
            {
                if(!Public.LoginUser.ChangedPwd)
                {
                    Message.ShowWarning(T._("请修改您的密码"));
                    UserInfo frmUser = new UserInfo(true);                   
                    frmUser.ShowDialog();
                    return;
                }
                else
                {
                    //检查密码是否过期
                    if(Public.LoginUser.PwdExpired())
                    {
                        Message.ShowWarning(T._("您的密码已过期，请修改您的密码"));
                        UserInfo frmUser = new UserInfo(true);                       
                        frmUser.ShowDialog();
                        return;
                    }
                }
            }
            string release = T._("更新程序：打开注册表,写入");
            string e1 = T._("更新程序：异常");
            string e2 = T._("更新程序：异常");
            string test = T._("更新程序：下载更新包文件");
            string res = T._("更新程序：下载失败,本次停止更新，异常信息：");
            string backup = T._("更新程序：准备执行备份操作");
            string backupSuc = T._("更新程序：备份操作执行完成,开始关闭应用程序");
            string unzip = T._("更新程序：解压");
            string extracting = T._("更新程序：");
            string unzipSuc = T._("解压完成");
            string ex = T._("更新程序出现异常：异常信息：");
            string res_update = T._("更新程序：更新失败，进行回滚操作");
            string removeDirTmp = T._("更新程序：删除临时文件");
            string removeDirTmpSuc = T._("更新程序：临时文件删除完成");
            string open = T._("更新程序：启动");
            string res1 = T._("新版本");
            string res2 = T._("忽略此次更新");
            string res3 = T._("以后提醒我");
            string res4 = T._("立即更新");
            string loading = T._("正在升级");
            string res5 = T._("新版本");
            string res6 = T._("更新程序：读注册表失败");
            string res7 = T._("更新程序：读注册表失败");
            string res8 = T._("确定忽略本次更新？");
        }

        /// <summary>
        /// Opens the help PDF named after the current language in the startup folder; for language
        /// "zh" that is zh.pdf there. A missing file or a missing viewer is only logged at debug
        /// level.
        /// </summary>
        private void tsbHellp_Click(object sender, EventArgs e)
        {
            try
            {
                Process.Start(string.Format("{0}\\{1}.pdf", System.Windows.Forms.Application.StartupPath, T.CurrLang));
            }
            catch (System.Exception ex)
            {
                logger.Debug(Actions.SYSTEM_EVENT, ex.ToString());
            }
            return;
        }

        /// <summary>
        /// The upload window opens without blocking, so the main window stays usable while it is
        /// open.
        /// </summary>
        private void sbtnCloud_Click(object sender, EventArgs e)
        {
            Upload frm = new Upload();
            frm.Show();
        }
    }
}
