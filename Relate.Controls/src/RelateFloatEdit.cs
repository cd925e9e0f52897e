using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;


namespace Relate.Controls
{
    /// <summary>
    /// Summary description for RelateFloatEdit.
    /// </summary>
    public class RelateFloatEdit : DevExpress.XtraEditors.CalcEdit
    {
        // variables
        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit fProperties;
        private long m_MinValue = 0;
        private long m_MaxValue = 0;
        private bool m_AllowNegative = true;
		  /// <summary>
		  /// Required designer variable.
		  /// </summary>
		  private System.ComponentModel.Container components = null;

		  #region constructors
		  public RelateFloatEdit()
		  {
			  InitializeComponent();
			  // The designer-added button is hidden here; a further hidden, disabled button is
			  // added once the control is created.
			  if (this.Properties.Buttons.Count > 0)
				  this.Properties.Buttons[0].Visible = false;
		  }

		  /// <summary>
		  /// The button work must follow base creation, otherwise setting the button enabled state
		  /// reports a disposed object.
		  /// </summary>
		  protected override void OnCreateControl()
		  {
			  // moved here cause otherwise when we set button enabled to false it said its disposed 
			  base.OnCreateControl();
			  // no button for numeric entry, use keyboard value up and down
			  this.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																											 new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, 
                                                                                          "", 
                                                                                          -1,
                                                                                          false, 
                                                                                          false,
                                                                                          false, 
                                                                                          HorzAlignment.Center, 
                                                                                          null)});
			  this.LookAndFeel.UseDefaultLookAndFeel = true;

			  // handle moust wheel scrolling
			  this.Controls[0].MouseWheel+= new System.Windows.Forms.MouseEventHandler(this.On_MouseWheel);

		  }

		  #endregion

		  #region livelinks--normal properties

		  // use value instead of text
		  [Browsable(false)]
		  public override string Text
		  {   // this is the default string in grids
			  get{ return base.Text;}  
		  }

		  #endregion

		  #region livelink--use that instead of base settigns
		  [CategoryAttribute("Relate")]
		  public double dblValue
		  {   // this is the default string in grids
			  // Converting to decimal throws for NaN, infinity or values beyond decimal's range.
			  set{this.Value = (decimal)value;}
			  get{return (double)this.Value;}  
		  }

		  [CategoryAttribute("Relate")]
		  public bool ReadOnly
		  { // whether editable/readonly
			  set { this.Properties.ReadOnly = value;}
			  get { return this.Properties.ReadOnly;}
		  }
		  [CategoryAttribute("Relate")]
		  public bool AllowNegative
		  { // whether negative values may be entered
			  set { m_AllowNegative=value;}
			  get { return m_AllowNegative;}
		  }
		  /// <summary>
		  /// MinValue and MaxValue are only stored here and are not applied to input in this class.
		  /// </summary>
		  [CategoryAttribute("Relate")]
		  public long MinValue
		  { // mimimum value required
			  set {m_MinValue = value; }
			  get {return m_MinValue; }
		  }
		  [CategoryAttribute("Relate")]
		  public long MaxValue
		  { //maximum value required
			  set {this.m_MaxValue = value; }
			  get {return m_MaxValue; }
		  }
		  [CategoryAttribute("Relate")]
		  public int MaxLength
		  {
			  set { this.Properties.MaxLength = value; }
			  get { return this.Properties.MaxLength; }
		  }

		  #endregion

		  #region Event Handlers
		  /// <summary>
		  /// Minus is blocked when negatives are not allowed; otherwise, typing minus over a fully
		  /// selected value first empties the text so a fresh negative number can be entered.
		  /// </summary>
		  protected  override void OnKeyPress(KeyPressEventArgs e)
		  {
			  base.OnKeyPress(e);


			  if (!m_AllowNegative)
				  if (e.KeyChar =='-')
					  e.Handled = true;

			  // check if we selected all the text and there is a valid rechangable numeric one
			  if(this.SelectedText.Length == this.Text.Length)
				  if (this.m_AllowNegative && e.KeyChar =='-')  
				  {
					  this.Text="";
					  this.SelectAll();
				  }
		  }
		  /// <summary>
		  /// Any nonzero wheel movement is marked handled so scrolling never changes the value.
		  /// </summary>
		  private void On_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
		  {
			  if (e.Delta!=0)
				  DXMouseEventArgs.GetMouseArgs(e).Handled=true;

		  }
		  protected override void OnClick(System.EventArgs e)
		  {
			  base.OnClick (e);
		  }
		  protected override void OnEnter(System.EventArgs e)
		  {
			  base.OnEnter (e);
			  this.SelectAll();
		  }
		  #endregion

		  #region Dispose

		  protected override void Dispose( bool disposing )
		  {
			  if( disposing )
			  {
				  if(components != null)
					  components.Dispose();
			  }
			  base.Dispose( disposing );
		  }
		  #endregion

		  #region Component Designer generated code
		  /// <summary>
		  /// Required method for Designer support - do not modify
		  /// the contents of this method with the code editor.
		  /// </summary>
		  private void InitializeComponent()
		  {
			  this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
			  ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
			  this.SuspendLayout();
			  // 
			  // fProperties
			  // 
			  this.fProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
																										new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			  this.fProperties.Mask.EditMask = "f2";
			  this.fProperties.Mask.ShowPlaceHolders = false;
			  this.fProperties.Mask.UseMaskAsDisplayFormat = true;
			  this.fProperties.Name = "fProperties";
			  this.fProperties.NullText = "0.00";
			  // 
			  // InitializeComponent
			  // 
			  this.EnterMoveNextControl = true;
			  this.Spin+= new SpinEventHandler(RelateFloatEdit_Spin);
			  ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
			  this.Properties.Assign(this.fProperties);
			  this.ResumeLayout(false);

		  }
		  #endregion

		  /// <summary>
		  /// Swallows spin so the up and down keys do not change the value.
		  /// </summary>
		  private void RelateFloatEdit_Spin(object sender, DevExpress.XtraEditors.Controls.SpinEventArgs e)
		  {
			  e.Handled = true;

		  }

    }
}
