/*
 * Lets the user pick which columns of a DevExpress grid view are shown and in what order. On load,
 * hidden columns that the customization form may show go into the left list. Visible columns and
 * then grouped columns go into the right list. Add/Remove buttons, drag from left to right, mouse
 * press-and-release reordering and Move Up/Down edit the right list, and every edit sets a shared
 * changed flag. OK rebuilds the grid's visible order from the right list only when that flag is
 * set, then asks the grid control to refill its data.
 */
namespace RelateControls
{
    #region Namespace
    using DevExpress.XtraGrid.Views.Grid;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    #endregion

    /// <summary>
    /// Dialog that edits the column layout of the grid view passed to its two-argument constructor.
    /// </summary>
    public class frmGridColSettings : System.Windows.Forms.Form
    {
        #region Data Members

        private System.Windows.Forms.Label lblAvailableCol;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox grpLine;
        /// <summary>
        /// Grid view whose columns are listed and rewritten; Load and OK both read it, so the form
        /// must be built with the two-argument constructor.
        /// </summary>
        private DevExpress.XtraGrid.Views.Grid.GridView sGridView;
        private Relate.Controls.RelateGridControl grd_Control;
        /// <summary>
        /// Row under the cursor during a drag over the right list, or -1 when over empty space;
        /// DragOver writes it and DragDrop reads it as the insert position.
        /// </summary>
        private int indexOfItemUnderMouseToDrop;
        private Relate.Controls.RelateButton btnAdd;
        private Relate.Controls.RelateButton btnRemove;
        private Relate.Controls.RelateButton btnOk;
        private Relate.Controls.RelateButton btnCancel;
        private Relate.Controls.RelateButton btnMoveUp;
        private Relate.Controls.RelateButton btnMoveDown;
        private DevExpress.XtraEditors.ListBoxControl lstAvailableCols;
        private DevExpress.XtraEditors.ListBoxControl lstActualColumns;
        /// <summary>
        /// Row pressed in the right list, recorded on MouseDown and used as the source row on
        /// MouseUp.
        /// </summary>
        private int StartIndex = -1;
        private int EndIndex = -1;

        private System.ComponentModel.Container components = null;

        private string strMess = "You should select at least one column.";
        /// <summary>
        /// Set by every edit to the right list; OK leaves the grid's column layout untouched while
        /// it is false.
        /// </summary>
        private bool columnChanged = false;

        #endregion Data Members

        #region Constructor

        public frmGridColSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the view to edit and the grid control that OK refreshes after rewriting the
        /// layout.
        /// </summary>
        public frmGridColSettings(GridView gv, Relate.Controls.RelateGridControl grd)
        {
            InitializeComponent();
            this.sGridView = gv;
            this.grd_Control = grd;
        }

        #endregion Constructor

