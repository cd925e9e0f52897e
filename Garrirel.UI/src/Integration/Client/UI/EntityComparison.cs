//-------------------------------------------------------------------------------
// Form displaying a comparison of two entities.
// Displays a diff list with differences highlighted.
// Provides buttons to allow for merging of data into another entity.
//-------------------------------------------------------------------------------

using System;
using System.Collections;
using System.Reflection;
using Garrirel.UI;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.People;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Form providing diffing and merging capabilities for entities.
	/// </summary>
	public partial class EntityComparison : System.Windows.Forms.Form
	{
        #region Controls

        // Standard controls
		private Garrirel.UI.Panel buttonPanel;
        /// <summary>
        /// Created disabled and hidden in InitializeComponent, yet still set as the form's
        /// AcceptButton; its click handler sets DialogResult.OK and closes the form.
        /// </summary>
        private Janus.Windows.EditControls.UIButton okButton;
        private Janus.Windows.EditControls.UIButton helpButton;
        /// <summary>
        /// Labelled "Close", carries DialogResult.Cancel and is the form's CancelButton, so Escape
        /// also routes here.
        /// </summary>
        private Janus.Windows.EditControls.UIButton cancelButton;
        private Garrirel.UI.Panel topPanel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.HelpProvider F1Help;
        /// <summary>
        /// Hosted inside DataPanel and docked to its top; its Data is what the form's Data property
        /// reads and writes, and the constructor replaces its null Same, Different and
        /// Indeterminate icons with resource icons.
        /// </summary>
        private Garrirel.UI.DiffList Differences;
        // Main controls
        private Garrirel.UI.ControlPanel DataPanel;
        /// <summary>
        /// Backing control for the EntitiesMatch property; only its Checked state counts as true.
        /// </summary>
        private System.Windows.Forms.CheckBox entitiesMatch;
        /// <summary>
        /// Passed to FormFiller.AutoLocalizeForm in the constructor and disposed in Dispose;
        /// InitializeComponent never assigns it, so Dispose checks it for null.
        /// </summary>
        private System.ComponentModel.Container components;



        #endregion

        #region Internal Variables

        /// <summary>
        /// Read by _GetEntityProperty to produce the "Source" column from the "ImportFrom",
        /// "ImportTo" and "SubjectEntity" values.
        /// </summary>
        private MessageBase _message;
        /// <summary>
        /// Taken from the importing entity in the constructor, even when the matching entity has a
        /// different type.
        /// </summary>
        private DomainEntityType _entityType;
		private IDomainEntity _importingEntity;
		private IDomainEntity _matchingEntity;
        /// <summary>
        /// Becomes true once non-null diff data is supplied, either through the Data setter or the
        /// four-argument constructor; the Load handler then skips building the list.
        /// </summary>
        private bool _loadedData;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer.
            if( disposing )
            {
                if ( components != null )
                {
                    components.Dispose();
                }
            }

            // Runs whether or not disposing is true, so the base form always releases its own
            // resources.
            base.Dispose( disposing );
        }

        #endregion

        #region Windows Form Designer generated code
        /// <summary>Required method for Designer support - do not modify the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
			this.buttonPanel = new Garrirel.UI.Panel();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.topPanel = new Garrirel.UI.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.F1Help = new System.Windows.Forms.HelpProvider();
			this.entitiesMatch = new System.Windows.Forms.CheckBox();
			this.DataPanel = new Garrirel.UI.ControlPanel();
			this.Differences = new Garrirel.UI.DiffList();
			this.buttonPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			this.DataPanel.SuspendLayout();
			this.SuspendLayout();

			// 
			// buttonPanel
			// 
			this.buttonPanel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.buttonPanel.BackColor = System.Drawing.Color.Transparent;
			this.buttonPanel.BackgroundOverlay.Color1 = System.Drawing.Color.White;
			this.buttonPanel.BackgroundOverlay.Color2 = System.Drawing.Color.WhiteSmoke;
			this.buttonPanel.BackgroundOverlay.Opacity = 128;
			this.buttonPanel.BorderColor = System.Drawing.Color.Black;
			this.buttonPanel.Borders.All = false;
			this.buttonPanel.Borders.Bottom = false;
			this.buttonPanel.Borders.Left = false;
			this.buttonPanel.Borders.Right = false;
			this.buttonPanel.Borders.Top = true;
			this.buttonPanel.BorderStyle = Garrirel.UI.BorderStyle.Groove;
			this.buttonPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                      this.okButton,
                                                                                      this.helpButton,
                                                                                      this.cancelButton});
			this.buttonPanel.Location = new System.Drawing.Point(8, 456);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(624, 40);
			this.buttonPanel.TabIndex = 20;
			this.buttonPanel.Tag = "ButtonPanel";
			this.buttonPanel.UseBackColorForGroove = false;
			this.buttonPanel.UseBackgroundOverlay = false;
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point(368, 8);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 21;
			this.okButton.Visible = false;
			this.okButton.Click += new System.EventHandler(this.okbutton_Click);
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point(544, 8);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 24);
			this.helpButton.TabIndex = 23;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(456, 8);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 22;
			this.cancelButton.Text = "Close";
			this.cancelButton.Click += new System.EventHandler(this.cancelbutton_Click);
			// 
			// topPanel
			// 
			this.topPanel.BackColor = System.Drawing.Color.White;
			this.topPanel.BackgroundOverlay.Color1 = System.Drawing.Color.White;
			this.topPanel.BackgroundOverlay.Color2 = System.Drawing.Color.WhiteSmoke;
			this.topPanel.BackgroundOverlay.Opacity = 128;
			this.topPanel.BorderColor = System.Drawing.Color.Black;
			this.topPanel.Borders.All = false;
			this.topPanel.Borders.Bottom = true;
			this.topPanel.Borders.Left = false;
			this.topPanel.Borders.Right = false;
			this.topPanel.Borders.Top = false;
			this.topPanel.BorderStyle = Garrirel.UI.BorderStyle.Groove;
			this.topPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                   this.label2,
                                                                                   this.label1});
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point(0, 0);
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size(640, 56);
			this.topPanel.TabIndex = 27;
			this.topPanel.Tag = "HeaderPanel";
			this.topPanel.UseBackColorForGroove = false;
			this.topPanel.UseBackgroundOverlay = false;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.label2.Location = new System.Drawing.Point(8, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(624, 16);
			this.label2.TabIndex = 14;
			this.label2.Text = "Title";
			// 
			// label1
			// 
			this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.label1.Location = new System.Drawing.Point(8, 24);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(624, 30);
			this.label1.TabIndex = 13;
			this.label1.Text = "Description";
			// 
			// entitiesMatch
			// 
			this.entitiesMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.entitiesMatch.Location = new System.Drawing.Point(16, 424);
			this.entitiesMatch.Name = "entitiesMatch";
			this.entitiesMatch.Size = new System.Drawing.Size(336, 24);
			this.entitiesMatch.TabIndex = 3;
			this.entitiesMatch.Text = "MergeData";
			// 
			// DataPanel
			// 
			this.DataPanel.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                                    this.Differences});
			this.DataPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.DataPanel.AutoScroll = true;
			this.DataPanel.BackColor = System.Drawing.SystemColors.Window;
			this.DataPanel.BackgroundOverlay.Color1 = System.Drawing.Color.White;
			this.DataPanel.BackgroundOverlay.Color2 = System.Drawing.Color.WhiteSmoke;
			this.DataPanel.BackgroundOverlay.Opacity = 128;
			this.DataPanel.BorderColor = System.Drawing.Color.Black;
			this.DataPanel.Borders.All = true;
			this.DataPanel.Borders.Bottom = true;
			this.DataPanel.Borders.Left = true;
			this.DataPanel.Borders.Right = true;
			this.DataPanel.Borders.Top = true;
			this.DataPanel.BorderStyle = Garrirel.UI.BorderStyle.Control;
			this.DataPanel.Location = new System.Drawing.Point(8, 64);
			this.DataPanel.Name = "DataPanel";
			this.DataPanel.Size = new System.Drawing.Size(624, 352);
			this.DataPanel.TabIndex = 1;
			this.DataPanel.TabStop = true;
			this.DataPanel.UseBackColorForGroove = false;
			this.DataPanel.UseBackgroundOverlay = false;
			// 
			// Differences
			// 
			this.Differences.ColumnTitleFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Differences.Different = null;
			this.Differences.Dock = System.Windows.Forms.DockStyle.Top;
			this.Differences.Indeterminate = null;
			this.Differences.Location = new System.Drawing.Point(0, 0);
			this.Differences.Name = "Differences";
			this.Differences.RowTitleFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.Differences.Same = null;
			this.Differences.Size = new System.Drawing.Size(624, 24);
			this.Differences.TabIndex = 2;
			// EntityComparison
			// 
			this.AcceptButton = this.okButton;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(640, 499);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.DataPanel,
                                                                          this.entitiesMatch,
                                                                          this.topPanel,
                                                                          this.buttonPanel});
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.F1Help.SetHelpKeyword(this, "Integration.EntityComparison");
			this.F1Help.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
			this.MinimumSize = new System.Drawing.Size(432, 320);
			this.Name = "EntityComparison";
			this.F1Help.SetShowHelp(this, true);
			this.ShowInTaskbar = false;
			this.Tag = "EntityComparison";
			this.Text = "Title";
			this.Load += new System.EventHandler(this.EntityComparison_Load);
			this.buttonPanel.ResumeLayout(false);
			this.topPanel.ResumeLayout(false);
			this.DataPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}
        #endregion

        #region Non-Display Properties

        /// <summary>
        /// Data displayed by this form
        /// </summary>
        public DiffListData Data
        {
            // No copy is kept on the form; the diff list control is the only store of this data.
            get { return Differences.Data; }
            set {
                Differences.Data = value;
                // A null value is still handed to the list, but _loadedData is left as it was, so
                // a flag set earlier stays set.
                if (value != null)
                {
                    _loadedData = true;
                }
            }
        }

        #endregion

        #region External Properties

        /// <summary>
        /// If data matches, this will be checked.
        /// If user has discretion than this is checked if they
        /// wish to copy the data over.
        /// Data should be transfered if this is checked on 
        /// either dialog close.
        /// </summary> 
        public bool EntitiesMatch
		{
			// Maps true to Checked and false to Unchecked; the setter never produces
			// Indeterminate.
			set { entitiesMatch.CheckState = value ? System.Windows.Forms.CheckState.Checked : System.Windows.Forms.CheckState.Unchecked; }
			// An Indeterminate checkbox reads as false, the same as Unchecked.
			get { return entitiesMatch.CheckState == System.Windows.Forms.CheckState.Checked; }
		}

		#endregion

		#region Column Lists
        /// <summary>
        /// Maps each DomainEntityType to an array of column names; the constructor fills it with
        /// one entry per supported type.
        /// </summary>
        private Hashtable _importingEntityColumns = new Hashtable();
		#endregion

		#region External Constructors
        /// <summary>
        /// Constructor creates and populates the control
        /// </summary>
        /// <param name="importingEntity">The importing entity - source of any changes.</param>
        /// <param name="matchingEntity">A found matching entity.</param>
        /// <param name="message">Current message.</param>
        public EntityComparison(MessageBase message, IDomainEntity importingEntity, IDomainEntity matchingEntity)
		{
			
			// Must run first: every later step in this constructor uses the controls, components
			// or F1Help that it creates.
			InitializeComponent();

			//Standard localization for windows
			FormFiller.AutoLocalizeForm(this, components);
			HelpFile.SetupFormHelp(this, F1Help);
            
			// Restore previous size and state
			WindowStates.Current.RegisterForm(this);
            
            // Set form icon.
            this.Icon = IntegrationManagerBase.Instance.GetUserContextProvider().ProductIcon;

            // Get the entity type
            _entityType = importingEntity.DomainEntityType;

            // Both entities are dereferenced here and just above, so a null argument throws before
            // anything is stored.
            if (importingEntity.DomainEntityType != matchingEntity.DomainEntityType)
            {
                // A type mismatch is only logged; the constructor carries on and keeps both
                // entities.
                Garrirel.Integration.Framework.Log.Exception(this, "Constructor", EventType.Error, "Cannot generate diff list from two different entity types", null, 
                    importingEntity, matchingEntity); 
            }

            // Store the entities.
            _message = message;
			// Stored for later comparison; neither entity is changed here.
			_importingEntity = importingEntity;
			_matchingEntity = matchingEntity;
            // build the standard diff list.
            // list of columns to compare

            _importingEntityColumns[DomainEntityType.CompanyHouse] = new string[] {
				"EntityID", 
				"Source", 
				"ClientCode",
				"ActivityName", 
				"BusinessStatus", 
				"PrincipalActivity", 
				"RegisteredAddress", 
				"UniqueTaxReference", 
				"CompaniesHouseReference",
				"CharityNumber", 
				"CountryOfRegistration", 
				"RegistrationDate", 
				"EndDate",
				"DateModified", 
				"[Officers]"
			};
            
            // Partnership columns
            _importingEntityColumns[DomainEntityType.Partnership] = new string[] {
				"EntityID", 
				"Source", 
				"ClientCode",
				"ActivityName", 
				"PrincipalActivity", 
				"UniqueTaxReference", 
				"CharityNumber",
				"StartDate",
				"DateModified",
				"[Address]",
				"[Partners]"
			};


            // Person columns
            _importingEntityColumns[DomainEntityType.Person] = new string[] {
				"EntityID", 
				"Source",
				"ClientCode",
				"GivenNames",
				"FamilyName",
				"NINumber", 
				"DateOfBirth", 
				"DateOfDeath", 
				"Gender",
				"Initials",
				"MaritalStatus",
				"PreferredName",
				"Titles",
				"UniqueTaxReference",
				"DateModified", 
				"[Address]", 
				"[Spouse]", 
				"[Officerships]",
				"[Partnerships]",
				"[SoleTrades]"
			};

            // SoleTrader columns
            _importingEntityColumns[DomainEntityType.SoleTrader] = new string[] {
				"EntityID", 
				"Source", 
				"ClientCode",
				"ActivityName", 
				"PrincipalActivity",
				"NumberOfEmployees",
				"StartDate",
				"DateModified", 
				"Proprietor",
				"[Address]"
			};

            // Bank Branch columns
            _importingEntityColumns[DomainEntityType.BankBranch] = new string[] {
                "EntityID",
                "Source",
                "ActivityName",
                "BranchName",
                "SortCode",
                "[Address]",
                "DateModified"
            };

            // The Hashtable indexer replaces any earlier array stored under the same key rather
            // than throwing, so each type ends with the last list assigned to it.
            _importingEntityColumns[DomainEntityType.Address] = new string[] {
				"EntityID", 
				"Source", 
				"AddressLines",
				"Town",
				"County",
				"PostCode",
				"Country",
				"DateModified"
			};
       
            //Adjustment

            _importingEntityColumns[DomainEntityType.Adjustment] = new string[] {
				"EntityID", 
				"Source", 
				"NationalNumber",
				"DateModified",
            };
           
            // Bank accounts and phones use the same four names, with "Address" unbracketed here,
            // unlike the "[Address]" entries above.
            _importingEntityColumns[DomainEntityType.Bankaccount] = new string[] {
				"EntityID", 
				"Source", 
				"Address",
				"DateModified"
			};

            _importingEntityColumns[DomainEntityType.Phone] = new string[] {
				"EntityID", 
				"Source",  
				"Address",
				"DateModified"
			};

            // Communications and Generic entries list "DomainEntityType" itself as a column.
            _importingEntityColumns[DomainEntityType.Communications] = new string[] {
				"EntityID", 
				"Source",
				"DomainEntityType",
				"DateModified"
			};

            _importingEntityColumns[DomainEntityType.Generic] = new string[] {
				"EntityID", 
				"Source",
				"DomainEntityType",
				"DateModified"
			};

            // InitializeComponent leaves all three icons null, so they are set here once the
            // controls exist.
            Differences.Same = Resources.GetIcon("same");
			Differences.Different = Resources.GetIcon("different");
			Differences.Indeterminate = Resources.GetIcon("notcomparable");
        }

        /// <summary>
        /// Constructor overload that sets up the data
        /// </summary>
        /// <param name="importingEntity"></param>
        /// <param name="matchingEntity"></param>
        /// <param name="message"></param>
        /// <param name="data"></param>
		public EntityComparison(MessageBase message, IDomainEntity importingEntity, IDomainEntity matchingEntity, DiffListData data) : this(message, importingEntity, matchingEntity)
        {
            // The passed data is applied only when it is not null; otherwise the list is
            // generated on load.
            if (data != null)
            {
                // Writes to the list directly instead of through the Data property, with the same
                // effect, after the chained constructor has already set up the columns and icons.
                this.Differences.Data = data;
                _loadedData = true;
            }
        }

		#endregion

		#region Event Handling Functions

		// Populate comparison list on form load
		private void EntityComparison_Load(object sender, System.EventArgs e)
		{
            // Load fires when the form is first shown; data passed in beforehand suppresses
            // generation of the list.
            if (!_loadedData)
            {
                // Only called when no diff data was supplied beforehand.
                _generateDiffList();
            }
		}
        
        /// <summary>
        /// Gets the title for an entity property.
        /// </summary>
        /// <param name="property">Entity's property</param>
        /// <returns>Title of property depending on current language</returns>
        private string _GetPropertyTitle(string property)
        {
            // get title from locale file - Columns header
            string title = Language.GetLocalizedString(Strings.Append("Columns.", property));

            // if available
            if (title != null && title.Length > 0)
            {
                // The lookup key is "Columns." plus the property name, e.g. "NINumber" gives
                // "Columns.NINumber"; a null or empty result falls through to
                // HumanReadableColumnName.
                return title;
            }
            else
            {
                // formalize name
                return Strings.HumanReadableColumnName(property);
            }
        }

        // Get value for the given property of the given entity 
		private object _GetEntityProperty( IDomainEntity entity, string property )
		{
			// Any failure, such as a property name the entity type lacks, makes the whole lookup
			// return null instead of throwing.
			try
			{
                // source needs generating using the current message.
                if (property == "Source")
                {
                    // if there is no date modified then it is an unmatched entity so
                    // use the source system details which are the current source/target.
                    if (entity.DateModified == DateTime.MinValue)
                    {
                        // An entity with DateModified equal to DateTime.MinValue is treated as
                        // unmatched, so its source is the message's "ImportFrom" value, or the
                        // product name when that value is absent.
                        if (_message.Get("ImportFrom") != null)
                            return _message.Get("ImportFrom").ToString();
                        else
                            return IntegrationManagerBase.Instance.GetUserContextProvider().ProductName;
                    }
                    else
                    {
                        // Otherwise the source is "ImportTo", or failing that a name derived from
                        // "SubjectEntity"; the "as" cast hands over null when that value is not a
                        // MessageBase.
                        if (_message.Get("ImportTo") != null)
                            return _message.Get("ImportTo").ToString();
                        else
                            return IntegrationManagerBase.Instance.GetServiceApplicationName(_message.Get("SubjectEntity") as MessageBase);
                    }
                }
				
                // get a normal property
                object val = entity.GetType().InvokeMember( property, BindingFlags.GetProperty, null, entity, null);

                // Intercept dates
                if (val != null &&
					val.GetType() == typeof(DateTime))
				{
					// DateTime.MinValue and MaxValue count as "no date" and are returned as null
					// so they show as blank.
					if ((DateTime)val == DateTime.MinValue ||
						(DateTime)val == DateTime.MaxValue)
					{
						return null;
					}
				}

                // convert maritalstatus 'undisclosed' to something nicer
                if (val != null && val is MaritalStatusType && (MaritalStatusType)val == MaritalStatusType.Undisclosed)
                {
                    // Only these enum members are turned into text; every other MaritalStatusType
                    // or GenderType value is returned as the enum itself.
                    return "Undisclosed";
                }

                if (val != null && val is GenderType && (GenderType)val == GenderType.NotKnown)
                {
                    return "Not Known";
                }

                if (val != null && val is GenderType && (GenderType)val == GenderType.NotSpecified)
                {
                    return "Not Specified";
                }

                // Values of any other type are returned unchanged.
                return val;
			}
			catch
			{
				// Swallows every exception, including one thrown by a property getter, and yields
				// null.
				return null;
			}
		}
		
		// Ok->Set dialog result as OK and close
		private void okbutton_Click(object sender, EventArgs e)
		{
			// The form closes with OK only through this button.
			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}
		
		// Cancel->set dialog result as cancel and close
		private void cancelbutton_Click(object sender, EventArgs e)
		{
			// Set dialog result and close form
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
			// The button already carries DialogResult.Cancel; setting it here as well gives the
			// same result.
			Close();
		}

		// Help Button-> load topic in help file
		private void helpButton_Click(object sender, EventArgs e)
		{
            // Uses the same topic keyword that InitializeComponent gives F1Help for this form, so
            // the button and the F1 key open the same topic.
            HelpFile.ShowTopic(this, "Integration.EntityComparison");
		}

		#endregion
	}
}
