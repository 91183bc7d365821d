using System;
using System.Diagnostics;
using C2Wpf.Controls.ViewModels;

namespace ExchangeMigration.Console.ViewModels
{
    /// <summary>
    /// Shows the check state and text in the debugger.
    /// </summary>
    [DebuggerDisplay("[{IsChecked ? \"Checked\" : \"Unchecked\", nq}] {Text, nq}")]
    public class CheckListItemModel : ListItemModel
    {
        #region Private Members

        private Boolean m_bIsChecked;

        #endregion

        #region Public Methods & Constructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public CheckListItemModel() : this(false, string.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="bIsChecked">True if item has been checked.</param>
        /// <param name="strText">The text to show in the list.</param>
        public CheckListItemModel(Boolean bIsChecked, String strText) : base(strText)
        {
            m_bIsChecked = bIsChecked;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the checked state of the item.
        /// </summary>
        public Boolean IsChecked
        {
            get
            {
                return m_bIsChecked;
            }

            set
            {
                SetProperty(ref m_bIsChecked, value);
            }
        }

        #endregion
    }
}
