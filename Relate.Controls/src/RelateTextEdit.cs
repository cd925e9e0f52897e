/*
 * DevExpress text editor where Enter moves to the next control, entering it selects all text, and
 * a read-only editor is dropped from the tab order. The remaining properties forward to
 * Properties.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Accessibility;
using DevExpress.XtraEditors.Repository;
using DevExpress.LookAndFeel;

namespace Relate.Controls
{
    public class RelateTextEdit : DevExpress.XtraEditors.TextEdit
    {
        private System.ComponentModel.Container components = null;
        private RepositoryItemTextEdit fProperties;

        public RelateTextEdit()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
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

        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnEnter(System.EventArgs e)
        {
            base.OnEnter(e);
            // Selecting all on focus entry means typing replaces the current content.
            SelectAll();
        }

        /// <summary>
        /// Runs after Properties changes, including a ReadOnly set through the property below, so
        /// TabStop follows it: read-only editors are skipped when tabbing and editable ones become
        /// reachable again, overwriting a TabStop of false set elsewhere.
        /// </summary>
        protected override void OnPropertiesChanged()
        {
            base.OnPropertiesChanged();

            if (Properties.ReadOnly)
                TabStop = false;
            else
                TabStop = true;
        }

        /// <summary>
        /// Any character other than '\0' masks the typed text; '\0' shows it as typed.
        /// </summary>
        public char PasswordChar
        {
            get { return Properties.PasswordChar; }
            set { Properties.PasswordChar = value; }
        }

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

        public int MaxLength
        {
            get { return Properties.MaxLength; }
            set { Properties.MaxLength = value; }
        }

        /// <summary>
        /// Forwards to Properties.CharacterCasing, which converts typed letters to upper or lower
        /// case unless set to Normal.
        /// </summary>
        public CharacterCasing CharacterCasing
        {
            get { return Properties.CharacterCasing; }
            set { Properties.CharacterCasing = value; }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.EnterMoveNextControl = true;
            LookAndFeel.UseDefaultLookAndFeel = true;
            this.ResumeLayout(false);

        }
        #endregion
    }
}
