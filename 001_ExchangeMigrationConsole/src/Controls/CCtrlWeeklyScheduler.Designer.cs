namespace ExchangeMigration.Console.Controls
{
    partial class CCtrlWeeklyScheduler
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.m_grid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.m_wndPanelBottom = new System.Windows.Forms.Panel();
            this.m_wndPanelBottomDockToRight = new System.Windows.Forms.Panel();
            this.m_wndPanelBottomWithGridSelectionName = new System.Windows.Forms.Panel();
            this.m_wndLabelMove = new System.Windows.Forms.Label();
            this.m_wndTopPanel = new System.Windows.Forms.Panel();
            this.m_wndPanelTopWithIconsAlignToDayNameColumn = new System.Windows.Forms.Panel();
            this.m_wndPictureBoxRightMoonSymbol = new System.Windows.Forms.PictureBox();
            this.m_wndPictureBoxSunSymbol = new System.Windows.Forms.PictureBox();
            this.m_wndPictureBoxLeftMoonSymbol = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).BeginInit();
            this.m_wndPanelBottom.SuspendLayout();
            this.m_wndPanelBottomDockToRight.SuspendLayout();
            this.m_wndPanelBottomWithGridSelectionName.SuspendLayout();
            this.m_wndTopPanel.SuspendLayout();
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndPictureBoxRightMoonSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndPictureBoxSunSymbol)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndPictureBoxLeftMoonSymbol)).BeginInit();
            this.SuspendLayout();
            // 
            // m_grid
            // 
            this.m_grid.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
            this.m_grid.AllowResizing = C1.Win.C1FlexGrid.AllowResizingEnum.None;
            this.m_grid.AllowSorting = C1.Win.C1FlexGrid.AllowSortingEnum.None;
            this.m_grid.BackColor = System.Drawing.Color.White;
            this.m_grid.BorderStyle = C1.Win.C1FlexGrid.Util.BaseControls.BorderStyleEnum.Light3D;
            this.m_grid.ColumnInfo = global::ExchangeMigration.Console.Properties.Resources.IDS_SCHEDULER_COLUMN_INFO;
            this.m_grid.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_grid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.m_grid.IgnoreDiacritics = true;
            this.m_grid.Location = new System.Drawing.Point(0, 20);
            this.m_grid.Margin = new System.Windows.Forms.Padding(0);
            this.m_grid.Name = "m_grid";
            this.m_grid.Rows.Count = 8;
            this.m_grid.Rows.DefaultSize = 19;
            this.m_grid.ScrollBars = System.Windows.Forms.ScrollBars.None;
            this.m_grid.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.CellRange;
            this.m_grid.Size = new System.Drawing.Size(440, 155);
            this.m_grid.StyleInfo = "Normal{Font:Arial, 8.25pt;BackColor:White;Margins:1, 1, 1, 1;TextAlign:CenterCen" +
    "ter;ImageAlign:CenterCenter;}\tAlternate{}\tFixed{BackColor:Control;ForeColor:Cont" +
    "rolText;Border:Flat,1,ControlDark,Both;BackgroundImageLayout:Hide;}\tHighlight{B" +
    "ackColor:Highlight;ForeColor:HighlightText;}\tFocus{}\tEditor{}\tSearch{BackColor:H" +
    "ighlight;ForeColor:HighlightText;}\tFrozen{BackColor:Beige;}\tNewRow{ForeColor:Gr" +
    "ayText;}\tEmptyArea{BackColor:White;Border:Flat,0,Transparent,Both;}\tSelectedCol" +
    "umnHeader{Display:Stack;ImageSpacing:0;}\tSelectedRowHeader{}\tGrandTotal{BackCol" +
    "or:Black;ForeColor:White;}\tSubtotal0{BackColor:ControlDarkDark;ForeColor:White" +
    ";}\tSubtotal1{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal2{BackColor:Co" +
    "ntrolDarkDark;ForeColor:White;}\tSubtotal3{BackColor:ControlDarkDark;ForeColor:W" +
    "hite;}\tSubtotal4{BackColor:ControlDarkDark;ForeColor:White;}\tSubtotal5{BackColo" +
    "r:ControlDarkDark;ForeColor:White;}\tFilterEditor{}\tFirstCustomStyle{}\t";
            this.m_grid.TabIndex = 44;
            this.m_grid.AfterSelChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.OnGrid_AfterSelChange);
            this.m_grid.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnGrid_MouseDown);
            this.m_grid.MouseLeave += new System.EventHandler(this.OnGrid_MouseLeave);
            this.m_grid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnGrid_MouseMove);
            this.m_grid.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnGrid_MouseUp);
            // 
            // m_wndPanelBottom
            // 
            this.m_wndPanelBottom.Controls.Add(this.m_wndPanelBottomDockToRight);
            this.m_wndPanelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_wndPanelBottom.Location = new System.Drawing.Point(0, 175);
            this.m_wndPanelBottom.Margin = new System.Windows.Forms.Padding(0);
            this.m_wndPanelBottom.MinimumSize = new System.Drawing.Size(0, 15);
            this.m_wndPanelBottom.Name = "m_wndPanelBottom";
            this.m_wndPanelBottom.Size = new System.Drawing.Size(440, 15);
            this.m_wndPanelBottom.TabIndex = 42;
            // 
            // m_wndPanelBottomDockToRight
            // 
            this.m_wndPanelBottomDockToRight.Controls.Add(this.m_wndPanelBottomWithGridSelectionName);
            this.m_wndPanelBottomDockToRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_wndPanelBottomDockToRight.Location = new System.Drawing.Point(245, 0);
            this.m_wndPanelBottomDockToRight.Margin = new System.Windows.Forms.Padding(0);
            this.m_wndPanelBottomDockToRight.Name = "m_wndPanelBottomDockToRight";
            this.m_wndPanelBottomDockToRight.Size = new System.Drawing.Size(195, 15);
            this.m_wndPanelBottomDockToRight.TabIndex = 0;
            // 
            // m_wndPanelBottomWithGridSelectionName
            // 
            this.m_wndPanelBottomWithGridSelectionName.AutoSize = true;
            this.m_wndPanelBottomWithGridSelectionName.Controls.Add(this.m_wndLabelMove);
            this.m_wndPanelBottomWithGridSelectionName.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_wndPanelBottomWithGridSelectionName.Location = new System.Drawing.Point(126, 0);
            this.m_wndPanelBottomWithGridSelectionName.Name = "m_wndPanelBottomWithGridSelectionName";
            this.m_wndPanelBottomWithGridSelectionName.Size = new System.Drawing.Size(69, 15);
            this.m_wndPanelBottomWithGridSelectionName.TabIndex = 0;
            // 
            // m_wndLabelMove
            // 
            this.m_wndLabelMove.AutoSize = true;
            this.m_wndLabelMove.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_wndLabelMove.Location = new System.Drawing.Point(0, 0);
            this.m_wndLabelMove.Margin = new System.Windows.Forms.Padding(0, 6, 1, 0);
            this.m_wndLabelMove.Name = "m_wndLabelMove";
            this.m_wndLabelMove.Size = new System.Drawing.Size(69, 13);
            this.m_wndLabelMove.TabIndex = 42;
            this.m_wndLabelMove.Text = "Monday 1:00";
            // 
            // m_wndTopPanel
            // 
            this.m_wndTopPanel.Controls.Add(this.m_wndPanelTopWithIconsAlignToDayNameColumn);
            this.m_wndTopPanel.Location = new System.Drawing.Point(0, 0);
            this.m_wndTopPanel.Margin = new System.Windows.Forms.Padding(0);
            this.m_wndTopPanel.MaximumSize = new System.Drawing.Size(440, 20);
            this.m_wndTopPanel.MinimumSize = new System.Drawing.Size(440, 20);
            this.m_wndTopPanel.Name = "m_wndTopPanel";
            this.m_wndTopPanel.Size = new System.Drawing.Size(440, 20);
            this.m_wndTopPanel.TabIndex = 45;
            // 
            // m_wndPanelTopWithIconsAlignToDayNameColumn
            // 
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Controls.Add(this.m_wndPictureBoxRightMoonSymbol);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Controls.Add(this.m_wndPictureBoxSunSymbol);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Controls.Add(this.m_wndPictureBoxLeftMoonSymbol);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Location = new System.Drawing.Point(77, 0);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Margin = new System.Windows.Forms.Padding(0);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.MaximumSize = new System.Drawing.Size(363, 20);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.MinimumSize = new System.Drawing.Size(363, 20);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Name = "m_wndPanelTopWithIconsAlignToDayNameColumn";
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.Size = new System.Drawing.Size(363, 20);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.TabIndex = 0;
            // 
            // m_wndPictureBoxRightMoonSymbol
            // 
            this.m_wndPictureBoxRightMoonSymbol.Image = global::ExchangeMigration.Console.Properties.Resources.Moon;
            this.m_wndPictureBoxRightMoonSymbol.Location = new System.Drawing.Point(346, 0);
            this.m_wndPictureBoxRightMoonSymbol.MaximumSize = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxRightMoonSymbol.MinimumSize = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxRightMoonSymbol.Name = "m_wndPictureBoxRightMoonSymbol";
            this.m_wndPictureBoxRightMoonSymbol.Size = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxRightMoonSymbol.TabIndex = 2;
            this.m_wndPictureBoxRightMoonSymbol.TabStop = false;
            // 
            // m_wndPictureBoxSunSymbol
            // 
            this.m_wndPictureBoxSunSymbol.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_wndPictureBoxSunSymbol.Image = global::ExchangeMigration.Console.Properties.Resources.Sun;
            this.m_wndPictureBoxSunSymbol.Location = new System.Drawing.Point(173, 0);
            this.m_wndPictureBoxSunSymbol.MaximumSize = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxSunSymbol.MinimumSize = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxSunSymbol.Name = "m_wndPictureBoxSunSymbol";
            this.m_wndPictureBoxSunSymbol.Size = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxSunSymbol.TabIndex = 1;
            this.m_wndPictureBoxSunSymbol.TabStop = false;
            // 
            // m_wndPictureBoxLeftMoonSymbol
            // 
            this.m_wndPictureBoxLeftMoonSymbol.Image = global::ExchangeMigration.Console.Properties.Resources.Moon;
            this.m_wndPictureBoxLeftMoonSymbol.Location = new System.Drawing.Point(0, 0);
            this.m_wndPictureBoxLeftMoonSymbol.MaximumSize = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxLeftMoonSymbol.MinimumSize = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxLeftMoonSymbol.Name = "m_wndPictureBoxLeftMoonSymbol";
            this.m_wndPictureBoxLeftMoonSymbol.Size = new System.Drawing.Size(16, 16);
            this.m_wndPictureBoxLeftMoonSymbol.TabIndex = 0;
            this.m_wndPictureBoxLeftMoonSymbol.TabStop = false;
            // 
            // CCtrlWeeklyScheduler
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSize = true;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.m_wndTopPanel);
            this.Controls.Add(this.m_grid);
            this.Controls.Add(this.m_wndPanelBottom);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "CCtrlWeeklyScheduler";
            this.Size = new System.Drawing.Size(440, 190);
            this.Load += new System.EventHandler(this.This_Load);
            this.MouseLeave += new System.EventHandler(this.This_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.This_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this.m_grid)).EndInit();
            this.m_wndPanelBottom.ResumeLayout(false);
            this.m_wndPanelBottomDockToRight.ResumeLayout(false);
            this.m_wndPanelBottomDockToRight.PerformLayout();
            this.m_wndPanelBottomWithGridSelectionName.ResumeLayout(false);
            this.m_wndPanelBottomWithGridSelectionName.PerformLayout();
            this.m_wndTopPanel.ResumeLayout(false);
            this.m_wndPanelTopWithIconsAlignToDayNameColumn.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_wndPictureBoxRightMoonSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndPictureBoxSunSymbol)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_wndPictureBoxLeftMoonSymbol)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private C1.Win.C1FlexGrid.C1FlexGrid m_grid;
        private System.Windows.Forms.Panel m_wndPanelBottom;
        private System.Windows.Forms.Panel m_wndPanelBottomDockToRight;
        private System.Windows.Forms.Panel m_wndPanelBottomWithGridSelectionName;
        private System.Windows.Forms.Label m_wndLabelMove;
        private System.Windows.Forms.Panel m_wndTopPanel;
        private System.Windows.Forms.Panel m_wndPanelTopWithIconsAlignToDayNameColumn;
        private System.Windows.Forms.PictureBox m_wndPictureBoxRightMoonSymbol;
        private System.Windows.Forms.PictureBox m_wndPictureBoxSunSymbol;
        private System.Windows.Forms.PictureBox m_wndPictureBoxLeftMoonSymbol;
    }
}
