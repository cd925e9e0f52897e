/*
 * Shows the change list of an entity synchronisation message in a grid and controls the OK button
 * from it. While any item still needs resolving, only Resolve is enabled, and it opens ResolveList
 * on the same message. After that dialog closes, the grid is re-bound and refetched and both
 * buttons are recomputed. The form is localised and registered with WindowStates when it is built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Lists the changes a synchronisation message carries. Where incoming entities still have
	/// to be matched to local ones, Resolve opens the resolve list, and OK is allowed once none is
	/// left to resolve.
	/// </summary>
	public class ChangesDetails : System.Windows.Forms.Form
	{
		#region Controls
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label descriptionLabel;
		private Janus.Windows.GridEX.GridEX changesGrid;
		private Janus.Windows.EditControls.UIButton resolveButton;
		private Janus.Windows.EditControls.UIButton okButton;
		private Janus.Windows.EditControls.UIButton cancelButton;
		private Janus.Windows.EditControls.UIButton helpButton;
		#endregion

		#region Internal Variables
		/// <summary>
		/// Read only in the constructor, to fetch the product icon.
		/// </summary>
		private IntegrationManagerBase _integrationManager;
		/// <summary>
		/// Passed by ref to ResolveList, so any message it assigns replaces this one, and the
		/// change list is read back from here afterwards.
		/// </summary>
		private EntitySynchronizationDataMessage _message;
		#endregion

		/// <summary>
		/// Disposes the designer components only when called through Dispose, not on the finalizer
		/// path.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout changesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangesDetails));
			this.descriptionLabel = new System.Windows.Forms.Label();
			this.changesGrid = new Janus.Windows.GridEX.GridEX();
			this.resolveButton = new Janus.Windows.EditControls.UIButton();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// descriptionLabel
			// 
			this.descriptionLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.descriptionLabel.Location = new System.Drawing.Point(8, 8);
			this.descriptionLabel.Name = "descriptionLabel";
			this.descriptionLabel.Size = new System.Drawing.Size(560, 16);
			this.descriptionLabel.Text = "Description";
			// 
			// changesGrid
			// 
			this.changesGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			changesGrid_DesignTimeLayout.LayoutString = resources.GetString("changesGrid_DesignTimeLayout.LayoutString");
			this.changesGrid.DesignTimeLayout = changesGrid_DesignTimeLayout;
			this.changesGrid.Location = new System.Drawing.Point(8, 32);
			this.changesGrid.Name = "changesGrid";
			this.changesGrid.Size = new System.Drawing.Size(560, 264);
			this.changesGrid.TabIndex = 0;
			this.changesGrid.Tag = "ChangesGrid";
			// 
			// resolveButton
			// 
			this.resolveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.resolveButton.Location = new System.Drawing.Point(8, 304);
			this.resolveButton.Name = "resolveButton";
			this.resolveButton.Size = new System.Drawing.Size(80, 24);
			this.resolveButton.TabIndex = 1;
			this.resolveButton.Text = "Resolve";
			this.resolveButton.Click += new System.EventHandler(this.resolveButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(312, 304);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 2;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(400, 304);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 3;
			this.cancelButton.Text = "Cancel";
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point(488, 304);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 24);
			this.helpButton.TabIndex = 4;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// ChangesDetails
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(576, 336);
			this.Controls.Add(this.descriptionLabel);
			this.Controls.Add(this.changesGrid);
			this.Controls.Add(this.resolveButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.helpButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.MinimumSize = new System.Drawing.Size(432, 320);
			this.Name = "ChangesDetails";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "ChangesDetails";
			this.Text = "Title";
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructors
		/// <summary>
		/// The message is kept by reference, so resolutions made here reach the caller.
		/// </summary>
		public ChangesDetails(IntegrationManagerBase integrationManager, ref EntitySynchronizationDataMessage message)
		{
			// Must come first, because the lines after it use changesGrid and _ConfigureForm uses
			// the buttons.
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
			WindowStates.Current.RegisterForm(this);
			_integrationManager = integrationManager;
			_message = message;
			this.Icon = integrationManager.GetUserContextProvider().ProductIcon;
			// Bound before _ConfigureForm, which reads the same ChangeList to set the buttons.
			changesGrid.DataSource = _message.ChangeList;
			_ConfigureForm();
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Resolve is offered while items wait to be resolved, and OK only once none does.
		/// </summary>
		private void _ConfigureForm()
		{
			// For example, with two items waiting HasResolveItems is true, so Resolve is on and OK
			// is off; once ResolveList leaves none, the pair flips.
			bool toResolve = _message.ChangeList.HasResolveItems;
			resolveButton.Enabled = toResolve;
			okButton.Enabled = !toResolve;
		}

		private void resolveButton_Click(object sender, EventArgs e)
		{
			// The using block disposes the dialog once ShowDialog returns, whatever result it
			// gives.
			using (ResolveList resolve = new ResolveList(ref _message))
			{
				resolve.ShowDialog(this);
			}
			// Rebinding picks up a ChangeList replaced during resolution, and Refetch reloads rows
			// changed in place; _ConfigureForm then turns OK on if nothing is left to resolve.
			changesGrid.DataSource = _message.ChangeList;
			changesGrid.Refetch();
			_ConfigureForm();
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			// Opens the help topic keyed by this string for this form.
			HelpFile.ShowTopic(this, "Integration.ChangesDetails");
		}
		#endregion
	}
}
