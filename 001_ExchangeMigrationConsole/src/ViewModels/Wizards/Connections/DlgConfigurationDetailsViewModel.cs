/*
 * Carries the state of a configuration check, its error report and a flag for showing the
 * learn-more link inline into a details dialog; all three are set only by the constructor.
 */
using C2Wpf.Common.Mvvm;

using ExchangeMigration.Console.Models;

namespace ExchangeMigration.Console.ViewModels.Wizards.Connections
{
    class DlgConfigurationDetailsViewModel : ViewModelBase
    {
        public CheckActionState State { get; private set; }
        public ErrorMessageReport Report { get; private set; }
        public bool ShowLearnMoreInline { get; private set; }

        public DlgConfigurationDetailsViewModel(CheckActionState state, ErrorMessageReport report, bool bShowLearnMoreInline)
        {
            State = state;
            Report = report;
            ShowLearnMoreInline = bShowLearnMoreInline;      
        }
    }
}
