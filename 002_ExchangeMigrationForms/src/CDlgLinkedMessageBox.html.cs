using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace ExchangeMigration.Forms
{
	public class CDlgLinkedMessageBox : Form
	{
		///////////////////////////////////////////////////////////////////////////////
		// CTOR

		////////////////////////////////////////////////
		public CDlgLinkedMessageBox(string strText, string strCaption, LinkArea linkArea, Size clientSize, string uri)
		{
			// Runs first: it creates the controls and sets designer defaults, which the
			// assignments below then override.
			InitializeComponent();

			ClientSize = clientSize;
			Text = strCaption;
			m_wndLinkLabel.Text = strText;
			m_wndLinkLabel.LinkArea = linkArea;
			m_strUri = uri;
		}
		////////////////////////////////////////////////
		public CDlgLinkedMessageBox(string strText, string strCaption, LinkArea linkArea, Size clientSize,
			string uri, Buttons buttons)
			: this(strText, strCaption, linkArea, clientSize, uri)
		{
			// The designer layout already shows Yes, No and Cancel, so nothing changes here; any
			// value other than OK also keeps that layout.
			if (buttons == Buttons.YesNoCancel)
				return;

			if (buttons == Buttons.OK)
			{
				// OK-only mode hides No and Cancel and moves this button into Cancel's right-hand
				// slot; its DialogResult stays Yes.
				m_wndBtnCancel.Visible = false;
				m_wndBtnNo.Visible = false;
				m_wndBtnOk.Location = new System.Drawing.Point(354, 12);
				m_wndBtnOk.Text = "OK";
			}
		}
		///////////////////////////////////////////////////////////////////////////////
		// PRIVATE FUNCTIONS HANDLERS

		private void OnLinkLabelLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				// Any launch failure, including a null uri, is swallowed so the dialog stays open.
				Process.Start(m_strUri);
			}
			catch (Exception)
			{
			}

		}

		///////////////////////////////////////////////////////////////////////////////
		// PROTECTED

		////////////////////////////////////////////////
		protected override bool ProcessCmdKey(	ref Message msg, Keys keyData)
		{
			try
			{
				// The form sets no CancelButton, so this is what makes Escape close with Cancel,
				// even when the Cancel button is hidden.
				if (keyData == Keys.Escape)
				{
					DialogResult = DialogResult.Cancel;
					Close();
					return true;
				}
			}
			catch (Exception)
			{
			}
			// Call the base class
			return base.ProcessCmdKey(ref msg, keyData);
		}
		////////////////////////////////////////////////
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		///////////////////////////////////////////////////////////////////////////////
		// FIELDS

		string m_strUri = "http://kb.example/?sts=2799";

		#region Designer generated code

		private System.Windows.Forms.Button m_wndBtnOk;
		private System.Windows.Forms.Button m_wndBtnNo;
		private System.Windows.Forms.Button m_wndBtnCancel;
		private System.Windows.Forms.LinkLabel m_wndLinkLabel;
		private System.Windows.Forms.Panel m_wndPanelButtons;
		private System.Windows.Forms.PictureBox m_wndPicBoxIcon;

		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_wndBtnOk = new System.Windows.Forms.Button();
			this.m_wndBtnNo = new System.Windows.Forms.Button();
			this.m_wndBtnCancel = new System.Windows.Forms.Button();
			this.m_wndLinkLabel = new System.Windows.Forms.LinkLabel();
			this.m_wndPanelButtons = new System.Windows.Forms.Panel();
			this.m_wndPicBoxIcon = new System.Windows.Forms.PictureBox();
			this.m_wndPanelButtons.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_wndPicBoxIcon)).BeginInit();
			this.SuspendLayout();
			// 
			// m_wndBtnOk
			// 
			this.m_wndBtnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndBtnOk.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.m_wndBtnOk.Location = new System.Drawing.Point(164, 12);
			this.m_wndBtnOk.Name = "m_wndBtnOk";
			this.m_wndBtnOk.Size = new System.Drawing.Size(87, 26);
			this.m_wndBtnOk.TabIndex = 0;
			this.m_wndBtnOk.Text = "Yes";
			this.m_wndBtnOk.UseVisualStyleBackColor = true;
			// 
			// m_wndBtnNo
			// 
			this.m_wndBtnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndBtnNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.m_wndBtnNo.Location = new System.Drawing.Point(259, 12);
			this.m_wndBtnNo.Name = "m_wndBtnNo";
			this.m_wndBtnNo.Size = new System.Drawing.Size(87, 26);
			this.m_wndBtnNo.TabIndex = 1;
			this.m_wndBtnNo.Text = "No";
			this.m_wndBtnNo.UseVisualStyleBackColor = true;
			// 
			// m_wndBtnCancel
			// 
			this.m_wndBtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_wndBtnCancel.Location = new System.Drawing.Point(354, 12);
			this.m_wndBtnCancel.Name = "m_wndBtnCancel";
			this.m_wndBtnCancel.Size = new System.Drawing.Size(87, 26);
			this.m_wndBtnCancel.TabIndex = 2;
			this.m_wndBtnCancel.Text = "Cancel";
			this.m_wndBtnCancel.UseVisualStyleBackColor = true;
			// 
			// m_wndLinkLabel
			// 
			this.m_wndLinkLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndLinkLabel.BackColor = System.Drawing.SystemColors.Window;
			this.m_wndLinkLabel.Location = new System.Drawing.Point(60, 13);
			this.m_wndLinkLabel.Name = "m_wndLinkLabel";
			this.m_wndLinkLabel.Size = new System.Drawing.Size(378, 153);
			this.m_wndLinkLabel.TabIndex = 3;
			this.m_wndLinkLabel.TabStop = true;
			this.m_wndLinkLabel.Text = "Some text";
			this.m_wndLinkLabel.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkLabelLinkClicked);
			// 
			// m_wndPanelButtons
			// 
			this.m_wndPanelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_wndPanelButtons.BackColor = System.Drawing.SystemColors.Control;
			this.m_wndPanelButtons.Controls.Add(this.m_wndBtnCancel);
			this.m_wndPanelButtons.Controls.Add(this.m_wndBtnNo);
			this.m_wndPanelButtons.Controls.Add(this.m_wndBtnOk);
			this.m_wndPanelButtons.Location = new System.Drawing.Point(0, 179);
			this.m_wndPanelButtons.Name = "m_wndPanelButtons";
			this.m_wndPanelButtons.Size = new System.Drawing.Size(451, 50);
			this.m_wndPanelButtons.TabIndex = 4;
			// 
			// m_wndPicBoxIcon
			// 
			this.m_wndPicBoxIcon.Image = global::ExchangeMigration.Forms.Properties.Resources.warning_icon;
			this.m_wndPicBoxIcon.Location = new System.Drawing.Point(12, 13);
			this.m_wndPicBoxIcon.Name = "m_wndPicBoxIcon";
			this.m_wndPicBoxIcon.Size = new System.Drawing.Size(42, 50);
			this.m_wndPicBoxIcon.TabIndex = 5;
			this.m_wndPicBoxIcon.TabStop = false;
			// 
			// CDlgLinkedMessageBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.ClientSize = new System.Drawing.Size(450, 228);
			this.Controls.Add(this.m_wndPicBoxIcon);
			this.Controls.Add(this.m_wndPanelButtons);
			this.Controls.Add(this.m_wndLinkLabel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CDlgLinkedMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Reset mailbox migration state";
			this.m_wndPanelButtons.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_wndPicBoxIcon)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion
	}
}
