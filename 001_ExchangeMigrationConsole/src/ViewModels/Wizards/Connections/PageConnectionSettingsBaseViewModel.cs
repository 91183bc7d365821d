/*
 * Base for connection wizard pages that edit a shared connection configuration model. The model is
 * checked with Ensure.ParamNotNull and stored once; pages of the same wizard can receive the same
 * model instance.
 */
using C2Wpf.Common;
using C2Wpf.Common.Mvvm;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    internal abstract class PageConnectionSettingsBaseViewModel : PageBaseViewModel
    {
        public ConnectionConfigurationModel Configuration { get; private set; }

        protected PageConnectionSettingsBaseViewModel(
            ConnectionConfigurationModel configuration,
            string strTitle,
            IDialogService serviceDialogs,
            IMessageBoxService serviceMessageBox)
            : base(strTitle, serviceDialogs, serviceMessageBox)
        {
            C2Common.Ensure.ParamNotNull(configuration, nameof(configuration));

            this.Configuration = configuration;
        }
    }
}
