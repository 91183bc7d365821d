/*
 * Wizard page that runs mailbox matching for a migration job. Its command first collects candidate
 * assignments inside a cancellable progress dialog, and on Office 365 also tenant licensing data.
 * It then opens the matching editor with them. Only when the editor is confirmed are the
 * configuration's assignments, automatch settings and mailbox creation settings replaced and
 * MailboxesMatched raised. Leaving the page asks once whether to continue when the job is not yet
 * in the job list and no assignment has a target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;

using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2ExchangeMigration.Common.Settings.Connections;
using C2ExchangeMigration.Engine.Services;

using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using RelayCommand = C2Wpf.Common.Mvvm.RelayCommand;

using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Console.Models.Office365;
using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Services.Office365;


namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
  

  internal class PageMailboxMatchingViewModel : PageMigrationJobConfiguration
  {
    private readonly C2ExchangeMigration.Common.Services.IMigrationExchangeService m_serviceExchange;
    private Services.IServiceMigrationJobs m_serviceMigrationJobs;
    /// <summary>
    /// Set only after a Yes answer, so the question comes up at most once per page instance; a No
    /// leaves it false and the question returns on the next attempt to leave.
    /// </summary>
    private bool m_bNewJobQuestionAsked;

    public event Action MailboxesMatched;

    public RelayCommand CommandMailboxMatching { get; private set; }

    public string Description { get; private set; }
    public string ButtonDescription { get; private set; }

    public PageMailboxMatchingViewModel(MigrationJobConfigurationModel configuration, Services.IServiceMigrationJobs serviceMigrationJobs, C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
      : base(Resources.IDS_JOB_WIZARD_AUTOMATCH_STEP, configuration, serviceDialogs, serviceMessageBox)
    {
      Ensure.ParamNotNull(serviceMigrationJobs, "serviceMigrationJobs");

      m_serviceExchange = serviceExchange;
      m_serviceMigrationJobs = serviceMigrationJobs;

      CommandMailboxMatching = new RelayCommand(OnCommandMailboxMatching);

      Description = string.Format(Resources.IDS_JOB_WIZARD_AUTOMATCH_DESC, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
      ButtonDescription = string.Format(Resources.IDS_JOB_WIZARD_AUTOMATCH_BUTTON_DESC, Resources.IDS_PRIMARY_MAILBOXES_IMPLICITE);
    }

    public override bool OnPageLeaving()
    {
      // A job counts as new when the job service holds no job with this configuration's ID.
      MigrationJobFacade existingJob = m_serviceMigrationJobs.MigrationJobs.FirstOrDefault(x => x.ID == Configuration.MigrationJobID);

      // All() is true for an empty list, so a new job with no assignments at all also triggers the
      // question.
      if(existingJob == null && Configuration.MigrationAssignments.All(x => x.MigrationTarget is MigrationTargetNone) && !m_bNewJobQuestionAsked)
      {
        if(MessageBoxResult.No == ServiceMessageBox.ShowQuestion(Resources.IDS_JOB_WIZARD_AUTOMATCH_STEP_CONTINUE_WITHOUT_MATCH, MessageBoxButton.YesNo))
        {
          return false;
        }

        m_bNewJobQuestionAsked = true;
      }

      return true;
    }

    private void OnCommandMailboxMatching()
    {
      try
      {
        // The progress operation fills this list, and the editor then receives it twice.
        List<MigrationAssignment> assignments = new List<MigrationAssignment>();
        TenantLicensingModel licensing;

        if(!PrepareMailboxMatchingData(assignments, out licensing))
        {
          return;
        }

        DlgMailboxMatchingEditorViewModel dialog = new DlgMailboxMatchingEditorViewModel(Configuration.MigrationType,
                                                                                   Configuration.MailboxCreationSettings,
                                                                                   Configuration.AutomatchSettings,
                                                                                   assignments,
                                                                                   Configuration.TargetConnection as EwsConnection,
                                                                                   Configuration.SourceConnection,
                                                                                   m_serviceMigrationJobs,
                                                                                   m_serviceExchange,
                                                                                   ServiceDialogs as Services.IDialogServiceEx,
                                                                                   Configuration.MigrationJobID,
                                                                                   licensing,
                                                                                   assignments,
                                                                                   new Services.ConsoleSettingsService(null),
                                                                                   Configuration.MigrationJobName,
                                                                                   Configuration.MigrateUsingCSV);

        // If the editor returns false, the configuration is left untouched.
        if(false == ServiceDialogs.ShowDialog(dialog))
        {
          return;
        }


        // Clear and AddRange replace the contents in place, so the collection object on the
        // configuration is kept.
        Configuration.MigrationAssignments.Clear();
        Configuration.MigrationAssignments.AddRange(dialog.MailboxesMatchings);
        Configuration.AutomatchSettings = dialog.AutomatchSettings;
        Configuration.MailboxCreationSettings = dialog.MailboxCreationSettings;

        NotifyMailboxesMatched();
      }
      catch(Exception exception)
      {
        ServiceMessageBox.Show(exception, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
      }
    }

    private bool PrepareMailboxMatchingData(List<MigrationAssignment> assignments, out TenantLicensingModel licensing)
    {
      licensing = null;
      TenantLicensingModel licensingModel = null;

      // This lambda runs as the progress dialog's Operation. It writes into the captured
      // assignments list and the licensingModel local, which are read only after the dialog closes
      // successfully.
      Action<Action<string>, CancellationToken> download = (progress, cancellation) =>
      {
        progress(Resources.IDS_JOB_WIZARD_AUTOMATCH_ACTION_SOURCE_MBX_INPROGRESS);

        // IMAP jobs copy their assignments straight from the configuration. Any other
        // configuration is cast to the Exchange model and its source mailboxes are queried,
        // blocking on the async call; a type that is not the Exchange model becomes null and fails
        // the null check in DownloadSourceMailboxes.
        if(Configuration is MigrationJobConfigurationImapModel)
        {
          assignments.AddRange(Configuration.MigrationAssignments);
        }
        else
        {        
        DownloadSourceMailboxes(Configuration as MigrationJobConfigurationExchangeModel, assignments, cancellation).GetAwaiter().GetResult();
        }
        cancellation.ThrowIfCancellationRequested();
        
        // Outside Office 365, an empty licensing model is used and no tenant data is downloaded.
        if(!C2ExchangeMigration.Common.ApplicationInfo.IsOffice365)
        {
          licensingModel = new TenantLicensingModel();
          return;
        }

        progress(Resources.IDS_OPERATION_NAME_DOWNLOADING_TENANT_LICENSES);
        licensingModel = DownloadTenantLicensingInfo(Configuration, cancellation);
      };

      using(DlgOperationProgressSimpleViewModel progress = new DlgOperationProgressSimpleViewModel(C2ExchangeMigration.Common.ApplicationInfo.Name, string.Empty) { Operation = download })
      {

        // When the dialog does not return true, ThrowOnError gets the chance to raise an error
        // from the operation, which reaches the caller's catch and is shown; otherwise false
        // abandons matching.
        if(false == ServiceDialogs.ShowDialog(progress))
        {
          progress.ThrowOnError();
          return false;
        }
      }

      licensing = licensingModel;

      return true;
    }

    private async Task<bool> DownloadSourceMailboxes(MigrationJobConfigurationExchangeModel configuration, List<MigrationAssignment> assignments, CancellationToken cancellation)
    {
      Ensure.ParamNotNull(configuration, "configuration");
      Ensure.ParamNotNull(assignments, "assignments");

      // Matching uses a snapshot of the current assignments. A discovered mailbox is paired with a
      // previous assignment when both the SourceID and the runtime type of MigrationSource match,
      // and that same assignment object is added again, keeping its ID and target. An unmatched
      // mailbox gets a new assignment with a fresh Guid.
      List<MigrationAssignment> matched = Configuration.MigrationAssignments.ToList();

      ServiceSourceMailboxDiscoveryCaller service = new ServiceSourceMailboxDiscoveryCaller();


      // For Office 365 sources, the EWS connection is opened and its account verified before
      // querying, so a bad connection throws here rather than during discovery.
      if(configuration.MigrateFromOffice365)
      {
        C2ExchangeMigration.Common.Settings.Connections.Office365Connection connection = configuration.SourceConnection as C2ExchangeMigration.Common.Settings.Connections.Office365Connection;
        EVVEREL.Ews.Client.Abstractions.IEwsClient result = await m_serviceExchange.ConnectEwsAsync(connection, cancellation).ConfigureAwait(false);
        await C2ExchangeMigration.Common.EwsConnectionVerifier.VerifyConnectionAccount(result, connection, false, cancellation).ConfigureAwait(false);
      }

      // The list grows in discovery order, and previous assignments whose mailbox is not found
      // again are not carried over.
      await service.Service.QueryMailboxesAsync(Configuration.MigrationType,
                              configuration.SourceConnection,
                              configuration.MailboxesSearchSettings,
                              (mailbox)=> 
                              {
                                MigrationAssignment assignment = matched.FirstOrDefault(a => (a.MigrationSource.SourceID == mailbox.SourceID && a.MigrationSource.GetType() == mailbox.GetType()));

                                if(assignment != null)
                                {
                                  assignments.Add(assignment);
                                }
                                else
                                {
                                  assignments.Add(new MigrationAssignment(Guid.NewGuid(), mailbox));
                                }
                              },                              
                              true,
                              cancellation).ConfigureAwait(false);

      return true;
    }

    private TenantLicensingModel DownloadTenantLicensingInfo(MigrationJobConfigurationModel configuration, CancellationToken cancellation)
    {
      TenantLicensingModel model = new TenantLicensingModel();
      TenantLicensingUpdater updater = new TenantLicensingUpdater(m_serviceExchange);

      Data.Office365.TenantsLicensingCacheManager cacheManager = new Data.Office365.TenantsLicensingCacheManager();

      Data.Office365.TenantsLicensingCacheItem cachedItem = null;

      // Plans are read from the cache keyed by the target connection ID when present. Otherwise
      // they are downloaded from the tenant and written back, so later runs for the same
      // connection reuse them.
      if(cacheManager.Find(configuration.TargetConnection.ID, out cachedItem))
      {
        model.Plans.AddRange(cachedItem.Plans.Select(p => new LicensingPlanModel(p.PlanID, p.PlanName, p.TotalLicensesCount, p.AvailableLicensesCount)));
      }
      else
      {
        model = updater.DownloadTenantLicenseInfoAsync(configuration.TargetConnection as C2ExchangeMigration.Common.Settings.Connections.Office365Connection,
                                                       cancellation).GetAwaiter().GetResult();

        cacheManager.Update(new Data.Office365.TenantsLicensingCacheItem(configuration.TargetConnection.ID, model.Plans.Select(p => new Data.Office365.LicensingPlanDescription(p.PlanID, p.PlanName, p.TotalLicensesCount, p.AvailableLicensesCount))));
      }

      // Both cached and downloaded models go through DiscoverMailboxCreations with the job
      // service.
      updater.DiscoverMailboxCreations(model, m_serviceMigrationJobs, cancellation);

      return model;
    }

    private void NotifyMailboxesMatched()
    {
      // Raising is skipped when nothing has subscribed.
      if(MailboxesMatched != null)
      {
        MailboxesMatched();
      }
    }
  }
}
