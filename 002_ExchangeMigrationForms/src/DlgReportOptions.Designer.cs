namespace ExchangeMigration.Forms
{
    using ExchangeMigration.Forms.Properties;

    /// <summary>
    /// Provides UI for reports options
    /// </summary>
    public partial class DlgReportOptions
    {
        #region region Methods

        /// <summary>
        /// Initialize control state
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA2204:Literals should be spelled correctly", MessageId = "CDlgReportsWindow")]
        private void InitializeComponent()
        {
            this.m_wndCheckEventMailboxFinish = new System.Windows.Forms.CheckBox();
            this.m_wndCheckEventWholeMigrationFinish = new System.Windows.Forms.CheckBox();
            this.m_wndCheckEventErrorOccurr = new System.Windows.Forms.CheckBox();
            this.m_wndCheckEventSchedulerStart = new System.Windows.Forms.CheckBox();
            this.m_wndTextBoxTo = new System.Windows.Forms.TextBox();
            this.m_wndLabelTo = new System.Windows.Forms.Label();
            this.m_wndLabelCc = new System.Windows.Forms.Label();
            this.m_wndTextBoxCc = new System.Windows.Forms.TextBox();
            this.m_wndLabelFrom = new System.Windows.Forms.Label();
            this.m_wndGroupBoxSending = new System.Windows.Forms.GroupBox();
            this.m_wndLabelSeparatorInfo = new System.Windows.Forms.Label();
            this.m_wndComboServers = new System.Windows.Forms.ComboBox();
            this.m_wndLabelBcc = new System.Windows.Forms.Label();
            this.m_wndTextBoxBCc = new System.Windows.Forms.TextBox();
            this.m_wndGroupBoxSendOnEvent = new System.Windows.Forms.GroupBox();
            this.m_wndButtonSchedule = new System.Windows.Forms.Button();
            this.m_wndCheckBoxRecurrence = new System.Windows.Forms.CheckBox();
            this.m_wndGroupBoxReportType = new System.Windows.Forms.GroupBox();
            this.m_wndRadioGeneral = new System.Windows.Forms.RadioButton();
            this.m_wndRadioDetailedErrors = new System.Windows.Forms.RadioButton();
            this.m_wndRadioDetailedAll = new System.Windows.Forms.RadioButton();
            this.m_wndButtonOk = new System.Windows.Forms.Button();
            this.m_wndButtonCancel = new System.Windows.Forms.Button();
            this.m_wndLabelDescription = new System.Windows.Forms.Label();
            this.m_wndCheckBoxReportingOn = new System.Windows.Forms.CheckBox();
            this.m_wndLabelRectangleTop16px = new System.Windows.Forms.Label();
            this.m_wndLabelRectangleTop6px = new System.Windows.Forms.Label();
            C2WinUI.Controls.C2SeparatorHorizontal c2SeparatorHorizontal = new C2WinUI.Controls.C2SeparatorHorizontal();
            this.m_wndGroupBoxSending.SuspendLayout();
            this.m_wndGroupBoxSendOnEvent.SuspendLayout();
            this.m_wndGroupBoxReportType.SuspendLayout();
            this.SuspendLayout();
            // 
            // c2SeparatorHorizontal2
            // 
            c2SeparatorHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            c2SeparatorHorizontal.BrushColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(209)))), ((int)(((byte)(211)))));
            c2SeparatorHorizontal.Location = new System.Drawing.Point(14, 71);
            c2SeparatorHorizontal.Margin = new System.Windows.Forms.Padding(0);
            c2SeparatorHorizontal.Name = "c2SeparatorHorizontal2";
            c2SeparatorHorizontal.PenDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            c2SeparatorHorizontal.Size = new System.Drawing.Size(365, 2);
            c2SeparatorHorizontal.TabIndex = 1;
            c2SeparatorHorizontal.Text = "c2SeparatorHorizontal2";
            // 
            // m_wndCheckEventMailboxFinish
            // 
            this.m_wndCheckEventMailboxFinish.AutoSize = true;
            this.m_wndCheckEventMailboxFinish.Location = new System.Drawing.Point(12, 21);
            this.m_wndCheckEventMailboxFinish.Name = "m_wndCheckEventMailboxFinish";
            this.m_wndCheckEventMailboxFinish.Size = new System.Drawing.Size(176, 17);
            this.m_wndCheckEventMailboxFinish.TabIndex = 0;
            this.m_wndCheckEventMailboxFinish.Text = "When mailbox migration finishes";
            this.m_wndCheckEventMailboxFinish.UseVisualStyleBackColor = true;
            // 
            // m_wndCheckEventWholeMigrationFinish
            // 
            this.m_wndCheckEventWholeMigrationFinish.AutoSize = true;
            this.m_wndCheckEventWholeMigrationFinish.Location = new System.Drawing.Point(12, 44);
            this.m_wndCheckEventWholeMigrationFinish.Name = "m_wndCheckEventWholeMigrationFinish";
            this.m_wndCheckEventWholeMigrationFinish.Size = new System.Drawing.Size(227, 17);
            this.m_wndCheckEventWholeMigrationFinish.TabIndex = 1;
            this.m_wndCheckEventWholeMigrationFinish.Text = "When the whole migration process finishes";
            this.m_wndCheckEventWholeMigrationFinish.UseVisualStyleBackColor = true;
            // 
            // m_wndCheckEventErrorOccurr
            // 
            this.m_wndCheckEventErrorOccurr.AutoSize = true;
            this.m_wndCheckEventErrorOccurr.Location = new System.Drawing.Point(12, 67);
            this.m_wndCheckEventErrorOccurr.Name = "m_wndCheckEventErrorOccurr";
            this.m_wndCheckEventErrorOccurr.Size = new System.Drawing.Size(159, 17);
            this.m_wndCheckEventErrorOccurr.TabIndex = 2;
            this.m_wndCheckEventErrorOccurr.Text = "When mailbox migration fails";
            this.m_wndCheckEventErrorOccurr.UseVisualStyleBackColor = true;
            // 
            // m_wndCheckEventSchedulerStart
            // 
            this.m_wndCheckEventSchedulerStart.AutoSize = true;
            this.m_wndCheckEventSchedulerStart.Location = new System.Drawing.Point(12, 90);
            this.m_wndCheckEventSchedulerStart.Name = "m_wndCheckEventSchedulerStart";
            this.m_wndCheckEventSchedulerStart.Size = new System.Drawing.Size(284, 17);
            this.m_wndCheckEventSchedulerStart.TabIndex = 3;
            this.m_wndCheckEventSchedulerStart.Text = "When the migration process is started by the scheduler";
            this.m_wndCheckEventSchedulerStart.UseVisualStyleBackColor = true;
            // 
            // m_wndTextBoxTo
            // 
            this.m_wndTextBoxTo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndTextBoxTo.Location = new System.Drawing.Point(43, 49);
            this.m_wndTextBoxTo.Name = "m_wndTextBoxTo";
            this.m_wndTextBoxTo.Size = new System.Drawing.Size(311, 20);
            this.m_wndTextBoxTo.TabIndex = 1;
            // 
            // m_wndLabelTo
            // 
            this.m_wndLabelTo.AutoSize = true;
            this.m_wndLabelTo.Location = new System.Drawing.Point(9, 52);
            this.m_wndLabelTo.Name = "m_wndLabelTo";
            this.m_wndLabelTo.Size = new System.Drawing.Size(23, 13);
            this.m_wndLabelTo.TabIndex = 0;
            this.m_wndLabelTo.Text = "To:";
            // 
            // m_wndLabelCc
            // 
            this.m_wndLabelCc.AutoSize = true;
            this.m_wndLabelCc.Location = new System.Drawing.Point(9, 76);
            this.m_wndLabelCc.Name = "m_wndLabelCc";
            this.m_wndLabelCc.Size = new System.Drawing.Size(23, 13);
            this.m_wndLabelCc.TabIndex = 0;
            this.m_wndLabelCc.Text = "Cc:";
            // 
            // m_wndTextBoxCc
            // 
            this.m_wndTextBoxCc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndTextBoxCc.Location = new System.Drawing.Point(43, 73);
            this.m_wndTextBoxCc.Name = "m_wndTextBoxCc";
            this.m_wndTextBoxCc.Size = new System.Drawing.Size(311, 20);
            this.m_wndTextBoxCc.TabIndex = 2;
            // 
            // m_wndLabelFrom
            // 
            this.m_wndLabelFrom.AutoSize = true;
            this.m_wndLabelFrom.Location = new System.Drawing.Point(9, 25);
            this.m_wndLabelFrom.Name = "m_wndLabelFrom";
            this.m_wndLabelFrom.Size = new System.Drawing.Size(33, 13);
            this.m_wndLabelFrom.TabIndex = 0;
            this.m_wndLabelFrom.Text = "From:";
            // 
            // m_wndGroupBoxSending
            // 
            this.m_wndGroupBoxSending.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndLabelSeparatorInfo);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndComboServers);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndLabelTo);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndLabelFrom);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndLabelBcc);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndLabelCc);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndTextBoxTo);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndTextBoxBCc);
            this.m_wndGroupBoxSending.Controls.Add(this.m_wndTextBoxCc);
            this.m_wndGroupBoxSending.Location = new System.Drawing.Point(15, 361);
            this.m_wndGroupBoxSending.Name = "m_wndGroupBoxSending";
            this.m_wndGroupBoxSending.Size = new System.Drawing.Size(364, 160);
            this.m_wndGroupBoxSending.TabIndex = 5;
            this.m_wndGroupBoxSending.TabStop = false;
            this.m_wndGroupBoxSending.Text = "Email options";
            // 
            // m_wndLabelSeparatorInfo
            // 
            this.m_wndLabelSeparatorInfo.Location = new System.Drawing.Point(40, 122);
            this.m_wndLabelSeparatorInfo.Name = "m_wndLabelSeparatorInfo";
            this.m_wndLabelSeparatorInfo.Size = new System.Drawing.Size(300, 36);
            this.m_wndLabelSeparatorInfo.TabIndex = 4;
            this.m_wndLabelSeparatorInfo.Text = "For multiple email addresses, use \';\' as a separator i.e.:\r\nadmin@company.com; use" +
    "r@company.com \r\n";
            // 
            // m_wndComboServers
            // 
            this.m_wndComboServers.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndComboServers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_wndComboServers.FormattingEnabled = true;
            this.m_wndComboServers.Location = new System.Drawing.Point(43, 22);
            this.m_wndComboServers.Name = "m_wndComboServers";
            this.m_wndComboServers.Size = new System.Drawing.Size(311, 21);
            this.m_wndComboServers.TabIndex = 0;
            this.m_wndComboServers.SelectedIndexChanged += new System.EventHandler(this.UpdateTextBoxTO);
            // 
            // m_wndLabelBcc
            // 
            this.m_wndLabelBcc.AutoSize = true;
            this.m_wndLabelBcc.Location = new System.Drawing.Point(9, 102);
            this.m_wndLabelBcc.Name = "m_wndLabelBcc";
            this.m_wndLabelBcc.Size = new System.Drawing.Size(29, 13);
            this.m_wndLabelBcc.TabIndex = 0;
            this.m_wndLabelBcc.Text = "Bcc:";
            // 
            // m_wndTextBoxBCc
            // 
            this.m_wndTextBoxBCc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndTextBoxBCc.Location = new System.Drawing.Point(43, 99);
            this.m_wndTextBoxBCc.Name = "m_wndTextBoxBCc";
            this.m_wndTextBoxBCc.Size = new System.Drawing.Size(311, 20);
            this.m_wndTextBoxBCc.TabIndex = 3;
            // 
            // m_wndGroupBoxSendOnEvent
            // 
            this.m_wndGroupBoxSendOnEvent.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndGroupBoxSendOnEvent.Controls.Add(this.m_wndButtonSchedule);
            this.m_wndGroupBoxSendOnEvent.Controls.Add(this.m_wndCheckBoxRecurrence);
            this.m_wndGroupBoxSendOnEvent.Controls.Add(this.m_wndCheckEventMailboxFinish);
            this.m_wndGroupBoxSendOnEvent.Controls.Add(this.m_wndCheckEventWholeMigrationFinish);
            this.m_wndGroupBoxSendOnEvent.Controls.Add(this.m_wndCheckEventErrorOccurr);
            this.m_wndGroupBoxSendOnEvent.Controls.Add(this.m_wndCheckEventSchedulerStart);
            this.m_wndGroupBoxSendOnEvent.Location = new System.Drawing.Point(15, 211);
            this.m_wndGroupBoxSendOnEvent.Name = "m_wndGroupBoxSendOnEvent";
            this.m_wndGroupBoxSendOnEvent.Size = new System.Drawing.Size(364, 144);
            this.m_wndGroupBoxSendOnEvent.TabIndex = 4;
            this.m_wndGroupBoxSendOnEvent.TabStop = false;
            this.m_wndGroupBoxSendOnEvent.Text = "Send email reports...";
            // 
            // m_wndButtonSchedule
            // 
            this.m_wndButtonSchedule.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndButtonSchedule.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_wndButtonSchedule.Location = new System.Drawing.Point(268, 109);
            this.m_wndButtonSchedule.Name = "m_wndButtonSchedule";
            this.m_wndButtonSchedule.Size = new System.Drawing.Size(86, 23);
            this.m_wndButtonSchedule.TabIndex = 5;
            this.m_wndButtonSchedule.Text = "Schedule...";
            this.m_wndButtonSchedule.UseVisualStyleBackColor = true;
            this.m_wndButtonSchedule.Click += new System.EventHandler(this.OnScheduleButtonClick);
            // 
            // m_wndCheckBoxRecurrence
            // 
            this.m_wndCheckBoxRecurrence.AutoSize = true;
            this.m_wndCheckBoxRecurrence.Location = new System.Drawing.Point(12, 113);
            this.m_wndCheckBoxRecurrence.Name = "m_wndCheckBoxRecurrence";
            this.m_wndCheckBoxRecurrence.Size = new System.Drawing.Size(141, 17);
            this.m_wndCheckBoxRecurrence.TabIndex = 4;
            this.m_wndCheckBoxRecurrence.Text = "According to a schedule";
            this.m_wndCheckBoxRecurrence.UseVisualStyleBackColor = true;
            // 
            // m_wndGroupBoxReportType
            // 
            this.m_wndGroupBoxReportType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndGroupBoxReportType.Controls.Add(this.m_wndRadioGeneral);
            this.m_wndGroupBoxReportType.Controls.Add(this.m_wndRadioDetailedErrors);
            this.m_wndGroupBoxReportType.Controls.Add(this.m_wndRadioDetailedAll);
            this.m_wndGroupBoxReportType.Location = new System.Drawing.Point(15, 103);
            this.m_wndGroupBoxReportType.Name = "m_wndGroupBoxReportType";
            this.m_wndGroupBoxReportType.Size = new System.Drawing.Size(364, 102);
            this.m_wndGroupBoxReportType.TabIndex = 3;
            this.m_wndGroupBoxReportType.TabStop = false;
            this.m_wndGroupBoxReportType.Text = "An email will contain information on the general migration state with the followi" +
    "ng information attached:";
            // 
            // m_wndRadioGeneral
            // 
            this.m_wndRadioGeneral.AutoSize = true;
            this.m_wndRadioGeneral.Location = new System.Drawing.Point(12, 77);
            this.m_wndRadioGeneral.Name = "m_wndRadioGeneral";
            this.m_wndRadioGeneral.Size = new System.Drawing.Size(133, 17);
            this.m_wndRadioGeneral.TabIndex = 2;
            this.m_wndRadioGeneral.Text = Resources.IDS_REPORT_RADIO_GENERAL;
            this.m_wndRadioGeneral.UseVisualStyleBackColor = true;
            // 
            // m_wndRadioDetailedErrors
            // 
            this.m_wndRadioDetailedErrors.AutoSize = true;
            this.m_wndRadioDetailedErrors.Location = new System.Drawing.Point(12, 54);
            this.m_wndRadioDetailedErrors.Name = "m_wndRadioDetailedErrors";
            this.m_wndRadioDetailedErrors.Size = new System.Drawing.Size(293, 17);
            this.m_wndRadioDetailedErrors.TabIndex = 1;
            this.m_wndRadioDetailedErrors.Text = Resources.IDS_REPORT_RADIO_DETAILED_FOR_FAILED;
            this.m_wndRadioDetailedErrors.UseVisualStyleBackColor = true;
            // 
            // m_wndRadioDetailedAll
            // 
            this.m_wndRadioDetailedAll.AutoSize = true;
            this.m_wndRadioDetailedAll.Checked = true;
            this.m_wndRadioDetailedAll.Location = new System.Drawing.Point(12, 31);
            this.m_wndRadioDetailedAll.Name = "m_wndRadioDetailedAll";
            this.m_wndRadioDetailedAll.Size = new System.Drawing.Size(270, 17);
            this.m_wndRadioDetailedAll.TabIndex = 0;
            this.m_wndRadioDetailedAll.TabStop = true;
            this.m_wndRadioDetailedAll.Text = Resources.IDS_REPORT_RADIO_DETAILED_FOR_ALL;
            this.m_wndRadioDetailedAll.UseVisualStyleBackColor = true;
            // 
            // m_wndButtonOk
            // 
            this.m_wndButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_wndButtonOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_wndButtonOk.Location = new System.Drawing.Point(223, 543);
            this.m_wndButtonOk.Name = "m_wndButtonOk";
            this.m_wndButtonOk.Size = new System.Drawing.Size(75, 23);
            this.m_wndButtonOk.TabIndex = 6;
            this.m_wndButtonOk.Text = "OK";
            this.m_wndButtonOk.UseVisualStyleBackColor = true;
            // 
            // m_wndButtonCancel
            // 
            this.m_wndButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_wndButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_wndButtonCancel.Location = new System.Drawing.Point(304, 543);
            this.m_wndButtonCancel.Name = "m_wndButtonCancel";
            this.m_wndButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_wndButtonCancel.TabIndex = 7;
            this.m_wndButtonCancel.Text = "Cancel";
            this.m_wndButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_wndLabelDescription
            // 
            this.m_wndLabelDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndLabelDescription.Location = new System.Drawing.Point(12, 31);
            this.m_wndLabelDescription.Name = "m_wndLabelDescription";
            this.m_wndLabelDescription.Size = new System.Drawing.Size(367, 46);
            this.m_wndLabelDescription.TabIndex = 0;
            this.m_wndLabelDescription.Text = "You can configure the program to send migration reports by email. You can define" +
    " reports details level, when to send them and to whom. These settings apply to a" +
    "ll jobs.";
            // 
            // m_wndCheckBoxReportingOn
            // 
            this.m_wndCheckBoxReportingOn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_wndCheckBoxReportingOn.AutoSize = true;
            this.m_wndCheckBoxReportingOn.Location = new System.Drawing.Point(15, 80);
            this.m_wndCheckBoxReportingOn.Name = "m_wndCheckBoxReportingOn";
            this.m_wndCheckBoxReportingOn.Size = new System.Drawing.Size(125, 17);
            this.m_wndCheckBoxReportingOn.TabIndex = 2;
            this.m_wndCheckBoxReportingOn.Text = "Turn on email reports";
            this.m_wndCheckBoxReportingOn.UseVisualStyleBackColor = true;
            // 
            // m_wndLabelRectangleTop16px
            // 
            this.m_wndLabelRectangleTop16px.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(65)))), ((int)(((byte)(65)))));
            this.m_wndLabelRectangleTop16px.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_wndLabelRectangleTop16px.Location = new System.Drawing.Point(0, 0);
            this.m_wndLabelRectangleTop16px.Name = "m_wndLabelRectangleTop16px";
            this.m_wndLabelRectangleTop16px.Size = new System.Drawing.Size(394, 16);
            this.m_wndLabelRectangleTop16px.TabIndex = 0;
            // 
            // m_wndLabelRectangleTop6px
            // 
            this.m_wndLabelRectangleTop6px.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(108)))), ((int)(((byte)(149)))));
            this.m_wndLabelRectangleTop6px.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_wndLabelRectangleTop6px.Location = new System.Drawing.Point(0, 16);
            this.m_wndLabelRectangleTop6px.Name = "m_wndLabelRectangleTop6px";
            this.m_wndLabelRectangleTop6px.Size = new System.Drawing.Size(394, 6);
            this.m_wndLabelRectangleTop6px.TabIndex = 0;
            // 
            // DlgReportOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(394, 578);
            this.CancelButton = this.m_wndButtonCancel;
            this.Controls.Add(this.m_wndLabelRectangleTop6px);
            this.Controls.Add(this.m_wndLabelRectangleTop16px);
            this.Controls.Add(this.m_wndCheckBoxReportingOn);
            this.Controls.Add(c2SeparatorHorizontal);
            this.Controls.Add(this.m_wndLabelDescription);
            this.Controls.Add(this.m_wndGroupBoxReportType);
            this.Controls.Add(this.m_wndGroupBoxSendOnEvent);
            this.Controls.Add(this.m_wndGroupBoxSending);
            this.Controls.Add(this.m_wndButtonOk);
            this.Controls.Add(this.m_wndButtonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DlgReportOptions";
            this.ShowInTaskbar = false;
            this.Text = "Email reports options";
            this.m_wndGroupBoxSending.ResumeLayout(false);
            this.m_wndGroupBoxSending.PerformLayout();
            this.m_wndGroupBoxSendOnEvent.ResumeLayout(false);
            this.m_wndGroupBoxSendOnEvent.PerformLayout();
            this.m_wndGroupBoxReportType.ResumeLayout(false);
            this.m_wndGroupBoxReportType.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        #region region Data members

        /// <summary>
        /// Detailed error report radio button
        /// </summary>
        private System.Windows.Forms.RadioButton m_wndRadioDetailedErrors;

        /// <summary>
        /// Detailed report radio button
        /// </summary>
        private System.Windows.Forms.RadioButton m_wndRadioDetailedAll;

        /// <summary>
        /// \brief m_wndCheckEventMailboxFinish 
        /// </summary>
        private System.Windows.Forms.CheckBox m_wndCheckEventMailboxFinish;

        /// <summary>
        /// \brief m_wndCheckEventWholeMigrationFinish 
        /// </summary>
        private System.Windows.Forms.CheckBox m_wndCheckEventWholeMigrationFinish;

        /// <summary>
        /// \brief m_wndCheckEventErrorOccurr 
        /// </summary>
        private System.Windows.Forms.CheckBox m_wndCheckEventErrorOccurr;

        /// <summary>
        /// \brief m_wndCheckEventSchedulerStart 
        /// </summary>
        private System.Windows.Forms.CheckBox m_wndCheckEventSchedulerStart;

        /// <summary>
        /// \brief m_wndTextBoxTo
        /// </summary>
        private System.Windows.Forms.TextBox m_wndTextBoxTo;

        /// <summary>
        /// \brief m_wndLabelTo 
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelTo;

        /// <summary>
        /// \brief m_wndLabelCc 
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelCc;

        /// <summary>
        /// \brief m_wndTextBoxCc
        /// </summary>
        private System.Windows.Forms.TextBox m_wndTextBoxCc;

        /// <summary>
        /// \brief m_wndLabelFrom 
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelFrom;

        /// <summary>
        /// \brief m_wndGroupBoxSending 
        /// </summary>
        private System.Windows.Forms.GroupBox m_wndGroupBoxSending;

        /// <summary>
        /// \brief m_wndGroupBoxSendOnEvent 
        /// </summary>
        private System.Windows.Forms.GroupBox m_wndGroupBoxSendOnEvent;

        /// <summary>
        /// \brief m_wndGroupBoxReportType 
        /// </summary>
        private System.Windows.Forms.GroupBox m_wndGroupBoxReportType;

        /// <summary>
        /// \brief m_wndRadioGeneral 
        /// </summary>
        private System.Windows.Forms.RadioButton m_wndRadioGeneral;

        /// <summary>
        /// \brief m_wndButtonSchedule 
        /// </summary>
        private System.Windows.Forms.Button m_wndButtonSchedule;

        /// <summary>
        /// \brief m_wndComboServers 
        /// </summary>
        private System.Windows.Forms.ComboBox m_wndComboServers;

        /// <summary>
        /// \brief m_wndLabelSeparatorInfo
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelSeparatorInfo;

        /// <summary>
        /// \brief m_wndLabelBcc 
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelBcc;

        /// <summary>
        /// \brief m_wndTextBoxBCc
        /// </summary>
        private System.Windows.Forms.TextBox m_wndTextBoxBCc;

        /// <summary>
        /// \brief m_wndLabelDescription 
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelDescription;

        /// <summary>
        /// \brief m_wndCheckBoxRecurrence 
        /// </summary>
        private System.Windows.Forms.CheckBox m_wndCheckBoxRecurrence;

        /// <summary>
        /// \brief m_wndCheckBoxReportingOn 
        /// </summary>
        private System.Windows.Forms.CheckBox m_wndCheckBoxReportingOn;

        /// <summary>
        /// \brief m_wndLabelRectangleTop16px
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelRectangleTop16px;

        /// <summary>
        /// \brief m_wndLabelRectangleTop6px 
        /// </summary>
        private System.Windows.Forms.Label m_wndLabelRectangleTop6px;

        #endregion
    }
}