        #region Methods

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblAvailableCol = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grpLine = new System.Windows.Forms.GroupBox();
            this.btnMoveDown = new Relate.Controls.RelateButton();
            this.btnMoveUp = new Relate.Controls.RelateButton();
            this.btnCancel = new Relate.Controls.RelateButton();
            this.btnOk = new Relate.Controls.RelateButton();
            this.btnRemove = new Relate.Controls.RelateButton();
            this.btnAdd = new Relate.Controls.RelateButton();
            this.lstAvailableCols = new DevExpress.XtraEditors.ListBoxControl();
            this.lstActualColumns = new DevExpress.XtraEditors.ListBoxControl();
            ((System.ComponentModel.ISupportInitialize)(this.lstAvailableCols)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstActualColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // lblAvailableCol
            // 
            this.lblAvailableCol.AutoSize = true;
            this.lblAvailableCol.Location = new System.Drawing.Point(8, 6);
            this.lblAvailableCol.Name = "lblAvailableCol";
            this.lblAvailableCol.Size = new System.Drawing.Size(93, 13);
            this.lblAvailableCol.TabIndex = 1;
            this.lblAvailableCol.Text = "Available Columns";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(273, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(164, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Show these columns in this order";
            // 
            // grpLine
            // 
            this.grpLine.Location = new System.Drawing.Point(0, 294);
            this.grpLine.Name = "grpLine";
            this.grpLine.Size = new System.Drawing.Size(504, 8);
            this.grpLine.TabIndex = 6;
            this.grpLine.TabStop = false;
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Location = new System.Drawing.Point(377, 264);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(72, 23);
            this.btnMoveDown.TabIndex = 10;
            this.btnMoveDown.Text = "Move Down";
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Location = new System.Drawing.Point(273, 264);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(72, 23);
            this.btnMoveUp.TabIndex = 9;
            this.btnMoveUp.Text = "Move Up";
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(374, 318);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(286, 318);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 7;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(192, 93);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(72, 23);
            this.btnRemove.TabIndex = 5;
            this.btnRemove.Text = "<- Remove";
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(192, 53);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(72, 23);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add ->";
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // lstAvailableCols
            // 
            this.lstAvailableCols.AllowDrop = true;
            this.lstAvailableCols.Location = new System.Drawing.Point(8, 27);
            this.lstAvailableCols.Name = "lstAvailableCols";
            this.lstAvailableCols.Size = new System.Drawing.Size(176, 225);
            this.lstAvailableCols.TabIndex = 0;
            this.lstAvailableCols.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.lstAvailableCols_QueryContinueDrag);
            this.lstAvailableCols.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstAvailableCols_MouseDown);
            this.lstAvailableCols.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstAvailableCols_DragEnter);
            // 
            // lstActualColumns
            // 
            this.lstActualColumns.AllowDrop = true;
            this.lstActualColumns.Location = new System.Drawing.Point(273, 27);
            this.lstActualColumns.Name = "lstActualColumns";
            this.lstActualColumns.Size = new System.Drawing.Size(176, 225);
            this.lstActualColumns.TabIndex = 2;
            this.lstActualColumns.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.lstActualColumns_QueryContinueDrag);
            this.lstActualColumns.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lstActualColumns_MouseDown);
            this.lstActualColumns.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lstActualColumns_MouseUp);
            this.lstActualColumns.DragOver += new System.Windows.Forms.DragEventHandler(this.lstActualColumns_DragOver);
            this.lstActualColumns.DragDrop += new System.Windows.Forms.DragEventHandler(this.lstActualColumns_DragDrop);
            this.lstActualColumns.DragEnter += new System.Windows.Forms.DragEventHandler(this.lstActualColumns_DragEnter);
            // 
            // frmGridColSettings
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(458, 352);
            this.Controls.Add(this.lstActualColumns);
            this.Controls.Add(this.lstAvailableCols);
            this.Controls.Add(this.btnMoveDown);
            this.Controls.Add(this.btnMoveUp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnRemove);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.grpLine);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblAvailableCol);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmGridColSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Column Chooser";
            this.Load += new System.EventHandler(this.frmGridColSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.lstAvailableCols)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lstActualColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            if (lstAvailableCols.SelectedItems.Count > 0)
            {
                int index = lstAvailableCols.SelectedIndex;
                // Moves the selected caption to the end of the right list and deletes it from the
                // left one.
                lstActualColumns.Items.Add(lstAvailableCols.Items[lstAvailableCols.SelectedIndex].ToString());
                lstAvailableCols.Items.Remove(lstAvailableCols.Items[lstAvailableCols.SelectedIndex].ToString());
                // Keeps the selection at the same position so repeated clicks move successive
                // items; after the last item nothing is reselected.
                if (index < lstAvailableCols.Items.Count)
                    lstAvailableCols.SelectedIndex = index;
                columnChanged = true;
            }
        }

        private void btnRemove_Click(object sender, System.EventArgs e)
        {
            if (lstActualColumns.SelectedItems.Count > 0)
            {
                // Refuses to empty the right list, so at least one caption always remains for OK
                // to make visible.
                if (lstActualColumns.Items.Count == 1)
                {
                    MessageBox.Show(strMess, "Column Chooser");
                }
                else
                {
                    int index = lstActualColumns.SelectedIndex;
                    // The selected caption is taken from the list's Text; Items.Remove deletes the
                    // first entry equal to it.
                    lstAvailableCols.Items.Add(lstActualColumns.Text);
                    lstActualColumns.Items.Remove(lstActualColumns.Text);
                    if (index < lstActualColumns.Items.Count)
                        lstActualColumns.SelectedIndex = index;
                    columnChanged = true;
                }
            }
        }

        private void frmGridColSettings_Load(object sender, System.EventArgs e)
        {
            // Left list: columns allowed in the customization form that are neither visible nor
            // grouped and have a non-blank caption.
            for (int i = 1; i <= sGridView.Columns.Count; i++)
            {
                if (sGridView.Columns[i - 1].OptionsColumn.ShowInCustomizationForm)
                {
                    if ((sGridView.Columns[i - 1].VisibleIndex < 0) && (sGridView.Columns[i - 1].GroupIndex < 0))
                    {
                        if (sGridView.Columns[i - 1].Caption.Trim() != "")
                        {
                            lstAvailableCols.Items.Add(sGridView.Columns[i - 1].Caption);
                        }
                    }
                }
            }
            // Right list: visible columns in their current visible order, then grouped columns;
            // blank captions are skipped here and handled separately by OK.
            for (int i = 0; i < sGridView.VisibleColumns.Count; i++)
            {
                if (sGridView.GetVisibleColumn(i).Caption.Trim() != "") lstActualColumns.Items.Add(sGridView.GetVisibleColumn(i).Caption);
            }
            for (int i = 0; i < sGridView.GroupedColumns.Count; i++)
            {
                if (sGridView.GroupedColumns[i].Caption.Trim() != "") lstActualColumns.Items.Add(sGridView.GroupedColumns[i].Caption);
            }
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Nothing was edited, so only the group panel visibility is synced with the current
            // grouping.
            if (!columnChanged)
            {
                if (sGridView.GroupedColumns.Count > 0)
                {
                    sGridView.OptionsView.ShowGroupPanel = true;
                }
                else
                {
                    sGridView.OptionsView.ShowGroupPanel = false;
                }

                Close();
            }
            else
            {
                // Clears every column's grouping and visibility so only captions in the right list
                // come back.
                for (int i = 0; i < sGridView.Columns.Count; i++)
                {
                    sGridView.Columns[i].GroupIndex = -1;
                    sGridView.Columns[i].VisibleIndex = -1;
                }
                int cnt = 0;
                for (int i = 0; i < lstActualColumns.Items.Count; i++)
                {
                    string sCapt = lstActualColumns.Items[i].ToString();
                    foreach (DevExpress.XtraGrid.Columns.GridColumn col in sGridView.Columns)
                    {
                        // On the first caption only, blank-caption columns take the leading
                        // visible indexes in collection order. Example: columns [Id(blank), Date,
                        // Name] with list [Name, Date] give Id 0, Name 1, Date 2.
                        if (i == 0)
                        {
                            if (col.Caption.Trim() == "")
                            {
                                sGridView.Columns[col.FieldName].VisibleIndex = cnt;
                                cnt++;
                            }
                        }
                        // Matching is by caption, so every column sharing a listed caption becomes
                        // visible.
                        if (col.Caption == sCapt)
                        {
                            sGridView.Columns[col.FieldName].VisibleIndex = cnt;
                            cnt++;
                        }
                    }
                }

                if (sGridView.GroupedColumns.Count > 0)
                {
                    sGridView.OptionsView.ShowGroupPanel = true;
                }
                else
                {
                    sGridView.OptionsView.ShowGroupPanel = false;
                }

                // Lets the grid control reload its data for the new column set before the dialog
                // closes.
                grd_Control.OnFillData();
                Close();
            }
        }

        private void lstActualColumns_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraEditors.ListBoxControl lstCols = (DevExpress.XtraEditors.ListBoxControl)sender;
            Point point = new Point(e.X, e.Y);
            // IndexFromPoint gives -1 when the press is below the last item; MouseUp then does
            // nothing.
            StartIndex = lstCols.IndexFromPoint(point);
        }
        private void lstActualColumns_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            DevExpress.XtraEditors.ListBoxControl lstCols = (DevExpress.XtraEditors.ListBoxControl)sender;
            Point point = new Point(e.X, e.Y);
            EndIndex = lstCols.IndexFromPoint(point);
            string sItem = "";
            // Moves the pressed item to the release row: pressing A and releasing on C in [A,B,C]
            // removes A giving [B,C], then inserts at 2 giving [B,C,A].
            if ((EndIndex >= 0) && (StartIndex >= 0))
            {
                sItem = lstCols.Items[StartIndex].ToString();
                if (sItem != "")
                {
                    lstActualColumns.Items.RemoveAt(StartIndex);
                    lstActualColumns.Items.Insert(EndIndex, sItem);
                    lstActualColumns.SelectedIndex = EndIndex;
                    columnChanged = true;
                }
            }
        }

        private void lstActualColumns_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {

            // Drag coordinates are in screen space, so they are converted to list client
            // coordinates before the hit test.
            indexOfItemUnderMouseToDrop = lstActualColumns.IndexFromPoint(lstActualColumns.PointToClient(new Point(e.X, e.Y)));
            if (indexOfItemUnderMouseToDrop != -1)

            {
                lstActualColumns.SelectedIndex = indexOfItemUnderMouseToDrop;
            }
            else
            {
                lstActualColumns.SelectedIndex = indexOfItemUnderMouseToDrop;
            }

            // Only a Move drag deletes the dragged caption here; both DragEnter handlers request
            // Copy.
            if (e.Effect == DragDropEffects.Move)
                lstActualColumns.Items.Remove((string)e.Data.GetData(DataFormats.Text));
        }

        private void lstActualColumns_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {

            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                // Inserts before the hovered row, or appends when the drop is past the last item.
                if (indexOfItemUnderMouseToDrop >= 0 && indexOfItemUnderMouseToDrop < lstActualColumns.Items.Count)
                {
                    lstActualColumns.Items.Insert(indexOfItemUnderMouseToDrop, e.Data.GetData(DataFormats.Text));
                    // Dropped captions leave the left list so a column is never offered on both
                    // sides.
                    lstAvailableCols.Items.Remove(e.Data.GetData(DataFormats.Text));
                    columnChanged = true;
                }
                else
                {
                    lstActualColumns.Items.Add(e.Data.GetData(DataFormats.Text));
                    lstAvailableCols.Items.Remove(e.Data.GetData(DataFormats.Text));
                    columnChanged = true;
                }
            }

        }

        private void lstActualColumns_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Copy is required so the drop is accepted; without an effect DragDrop would not fire.
            e.Effect = DragDropEffects.Copy;
        }

        private void lstAvailableCols_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void lstAvailableCols_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point point = new Point(e.X, e.Y);
            // Selects the clicked item and starts a drag with its caption; DoDragDrop does not
            // return until the drag ends.
            int i = lstAvailableCols.IndexFromPoint(point);
            if (i >= 0) lstAvailableCols.SelectedIndex = i;
            if ((i >= 0) && (i < lstAvailableCols.Items.Count))
            {
                lstAvailableCols.DoDragDrop(lstAvailableCols.Items[i], DragDropEffects.Copy);
            }
        }

        private void btnMoveUp_Click(object sender, System.EventArgs e)
        {
            // Swaps the selected item with the one above it; the insert position is read from
            // SelectedIndex after the removal, so with B selected in [A,B,C] and the selection
            // staying on B at 0, A is reinserted at 1 giving [B,A,C].
            if (lstActualColumns.SelectedIndex > 0)
            {
                string strItem = lstActualColumns.Items[lstActualColumns.SelectedIndex - 1].ToString();
                lstActualColumns.Items.RemoveAt(lstActualColumns.SelectedIndex - 1);
                lstActualColumns.Items.Insert(lstActualColumns.SelectedIndex + 1, strItem);
                lstActualColumns.SelectedIndex = lstActualColumns.SelectedIndex;
                columnChanged = true;
            }
        }

        private void btnMoveDown_Click(object sender, System.EventArgs e)
        {
            // Swaps the selected item with the one below by removing the lower item and inserting
            // it at the selected position: with B selected in [A,B,C], C is removed and reinserted
            // at 1, giving [A,C,B].
            if ((lstActualColumns.SelectedIndex >= 0) && (lstActualColumns.SelectedIndex < (lstActualColumns.Items.Count - 1)))
            {
                string strItem = lstActualColumns.Items[lstActualColumns.SelectedIndex + 1].ToString();
                lstActualColumns.Items.RemoveAt(lstActualColumns.SelectedIndex + 1);
                lstActualColumns.Items.Insert(lstActualColumns.SelectedIndex, strItem);
                lstActualColumns.SelectedIndex = lstActualColumns.SelectedIndex;
                columnChanged = true;
            }
        }

        private void lstActualColumns_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
        }

        private void lstAvailableCols_QueryContinueDrag(object sender, System.Windows.Forms.QueryContinueDragEventArgs e)
        {
        }

        #endregion Methods
    }
}
