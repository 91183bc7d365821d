using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2ExchangeMigration.Common.Settings.Scheduler;

using C2WinUI;
using C2WinUI.Controls;

namespace ExchangeMigration.Forms
{
	public class CDlgScheduler : Form
	{
		public CDlgScheduler()
		{
			InitializeComponent();

			// The help target comes from the help configuration, loaded once per dialog instance.
			m_wndButtonHelp.NavigationUrl = CHelpConfigLoader<HelpConfig>.Load().UrlHelpScheduler;
		}
		public CDlgScheduler(string strCaption, string strDescription)
			: this()
		{
			Text = strCaption;
			m_wndLabelTopDescription.Text = strDescription;
		}

		private void CDlgScheduler_KeyDown(object sender, KeyEventArgs e)
		{
			try
			{
				// KeyPreview is on, so Ctrl+A reaches the form even while a child control has
				// focus.
				if (e.Control && e.KeyCode == Keys.A)
				{
					m_wndCtrlWeeklySchedulerWithRecursion.SelectAll();
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, ApplicationInfo.Name);
			}
		}
		private void m_wndButtonCanel_Click(object sender, EventArgs e)
		{
			try
			{
				DialogResult = DialogResult.Cancel;
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, ApplicationInfo.Name);
			}
		}
		private void CDlgScheduler_FormClosing(object sender, FormClosingEventArgs e)
		{
			try
			{
				// Only OK closes are validated; Cancel, Escape and the title-bar close skip the
				// check.
				if (DialogResult != DialogResult.OK)
					return;

				// A failed check keeps the dialog open. If the check throws, the error is shown
				// but e.Cancel stays false, so the close goes ahead.
				if (!m_wndCtrlWeeklySchedulerWithRecursion.Validate())
				{
					e.Cancel = true;
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message, ApplicationInfo.Name);
			}
		}

		/// <summary>
		/// Passes through to the schedule control; before any set it holds the every-week schedule
		/// seeded in InitializeComponent.
		/// </summary>
		public ISchedule Value
		{
			get { return m_wndCtrlWeeklySchedulerWithRecursion.Value; }
			set { m_wndCtrlWeeklySchedulerWithRecursion.Value = value; }
		}

