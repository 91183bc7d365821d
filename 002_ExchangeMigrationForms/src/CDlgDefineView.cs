/*
 * Shows the mailbox grid columns in a checked list and writes the user's choice back into the list
 * the caller passed in. OnLoad lists the current columns checked, in their current order, followed
 * by the remaining columns unchecked. When the user presses OK, OnFormClosing refuses to close
 * unless at least one item is checked, then rebuilds the shared list from the checked items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using C2Common;
using C2ExchangeMigration.Common.MailboxColumns;


namespace ExchangeMigration.Forms
{
    /// <summary>
    /// Lets the user choose the mailbox columns to display.
    /// </summary>
    public class CDlgDefineView : Form
    {
        private System.ComponentModel.IContainer components;
        private Button m_wndButtonOK;
        private Button m_wndButtonCancel;
        private CheckedListBox m_wndList;

        protected List<MailboxGridColumns> m_selectedColumns =
            new ColumnsCollectionBase().Columns;

        private ColumnsCollectionBase m_notSelectedColumns =
            new ColumnsCollectionBase();

        public CDlgDefineView(List<MailboxGridColumns> listselectedColumns, 
            ColumnsCollectionBase listNotSelectedColumns)
        {
            Ensure.ParamNotNull(listselectedColumns, "listselectedColumns");
            Ensure.ParamNotNull(listNotSelectedColumns, "listNotSelectedColumns");
            // The caller's list object itself is kept, so SelectedColumns and the caller both see
            // any edits made on OK.
            m_selectedColumns = listselectedColumns;
            m_notSelectedColumns = listNotSelectedColumns;
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
        }

        public List<MailboxGridColumns> SelectedColumns
        {
            get { return m_selectedColumns; }
        }
        
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            Ensure.ParamNotNull(e, "e");
            // If OK is pressed with nothing checked, setting e.Cancel keeps the dialog open so the
            // user can pick a column.
            if(System.Windows.Forms.DialogResult.OK ==
                this.DialogResult &&
                this.m_wndList.CheckedItems.Count < 1)
            {
                System.Windows.Forms.MessageBox.Show("No columns have been selected. Please select at least one column.","Select a column");
                e.Cancel = true;
                base.OnFormClosing(e);
                return;
            }

            // Cancel, or closing the window, keeps the caller's columns.
            if (System.Windows.Forms.DialogResult.OK != this.DialogResult)
                return;

            //Clear the vector and add the new selected columns to it.
            m_selectedColumns.Clear();
            // The caller's list is cleared and refilled in place, because the constructor kept its
            // reference. The order follows the list positions.
            foreach(object item in m_wndList.CheckedItems)
            {
                // The checked text is mapped back to the enum, so ColumnNameToEnum has to accept
                // the strings that ToResourceStringEx produced in OnLoad.
                m_selectedColumns.Add(
                    ColumnHelpers.ColumnNameToEnum(item.ToString()));
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            //Display the selected columns vector first
            foreach(MailboxGridColumns mgc in m_selectedColumns)
            {
                // For example, selected [A, B] and not-selected [C] give the rows A checked, B
                // checked, C unchecked.
                this.m_wndList.Items.Add(ColumnHelpers.ToResourceStringEx(mgc), true);
            }
            //Then display all remaining column options
            foreach (MailboxGridColumns mgc in m_notSelectedColumns)
            {
                this.m_wndList.Items.Add(ColumnHelpers.ToResourceStringEx(mgc), false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both buttons set DialogResult, which OnFormClosing reads. AcceptButton makes Enter act
        /// as OK, and CancelButton makes Escape act as Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_wndButtonOK = new System.Windows.Forms.Button();
            this.m_wndButtonCancel = new System.Windows.Forms.Button();
            this.m_wndList = new System.Windows.Forms.CheckedListBox();
            this.SuspendLayout();
            // 
            // m_wndButtonOK
            // 
            this.m_wndButtonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_wndButtonOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_wndButtonOK.Location = new System.Drawing.Point(115, 288);
            this.m_wndButtonOK.Name = "m_wndButtonOK";
            this.m_wndButtonOK.Size = new System.Drawing.Size(75, 23);
            this.m_wndButtonOK.TabIndex = 0;
            this.m_wndButtonOK.Text = "OK";
            this.m_wndButtonOK.UseVisualStyleBackColor = true;
            // 
            // m_wndButtonCancel
            // 
            this.m_wndButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_wndButtonCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_wndButtonCancel.Location = new System.Drawing.Point(196, 288);
            this.m_wndButtonCancel.Name = "m_wndButtonCancel";
            this.m_wndButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_wndButtonCancel.TabIndex = 1;
            this.m_wndButtonCancel.Text = "Cancel";
            this.m_wndButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_wndList
            // 
            this.m_wndList.CheckOnClick = true;
            this.m_wndList.FormattingEnabled = true;
            this.m_wndList.Location = new System.Drawing.Point(13, 13);
            this.m_wndList.Name = "m_wndList";
            this.m_wndList.Size = new System.Drawing.Size(258, 259);
            this.m_wndList.TabIndex = 2;
            // 
            // CDlgDefineView
            // 
            this.AcceptButton = this.m_wndButtonOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.m_wndButtonCancel;
            this.ClientSize = new System.Drawing.Size(286, 323);
            this.Controls.Add(this.m_wndList);
            this.Controls.Add(this.m_wndButtonCancel);
            this.Controls.Add(this.m_wndButtonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CDlgDefineView";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Choose columns to display";
            this.ResumeLayout(false);
        }
    }
}
