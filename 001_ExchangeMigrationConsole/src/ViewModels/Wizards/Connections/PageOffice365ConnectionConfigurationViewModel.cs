/*
 * Base for the Office 365 connection-check pages: runs the page's
 * Office365ConfigurationStepViewModel steps one after another and rolls their states up into
 * ConfigurationStatus. Subclasses fill ConfigurationSteps, and GetConfiguration hands them the
 * shared model typed as Office 365.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using C2ExchangeMigration.Common.Settings.Connections;
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal abstract class PageOffice365ConnectionConfigurationViewModel : PageConnectionConfigurationViewModel
    {
        #region Construction

        public PageOffice365ConnectionConfigurationViewModel(
            ConnectionConfigurationOffice365Model configuration,
            string strLearnMore,
            bool bIsTargetConnection,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox
        )
            : base(
                  configuration,
                  strLearnMore,
                  bIsTargetConnection,
                  false,
                  serviceDialogs,
                  serviceMessageBox
              )
        {
        }
        #endregion Construction

        #region Overrides

        protected override async Task OnConfigureConnection(Connection connection, CancellationToken cancellation)
        {
            // Steps of other types in ConfigurationSteps are neither run nor counted.
            var steps = ConfigurationSteps.OfType<Office365ConfigurationStepViewModel>().ToArray();
            // Resetting every step first means a rerun starts with no Finished or Failure marks
            // left over from the previous run.
            foreach(var step in steps)
            {
                step.ActionStatus = CheckActionState.NotStarted;
            }

            ConfigurationStatus = CheckActionState.InProgress;

            foreach (var step in steps)
            {
                step.ActionStatus = CheckActionState.InProgress;
                try
                {
                    await step.Proceed(cancellation);
                    step.ActionStatus = CheckActionState.Finished;
                }
                catch (Exception)
                {
                    step.ActionStatus = CheckActionState.Failure;
                    // A failed necessary step stops the run at once: later steps stay NotStarted
                    // and ConfigurationStatus is not moved past InProgress. A failed optional step
                    // is marked and the loop goes on.
                    if (step.IsNecessary)
                    {
                        return;
                    }
                }
            }

            // Reached only when no necessary step failed; a failed optional step still makes the
            // overall status Failure.
            if (steps.Any(s => s.ActionStatus == CheckActionState.Failure))
            {
                ConfigurationStatus = CheckActionState.Failure;
            }
            else
            {
                ConfigurationStatus = CheckActionState.Finished;
            }
        }
        protected ConnectionConfigurationOffice365Model GetConfiguration()
        {
            var configuration = Configuration as ConnectionConfigurationOffice365Model;
            if (configuration == null)
            {
                throw new InvalidOperationException();
            }

            return configuration;
        }
        #endregion Overrides
    }
}
