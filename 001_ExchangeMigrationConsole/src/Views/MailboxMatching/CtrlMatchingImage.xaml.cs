/*
 * Shows an icon and tooltip that describe how a mailbox target was matched. When the data context
 * changes, the handler reads it as a TargetMatchingModel and passes it to SetImage. SetImage picks
 * the image and tooltip resource from the model's matching mode. For manual matches it also checks
 * whether a new-mailbox model uses custom creation settings.
 */
using ExchangeMigration.Console.Models.MailboxMatching;
using System;
using System.Windows;
using System.Windows.Controls;

namespace ExchangeMigration.Console.Views.MailboxMatching
{
    /// <summary>
    /// Interaction logic for CtrlMatchingImage.xaml
    /// </summary>
    public partial class CtrlMatchingImage : UserControl
    {
        public CtrlMatchingImage()
        {
            InitializeComponent();
        }

        #region EventHandlers

        /// <summary>
        /// A data context that is not a TargetMatchingModel becomes null through the as cast, so
        /// SetImage returns without touching the icon. Any exception thrown while setting the image
        /// is caught and discarded.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                TargetMatchingModel targetMatching = (this.DataContext as TargetMatchingModel);
                SetImage(targetMatching);
            }
            catch (Exception) { }
        }

        #endregion EventHandlers

        #region Methods

        private void SetImage(TargetMatchingModel model)
        {
            // On null the icon and tooltip keep whatever they last showed, and the same holds for
            // a mode that none of the cases below handle.
            if (model == null)
            {
                return;
            }

            switch (model.Mode)
            {
                case C2ExchangeMigration.Common.Settings.MatchingMode.None:
                    m_matchIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/users_not_matched_thin.png", UriKind.Relative));
                    m_matchIcon.ToolTip = Properties.Resources.IDS_TOOLTIP_IMAGE_MATCHING_NONE;
                    break;

                case C2ExchangeMigration.Common.Settings.MatchingMode.Manual:
                    // Only a TargetMatchingNewMailboxModel with UseDefaultSettings false gets the
                    // custom-settings icon; a plain manual model, or one using default settings,
                    // falls through to the else branch.
                    var createMissingMailboxModel = model as TargetMatchingNewMailboxModel;
                    if (createMissingMailboxModel != null && createMissingMailboxModel.UseDefaultSettings == false)
                    {
                        m_matchIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/users_match_thin_custom.png", UriKind.Relative));
                        m_matchIcon.ToolTip = Properties.Resources.IDS_TOOLTIP_IMAGE_MATCHING_MANUAL_CUSTOM_CREATION_SETTINGS;
                    }
                    else
                    {
                        m_matchIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/users_match_thin.png", UriKind.Relative));
                        m_matchIcon.ToolTip = Properties.Resources.IDS_TOOLTIP_IMAGE_MATCHING_MANUAL;
                    }
                    break;

                case C2ExchangeMigration.Common.Settings.MatchingMode.Automatch:
                    m_matchIcon.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(@"/Images/users_automatic_thin.png", UriKind.Relative));
                    m_matchIcon.ToolTip = Properties.Resources.IDS_TOOLTIP_IMAGE_MATCHING_AUTO;
                    break;
            }
        }

        #endregion Methods
    }
}
