/*
 * Code-behind for a dialog that starts its view model's operation once the window's content has
 * first rendered. It listens for the view model's property changes and relabels the cancel button
 * to "_Close" whenever a change arrives while IsRunnning is false.
 */
using C2Wpf.Common.Mvvm;
using C2Wpf.Controls.Views;
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Interaction logic for DlgTargetMatchingVerification.xaml
    /// </summary>
    public partial class DlgTargetMatchingVerification
    {
        public DlgTargetMatchingVerification()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // The flag is set ahead of the base call, so the base handler already sees it as true.
            HideWindowIcon = true;

            base.OnSourceInitialized(e);
        }

        protected override void OnContentRendered(System.EventArgs e)
        {
            base.OnContentRendered(e);

            if (!(DataContext is DlgTargetMatchingVerificationViewModel viewModel)) return;

            // Subscribing before ExecuteOperation means no change raised at the start of the run
            // is missed.
            viewModel.PropertyChanged += OnPropertyChanged;
            viewModel.ExecuteOperation();
        }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (!(DataContext is DlgTargetMatchingVerificationViewModel viewModel)) return;

                // While the operation is running, the button keeps its original label.
                if (viewModel.IsRunnning) return;

                // The underscore makes C the access key, so Alt+C activates the button.
                this.ButtonCancel.Content = "_Close";
            }
            catch
            {
            }
        }
    }
}
