/*
 * Multi-line DevExpress memo editor preset to 200 by 100 pixels with word wrap, with AutoSize off
 * so that size is kept. ReadOnly, MaxLength and ScrollBars forward to the matching Properties
 * settings.
 */
namespace Relate.Controls
{
    public class RelateMemoEdit : DevExpress.XtraEditors.MemoEdit
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        System.ComponentModel.Container components = null;

        public RelateMemoEdit()
        {
            InitializeComponent();
            LookAndFeel.UseDefaultLookAndFeel = true;
            // Set after InitializeComponent, so pressing Enter adds a line break inside the memo.
            Properties.AcceptsReturn = true;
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoSize = false;
            this.Height = 100;
            this.Width = 200;
            Properties.WordWrap = true;
        }

        /// <summary>
        /// Forwards to Properties, so it reads and writes the same flag as the editor's own
        /// settings.
        /// </summary>
        public bool ReadOnly
        {
            get
            { return Properties.ReadOnly; }
            set
            { Properties.ReadOnly = value; }
        }

        public int MaxLength
        {
            get { return Properties.MaxLength; }
            set { Properties.MaxLength = value; }
        }

        public System.Windows.Forms.ScrollBars ScrollBars
        {
            get
            {
                return Properties.ScrollBars;
            }
            set
            {
                Properties.ScrollBars = value;
            }
        }
    }
}
