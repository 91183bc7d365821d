/*
 * Template for Office 365 configuration steps: callers run Proceed, which awaits the derived
 * OnProceed and turns the outcome into an ErrorReport. On success the report carries
 * SuccessMessage without a Url. On failure it carries the step's Url and ErrorMessage, and the
 * exception is rethrown so the caller still sees the failure.
 */
using C2Wpf.Common;
using System.Threading;
using System.Threading.Tasks;
using ExchangeMigration.Console.Models;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal abstract class Office365ConfigurationStepViewModel : ConfigurationStepViewModel
    {
        protected abstract Task OnProceed(CancellationToken cancellationToken);

        protected string SuccessMessage { get; set; }
        protected string ErrorMessage { get; set; }

        public bool IsNecessary { get; protected set; }

        public Office365ConfigurationStepViewModel(IDialogService serviceDialogs)
            : base(serviceDialogs, string.Empty, string.Empty)
        {
        }
        public async Task Proceed(CancellationToken cancellationToken)
        {
            try
            {
                await OnProceed(cancellationToken);
                ErrorReport = new DefaultErrorMessageReport(null, this.SuccessMessage);
            }
            catch (System.Exception exc)
            {
                // The texts are joined with one space, so ErrorMessage "Check failed." and
                // exception message "Timeout" give "Check failed. Timeout".
                ErrorReport = new DefaultErrorMessageReport(this.Url, this.ErrorMessage + " " + exc.Message);
                throw;
            }
        }
    }
}
