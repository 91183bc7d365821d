#pragma warning disable 1591

namespace ExchangeMigration.Forms.WizardTarget
{
    partial class CDlgServerConnectionWizardEx
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Label m_wndLabelRectangleTop16px;
        private System.Windows.Forms.Label m_wndLabelRectangleTop6px;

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

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_wndLabelRectangleTop16px = new System.Windows.Forms.Label();
            this.m_wndLabelRectangleTop6px = new System.Windows.Forms.Label();
            this.m_wndPageServerType.SuspendLayout();
            this.m_wndPageAdminAccountHosted.SuspendLayout();
            this.m_wndPageAdminAccountOnPremises.SuspendLayout();
            this.m_wndPageEwsEndpoint.SuspendLayout();
            this.m_wndTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_wndHeaderBar
            // 
            this.m_wndHeaderBar.Location = new System.Drawing.Point(0, 22);
            this.m_wndHeaderBar.Size = new System.Drawing.Size(603, 0);
            // 
            // m_wndServerType
            // 
            this.m_wndServerType.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndAdminAccountOnPremises
            // 
            this.m_wndAdminAccountOnPremises.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndAdminAccountHosted
            // 
            this.m_wndAdminAccountHosted.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndEwsEndpointConfig
            // 
            this.m_wndEwsEndpointConfig.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndPageServerType
            // 
            this.m_wndPageServerType.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndPageAdminAccountHosted
            // 
            this.m_wndPageAdminAccountHosted.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndPageAdminAccountOnPremises
            // 
            this.m_wndPageAdminAccountOnPremises.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndPageEwsEndpoint
            // 
            this.m_wndPageEwsEndpoint.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndPageChecklist
            // 
            this.m_wndPageChecklist.Size = new System.Drawing.Size(431, 312);
            // 
            // m_wndButtonHelp
            // 
            this.m_wndButtonHelp.Location = new System.Drawing.Point(12, 404);
            // 
            // m_wndSeparatorVertical
            // 
            this.m_wndSeparatorVertical.Location = new System.Drawing.Point(146, 24);
            this.m_wndSeparatorVertical.Size = new System.Drawing.Size(2, 397);
            // 
            // m_wndNavigator
            // 
            this.m_wndNavigator.ForeColor = System.Drawing.SystemColors.ControlText;
            this.m_wndNavigator.Location = new System.Drawing.Point(0, 31);
            // 
            // m_wndTabControl
            // 
            this.m_wndTabControl.Location = new System.Drawing.Point(153, 31);
            this.m_wndTabControl.Size = new System.Drawing.Size(439, 356);
            // 
            // m_wndButtonNext
            // 
            this.m_wndButtonNext.Location = new System.Drawing.Point(422, 393);
            this.m_wndButtonNext.Text = "Next >";
            // 
            // m_wndButtonPrevious
            // 
            this.m_wndButtonPrevious.Location = new System.Drawing.Point(341, 393);
            // 
            // m_wndButtonCancel
            // 
            this.m_wndButtonCancel.Location = new System.Drawing.Point(503, 393);
            // 
            // m_wndButtonFinish
            // 
            this.m_wndButtonFinish.Location = new System.Drawing.Point(422, 389);
            // 
            // m_wndLabelRectangleTop16px
            // 
            this.m_wndLabelRectangleTop16px.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(65)))), ((int)(((byte)(65)))));
            this.m_wndLabelRectangleTop16px.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_wndLabelRectangleTop16px.Location = new System.Drawing.Point(0, 0);
            this.m_wndLabelRectangleTop16px.Name = "m_wndLabelRectangleTop16px";
            this.m_wndLabelRectangleTop16px.Size = new System.Drawing.Size(603, 16);
            this.m_wndLabelRectangleTop16px.TabIndex = 0;
            // 
            // m_wndLabelRectangleTop6px
            // 
            this.m_wndLabelRectangleTop6px.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(80)))), ((int)(((byte)(108)))), ((int)(((byte)(149)))));
            this.m_wndLabelRectangleTop6px.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_wndLabelRectangleTop6px.Location = new System.Drawing.Point(0, 16);
            this.m_wndLabelRectangleTop6px.Name = "m_wndLabelRectangleTop6px";
            this.m_wndLabelRectangleTop6px.Size = new System.Drawing.Size(603, 6);
            this.m_wndLabelRectangleTop6px.TabIndex = 0;
            // 
            // CDlgServerConnectionWizardEx
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(603, 424);
            this.Controls.Add(this.m_wndLabelRectangleTop6px);
            this.Controls.Add(this.m_wndLabelRectangleTop16px);
            this.Name = "CDlgServerConnectionWizardEx";
            this.Controls.SetChildIndex(this.m_wndSeparatorVertical, 0);
            this.Controls.SetChildIndex(this.m_wndLabelRectangleTop16px, 0);
            this.Controls.SetChildIndex(this.m_wndLabelRectangleTop6px, 0);
            this.Controls.SetChildIndex(this.m_wndHeaderBar, 0);
            this.Controls.SetChildIndex(this.m_wndButtonFinish, 0);
            this.Controls.SetChildIndex(this.m_wndButtonCancel, 0);
            this.Controls.SetChildIndex(this.m_wndNavigator, 0);
            this.Controls.SetChildIndex(this.m_wndTabControl, 0);
            this.Controls.SetChildIndex(this.m_wndButtonNext, 0);
            this.Controls.SetChildIndex(this.m_wndButtonPrevious, 0);
            this.Controls.SetChildIndex(this.m_wndButtonHelp, 0);
            this.m_wndPageServerType.ResumeLayout(false);
            this.m_wndPageAdminAccountHosted.ResumeLayout(false);
            this.m_wndPageAdminAccountOnPremises.ResumeLayout(false);
            this.m_wndPageEwsEndpoint.ResumeLayout(false);
            this.m_wndTabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
