/*
 * Hyperlink-style label: the constructor gives it underlined blue Tahoma 8 text, a hand cursor and
 * hover handlers that turn the text red while the pointer is over it. Setting ReadOnly switches
 * between that link look and plain ControlText with a regular font and default cursor. Both hover
 * handlers check ReadOnly, so a read-only label keeps its colour.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Relate.Controls
{
    public class RelateLabel : Label
    {
        private System.ComponentModel.Container components = null;

        public RelateLabel()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            Font = new Font("Tahoma", 8, FontStyle.Underline);
            ForeColor = System.Drawing.Color.Blue;
            Cursor = Cursors.Hand;
            MouseEnter += new System.EventHandler(onMouseEnter);
            MouseLeave += new System.EventHandler(onMouseLeave);
            AutoSize = true;
        }

        /// <summary>
        /// Builds the new Font from the current name and size, so a font chosen after construction
        /// keeps its family and size and only loses the underline.
        /// </summary>
        private void MakeReadOnly()
        {
            ForeColor = System.Drawing.SystemColors.ControlText;
            Font = new Font(Font.Name, Font.Size, FontStyle.Regular);
            Cursor = Cursors.Default;
        }


        void MakeReadWrite()
        {
            ForeColor = System.Drawing.Color.Blue;
            Font = new Font(Font.Name, Font.Size, FontStyle.Underline);
            Cursor = Cursors.Hand;
        }


        #region Additional Props/Methods

        bool b_ReadOnly = false;

        /// <summary>
        /// Each set reapplies the matching look, even when the value has not changed; the two if
        /// statements are exclusive, so exactly one of MakeReadOnly and MakeReadWrite runs.
        /// </summary>
        public bool ReadOnly
        {
            get
            {
                return b_ReadOnly;
            }
            set
            {
                b_ReadOnly = value;
                if (b_ReadOnly)
                {
                    MakeReadOnly();
                }
                if (!b_ReadOnly)
                {
                    MakeReadWrite();
                }
            }
        }

        /// <summary>
        /// Red marks the hover only while editable; a read-only label ignores the pointer.
        /// </summary>
        void onMouseEnter(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
                ForeColor = System.Drawing.Color.Red;
        }

        /// <summary>
        /// Restores the link blue on leave, skipped when read-only so the ControlText colour from
        /// MakeReadOnly is not overwritten.
        /// </summary>
        void onMouseLeave(object sender, System.EventArgs e)
        {
            if (!ReadOnly)
                ForeColor = System.Drawing.Color.Blue;
        }

        #endregion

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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
