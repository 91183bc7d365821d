// Stand-in for the maker's C2Wpf.Common.Mvvm.DlgListMessageBoxViewModel (the one namespace both its callers and
// DialogService import): a message box that shows a message over a list of entries (e.g. addresses) with the given
// buttons. MessageBoxButton is WPF's (PresentationFramework).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C2Wpf.Controls.ViewModels;

namespace C2Wpf.Common.Mvvm
{
    public class DlgListMessageBoxViewModel : DialogViewModel
    {
        public DlgListMessageBoxViewModel(string strMessage, IEnumerable<string> items, MessageBoxButton buttons)
            : base(null, null)
        {
            Message = strMessage;
            Items = items.ToList();
            Buttons = buttons;
        }

        public string Message { get; }

        public IReadOnlyList<string> Items { get; }

        public MessageBoxButton Buttons { get; }
    }
}
