namespace ExchangeMigration.Forms.WizardTarget
{
	partial class PageExchangeWebServiceConnection
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// m_wndLabelEwsUrl
			// 
			this.m_wndLabelEwsUrl.Location = new System.Drawing.Point(125, 164);
			// 
			// m_wndLabelServerName
			// 
			this.m_wndLabelServerName.Location = new System.Drawing.Point(44, 136);
			this.m_wndLabelServerName.Size = new System.Drawing.Size(141, 13);
			this.m_wndLabelServerName.Text = "Server FQDN / IP address:";
			// 
			// PageExchangeWebServiceConnection
			// 
			this.Description = "Choose how the program should connect to Exchange Server. The autodiscover option is recommended to let the program find the right server automatically based on the admin credentials. You can also choose a specific server by manually providing its domain name (FQDN) or IP address.";
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "PageExchangeWebServiceConnection";
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
