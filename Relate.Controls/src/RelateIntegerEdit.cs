/*
 * Integer-only calculator editor: InitializeComponent applies a digit mask of at most 9 characters
 * with "0" as NullText, the constructor hides the first predefined button, and OnCreateControl
 * appends one more Combo-kind button once the control is created. Callers read and write the
 * number through intValue, and the other Relate-category properties either keep a value of their
 * own or pass straight through to Properties.
 */
using System.Collections.Generic;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;

namespace Relate.Controls
{
    public class RelateIntegerEdit : DevExpress.XtraEditors.CalcEdit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.Container components = null;

        public RelateIntegerEdit()
        {
            InitializeComponent();

            // The count check stops index 0 from throwing on an empty collection; the default
            // button is hidden rather than removed, so the collection still holds it.
            if (Properties.Buttons.Count > 0)
                Properties.Buttons[0].Visible = false;
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // This runs after the constructor, so the new button is appended after the hidden one
            // rather than replacing it; it has an empty caption and width -1.
            Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, false, false, false, DevExpress.Utils.HorzAlignment.Center, (System.Drawing.Image)null) });
            LookAndFeel.UseDefaultLookAndFeel = true;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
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
            this.SuspendLayout();

            LookAndFeel.UseDefaultLookAndFeel = true;
            Properties.Mask.EditMask = "d";
            Properties.Mask.ShowPlaceHolders = false;
            Properties.Mask.UseMaskAsDisplayFormat = true;
            Properties.MaxLength = 9;
            Properties.NullText = "0";
            this.EnterMoveNextControl = true;

            this.ResumeLayout(false);
        }
        #endregion


        #region Additional Props/Methods

        private long m_MinValue = 0;
        private long m_MaxValue = 0;

        /// <summary>
        /// Hidden from the property grid; only the getter is overridden, so setting Text still goes
        /// through the base editor.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public override string Text { get { return base.Text; } }

        [System.ComponentModel.Category("Relate")]
        public int intValue
        {
            get
            {
                // Value is a decimal, so the cast truncates any fraction toward zero (12.7 gives
                // 12); with the MaxLength of 9 set in InitializeComponent the mask allows at most
                // 999999999, which fits in an int.
                return (int)Value;
            }
            set
            {
                Value = value;
            }
        }


        [System.ComponentModel.Category("Relate")]
        public long MinValue
        {
            get
            {
                return m_MinValue;
            }
            set
            {
                m_MinValue = value;
            }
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
        public long MaxValue
        {
            get
            {
                return m_MaxValue;
            }
            set
            {
                m_MaxValue = value;
            }
        }

        /// <summary>
        /// Shares Properties.MaxLength with the 9 set in InitializeComponent, so it limits how many
        /// digits the mask accepts.
        /// </summary>
        [System.ComponentModel.Category("Relate")]
        public int MaxLength
        {
            get { return Properties.MaxLength; }
            set { Properties.MaxLength = value; }
        }

        #endregion
    }
}
