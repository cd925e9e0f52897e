/*
 * A three-page wizard that starts the uplift when the user reaches its last page. The constructor
 * marks the message Cancelled and binds the grid to the transfer list. Entering the progress page
 * runs _Uplift, which walks the rows, raises the message's events around each broker Update and
 * advances the bar. The outcome it leaves in _message.Result decides whether Finish closes with OK
 * or Abort. Show hands back the same message object, so the caller reads Result from it.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Interfaces.Services;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Moves entities into the entity broker's system. The wizard explains the uplift, shows the
	/// entities of the message's transfer list, then sends each one: the caller fills its data
	/// (EntityDataRequired), the broker stores it (Update), and the caller is told the result
	/// (EntityMapped) so that it can keep the new identity.
	/// </summary>
	public class EntityUpliftWizard : System.Windows.Forms.Form
	{
		#region Controls
		private Gui.Wizard.Wizard wizard;
		private Gui.Wizard.InfoPage introPage;
		private Gui.Wizard.WizardPage entitiesPage;
		private Gui.Wizard.WizardPage progressPage;
		private Janus.Windows.GridEX.GridEX entitiesGrid;
		private System.Windows.Forms.ProgressBar progress;
		private System.Windows.Forms.Label progressLabel;
		#endregion

		#region Internal Variables
		private IntegrationManagerBase _integrationManager;
		private EntityUpliftMessageBase _message;
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.wizard = new Gui.Wizard.Wizard();
			this.introPage = new Gui.Wizard.InfoPage();
			this.entitiesPage = new Gui.Wizard.WizardPage();
			this.progressPage = new Gui.Wizard.WizardPage();
			this.entitiesGrid = new Janus.Windows.GridEX.GridEX();
			this.progress = new System.Windows.Forms.ProgressBar();
			this.progressLabel = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// introPage
			// 
			this.introPage.Name = "introPage";
			this.introPage.PageTitle = "Title";
			this.introPage.Description = "Description";
			this.introPage.NextStepText = "NextStep";
			this.introPage.Tag = "IntroPage";
			// 
			// entitiesGrid
			// 
			this.entitiesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.entitiesGrid.Name = "entitiesGrid";
			this.entitiesGrid.Tag = "EntitiesGrid";
			// 
			// entitiesPage
			// 
			this.entitiesPage.Controls.Add(this.entitiesGrid);
			this.entitiesPage.Name = "entitiesPage";
			this.entitiesPage.Tag = "EntitiesPage";
			// 
			// progressLabel
			// 
			this.progressLabel.Location = new System.Drawing.Point(16, 16);
			this.progressLabel.Name = "progressLabel";
			this.progressLabel.Size = new System.Drawing.Size(432, 32);
			// 
			// progress
			// 
			this.progress.Location = new System.Drawing.Point(16, 56);
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(432, 20);
			// 
			// progressPage
			// 
			this.progressPage.Controls.Add(this.progressLabel);
			this.progressPage.Controls.Add(this.progress);
			this.progressPage.IsFinishPage = true;
			this.progressPage.Name = "progressPage";
			this.progressPage.Tag = "ProgressPage";
			// 
			// wizard
			// 
			this.wizard.Dock = System.Windows.Forms.DockStyle.Fill;
			this.wizard.Name = "wizard";
			this.wizard.Pages.AddRange(new Gui.Wizard.WizardPage[] { this.introPage, this.entitiesPage, this.progressPage });
			this.wizard.PageChanged += new System.EventHandler(this.wizard_PageChanged);
			this.wizard.Finish += new System.EventHandler(this.wizard_Finish);
			this.wizard.CloseFromCancel += new System.EventHandler(this.wizard_CloseFromCancel);
			// 
			// EntityUpliftWizard
			// 
			this.ClientSize = new System.Drawing.Size(480, 360);
			this.Controls.Add(this.wizard);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EntityUpliftWizard";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "EntityUpliftWizard";
			this.Text = "Title";
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructors
		public EntityUpliftWizard(IntegrationManagerBase integrationManager, EntityUpliftMessageBase message)
		{
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
			_integrationManager = integrationManager;
			_message = message;
			// Starting as Cancelled means that closing the wizard before the progress page reports
			// a cancel. Only _Uplift changes the result afterwards.
			_message.Result = MessageResult.Cancelled;
			this.Icon = integrationManager.GetUserContextProvider().ProductIcon;
			entitiesGrid.DataSource = message.EntityTransferList;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Runs the wizard and returns the message, Success once every entity was sent and
		/// Cancelled when the user stopped before.
		/// </summary>
		public static EntityUpliftMessageBase Show(IntegrationManagerBase integrationManager, EntityUpliftMessageBase message, IWin32Window owner)
		{
			using (EntityUpliftWizard wizard = new EntityUpliftWizard(integrationManager, message))
			{
				wizard.ShowDialog(owner);
				return wizard._message;
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Sends every entity of the transfer list to the default entity broker, one at a time.
		/// </summary>
		private void _Uplift()
		{
			ICommonEntityBrokerService service = _integrationManager.GetProxyManager(_integrationManager.GetDefaultProvider(IntegrationService.CommonEntityBroker)) as ICommonEntityBrokerService;
			DataTable entities = _message.EntityTransferList;
			// Maximum is set before the null checks, so the bar shows 0 of 0 when there is nothing
			// to send.
			progress.Maximum = entities == null ? 0 : entities.Rows.Count;
			progress.Value = 0;
			// With no broker proxy or no list the method returns and leaves Result as Cancelled.
			// Finish then closes with Abort.
			if (service == null || entities == null)
				return;
			foreach (DataRow row in entities.Rows)
			{
				progressLabel.Text = Convert.ToString(row[0]);
				// The loop runs on the UI thread, so Refresh is needed to repaint the label for
				// each row while the work blocks.
				progressLabel.Refresh();
				EntityUpdateMessage update = new EntityUpdateMessage();
				// The id comes from an "EntityId" column when the table has one, otherwise from
				// the first column. Example: a row ("A12", "Smith") without that column sends
				// "A12".
				update.EntityId = Convert.ToString(row.Table.Columns.Contains("EntityId") ? row["EntityId"] : row[0]);
				update.Client = true;
				// The caller's handler fills the update before it is sent, so this event must come
				// before service.Update.
				_message.Raise_EntityDataRequired(new EntityUpliftEventArguments(update));
				MessageBase response = service.Update(update);
				// The first failure stops the loop and the remaining rows are not sent, while rows
				// already sent stay sent. The result becomes Failure when there is no response,
				// else the response's own result.
				if (response == null || _integrationManager.ProcessMessage(ref response, this) != DialogResult.OK)
				{
					_message.Result = response == null ? MessageResult.Failure : response.Result;
					return;
				}
				// Only responses that ProcessMessage accepted reach here. Each is passed on as an
				// EntityUpdateMessageBase.
				_message.Raise_EntityMapped(new EntityUpliftEventArguments((EntityUpdateMessageBase)response));
				progress.Value++;
			}
			// Success is set only after every row went through.
			_message.Result = MessageResult.Success;
		}

		private void wizard_PageChanged(object sender, EventArgs e)
		{
			if (wizard.Page == progressPage)
			{
				// Refresh draws the newly shown page before the blocking uplift starts.
				Refresh();
				_Uplift();
			}
		}

		private void wizard_Finish(object sender, EventArgs e)
		{
			// Any result other than Success, including Cancelled when nothing could be sent,
			// closes the dialog with Abort.
			DialogResult = _message.Result == MessageResult.Success ? DialogResult.OK : DialogResult.Abort;
			Close();
		}

		private void wizard_CloseFromCancel(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
			Close();
		}
		#endregion
	}
}
