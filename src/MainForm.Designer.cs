namespace LanroVel
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolbar = new System.Windows.Forms.ToolStrip();
            this.sbtnDownload = new System.Windows.Forms.ToolStripButton();
            this.sbtnSummary = new System.Windows.Forms.ToolStripButton();
            this.sbtnSetting = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.sbtnChart = new System.Windows.Forms.ToolStripButton();
            this.sbtnQuery = new System.Windows.Forms.ToolStripButton();
            this.sbtnAuditTrail = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.sbtnImport = new System.Windows.Forms.ToolStripButton();
            this.sbtnSendMail = new System.Windows.Forms.ToolStripButton();
            this.sbtnCloud = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.sbtnSysSettings = new System.Windows.Forms.ToolStripButton();
            this.sbtnUser = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.sbtnAbout = new System.Windows.Forms.ToolStripButton();
            this.tsbHellp = new System.Windows.Forms.ToolStripButton();
            this.sbtnExit = new System.Windows.Forms.ToolStripButton();
            this.statusbar = new System.Windows.Forms.StatusStrip();
            this.slblDeviceType = new System.Windows.Forms.ToolStripStatusLabel();
            this.slblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.slblCopyright = new System.Windows.Forms.ToolStripStatusLabel();
            this.container = new System.Windows.Forms.SplitContainer();
            this.sidebar = new System.Windows.Forms.SplitContainer();
            this.lblProductName = new System.Windows.Forms.Label();
            this.pboxProduct = new System.Windows.Forms.PictureBox();
            this.pnlTechInfo = new System.Windows.Forms.Panel();
            this.pnlContainer = new System.Windows.Forms.Panel();
            this.tmrAutoDownload = new System.Windows.Forms.Timer(this.components);
            this.toolbar.SuspendLayout();
            this.statusbar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.container)).BeginInit();
            this.container.Panel1.SuspendLayout();
            this.container.Panel2.SuspendLayout();
            this.container.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sidebar)).BeginInit();
            this.sidebar.Panel1.SuspendLayout();
            this.sidebar.Panel2.SuspendLayout();
            this.sidebar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pboxProduct)).BeginInit();
            this.SuspendLayout();
            // 
            // toolbar
            // 
            this.toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sbtnDownload,
            this.sbtnSummary,
            this.sbtnSetting,
            this.toolStripSeparator4,
            this.sbtnChart,
            this.sbtnQuery,
            this.sbtnAuditTrail,
            this.toolStripSeparator2,
            this.sbtnImport,
            this.sbtnSendMail,
            this.sbtnCloud,
            this.toolStripSeparator6,
            this.sbtnSysSettings,
            this.sbtnUser,
            this.toolStripSeparator1,
            this.sbtnAbout,
            this.tsbHellp,
            this.sbtnExit});
            this.toolbar.Location = new System.Drawing.Point(0, 0);
            this.toolbar.Name = "toolbar";
            this.toolbar.Padding = new System.Windows.Forms.Padding(0, 5, 1, 0);
            this.toolbar.Size = new System.Drawing.Size(966, 72);
            this.toolbar.TabIndex = 0;
            this.toolbar.Text = "toolStrip1";
            // 
            // sbtnDownload
            // 
            this.sbtnDownload.AutoSize = false;
            this.sbtnDownload.CheckOnClick = true;
            this.sbtnDownload.Enabled = false;
            this.sbtnDownload.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnDownload.Image = ((System.Drawing.Image)(resources.GetObject("sbtnDownload.Image")));
            this.sbtnDownload.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnDownload.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnDownload.Name = "sbtnDownload";
            this.sbtnDownload.Size = new System.Drawing.Size(64, 64);
            this.sbtnDownload.Text = "读取数据";
            this.sbtnDownload.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnDownload.Click += new System.EventHandler(this.sbtnDownload_Click);
            // 
            // sbtnSummary
            // 
            this.sbtnSummary.AutoSize = false;
            this.sbtnSummary.CheckOnClick = true;
            this.sbtnSummary.Enabled = false;
            this.sbtnSummary.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnSummary.Image = ((System.Drawing.Image)(resources.GetObject("sbtnSummary.Image")));
            this.sbtnSummary.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnSummary.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnSummary.Name = "sbtnSummary";
            this.sbtnSummary.Size = new System.Drawing.Size(64, 64);
            this.sbtnSummary.Text = "概要信息";
            this.sbtnSummary.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnSummary.Click += new System.EventHandler(this.sbtnSummary_Click);
            // 
            // sbtnSetting
            // 
            this.sbtnSetting.AutoSize = false;
            this.sbtnSetting.Enabled = false;
            this.sbtnSetting.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnSetting.Image = ((System.Drawing.Image)(resources.GetObject("sbtnSetting.Image")));
            this.sbtnSetting.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnSetting.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnSetting.Name = "sbtnSetting";
            this.sbtnSetting.Size = new System.Drawing.Size(64, 64);
            this.sbtnSetting.Text = "参数设置";
            this.sbtnSetting.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnSetting.Click += new System.EventHandler(this.sbtnParameters_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 67);
            // 
            // sbtnChart
            // 
            this.sbtnChart.AutoSize = false;
            this.sbtnChart.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnChart.Image = ((System.Drawing.Image)(resources.GetObject("sbtnChart.Image")));
            this.sbtnChart.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnChart.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnChart.Name = "sbtnChart";
            this.sbtnChart.Size = new System.Drawing.Size(64, 64);
            this.sbtnChart.Text = "数据图表";
            this.sbtnChart.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnChart.ToolTipText = "数据图表";
            this.sbtnChart.Click += new System.EventHandler(this.sbtnChart_Click);
            // 
            // sbtnQuery
            // 
            this.sbtnQuery.AutoSize = false;
            this.sbtnQuery.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnQuery.Image = ((System.Drawing.Image)(resources.GetObject("sbtnQuery.Image")));
            this.sbtnQuery.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnQuery.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnQuery.Name = "sbtnQuery";
            this.sbtnQuery.Size = new System.Drawing.Size(64, 64);
            this.sbtnQuery.Text = "历史数据";
            this.sbtnQuery.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnQuery.Click += new System.EventHandler(this.sbtnQuery_Click);
            // 
            // sbtnAuditTrail
            // 
            this.sbtnAuditTrail.AutoSize = false;
            this.sbtnAuditTrail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnAuditTrail.Image = ((System.Drawing.Image)(resources.GetObject("sbtnAuditTrail.Image")));
            this.sbtnAuditTrail.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnAuditTrail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnAuditTrail.Name = "sbtnAuditTrail";
            this.sbtnAuditTrail.Size = new System.Drawing.Size(64, 64);
            this.sbtnAuditTrail.Text = "审计追踪";
            this.sbtnAuditTrail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnAuditTrail.Click += new System.EventHandler(this.sbtnAuditTrail_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 67);
            // 
            // sbtnImport
            // 
            this.sbtnImport.AutoSize = false;
            this.sbtnImport.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnImport.Image = ((System.Drawing.Image)(resources.GetObject("sbtnImport.Image")));
            this.sbtnImport.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnImport.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnImport.Name = "sbtnImport";
            this.sbtnImport.Size = new System.Drawing.Size(64, 64);
            this.sbtnImport.Text = "导入数据";
            this.sbtnImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnImport.Click += new System.EventHandler(this.sbtnImport_Click);
            // 
            // sbtnSendMail
            // 
            this.sbtnSendMail.AutoSize = false;
            this.sbtnSendMail.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnSendMail.Image = ((System.Drawing.Image)(resources.GetObject("sbtnSendMail.Image")));
            this.sbtnSendMail.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnSendMail.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnSendMail.Name = "sbtnSendMail";
            this.sbtnSendMail.Size = new System.Drawing.Size(64, 64);
            this.sbtnSendMail.Text = "发送邮件";
            this.sbtnSendMail.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnSendMail.Click += new System.EventHandler(this.sbtnSendMail_Click);
            // 
            // sbtnCloud
            // 
            this.sbtnCloud.AutoSize = false;
            this.sbtnCloud.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnCloud.Image = ((System.Drawing.Image)(resources.GetObject("sbtnCloud.Image")));
            this.sbtnCloud.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnCloud.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnCloud.Name = "sbtnCloud";
            this.sbtnCloud.Size = new System.Drawing.Size(64, 64);
            this.sbtnCloud.Text = "上传云端";
            this.sbtnCloud.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnCloud.Visible = false;
            this.sbtnCloud.Click += new System.EventHandler(this.sbtnCloud_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(6, 67);
            // 
            // sbtnSysSettings
            // 
            this.sbtnSysSettings.AutoSize = false;
            this.sbtnSysSettings.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnSysSettings.Image = ((System.Drawing.Image)(resources.GetObject("sbtnSysSettings.Image")));
            this.sbtnSysSettings.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnSysSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnSysSettings.Name = "sbtnSysSettings";
            this.sbtnSysSettings.Size = new System.Drawing.Size(64, 64);
            this.sbtnSysSettings.Text = "系统设置";
            this.sbtnSysSettings.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnSysSettings.Click += new System.EventHandler(this.sbtnSysSettings_Click);
            // 
            // sbtnUser
            // 
            this.sbtnUser.AutoSize = false;
            this.sbtnUser.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnUser.Image = ((System.Drawing.Image)(resources.GetObject("sbtnUser.Image")));
            this.sbtnUser.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnUser.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnUser.Name = "sbtnUser";
            this.sbtnUser.Size = new System.Drawing.Size(64, 64);
            this.sbtnUser.Text = "用户信息";
            this.sbtnUser.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnUser.Click += new System.EventHandler(this.sbtnUser_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 67);
            // 
            // sbtnAbout
            // 
            this.sbtnAbout.AutoSize = false;
            this.sbtnAbout.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnAbout.Image = ((System.Drawing.Image)(resources.GetObject("sbtnAbout.Image")));
            this.sbtnAbout.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnAbout.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnAbout.Name = "sbtnAbout";
            this.sbtnAbout.Size = new System.Drawing.Size(64, 64);
            this.sbtnAbout.Text = "关于我们";
            this.sbtnAbout.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnAbout.Click += new System.EventHandler(this.sbtnAbout_Click);
            // 
            // tsbHellp
            // 
            this.tsbHellp.AutoSize = false;
            this.tsbHellp.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tsbHellp.Image = ((System.Drawing.Image)(resources.GetObject("tsbHellp.Image")));
            this.tsbHellp.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.tsbHellp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsbHellp.Name = "tsbHellp";
            this.tsbHellp.Size = new System.Drawing.Size(64, 64);
            this.tsbHellp.Text = "帮助";
            this.tsbHellp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.tsbHellp.Click += new System.EventHandler(this.tsbHellp_Click);
            // 
            // sbtnExit
            // 
            this.sbtnExit.AutoSize = false;
            this.sbtnExit.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbtnExit.Image = ((System.Drawing.Image)(resources.GetObject("sbtnExit.Image")));
            this.sbtnExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sbtnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.sbtnExit.Name = "sbtnExit";
            this.sbtnExit.Size = new System.Drawing.Size(64, 64);
            this.sbtnExit.Text = "退出";
            this.sbtnExit.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.sbtnExit.Click += new System.EventHandler(this.sbtnExit_Click);
            // 
            // statusbar
            // 
            this.statusbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.slblDeviceType,
            this.slblStatus,
            this.slblCopyright});
            this.statusbar.Location = new System.Drawing.Point(0, 552);
            this.statusbar.Name = "statusbar";
            this.statusbar.Size = new System.Drawing.Size(966, 22);
            this.statusbar.TabIndex = 1;
            this.statusbar.Text = "statusStrip1";
            // 
            // slblDeviceType
            // 
            this.slblDeviceType.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.slblDeviceType.Name = "slblDeviceType";
            this.slblDeviceType.Size = new System.Drawing.Size(0, 17);
            // 
            // slblStatus
            // 
            this.slblStatus.Name = "slblStatus";
            this.slblStatus.Size = new System.Drawing.Size(68, 17);
            this.slblStatus.Text = "设备未连接";
            // 
            // slblCopyright
            // 
            this.slblCopyright.Name = "slblCopyright";
            this.slblCopyright.Padding = new System.Windows.Forms.Padding(0, 0, 200, 0);
            this.slblCopyright.Size = new System.Drawing.Size(883, 17);
            this.slblCopyright.Spring = true;
            this.slblCopyright.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // container
            // 
            this.container.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.container.Dock = System.Windows.Forms.DockStyle.Fill;
            this.container.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.container.IsSplitterFixed = true;
            this.container.Location = new System.Drawing.Point(0, 72);
            this.container.Name = "container";
            // 
            // container.Panel1
            // 
            this.container.Panel1.Controls.Add(this.sidebar);
            this.container.Panel1Collapsed = true;
            // 
            // container.Panel2
            // 
            this.container.Panel2.AutoScroll = true;
            this.container.Panel2.Controls.Add(this.pnlContainer);
            this.container.Size = new System.Drawing.Size(966, 480);
            this.container.SplitterDistance = 202;
            this.container.TabIndex = 2;
            this.container.TabStop = false;
            // 
            // sidebar
            // 
            this.sidebar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sidebar.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sidebar.Location = new System.Drawing.Point(0, 0);
            this.sidebar.Name = "sidebar";
            this.sidebar.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sidebar.Panel1
            // 
            this.sidebar.Panel1.Controls.Add(this.lblProductName);
            this.sidebar.Panel1.Controls.Add(this.pboxProduct);
            // 
            // sidebar.Panel2
            // 
            this.sidebar.Panel2.Controls.Add(this.pnlTechInfo);
            this.sidebar.Size = new System.Drawing.Size(200, 98);
            this.sidebar.SplitterDistance = 69;
            this.sidebar.TabIndex = 0;
            this.sidebar.TabStop = false;
            // 
            // lblProductName
            // 
            this.lblProductName.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblProductName.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblProductName.Location = new System.Drawing.Point(0, 53);
            this.lblProductName.Name = "lblProductName";
            this.lblProductName.Size = new System.Drawing.Size(200, 16);
            this.lblProductName.TabIndex = 1;
            this.lblProductName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pboxProduct
            // 
            this.pboxProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pboxProduct.Location = new System.Drawing.Point(0, 0);
            this.pboxProduct.Name = "pboxProduct";
            this.pboxProduct.Size = new System.Drawing.Size(200, 69);
            this.pboxProduct.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pboxProduct.TabIndex = 0;
            this.pboxProduct.TabStop = false;
            // 
            // pnlTechInfo
            // 
            this.pnlTechInfo.AutoSize = true;
            this.pnlTechInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTechInfo.Location = new System.Drawing.Point(0, 0);
            this.pnlTechInfo.Name = "pnlTechInfo";
            this.pnlTechInfo.Size = new System.Drawing.Size(200, 25);
            this.pnlTechInfo.TabIndex = 0;
            // 
            // pnlContainer
            // 
            this.pnlContainer.AutoScroll = true;
            this.pnlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContainer.Location = new System.Drawing.Point(0, 0);
            this.pnlContainer.Name = "pnlContainer";
            this.pnlContainer.Size = new System.Drawing.Size(964, 478);
            this.pnlContainer.TabIndex = 0;
            // 
            // tmrAutoDownload
            // 
            this.tmrAutoDownload.Interval = 500;
            this.tmrAutoDownload.Tick += new System.EventHandler(this.tmrAutoDownload_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(966, 574);
            this.Controls.Add(this.container);
            this.Controls.Add(this.statusbar);
            this.Controls.Add(this.toolbar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ssss";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            this.toolbar.ResumeLayout(false);
            this.toolbar.PerformLayout();
            this.statusbar.ResumeLayout(false);
            this.statusbar.PerformLayout();
            this.container.Panel1.ResumeLayout(false);
            this.container.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.container)).EndInit();
            this.container.ResumeLayout(false);
            this.sidebar.Panel1.ResumeLayout(false);
            this.sidebar.Panel2.ResumeLayout(false);
            this.sidebar.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sidebar)).EndInit();
            this.sidebar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pboxProduct)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolbar;
        private System.Windows.Forms.StatusStrip statusbar;
        private System.Windows.Forms.ToolStripButton sbtnSetting;
        private System.Windows.Forms.ToolStripButton sbtnSysSettings;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton sbtnExit;
        private System.Windows.Forms.ToolStripButton sbtnQuery;
        private System.Windows.Forms.ToolStripStatusLabel slblStatus;
        private System.Windows.Forms.ToolStripStatusLabel slblCopyright;
        private System.Windows.Forms.SplitContainer container;
        private System.Windows.Forms.SplitContainer sidebar;
        private System.Windows.Forms.PictureBox pboxProduct;
        private System.Windows.Forms.Label lblProductName;
        private System.Windows.Forms.Panel pnlTechInfo;
        private System.Windows.Forms.ToolStripButton sbtnChart;
        private System.Windows.Forms.ToolStripButton sbtnImport;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.Timer tmrAutoDownload;
        private System.Windows.Forms.ToolStripStatusLabel slblDeviceType;
        private System.Windows.Forms.ToolStripButton sbtnSendMail;
        private System.Windows.Forms.ToolStripButton sbtnSummary;
        private System.Windows.Forms.ToolStripButton sbtnAbout;
        private System.Windows.Forms.ToolStripButton sbtnAuditTrail;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton sbtnUser;
        private System.Windows.Forms.ToolStripButton tsbHellp;
        private System.Windows.Forms.ToolStripButton sbtnCloud;
        public System.Windows.Forms.ToolStripButton sbtnDownload;
        public System.Windows.Forms.Panel pnlContainer;
    }
}
