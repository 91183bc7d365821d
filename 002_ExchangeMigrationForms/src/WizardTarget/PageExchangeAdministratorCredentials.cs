using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;

using C2Common;
using C2Common.AD;
using C2WinUI;
using C2WinUI.CommonDialogs;

using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Configuration;
using C2Common.Extensions;

using C2EWS;

using C2EWSUI.Properties;

namespace ExchangeMigration.Forms.WizardTarget
{
	public partial class PageExchangeAdministratorCredentials : UserControl
	{
        public PageExchangeAdministratorCredentials()
        {
            InitializeComponent();
        }

        /// <summary>
        /// This must run before StoreSettings, which reads m_settings.
        /// </summary>
        public void Initialize(SettingsExchangeConnection settings)
        {
            this.m_settings = settings;

            this.m_wndAdminPrincipalName.Text = settings.AdminUserDescOnPremises.LogonName;
            this.m_wndAdminPassword.Text = settings.AdminUserDescOnPremises.Password;
            this.m_wndTextBoxConfirmPassword.Text = settings.AdminUserDescOnPremises.Password;
            this.m_wndTextBoxTargetDomain.Text = settings.Domain;

        }   // void

        public bool StoreSettings()
        {
            // The wait cursor is restored on every return path because of the using block.
            using (new CWaitCursor())
            {
                string upn = this.m_wndAdminPrincipalName.Text.Trim();

                if (!new CEmailAddress(upn).IsValidFormat())
                {
                    MessageBox.Show(
                        "Entered user principal name is invalid."
                        , ApplicationInfo.Name
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning
                        );

                    return false;

                }   // if

                // Asks only when both password fields are blank. Only an answer of No stops here.
                if (string.IsNullOrEmpty(this.m_wndAdminPassword.Text.Trim()) && string.IsNullOrEmpty(this.m_wndTextBoxConfirmPassword.Text.Trim())
                    && DialogResult.No == MessageBox.Show(
                        this,
                        "No password provided. Do you want to continue with the empty password field?"
                        , ApplicationInfo.Name
                        , MessageBoxButtons.YesNo
                        , MessageBoxIcon.Question
                        )
                   )
                {
                    this.m_wndAdminPassword.SelectAll();
                    this.m_wndAdminPassword.Focus();
                    return false;
                }   // if

                // This comparison is ordinal, so it is case-sensitive and does not trim.
                if (string.Compare(this.m_wndAdminPassword.Text, this.m_wndTextBoxConfirmPassword.Text, StringComparison.Ordinal) != 0)
                {
                    MessageBox.Show(
                        "Password does not match the confirm password."
                        , ApplicationInfo.Name
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Warning
                        );

                    this.m_wndAdminPassword.SelectAll();
                    this.m_wndAdminPassword.Focus();
                    return false;

                }   // if

                // Unlike the UPN, the domain text is not trimmed.
                string targetDomain = this.m_wndTextBoxTargetDomain.Text;

                if (string.IsNullOrEmpty(targetDomain))
                {
                    targetDomain = upn.Split('@').ElementAtOrDefault(1);

                    DialogResult answer =
                    MessageBox.Show(
                        string.Format(
                            "You didn't provide the target domain name. Do you want to use the values based on this UPN: {0}?", targetDomain)
                        , ApplicationInfo.Name
                        , MessageBoxButtons.YesNoCancel
                        , MessageBoxIcon.Warning
                        );

                    // No and Cancel both stop here and leave the domain field empty.
                    if (DialogResult.Yes != answer)
                    {
                        return false;
                    }

                    this.m_wndTextBoxTargetDomain.Text = targetDomain;

                }   // if

                string primarySmtpAddress = "";
                try
                {
                    // Binds as the entered administrator, so this step also tests the credentials.
                    // The password is passed as typed, untrimmed.
                    using (PrincipalContext context =
                    new PrincipalContext(
                        ContextType.Domain
                        , targetDomain
                        , upn
                        , this.m_wndAdminPassword.Text
                        )
                    )
                    {
                        // Any failure in this block, including no matching user, ends in the catch
                        // below.
                        using (UserPrincipal up = UserPrincipal.FindByIdentity(context, IdentityType.UserPrincipalName, upn))
                        {
                            DirectoryEntry directoryEntry = up.GetUnderlyingObject() as DirectoryEntry;
                            primarySmtpAddress = directoryEntry.GetValuesOrDefault<string>("proxyAddresses").FirstOrDefault(item => item.StartsWith("SMTP:", StringComparison.Ordinal));

                            if (null != primarySmtpAddress)
                            {
                                primarySmtpAddress = primarySmtpAddress.Substring("SMTP:".Length);
                            }

                            // Falls back to the directory mail attribute when proxyAddresses has
                            // no primary entry.
                            if (string.IsNullOrEmpty(primarySmtpAddress))
                            {
                                primarySmtpAddress = up.EmailAddress;
                            }
                    
                        }   // using
                    
                    }   // using

                    if (string.IsNullOrEmpty(primarySmtpAddress))
                    {
                        // An address that is still empty is handled like a failed lookup, so it
                        // gets the same prompt.
                        throw new InvalidOperationException();
                    }

                }
                catch (Exception)
                {
                    // The user is asked only when autodiscover is on. Otherwise a failed lookup
                    // passes silently to the UPN fallback.
                    if (null != this.m_settings.EwsEndpointOnPremises && this.m_settings.EwsEndpointOnPremises.UseAutodiscover)
                    {
                        var result = MessageBox.Show(
                        string.Format(Resources.IDS_UPN_NOT_FOUND_IN_AD, upn)
                        , ApplicationInfo.Name
                        , MessageBoxButtons.YesNoCancel
                        , MessageBoxIcon.Exclamation
                        , MessageBoxDefaultButton.Button2
                        );
                        if (DialogResult.Yes != result)
                        {
                            return false;                            
                        }
                    }

                }   // try/catch

                this.m_wndTextBoxTargetDomain.Text = targetDomain;
                if (string.IsNullOrEmpty(primarySmtpAddress))
                {
                    // With no directory address, the UPN itself serves as the primary SMTP
                    // address.
                    primarySmtpAddress = upn;
                }
                // The password is stored trimmed, while the comparison and the directory bind
                // above use the text as typed.
                this.m_settings.AdminUserDescOnPremises = new CExternalUserDesc(primarySmtpAddress, upn, this.m_wndAdminPassword.Text.Trim());
                this.m_settings.Domain = targetDomain;

                return true;

            }   // using
        
        }   // void

