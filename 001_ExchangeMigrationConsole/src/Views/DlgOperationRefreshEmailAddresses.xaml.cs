/*
 * A WPF dialog that, once its content is first rendered, runs the operation of the view model set
 * as its DataContext, closes itself if no such view model is set, and shows any thrown exception's
 * message.
 */
namespace ExchangeMigration.Console.Views
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using C2ExchangeMigration.Common;
    using C2Wpf.Controls.Views;

    /// <summary>
    ///     Interaction logic for DlgOperationRefreshEmailAddresses.xaml
    /// </summary>
    public partial class DlgOperationRefreshEmailAddresses : DialogWindow
    {
        #region constructors and destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="DlgOperationRefreshEmailAddresses" /> class.
        /// </summary>
        public DlgOperationRefreshEmailAddresses()
        {
            this.InitializeComponent();
        }

        #endregion

        #region methods

        #region protected overrides

        /// <inheritdoc />
        protected override async void OnContentRendered(EventArgs e)
        {
            try
            {
                // The base call raises ContentRendered for any subscribers before the operation
                // starts.
                base.OnContentRendered(e);
                var viewModel = this.DataContext as ViewModels.DlgOperationRefreshEmailAddressesViewModel;
                // A null DataContext or one of another type closes the dialog without running
                // anything.
                if (viewModel == null)
                {
                    this.Close();
                    return;
                }

                // Awaiting inside the try keeps exceptions from this async void method in the
                // catch below.
                await viewModel.ExecuteOperation();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, ApplicationInfo.Name, MessageBoxButton.OK, MessageBoxImage.Hand);
                // Setting DialogResult to false closes a dialog opened with ShowDialog once the
                // message box is dismissed.
                this.DialogResult = false;
            }
        }

        #endregion

        #endregion
    }
}
