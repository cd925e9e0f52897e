/*
 * Shows a modal picker of entities fetched for the message passed in, grouped by entity type, and
 * returns the same message through EntityMessage. On Load the manager's default entity broker
 * returns a DataSet with one table per type, and those tables fill the type combo. Choosing a type
 * binds its table to the grid and disables OK until a row is selected. okButton_Click, reached by
 * OK or a grid double-click, parses the table name into an EntityType, reads the id and marks the
 * message Success.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Asks the entity broker for the entities of the message's types and lets the user pick
	/// one: the list holds a table per entity type. The chosen entity's type and id are set on the
	/// message; closing the form any other way marks it cancelled.
	/// </summary>
	public class SelectEntity : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.Label typeLabel;
		/// <summary>
		/// Its items are the DataTable objects themselves, not their names, and SelectedItem is
		/// bound straight to the grid.
		/// </summary>
		private System.Windows.Forms.ComboBox typeInput;
		private Janus.Windows.GridEX.GridEX entitiesGrid;
		private Janus.Windows.EditControls.UIButton okButton;
		private Janus.Windows.EditControls.UIButton cancelButton;
		private Janus.Windows.EditControls.UIButton helpButton;
		#endregion

		#region Internal Variables
		private IntegrationManagerBase _integrationManager;
		private CommonEntityBrokerMessageBase _message;
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.typeLabel = new System.Windows.Forms.Label();
			this.typeInput = new System.Windows.Forms.ComboBox();
			this.entitiesGrid = new Janus.Windows.GridEX.GridEX();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// typeLabel
			// 
			this.typeLabel.Location = new System.Drawing.Point(8, 12);
			this.typeLabel.Name = "typeLabel";
			this.typeLabel.Size = new System.Drawing.Size(80, 16);
			this.typeLabel.Text = "Type";
			// 
			// typeInput
			// 
			this.typeInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeInput.Location = new System.Drawing.Point(96, 8);
			this.typeInput.Name = "typeInput";
			this.typeInput.Size = new System.Drawing.Size(200, 21);
			this.typeInput.TabIndex = 0;
			this.typeInput.SelectedIndexChanged += new System.EventHandler(this.typeInput_SelectedIndexChanged);
			// 
			// entitiesGrid
			// 
			this.entitiesGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.entitiesGrid.Location = new System.Drawing.Point(8, 40);
			this.entitiesGrid.Name = "entitiesGrid";
			this.entitiesGrid.Size = new System.Drawing.Size(496, 256);
			this.entitiesGrid.TabIndex = 1;
			this.entitiesGrid.Tag = "EntitiesGrid";
			this.entitiesGrid.SelectionChanged += new System.EventHandler(this.entitiesGrid_SelectionChanged);
			this.entitiesGrid.DoubleClick += new System.EventHandler(this.okButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point(248, 304);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(336, 304);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point(424, 304);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 24);
			this.helpButton.TabIndex = 4;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// SelectEntity
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(512, 336);
			this.Controls.Add(this.typeLabel);
			this.Controls.Add(this.typeInput);
			this.Controls.Add(this.entitiesGrid);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.helpButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.MinimumSize = new System.Drawing.Size(432, 320);
			this.Name = "SelectEntity";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "SelectEntity";
			this.Text = "Title";
			this.Load += new System.EventHandler(this.SelectEntity_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Public Methods
		public SelectEntity(IntegrationManagerBase integrationManager, CommonEntityBrokerMessageBase message)
		{
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
			WindowStates.Current.RegisterForm(this);
			_integrationManager = integrationManager;
			_message = message;
			// okButton_Click is the only place that overwrites this value.
			_message.Result = MessageResult.Cancelled;
			this.Icon = integrationManager.GetUserContextProvider().ProductIcon;
		}

		/// <summary>
		/// The message, with the chosen entity on OK.
		/// </summary>
		public CommonEntityBrokerMessageBase EntityMessage
		{
			get { return _message; }
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Fetches the list from the default entity broker; a failed request is shown to the user
		/// through the manager, and leaves the list empty.
		/// </summary>
		private void SelectEntity_Load(object sender, EventArgs e)
		{
			// A null result from the 'as' cast leaves the combo and grid empty and OK disabled.
			ICommonEntityBrokerService service = _integrationManager.GetProxyManager(_integrationManager.GetDefaultProvider(IntegrationService.CommonEntityBroker)) as ICommonEntityBrokerService;
			if (service == null)
				return;
			MessageBase response = service.GetEntityList(_message);
			// The response is passed by reference, and only an OK result goes on to read the
			// entity list.
			if (response == null || _integrationManager.ProcessMessage(ref response, this) != DialogResult.OK)
				return;
			DataSet list = ((CommonEntityBrokerMessageBase)response).EntityList;
			if (list == null)
				return;
			foreach (DataTable table in list.Tables)
				typeInput.Items.Add(table);
			// Shows each DataTable's TableName in place of its ToString text.
			typeInput.DisplayMember = "TableName";
			// Selecting the first table raises SelectedIndexChanged, which binds that table to the
			// grid; an empty DataSet leaves nothing selected.
			if (typeInput.Items.Count > 0)
				typeInput.SelectedIndex = 0;
		}

		private void typeInput_SelectedIndexChanged(object sender, EventArgs e)
		{
			entitiesGrid.DataSource = typeInput.SelectedItem;
			// Clearing the selection after rebinding, then disabling OK, makes sure a row from the
			// previous type cannot be confirmed.
			entitiesGrid.SelectedItems.Clear();
			okButton.Enabled = false;
		}

		private void entitiesGrid_SelectionChanged(object sender, EventArgs e)
		{
			okButton.Enabled = entitiesGrid.SelectedItems.Count > 0;
		}

		/// <summary>
		/// The entity's type is its table's name; its id is the EntityId column, or the first
		/// column where the table has none.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			if (entitiesGrid.SelectedItems.Count == 0)
				return;
			// A grid bound to a DataTable hands out DataRowView items; Row gives the underlying
			// DataRow and, through it, its table.
			DataRow row = ((DataRowView)entitiesGrid.SelectedItems[0].GetRow().DataRow).Row;
			// Enum.Parse is case-sensitive and throws ArgumentException when the table name is not
			// an EntityType member name, so table names must match the enum exactly.
			_message.EntityType = (EntityType)Enum.Parse(typeof(EntityType), row.Table.TableName);
			// For a table with columns Code and Name and no EntityId, the id is the Code value; a
			// DBNull value becomes an empty string.
			_message.EntityId = Convert.ToString(row.Table.Columns.Contains("EntityId") ? row["EntityId"] : row[0]);
			_message.Result = MessageResult.Success;
			DialogResult = DialogResult.OK;
			// DialogResult OK is set first so that ShowDialog reports OK.
			Close();
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			HelpFile.ShowTopic(this, "Integration.SelectEntity");
		}
		#endregion
	}
}