		public bool ValidateSchedulerGrid()
		{
			return m_wndCtrlWeeklySchedulerWithRecursion.ValidateGrid();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private Label m_wndLabelTopDescription;
		private C2SeparatorHorizontal m_wndC2SeparatorHorizontal;
		private CCtrlWeeklySchedulerWithRecursion m_wndCtrlWeeklySchedulerWithRecursion;
		private C2ButtonHelp m_wndButtonHelp;
		private Button m_wndButtonOK;
		private Button m_wndButtonCanel;
		private Label m_wndLabelRectangleTop16px;
		private Label m_wndLabelRectangleTop6px;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			C2ExchangeMigration.Common.Settings.Scheduler.ScheduleForEveryWeek cScheduleForEveryWeek1 = new C2ExchangeMigration.Common.Settings.Scheduler.ScheduleForEveryWeek();
			this.m_wndLabelTopDescription = new System.Windows.Forms.Label();
			this.m_wndC2SeparatorHorizontal = new C2WinUI.Controls.C2SeparatorHorizontal();
			this.m_wndButtonHelp = new C2WinUI.Controls.C2ButtonHelp();
			this.m_wndButtonOK = new System.Windows.Forms.Button();
			this.m_wndButtonCanel = new System.Windows.Forms.Button();
			this.m_wndCtrlWeeklySchedulerWithRecursion = new ExchangeMigration.Forms.CCtrlWeeklySchedulerWithRecursion();
			this.m_wndLabelRectangleTop16px = new System.Windows.Forms.Label();
			this.m_wndLabelRectangleTop6px = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_wndLabelRectangleTop16px
			// 
			this.m_wndLabelRectangleTop16px.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(65)))), ((int)(((byte)(65)))));
			this.m_wndLabelRectangleTop16px.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_wndLabelRectangleTop16px.Location = new System.Drawing.Point(0, 0);
			this.m_wndLabelRectangleTop16px.Name = "m_wndLabelRectangleTop16px";
			this.m_wndLabelRectangleTop16px.Size = new System.Drawing.Size(469, 16);
			this.m_wndLabelRectangleTop16px.TabIndex = 0;
			// 
			// m_wndLabelRectangleTop6px
			// 
			this.m_wndLabelRectangleTop6px.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(108)))), ((int)(((byte)(149)))));
			this.m_wndLabelRectangleTop6px.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_wndLabelRectangleTop6px.Location = new System.Drawing.Point(0, 16);
			this.m_wndLabelRectangleTop6px.Name = "m_wndLabelRectangleTop6px";
			this.m_wndLabelRectangleTop6px.Size = new System.Drawing.Size(469, 6);
			this.m_wndLabelRectangleTop6px.TabIndex = 0;
			// 
			// m_wndLabelTopDescription
			// 
			this.m_wndLabelTopDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_wndLabelTopDescription.Location = new System.Drawing.Point(15, 35);
			this.m_wndLabelTopDescription.Name = "m_wndLabelTopDescription";
			this.m_wndLabelTopDescription.Size = new System.Drawing.Size(440, 43);
			this.m_wndLabelTopDescription.TabIndex = 0;
			this.m_wndLabelTopDescription.Text = "Select \'Weekly recurrence\' to apply the same schedule to every week within the d" +
				"efined period. Select \'Individual weeks\' to schedule migration periods for each" +
				" week individually.";
			// 
			// m_wndC2SeparatorHorizontal
			// 
			this.m_wndC2SeparatorHorizontal.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_wndC2SeparatorHorizontal.BrushColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(209)))), ((int)(((byte)(211)))));
			this.m_wndC2SeparatorHorizontal.Location = new System.Drawing.Point(15, 78);
			this.m_wndC2SeparatorHorizontal.Name = "m_wndC2SeparatorHorizontal";
			this.m_wndC2SeparatorHorizontal.PenDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
			this.m_wndC2SeparatorHorizontal.Size = new System.Drawing.Size(440, 2);
			this.m_wndC2SeparatorHorizontal.TabIndex = 15;
			this.m_wndC2SeparatorHorizontal.Text = "m_wndC2SeparatorHorizontal";
			// 
			// m_wndButtonHelp
			// 
			this.m_wndButtonHelp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_wndButtonHelp.Border = true;
			this.m_wndButtonHelp.DisplayFocuseCues = true;
			this.m_wndButtonHelp.FlatAppearance.BorderSize = 0;
			this.m_wndButtonHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
			this.m_wndButtonHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
			this.m_wndButtonHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_wndButtonHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.m_wndButtonHelp.Location = new System.Drawing.Point(14, 425);
			this.m_wndButtonHelp.Name = "m_wndButtonHelp";
			this.m_wndButtonHelp.Size = new System.Drawing.Size(50, 23);
			this.m_wndButtonHelp.State = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
			this.m_wndButtonHelp.Style = C2WinUI.Controls.EnumButtonStyle.Normal;
			this.m_wndButtonHelp.TabIndex = 11;
			this.m_wndButtonHelp.Text = "m_wndButtonHelp";
			this.m_wndButtonHelp.UseVisualStyleBackColor = true;
			// 
			// m_wndButtonOK
			// 
			this.m_wndButtonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_wndButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_wndButtonOK.Location = new System.Drawing.Point(296, 425);
			this.m_wndButtonOK.Name = "m_wndButtonOK";
			this.m_wndButtonOK.Size = new System.Drawing.Size(75, 23);
			this.m_wndButtonOK.TabIndex = 0;
			this.m_wndButtonOK.Text = "OK";
			this.m_wndButtonOK.UseVisualStyleBackColor = true;
			// 
			// m_wndButtonCanel
			// 
			this.m_wndButtonCanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndButtonCanel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_wndButtonCanel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_wndButtonCanel.Location = new System.Drawing.Point(377, 425);
			this.m_wndButtonCanel.Name = "m_wndButtonCanel";
			this.m_wndButtonCanel.Size = new System.Drawing.Size(75, 23);
			this.m_wndButtonCanel.TabIndex = 1;
			this.m_wndButtonCanel.Text = "Cancel";
			this.m_wndButtonCanel.UseVisualStyleBackColor = true;
			this.m_wndButtonCanel.Click += new System.EventHandler(this.m_wndButtonCanel_Click);
			// 
			// m_wndCtrlWeeklySchedulerWithRecursion
			// 
			this.m_wndCtrlWeeklySchedulerWithRecursion.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_wndCtrlWeeklySchedulerWithRecursion.BackColor = System.Drawing.Color.Transparent;
			this.m_wndCtrlWeeklySchedulerWithRecursion.Location = new System.Drawing.Point(15, 102);
			this.m_wndCtrlWeeklySchedulerWithRecursion.Name = "m_wndCtrlWeeklySchedulerWithRecursion";
			this.m_wndCtrlWeeklySchedulerWithRecursion.Size = new System.Drawing.Size(440, 317);
			this.m_wndCtrlWeeklySchedulerWithRecursion.TabIndex = 8;
			cScheduleForEveryWeek1.StartSchedule = new System.DateTime(2015, 5, 5, 0, 0, 0, 0);
			cScheduleForEveryWeek1.StopSchedule = new System.DateTime(2016, 5, 5, 23, 59, 59, 0);
			this.m_wndCtrlWeeklySchedulerWithRecursion.Value = cScheduleForEveryWeek1;
			// 
			// CDlgScheduler
			// 
			this.AcceptButton = this.m_wndButtonOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.CancelButton = this.m_wndButtonCanel;
			this.ClientSize = new System.Drawing.Size(469, 465);
			this.Controls.Add(this.m_wndLabelRectangleTop6px);
			this.Controls.Add(this.m_wndLabelRectangleTop16px);
			this.Controls.Add(this.m_wndLabelTopDescription);
			this.Controls.Add(this.m_wndC2SeparatorHorizontal);
			this.Controls.Add(this.m_wndCtrlWeeklySchedulerWithRecursion);
			this.Controls.Add(this.m_wndButtonHelp);
			this.Controls.Add(this.m_wndButtonCanel);
			this.Controls.Add(this.m_wndButtonOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CDlgScheduler";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.Text = "Scheduler options";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CDlgScheduler_FormClosing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CDlgScheduler_KeyDown);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
