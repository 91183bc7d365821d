namespace ExchangeMigration.Forms.WizardTarget
{
    partial class PageExchangeAdministratorCredentials
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label5;
            C2WinUI.Controls.C2SeparatorHorizontal c2Separator20071;
            System.Windows.Forms.LinkLabel linkLabel1;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label m_wndLabelConfirmPassword;
            System.Windows.Forms.Label label2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageExchangeAdministratorCredentials));
            this.m_wndTextBoxConfirmPassword = new System.Windows.Forms.TextBox();
            this.m_wndButtonBrowse = new System.Windows.Forms.Button();
            this.m_wndAdminPassword = new System.Windows.Forms.TextBox();
            this.m_wndAdminPrincipalName = new System.Windows.Forms.TextBox();
            this.m_wndTextBoxTargetDomain = new System.Windows.Forms.TextBox();
            m_wndLabelConfirmPassword = new System.Windows.Forms.Label();
            c2Separator20071 = new C2WinUI.Controls.C2SeparatorHorizontal();
            linkLabel1 = new System.Windows.Forms.LinkLabel();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_wndLabelConfirmPassword
            // 
            m_wndLabelConfirmPassword.BackColor = System.Drawing.Color.Transparent;
            m_wndLabelConfirmPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            m_wndLabelConfirmPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            m_wndLabelConfirmPassword.Location = new System.Drawing.Point(6, 128);
            m_wndLabelConfirmPassword.Name = "m_wndLabelConfirmPassword";
            m_wndLabelConfirmPassword.Size = new System.Drawing.Size(155, 17);
            m_wndLabelConfirmPassword.TabIndex = 76;
            m_wndLabelConfirmPassword.Text = "Confirm password:";
            // 
            // m_wndTextBoxConfirmPassword
            // 
            this.m_wndTextBoxConfirmPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndTextBoxConfirmPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_wndTextBoxConfirmPassword.Location = new System.Drawing.Point(143, 125);
            this.m_wndTextBoxConfirmPassword.Name = "m_wndTextBoxConfirmPassword";
            this.m_wndTextBoxConfirmPassword.PasswordChar = '*';
            this.m_wndTextBoxConfirmPassword.Size = new System.Drawing.Size(197, 20);
            this.m_wndTextBoxConfirmPassword.TabIndex = 77;
            // 
            // c2Separator20071
            // 
            c2Separator20071.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            c2Separator20071.BrushColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(209)))), ((int)(((byte)(211)))));
            c2Separator20071.ForeColor = System.Drawing.SystemColors.ControlText;
            c2Separator20071.Location = new System.Drawing.Point(6, 60);
            c2Separator20071.Name = "c2Separator20071";
            c2Separator20071.PenDashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            c2Separator20071.Size = new System.Drawing.Size(422, 2);
            c2Separator20071.TabIndex = 75;
            c2Separator20071.Text = "c2Separator20071";
            // 
            // linkLabel1
            // 
            linkLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            linkLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            linkLabel1.ForeColor = System.Drawing.SystemColors.ControlText;
            linkLabel1.Location = new System.Drawing.Point(3, 0);
            linkLabel1.Name = "label1";
            linkLabel1.Size = new System.Drawing.Size(425, 53);
            linkLabel1.TabIndex = 74;
            linkLabel1.Text = resources.GetString("label1.Text");
            linkLabel1.LinkArea = new System.Windows.Forms.LinkArea(227, 10);
            linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLink1Clicked);
            // 
            // label6
            // 
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label6.ForeColor = System.Drawing.SystemColors.ControlText;
            label6.Location = new System.Drawing.Point(6, 101);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(155, 17);
            label6.TabIndex = 73;
            label6.Text = "Administrator\'s password:";
            // 
            // m_wndButtonBrowse
            // 
            this.m_wndButtonBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndButtonBrowse.Location = new System.Drawing.Point(347, 72);
            this.m_wndButtonBrowse.Name = "m_wndButtonBrowse";
            this.m_wndButtonBrowse.Size = new System.Drawing.Size(75, 23);
            this.m_wndButtonBrowse.TabIndex = 71;
            this.m_wndButtonBrowse.Text = "Browse...";
            this.m_wndButtonBrowse.UseVisualStyleBackColor = true;
            this.m_wndButtonBrowse.Click += new System.EventHandler(this.OnButtonBrowseUserClicked);
            // 
            // m_wndAdminPassword
            // 
            this.m_wndAdminPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndAdminPassword.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_wndAdminPassword.Location = new System.Drawing.Point(143, 99);
            this.m_wndAdminPassword.Name = "m_wndAdminPassword";
            this.m_wndAdminPassword.PasswordChar = '*';
            this.m_wndAdminPassword.Size = new System.Drawing.Size(197, 20);
            this.m_wndAdminPassword.TabIndex = 72;
            // 
            // label5
            // 
            label5.BackColor = System.Drawing.Color.Transparent;
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label5.ForeColor = System.Drawing.SystemColors.ControlText;
            label5.Location = new System.Drawing.Point(6, 75);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(155, 17);
            label5.TabIndex = 70;
            label5.Text = "Administrator\'s UPN:";
            // 
            // m_wndAdminPrincipalName
            // 
            this.m_wndAdminPrincipalName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndAdminPrincipalName.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_wndAdminPrincipalName.Location = new System.Drawing.Point(143, 73);
            this.m_wndAdminPrincipalName.Name = "m_wndAdminPrincipalName";
            this.m_wndAdminPrincipalName.Size = new System.Drawing.Size(197, 20);
            this.m_wndAdminPrincipalName.TabIndex = 69;
            this.m_wndAdminPrincipalName.Leave += new System.EventHandler(this.OnTextBoxUserPrincipalNameFocusLeave);
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            label2.ForeColor = System.Drawing.SystemColors.ControlText;
            label2.Location = new System.Drawing.Point(6, 154);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(155, 17);
            label2.TabIndex = 78;
            label2.Text = "Target domain:";
            // 
            // m_wndTextBoxTargetDomain
            // 
            this.m_wndTextBoxTargetDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndTextBoxTargetDomain.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_wndTextBoxTargetDomain.Location = new System.Drawing.Point(143, 151);
            this.m_wndTextBoxTargetDomain.Name = "m_wndTextBoxTargetDomain";
            this.m_wndTextBoxTargetDomain.Size = new System.Drawing.Size(197, 20);
            this.m_wndTextBoxTargetDomain.TabIndex = 79;
            // 
            // PageExchangeAdministratorCredentials
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_wndTextBoxTargetDomain);
            this.Controls.Add(label2);
            this.Controls.Add(this.m_wndTextBoxConfirmPassword);
            this.Controls.Add(m_wndLabelConfirmPassword);
            this.Controls.Add(this.m_wndButtonBrowse);
            this.Controls.Add(c2Separator20071);
            this.Controls.Add(linkLabel1);
            this.Controls.Add(this.m_wndAdminPassword);
            this.Controls.Add(this.m_wndAdminPrincipalName);
            this.Controls.Add(label6);
            this.Controls.Add(label5);
            this.Name = "PageExchangeAdministratorCredentials";
            this.Size = new System.Drawing.Size(431, 185);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.TextBox m_wndTextBoxConfirmPassword;
        private System.Windows.Forms.Button m_wndButtonBrowse;
        private System.Windows.Forms.TextBox m_wndAdminPassword;
        private System.Windows.Forms.TextBox m_wndAdminPrincipalName;
        private System.Windows.Forms.TextBox m_wndTextBoxTargetDomain;
    }
}
