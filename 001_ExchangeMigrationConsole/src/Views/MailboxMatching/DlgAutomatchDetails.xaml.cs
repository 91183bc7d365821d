/*
 * Displays the automatch details dialog, rendering the view model's Details text as HTML inside a
 * browser control once the window's source is initialized.
 */
using ExchangeMigration.Console.ViewModels.MailboxMatching;
using System;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Interaction logic for DlgAutomatchDetails.xaml
    /// </summary>
    public partial class DlgAutomatchDetails
    {
        public DlgAutomatchDetails()
        {
            InitializeComponent();
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            HideMinimizeButton = true;
            HideMaximizeButton = true;
            HideWindowIcon = true;

            base.OnSourceInitialized(e);

            // Without this view model as DataContext, nothing is loaded into the browser.
            if (!(DataContext is DlgAutomatchDetailsViewModel model))
            {
                return;
            }

            // Details is placed inside the body as HTML, so any markup in it is rendered; the
            // style sets font, colour and scrolling, and returning false from oncontextmenu
            // suppresses the right-click menu.
            string str = $"<body style=\"font-family: Segoe UI; font-size: 12px;color:#454243; overflow: auto\" oncontextmenu=\"return false;\">{model.Details}</body>";
            WndDescription.NavigateToString(str);
        }
    }
}
