/*
 * Whole-number spin editor whose setup happens in OnCreateControl: it replaces all buttons with
 * one Plus-kind spin button, applies an 'f0' numeric mask, makes Enter move to the next control
 * and lays the editor out right to left. A handler on the inner mask text box marks every non-zero
 * mouse-wheel event as handled. The Relate-category properties forward to Properties, and intValue
 * converts the decimal Value.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Repository;
using DevExpress.Accessibility;

namespace Relate.Controls
{
    public class RelateSpinEdit : DevExpress.XtraEditors.SpinEdit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private RepositoryItemSpinEdit fProperties;

        public RelateSpinEdit()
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

            this.ResumeLayout(false);

        }
        #endregion

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            // Clearing first means the editor ends with exactly one button, whatever was added
            // before creation.
            Properties.Buttons.Clear();
            Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
									{new DevExpress.XtraEditors.Controls.EditorButton()});
            LookAndFeel.UseDefaultLookAndFeel = true;
            // 'f0' is a fixed-point mask with zero decimal places, so typed values stay whole.
            Properties.Mask.EditMask = "f0";
            Properties.Mask.ShowPlaceHolders = false;
            Properties.Mask.UseMaskAsDisplayFormat = true;
            // Index 0 points the spin behaviour at the only button, whose kind is then set to
            // Plus.
            Properties.SpinButtonIndex = 0;
            Properties.Buttons[0].Visible = true;
            Properties.Buttons[0].Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Plus;
            this.EnterMoveNextControl = true;
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;

            (Controls[0] as DevExpress.XtraEditors.TextBoxMaskBox).MouseWheel += new MouseEventHandler(On_MouseWheel);
        }

        /// <summary>
        /// Receives wheel events from the inner mask text box; a zero Delta is left alone, any
        /// other step is marked handled through the DevExpress wrapper of the same event args.
        /// </summary>
        void On_MouseWheel(object sender, MouseEventArgs e)
        {
            if (e.Delta != 0)
                DevExpress.Utils.DXMouseEventArgs.GetMouseArgs(e).Handled = true;
        }

        #region Additional Props/Methods

        public bool ReadOnly
        {
            get { return Properties.ReadOnly; }
            set { Properties.ReadOnly = value; }
        }

        [System.ComponentModel.Category("Relate")]
        public bool ShowError
        {
            // Exposes BeepOnError, so turning it on makes the mask beep on rejected keystrokes.
            get { return Properties.Mask.BeepOnError; }
            set { Properties.Mask.BeepOnError = value; }
        }

        [System.ComponentModel.Category("Relate")]
        public int intValue
        {
            get
            {
                // Value is a decimal; the cast truncates toward zero (3.9 gives 3), though the
                // 'f0' mask keeps typed input whole.
                return (int)Value;
            }
            set
            {
                Value = value;
            }
        }


        [System.ComponentModel.Category("Relate")]
        public int MaxLength
        {
            get { return Properties.MaxLength; }
            set { Properties.MaxLength = value; }
        }

        [System.ComponentModel.Category("Relate")]
        public decimal MinValue
        {
            get { return Properties.MinValue; }
            // Forwards to Properties.MinValue, the lower bound the spin editor applies to Value.
            set { Properties.MinValue = value; }
        }

        [System.ComponentModel.Category("Relate")]
        public decimal MaxValue
        {
            get { return Properties.MaxValue; }
            set { Properties.MaxValue = value; }
        }

        #endregion
    }
}
