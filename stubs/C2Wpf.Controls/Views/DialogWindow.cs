// Stand-in for the maker's dialog window base (C2Wpf.Controls.Views.DialogWindow): a Window that closes when its
// DialogViewModel asks (OnViewModelClose, with that result), asks the view model's OnClosing before closing for any
// other reason (the close button), and applies its title-bar options through the window-style interop of 003.
using System;
using System.ComponentModel;
using System.Windows;
using C2Wpf.Controls.ViewModels;
using Interop = C2ExchangeMigration.Native.Interop;

namespace C2Wpf.Controls.Views
{
    public class DialogWindow : Window
    {
        private bool m_bClosedByViewModel;

        public DialogWindow()
        {
            DataContextChanged += OnDataContextChanged;
        }

        public bool HideWindowIcon { get; set; }
        public bool HideMinimizeButton { get; set; }
        public bool HideMaximizeButton { get; set; }

        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            if (HideWindowIcon)
                Interop.WindowStyle.HideWindowIcon(this);
            if (HideMinimizeButton)
                Interop.WindowStyle.DisableMinimizeButton(this);
            if (HideMaximizeButton)
                Interop.WindowStyle.HideMinimizeAndMaximizeButtons(this);
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            if (!m_bClosedByViewModel && DataContext is DialogViewModel vm)
                e.Cancel = !vm.OnClosing(DialogResult); // null: closed by the user
            base.OnClosing(e);
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is DialogViewModel vmOld)
                vmOld.OnViewModelClose -= OnViewModelClose;
            if (e.NewValue is DialogViewModel vmNew)
                vmNew.OnViewModelClose += OnViewModelClose;
        }

        private void OnViewModelClose(object sender, ViewModelCloseEventArgs e)
        {
            m_bClosedByViewModel = true;
            try
            {
                DialogResult = e.DialogResult; // closes a window shown by ShowDialog
            }
            catch (InvalidOperationException)
            {
                Close(); // a window shown by Show has no dialog result
            }
        }
    }
}
