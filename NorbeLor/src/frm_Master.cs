/*
 * Base form whose key handling and closing behaviour other forms gain by inheriting it. KeyPreview
 * is set, so the form's KeyPress and KeyDown handlers see keys before the focused control. Enter
 * and the Up and Down arrows move focus like Tab and Shift+Tab, except in listed control types.
 * Enter characters are swallowed outside memo editors, and Escape closes the form. Once the form
 * has closed, its bounds, window state and lookup-combo sizes are saved through SaveFrmDimensions.
 * CreateDateMask is not wired to any event here, and it affects only the date edits that exist
 * when it is called.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;
using Relate.Controls;

namespace NorbeLor
{
	public class frm_Master : System.Windows.Forms.Form
	{
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        //**************************************************************************
        public frm_Master()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        //**************************************************************************
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check keeps disposal from
            // failing, and the base class is called in every case.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }
        //**************************************************************************
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm_Master));
            this.SuspendLayout();
            // 
            // frm_Master
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(292, 273);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Name = "frm_Master";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Master Form";
            this.Load += new System.EventHandler(this.frm_Master_Load);
            this.Closed += new System.EventHandler(this.frm_Master_Closed);
            this.Click += new System.EventHandler(this.frm_Master_Click);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_Master_KeyPress);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.frm_Master_HelpRequested);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frm_Master_KeyDown);
            this.ResumeLayout(false);

        }
        #endregion
        //**************************************************************************
        private void frm_Master_Load(object sender, System.EventArgs e)
        {
        }
        //**************************************************************************
        public void CreateDateMask()
        {
            string strDateSeparator;
            // Upper-casing the culture's short date pattern lets the loop compare only the letters
            // D, M and Y; the separator is compared one character at a time.
            string strDateMask = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern.ToString().ToUpper();
            strDateSeparator = System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator.ToString();

            string strDay = "";
            string strMonth = "";
            string strYear = "";
            // j counts the separators seen so far; the first and second separators decide the
            // three parts.
            int j = 0;

            try
            {
                for (int i = 0; i < strDateMask.Length; i++)
                {
                    // For example, pattern M/d/yyyy becomes M/D/YYYY. The separator at index 1 is
                    // the first one, and the M before it sets strDay to "MM". The separator at
                    // index 3 is the second; the D before it sets strMonth to "dd" and the Y after
                    // it sets strYear to "yyyy", giving MM/dd/yyyy.
                    if (strDateMask.Substring(i, 1) == strDateSeparator)
                    {
                        // A pattern that starts with the separator stops the scan with every part
                        // still empty, so the check below falls back to dd/MM/yyyy.
                        if (i == 0)
                        {
                            // ********************************************************************
                            // The DateTime.Format() call seems to truncates leading day/month
                            // '0' characters so use an alternate dateformat for date masking
                            break;
                            // ********************************************************************
                        }
                        else
                        {
                            j++;
                            if (j == 1)
                            {
                                // The first part goes into strDay whatever letter it is; the three
                                // variables only hold the parts in position order.
                                if (strDateMask.Substring(i - 1, 1) == "D")
                                    strDay = "dd";
                                if (strDateMask.Substring(i - 1, 1) == "M")
                                    strDay = "MM";
                                if (strDateMask.Substring(i - 1, 1) == "Y")
                                    strDay = "yyyy";
                            }
                            if (j == 2)
                            {
                                if (strDateMask.Substring(i - 1, 1) == "D")
                                    strMonth = "dd";
                                if (strDateMask.Substring(i - 1, 1) == "M")
                                    strMonth = "MM";
                                if (strDateMask.Substring(i - 1, 1) == "Y")
                                    strMonth = "yyyy";

                                // This guard keeps Substring(i + 1, 1) from reading past the end
                                // when the pattern ends with the separator.
                                if (i < strDateMask.Length - 1)
                                {
                                    if (strDateMask.Substring(i + 1, 1) == "D")
                                        strYear = "dd";
                                    if (strDateMask.Substring(i + 1, 1) == "M")
                                        strYear = "MM";
                                    if (strDateMask.Substring(i + 1, 1) == "Y")
                                        strYear = "yyyy";
                                }
                            }
                        }
                    }
                }

                strDateMask = strDay + strDateSeparator + strMonth + strDateSeparator + strYear;

                // If d, M or y is missing, for instance when the pattern has fewer than two
                // separators, the mask falls back to dd/MM/yyyy.
                if (strDateMask.IndexOf("d") < 0 || strDateMask.IndexOf("M") < 0 || strDateMask.IndexOf("y") < 0)
                {
                    strDateMask = "dd/MM/yyyy";
                }
            }
            catch
            {
                strDateMask = "dd/MM/yyyy";
            }

            strDateMask = "dd/MM/yyyy";
            string strTheDateMask = strDateMask;

            // The mask is applied to this form and, through recursion, to every named control
            // inside it.
            ApplyDateMaskAndTheme(this, strTheDateMask);
        }
        //**************************************************************************
        public static void ApplyDateMaskAndTheme(Control ParentControl, string strDateMask)
        {
            // The child count is read once before the loop. Each child with a non-empty Name is
            // handled and then searched recursively; an unnamed child is skipped together with
            // everything inside it.
            int i = ParentControl.Controls.Count;
            for (int j = 0; j < i; j++)
            {
                Control ctrlChild = ParentControl.Controls[j];
                string strName = ctrlChild.Name;

                if (strName != "")
                {
                    string strType = ctrlChild.GetType().Name;
                    // Only on OS version 5.1 do date edits also get the default border style.
                    if (System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor == 1)
                    {
                        // Date edits are matched by their short type name, not by a type check.
                        if (strType == "RelateDateEdit")
                        {
                            RelateDateEdit dt = ctrlChild as RelateDateEdit;
                            dt.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;
                            ctrlChild = dt;
                        }
                    }
                    if (strType == "RelateDateEdit")
                    {
                        RelateDateEdit dt = ctrlChild as RelateDateEdit;
                        dt.Properties.Mask.EditMask = strDateMask;
                        dt.Properties.Mask.PlaceHolder = ' ';
                        // With MaskType DateTime, EditMask is read as a date format such as
                        // dd/MM/yyyy, and a space fills the empty positions.
                        dt.Properties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.DateTime;
                        dt.Properties.Mask.SaveLiteral = true;
                        ctrlChild = dt;
                    }
                    ApplyDateMaskAndTheme(ctrlChild, strDateMask);
                }
            }
        }
        //**************************************************************************
        protected void frm_Master_Click(object sender, System.EventArgs e)
        {

        }
        //**************************************************************************
        private void frm_Master_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // ActiveControl is null when nothing in the form has focus, and this check protects
            // the lookups below.
            if (this.ActiveControl != null)
            {
                if (this.ActiveControl.GetType().Name == "SplitContainer")
                    return;

                // Inside Relate editors, focus sits on an inner box whose Parent is the editor, so
                // the parent's string form is compared with the memo editor's full type name. In a
                // memo editor Enter keeps its character; anywhere else char 13 is marked handled,
                // so the focused box does not receive it.
                if (this.ActiveControl.Parent.ToString() != "Relate.Controls.RelateMemoEdit")
                {
                    if (e.KeyChar == (char)13)
                    {
                        e.Handled = true;
                    }
                }
            }
        }
        //**************************************************************************
        private void frm_Master_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Any exception in this handler is caught and ignored, including one from reading
            // ActiveControl when it is null on Enter, and the remaining checks for that key are
            // then skipped.
            try
            {
                // Enter moves focus forward like Tab unless the focused control's short type name
                // is one of those listed, which keep Enter for themselves.
                if (e.KeyData == System.Windows.Forms.Keys.Enter)
                {
                    if (this.ActiveControl.GetType().Name != "RichTextBox" &&
                        this.ActiveControl.GetType().Name != "RelateRichTextBox" &&
                        this.ActiveControl.GetType().Name != "RelateMemoEdit" &&
                        this.ActiveControl.GetType().Name != "TextBoxMaskBox" && 
                        this.ActiveControl.GetType().Name != "HtmlEditor" &&
                        this.ActiveControl.GetType().Name != "AddressCollection" &&
                        this.ActiveControl.GetType().Name != "CommunicationCollection" &&
                        this.ActiveControl.GetType().Name != "SplitContainer" &&
                        this.ActiveControl.GetType().Name != "ContactCollection")
                    {
                        this.ProcessTabKey(true);
                    }
                }

                if (this.ActiveControl != null)
                {
                    // Down moves focus forward and Up moves it back, unless the focused control's
                    // short type name is in this list, where the arrows are left to the control.
                    if (this.ActiveControl.GetType().Name != "RelateGridControl" &&
                        this.ActiveControl.GetType().Name != "RelateComboBox" && 
                        this.ActiveControl.GetType().Name != "RelateTreeView" &&
                        this.ActiveControl.GetType().Name != "RelateSpinEdit" &&
                        this.ActiveControl.GetType().Name != "AddressCollection" &&
                        this.ActiveControl.GetType().Name != "ContactCollection" &&
                        this.ActiveControl.GetType().Name != "CommunicationCollection" &&
                        this.ActiveControl.GetType().Name != "ComboBox" && 
                        this.ActiveControl.GetType().Name != "TreeView" && 
                        this.ActiveControl.GetType().Name != "ListBox" && 
                        this.ActiveControl.GetType().Name != "ListView" && 
                        this.ActiveControl.GetType().Name != "RichTextBox" &&
                        this.ActiveControl.GetType().Name != "TextBoxMaskBox" &&
                        this.ActiveControl.GetType().Name != "HtmlEditor" &&
                        this.ActiveControl.GetType().Name != "RelateRichTextBox" &&
                        this.ActiveControl.GetType().Name != "RelateCheckList" &&
                        this.ActiveControl.GetType().Name != "CheckedListBoxControl" &&
                        this.ActiveControl.GetType().Name != "SplitContainer" && 
                        this.ActiveControl.GetType().Name != "CheckedListBox")
                    {
                        if (e.KeyData == System.Windows.Forms.Keys.Down) this.ProcessTabKey(true);
                        if (e.KeyData == System.Windows.Forms.Keys.Up) this.ProcessTabKey(false);
                    }

                    // ActiveControl is read again here, so after a move above, these checks see
                    // the newly focused control. Inner boxes of Relate text, integer and float
                    // editors always turn Up and Down into focus moves; combo, lookup and date
                    // editors do so only when read-only, so editable ones keep the arrows.
                    if (this.ActiveControl.Parent.ToString() == "Relate.Controls.RelateTextEdit" ||
                        this.ActiveControl.Parent.ToString() == "Relate.Controls.RelateIntegerEdit" ||
                         this.ActiveControl.Parent.ToString() == "Relate.Controls.RelateFloatEdit")
                    {
                        if (e.KeyData == System.Windows.Forms.Keys.Down) this.ProcessTabKey(true);
                        if (e.KeyData == System.Windows.Forms.Keys.Up) this.ProcessTabKey(false);
                    }
                    else if (this.ActiveControl.Parent.ToString() == "Relate.Controls.RelateComboBox")
                    {
                        if ((this.ActiveControl.Parent as RelateComboBox).ReadOnly == true)
                        {
                            if (e.KeyData == System.Windows.Forms.Keys.Down) this.ProcessTabKey(true);
                            if (e.KeyData == System.Windows.Forms.Keys.Up) this.ProcessTabKey(false);
                        }
                    }
                    else if (this.ActiveControl.Parent.ToString() == "Relate.Controls.RelateLookUpCombo")
                    {
                        if ((this.ActiveControl.Parent as RelateLookUpCombo).ReadOnly == true)
                        {
                            if (e.KeyData == System.Windows.Forms.Keys.Down) this.ProcessTabKey(true);
                            if (e.KeyData == System.Windows.Forms.Keys.Up) this.ProcessTabKey(false);
                        }
                    }
                    else if (this.ActiveControl.Parent.ToString() == "Relate.Controls.RelateDateEdit")
                    {
                        if ((this.ActiveControl.Parent as RelateDateEdit).ReadOnly == true)
                        {
                            if (e.KeyData == System.Windows.Forms.Keys.Down) this.ProcessTabKey(true);
                            if (e.KeyData == System.Windows.Forms.Keys.Up) this.ProcessTabKey(false);
                        }
                    }
                }

                // Escape closes the form, which raises Closed and so saves its dimensions.
                if (e.KeyData == Keys.Escape) 
                {
                    this.Close();
                }
            }
            catch
            {

            }
        }
        //**************************************************************************
        private void frm_Master_Closed(object sender, System.EventArgs e)
        {
            // The one-argument overload keys the entry by the form's Name alone, so
            // GetParameters(Form) reads it back; a minimized or maximized form stores its restore
            // bounds.
            SaveFrmDimensions theSavedDims = new SaveFrmDimensions();
            theSavedDims.SaveParameters(this);	
        }
        //**************************************************************************
        private void frm_Master_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
        }
        //**************************************************************************
    }
}
