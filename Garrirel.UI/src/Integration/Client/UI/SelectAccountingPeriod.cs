/*
 * Shows a modal picker that fills a list with the accounting periods returned for the message
 * passed in, and hands that same message back through AccountsMessage. The constructor stamps the
 * message Cancelled. The Load handler asks the manager's default accounts data provider for the
 * periods. okButton_Click, reached by the OK button or a double-click on the list, is the only
 * path that writes the chosen period and Success onto the message, and the OK button stays
 * disabled until a period is selected.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Common.AccountingData.Interfaces;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Asks the accounts data provider for the entity's accounting periods and lets the user pick
	/// one. The chosen period is set on the message; cancelling marks the message cancelled.
	/// </summary>
	public class SelectAccountingPeriod : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Holds PeriodItem wrappers, so the selected item casts back to PeriodItem in
		/// okButton_Click and each entry is shown through its ToString.
		/// </summary>
		private System.Windows.Forms.ListBox periodsList;
		private Janus.Windows.EditControls.UIButton okButton;
		private Janus.Windows.EditControls.UIButton cancelButton;
		private Janus.Windows.EditControls.UIButton helpButton;
		#endregion

		#region Internal Variables
		private IntegrationManagerBase _integrationManager;
		private AccountsDataMessageBase _message;
		#endregion

		#region Windows Form Designer generated code
		/// <summary>
		/// The OK button starts disabled, and the list's DoubleClick is wired to okButton_Click.
		/// cancelButton closes the form only through its DialogResult, so no handler runs that
		/// could change the message.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.periodsList = new System.Windows.Forms.ListBox();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(320, 16);
			this.label1.Text = "Description";
			// 
			// periodsList
			// 
			this.periodsList.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.periodsList.IntegralHeight = false;
			this.periodsList.Location = new System.Drawing.Point(8, 32);
			this.periodsList.Name = "periodsList";
			this.periodsList.Size = new System.Drawing.Size(320, 168);
			this.periodsList.TabIndex = 0;
			this.periodsList.SelectedIndexChanged += new System.EventHandler(this.periodsList_SelectedIndexChanged);
			this.periodsList.DoubleClick += new System.EventHandler(this.okButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point(72, 208);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(160, 208);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point(248, 208);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 24);
			this.helpButton.TabIndex = 3;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// SelectAccountingPeriod
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(336, 240);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.periodsList);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.helpButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.MinimizeBox = false;
			this.MaximizeBox = false;
			this.Name = "SelectAccountingPeriod";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "SelectAccountingPeriod";
			this.Text = "Title";
			this.Load += new System.EventHandler(this.SelectAccountingPeriod_Load);
			this.ResumeLayout(false);
		}
		#endregion

		#region Public Methods
		public SelectAccountingPeriod(IntegrationManagerBase integrationManager, AccountsDataMessageBase message)
		{
			// The controls must exist before the form is localized and registered, so this call
			// comes first.
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
			WindowStates.Current.RegisterForm(this);
			_integrationManager = integrationManager;
			_message = message;
			// Closing the form any way but OK leaves the message cancelled.
			_message.Result = MessageResult.Cancelled;
			// Dereferences the manager and its user context provider, so neither may be null when
			// the form is built.
			this.Icon = integrationManager.GetUserContextProvider().ProductIcon;
		}

		/// <summary>
		/// The message, with the chosen period on OK.
		/// </summary>
		public AccountsDataMessageBase AccountsMessage
		{
			get { return _message; }
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Fetches the periods from the default accounts data provider; a failed request is shown
		/// to the user through the manager, and leaves the list empty.
		/// </summary>
		private void SelectAccountingPeriod_Load(object sender, EventArgs e)
		{
			// The 'as' cast gives null when the proxy is not an accounts data service, and the
			// early return then leaves the list empty with OK disabled.
			IAccountsDataService service = _integrationManager.GetProxyManager(_integrationManager.GetDefaultProvider(IntegrationService.AccountsData)) as IAccountsDataService;
			if (service == null)
				return;
			// The message given to the constructor is itself the request.
			MessageBase response = service.GetAccountingPeriods(_message);
			// ProcessMessage takes the response by reference, so the message read below is
			// whatever it leaves there; any result other than OK stops here.
			if (response == null || _integrationManager.ProcessMessage(ref response, this) != DialogResult.OK)
				return;
			AccountsDataMessageBase periods = (AccountsDataMessageBase)response;
			// A response without accounts data or periods is treated as an empty list rather than
			// an error.
			if (periods.AccountsData == null || periods.AccountsData.Periods == null)
				return;
			foreach (IAccountsDataPeriod period in periods.AccountsData.Periods)
				periodsList.Items.Add(new PeriodItem(period));
		}

		private void periodsList_SelectedIndexChanged(object sender, EventArgs e)
		{
			// OK is enabled only while an item is selected, and is disabled again if the selection
			// is cleared.
			okButton.Enabled = periodsList.SelectedItem != null;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			// A double-click on the list reaches this handler even when nothing is selected, and
			// this guard keeps the message cancelled in that case.
			if (periodsList.SelectedItem == null)
				return;
			_message.Period = ((PeriodItem)periodsList.SelectedItem).Period;
			_message.Result = MessageResult.Success;
			// DialogResult is set before Close so that ShowDialog returns OK to the caller.
			DialogResult = DialogResult.OK;
			Close();
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			HelpFile.ShowTopic(this, "Integration.SelectAccountingPeriod");
		}

		/// <summary>
		/// A period as the list shows it: its start and end dates.
		/// </summary>
		private class PeriodItem
		{
			public readonly IAccountsDataPeriod Period;

			public PeriodItem(IAccountsDataPeriod period)
			{
				Period = period;
			}

			public override string ToString()
			{
				// In this custom format the slash stands for the current culture's date separator,
				// while the day, month, year order is fixed whatever the culture.
				return Period.StartDate.ToString("dd/MM/yyyy") + " - " + Period.EndDate.ToString("dd/MM/yyyy");
			}
		}
		#endregion
	}
}