        private void OnButtonBrowseUserClicked(object sender, EventArgs e)
        {
            try
            {
                CADObjectPicker objectPicker = new CADObjectPicker(true);
                objectPicker.MultiSelect = false;

                if (DialogResult.OK != objectPicker.ShowDialog(this))
                {
                    return;
                }

                List<CADObjectPickerSelection> selections = objectPicker.Result;

                if (0 == selections.Count)
                {
                    return;
                }

                // MultiSelect is off, so the first selection is the only one.
                string adspath = selections.First().AdsPath;

                string upn = "";
                using (DirectoryEntry de = new DirectoryEntry(adspath))
                {
                    upn = de.Properties["userPrincipalName"].Value as string;

                    // If the chosen object has no UPN, both fields stay unchanged.
                    if (string.IsNullOrEmpty(upn))
                    {
                        return;
                    }

                    this.m_wndAdminPrincipalName.Text = upn;
                
                }   // using

                string domain = new CDistinguishedName(adspath).ToCanonicalName();
                
                // A canonical name such as "contoso.com/Users/Admin" gives "contoso.com" as its
                // first part.
                this.m_wndTextBoxTargetDomain.Text = domain.Split('\'', '/').DefaultIfEmpty().FirstOrDefault();
            
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, ApplicationInfo.Name, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        private void OnTextBoxUserPrincipalNameFocusLeave(object sender, EventArgs e)
        {
            try
            {
                string upn = this.m_wndAdminPrincipalName.Text;

                if (string.IsNullOrEmpty(upn))
                {
                    return;
                }

                string suffix = upn.Split('@').ElementAtOrDefault(1);

                if (string.IsNullOrEmpty(suffix))
                {
                    return;
                }

                // The suffix only fills an empty domain field and never overwrites one already
                // entered.
                if (string.IsNullOrEmpty(this.m_wndTextBoxTargetDomain.Text))
                {
                    this.m_wndTextBoxTargetDomain.Text = suffix;
                }

            }
            catch { }
        }   // void

        SettingsExchangeConnection m_settings;

        private void OnLink1Clicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // A failure to open the help page is ignored.
                HyperlinkNavigator.Open(CHelpConfigLoader<HelpConfig>.Load().UrlHelpConfigurationEwsAdministratorCredentials);

            }
            catch (Exception)
            {
            }
        }
	}
}
