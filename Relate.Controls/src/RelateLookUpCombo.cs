/*
 * Lookup editor that can be driven by display text: setting Text searches the data source's
 * DisplayMember column for that text and selects the matching row, and an unmatched value is shown
 * through NullText instead. strText mirrors the last text set or typed; OnTextChanged and OnLeave
 * keep it current, and OnCreateControl uses it to decide whether to blank the editor. Backspace or
 * Delete over fully selected text clears the selection, entering the editor selects all text, and
 * leaving with empty text resets EditValue and ItemIndex.
 */
using System;
using DevExpress.XtraEditors;
using DevExpress.Accessibility;

namespace Relate.Controls
{
    public class RelateLookUpCombo : DevExpress.XtraEditors.LookUpEdit
    {
        bool boolMustbeValid = true;
        /// <summary>
        /// Last text applied through Text, OnTextChanged or OnLeave; it starts empty, which
        /// OnCreateControl treats as nothing set yet.
        /// </summary>
        string strText = "";

        public RelateLookUpCombo()
        {
            InitializeComponent();
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Adds a single Combo button only when the collection is empty, so buttons set up
            // beforehand are kept.
            if (Properties.Buttons.Count == 0)
                Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });

            // Starts with no row selected unless a value or text was set before creation.
            // The empty NullText set below means nothing is shown.
            if (EditValue == null && strText == "")
            {
                EditValue = null;

                Properties.NullText = "";
            }
            Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            LookAndFeel.UseDefaultLookAndFeel = true;
        }

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                // Read-only is switched off while the row is looked up and assigned, then switched
                // back on; apart from that both branches do the same work.
                if (Properties.ReadOnly)
                {
                    Properties.ReadOnly = false;
                    strText = value;

                    if (strText != "")
                    {
                        // GetDataSourceRowIndex finds the row whose DisplayMember value equals the
                        // text, or -1. Example: with rows 'Red' and 'Blue', 'Blue' gives 1 and
                        // NullText is cleared, while 'Green' gives -1 and becomes NullText, so it
                        // is still shown with no row selected.
                        ItemIndex = Properties.GetDataSourceRowIndex(Properties.DisplayMember, strText);

                        if (ItemIndex == -1)
                            Properties.NullText = strText;
                        else
                            Properties.NullText = "";
                    }
                    else
                    {
                        // Empty text clears both the value and the row index so no row stays
                        // selected and nothing is shown.
                        EditValue = null;
                        ItemIndex = -1;
                        Properties.NullText = "";
                    }

                    Properties.ReadOnly = true;
                }
                else
                {
                    strText = value;

                    if (strText != "")
                    {
                        ItemIndex = Properties.GetDataSourceRowIndex(Properties.DisplayMember, strText);

                        if (ItemIndex == -1)
                            Properties.NullText = strText;
                        else
                            Properties.NullText = "";
                    }
                    else
                    {
                        EditValue = null;
                        ItemIndex = -1;
                        Properties.NullText = "";
                    }
                }
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Keeps strText in step with edits made by typing or by picking a row, not just with
            // the Text setter.
            strText = Text;
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();

            LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.Name = "RelateLookUpCombo";

            Properties.NullText = "";
            Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            this.EnterMoveNextControl = true;

            this.ResumeLayout(false);
        }
        #endregion

        #region Additional Props/Methods

        protected override void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyChar 8 is Backspace; when the whole text is selected and the editor is editable,
            // the selection is cleared and the key is marked handled before the base editor sees
            // it.
            if (e.KeyChar == 8)
                if (SelectedText == this.Text)
                    if (!this.ReadOnly)
                    {
                        this.EditValue = null;
                        this.ItemIndex = -1;
                        e.Handled = true;
                    }

            base.OnKeyPress(e);
        }

        protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
        {
            // KeyValue 46 is Delete and 8 is Backspace; both clear the selection when the whole
            // text is selected, but only Backspace is marked handled, so Delete still reaches the
            // base handler as unhandled.
            if (e.KeyValue == 46 || e.KeyValue == 8)
                if (SelectedText == this.Text)
                    if (!this.ReadOnly)
                    {
                        this.EditValue = null;
                        this.ItemIndex = -1;
                        if (e.KeyValue == 8)
                            e.Handled = true;
                    }

            base.OnKeyDown(e);

        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            // Empty text on leave resets value, index and strText together; otherwise strText
            // records whatever is displayed.
            if (Text == "")
            {
                strText = "";
                EditValue = null;
                ItemIndex = -1;
            }
            else
                strText = Text;
        }

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            // Selecting all on entry lets the first keystroke replace the text, and it also
            // satisfies the whole-text check used by the Backspace and Delete handlers.
            SelectAll();
        }

        [System.ComponentModel.Category("Relate")]
        public bool ReadOnly
        {

            get
            {
                return Properties.ReadOnly;
            }
            set
            {
                Properties.ReadOnly = value;
            }
        }

        [System.ComponentModel.Category("Relate")]
        public int MaxLength
        {
            get { return Properties.MaxLength; }
            set { Properties.MaxLength = value; }
        }

        [System.ComponentModel.Category("Relate")]
        public bool MustBeValid
        {
            get { return boolMustbeValid; }
            set { boolMustbeValid = value; }
        }

        /// <summary>
        /// Maps to DropDownRows, the number of rows visible in the drop-down at once.
        /// </summary>
        [System.ComponentModel.Category("Relate")]
        public int ItemHeight
        {
            get
            {
                return Properties.DropDownRows;
            }
            set
            {
                Properties.DropDownRows = value;
            }
        }
        #endregion
    }
}
