/*
 * Base view model shared by the migration job wizards. It holds the job configuration model and
 * the Exchange service that derived wizards pass on to their pages. On finish it runs the base
 * finish logic, asks the configuration to store itself and exposes the resulting job and
 * assignments through public properties for the caller to read. An exception during finishing is
 * shown in a message box instead of propagating.
 */
using System;
using C2Common;
using C2ExchangeMigration.Common;
using C2ExchangeMigration.Common.Settings;
using C2WinUI;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.ViewModels.MailboxMatching;
using ExchangeMigration.Console.Properties;
using ExchangeMigration.Console.Services;

using ExchangeMigration.Console.Data;
using ExchangeMigration.Console.Data.Office365;



namespace ExchangeMigration.Console.ViewModels.Wizards.Jobs
{
  internal abstract class DlgWizardMigrationJobBaseViewModel : DlgWizardViewModel
  {
    protected readonly C2ExchangeMigration.Common.Services.IMigrationExchangeService m_serviceExchange;

    #region Public properties
    protected MigrationJobConfigurationModel Configuration { get; private set; }
    public C2ExchangeMigration.Common.Settings.MigrationJob MigrationJob { get; protected set; }
    public C2ExchangeMigration.Common.Settings.MigrationAssignments MigrationAssignments { get; protected set; }
    public C2ExchangeMigration.Common.MailboxColumns.ColumnsCollectionBase MigrationJobColumnsSettings { get; protected set; }
    public bool RefreshMigrationAssignments { get; protected set; }
    public bool IsConnectionEditable { get; protected set; }
    #endregion

    #region Constructors
    protected DlgWizardMigrationJobBaseViewModel(MigrationJobConfigurationModel configuration, bool bInEditMode, bool bIsConnectionEditable, C2ExchangeMigration.Common.Services.IMigrationExchangeService serviceExchange, IDialogService serviceDialogs, IMessageBoxService serviceMessageBox)
      : base(bInEditMode, serviceDialogs, serviceMessageBox)
    {
      Ensure.ParamNotNull(configuration, "configuration");
      Ensure.ParamNotNull(serviceExchange, "serviceExchange");

      m_serviceExchange = serviceExchange;

      Configuration = configuration;

      // RefreshMigrationAssignments starts true and this class never changes it; its protected
      // setter leaves that to derived wizards.
      RefreshMigrationAssignments = true;
      IsConnectionEditable = bIsConnectionEditable;
    }
    #endregion

    #region Public methods
    protected override void OnCommandFinish()
    {
      try
      {
        base.OnCommandFinish();

        // MigrationJob and MigrationAssignments are set only when finishing gets this far; if
        // base.OnCommandFinish or StoreConfiguration throws, they keep their previous values.
        MigrationJob = Configuration.StoreConfiguration();
        MigrationAssignments = Configuration.MigrationAssignments;
      }
      catch(Exception e)
      {
        ServiceMessageBox.Show(e, Resources.IDS_EXCEPTION_FAILED_OPEN_COMMAND);
      }
    }

    #endregion

  }
}
