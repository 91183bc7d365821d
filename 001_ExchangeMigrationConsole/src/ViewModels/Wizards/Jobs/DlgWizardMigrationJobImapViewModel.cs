/*
 * Wizard view model for IMAP migration jobs. Two public constructors, one for a new job and one
 * for editing a stored job with its assignments, both go through a private constructor. That
 * constructor sets the caption and builds a fixed page sequence over one shared configuration
 * model, so every page reads and writes the same object. The new-job path passes edit mode false
 * and editable connections, while the edit path passes edit mode true and lets the caller decide
 * whether connections can be changed.
 */
using System;
using C2ExchangeMigration.Common;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Properties;


namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{  
  internal class DlgWizardMigrationJobImapViewModel : DlgWizardMigrationJobBaseViewModel
  {
    public DlgWizardMigrationJobImapViewModel(C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, Services.IServiceConnections serviceConnections, Services.IServiceMigrationJobs serviceMigrationJobs, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
      : this(Resources.IDS_JOB_WIZARD_IMAP_WINDOW_CAPTION_NEW, new MigrationJobConfigurationImapModel(), serviceExchange, serviceConnections, serviceMigrationJobs, false, true, serviceDialogs, serviceMessageBox, certificateStore)
    {
      // Enable first page by default for new migration jobs.

      Pages[0].Seen = true;
    }

    /// <summary>
    /// Here the configuration model is built from the stored job and its assignments, and the
    /// connections service is handed to that model.
    /// </summary>
    public DlgWizardMigrationJobImapViewModel(C2ExchangeMigration.Common.Settings.MigrationJobImap job, System.Collections.Generic.IEnumerable<C2ExchangeMigration.Common.Settings.MigrationAssignment> assignments, bool bIsConnectionEditable, C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, Services.IServiceConnections serviceConnections, Services.IServiceMigrationJobs serviceMigrationJobs, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
      : this(Resources.IDS_JOB_WIZARD_IMAP_WINDOW_CAPTION_EDIT, new MigrationJobConfigurationImapModel(job, assignments, serviceConnections), serviceExchange, serviceConnections, serviceMigrationJobs, true, bIsConnectionEditable, serviceDialogs, serviceMessageBox, certificateStore)
    {
      // Enable all pages for existing migration jobs.
      foreach(PageBaseViewModel page in Pages)
      {
        // Unlike the new-job path, which marks only the first page seen, an edited job marks every
        // page seen and enables Finish straight away.
        page.Seen = true;
      }

      FinishButtonEnabled = true;
    }

    private DlgWizardMigrationJobImapViewModel(string strWindowCaption, MigrationJobConfigurationImapModel configuration, C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, Services.IServiceConnections serviceConnections, Services.IServiceMigrationJobs serviceMigrationJobs, bool bIsInEditMode, bool bIsConnectionEditable, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox, C2ExchangeMigration.Common.Certificates.ICertificateStore certificateStore)
      : base(configuration, bIsInEditMode, bIsConnectionEditable, serviceExchange, serviceDialogs, serviceMessageBox)
    {
      WindowCaption = strWindowCaption;

      // Pages[0], which the new-job constructor marks seen, is the display-name page. Only the
      // source, target and matching pages receive the Exchange service, and only the source and
      // target pages receive the certificate store.
      Pages.AddRange(new PageBaseViewModel[]
      {
        new PageDisplayNameViewModel(configuration, bIsConnectionEditable, serviceDialogs, serviceMessageBox),
        new PageImapSourceMailboxesViewModel(configuration, bIsConnectionEditable, m_serviceExchange, serviceConnections, serviceMigrationJobs, serviceDialogs, serviceMessageBox, certificateStore),
        new PageTargetMailboxesViewModel(configuration, bIsConnectionEditable, m_serviceExchange, serviceConnections, serviceDialogs, serviceMessageBox, certificateStore),
        new PageMailboxMatchingViewModel(configuration, serviceMigrationJobs, m_serviceExchange, serviceDialogs, serviceMessageBox),
        new PageMigrationSchedulerViewModel(configuration, serviceDialogs, serviceMessageBox),
        new PageMigrationTimeFilterViewModel(configuration, serviceDialogs, serviceMessageBox),
        new PageImapMigrationFoldersFilterViewModel(configuration, serviceDialogs, serviceMessageBox),
        new PageMigrationAdvancedSettingsViewModel(configuration, serviceDialogs, serviceMessageBox),
        new PageConfigurationSummaryViewModel(configuration, serviceDialogs, serviceMessageBox)});
    }
  }
}
