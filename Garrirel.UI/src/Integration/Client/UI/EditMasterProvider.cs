/*
 * Lets the user pick one provider service from a drop-down list and builds a new master Provider
 * from it. Edit wraps each service in a ServiceItem so the list can show readable text. It
 * preselects the entry that matches the current master, or else the first entry, and shows the
 * form modally. On OK it copies the chosen service's identifier, service, application domain and
 * instance name into a fresh Provider.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Common;
using Garrirel.Integration.Framework.Localization;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Picks the provider service that a synchronisation master stands for.
	/// </summary>
	public class EditMasterProvider : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.Label providerLabel;
		private System.Windows.Forms.ComboBox providerInput;
		private Janus.Windows.EditControls.UIButton okButton;
		private Janus.Windows.EditControls.UIButton cancelButton;
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.providerLabel = new System.Windows.Forms.Label();
			this.providerInput = new System.Windows.Forms.ComboBox();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// providerLabel
			// 
			this.providerLabel.Location = new System.Drawing.Point(8, 16);
			this.providerLabel.Name = "providerLabel";
			this.providerLabel.Size = new System.Drawing.Size(80, 16);
			this.providerLabel.Text = "Provider";
			// 
			// providerInput
			// 
			this.providerInput.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.providerInput.Location = new System.Drawing.Point(96, 12);
			this.providerInput.Name = "providerInput";
			this.providerInput.Size = new System.Drawing.Size(280, 21);
			this.providerInput.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(208, 48);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(296, 48);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			// 
			// EditMasterProvider
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 80);
			this.Controls.Add(this.providerLabel);
			this.Controls.Add(this.providerInput);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditMasterProvider";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "EditMasterProvider";
			this.Text = "Title";
			this.ResumeLayout(false);
		}
		#endregion

		public EditMasterProvider()
		{
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
		}

		/// <summary>
		/// Shows the provider services to choose from, with the one the master names selected.
		/// Returns the master for the chosen service, or the given provider (null for a new one)
		/// when the user cancels.
		/// </summary>
		public static Provider Edit(Provider provider, ProviderServiceList services, IWin32Window owner, Icon icon)
		{
			using (EditMasterProvider form = new EditMasterProvider())
			{
				form.Icon = icon;
				foreach (ProviderService service in services)
				{
					// Add returns the new item's index, which is kept so a match can be selected
					// at once. If several services match, the last one wins because each match
					// overwrites SelectedIndex.
					int index = form.providerInput.Items.Add(new ServiceItem(service));
					if (provider != null && service.Equals(provider, false))
						form.providerInput.SelectedIndex = index;
				}
				// With three services and none matching, index 0 is preselected so OK always
				// carries a choice. With an empty list SelectedIndex stays -1.
				if (form.providerInput.SelectedIndex < 0 && form.providerInput.Items.Count > 0)
					form.providerInput.SelectedIndex = 0;
				// An empty list leaves SelectedItem null, so even OK falls back to returning the
				// given provider unchanged.
				if (form.ShowDialog(owner) != DialogResult.OK || form.providerInput.SelectedItem == null)
					return provider;
				ProviderService chosen = ((ServiceItem)form.providerInput.SelectedItem).Service;
				// A new Provider is built instead of changing the one passed in, so the caller's
				// object is never altered here.
				Provider master = new Provider(chosen.InstanceIdentifier, chosen.Service);
				master.TargetApplicationDomain = chosen.TargetApplicationDomain;
				master.InstanceName = chosen.InstanceName;
				return master;
			}
		}

		/// <summary>
		/// A provider service as the list shows it.
		/// </summary>
		private class ServiceItem
		{
			public readonly ProviderService Service;

			public ServiceItem(ProviderService service)
			{
				Service = service;
			}

			public override string ToString()
			{
				// The drop-down shows this text because it has no DisplayMember. Example: domain,
				// then the instance name in brackets, then the localized service name.
				return Service.TargetApplicationDomain + " (" + Service.InstanceName + ") - " + Language.GetLocalizedString("IntegrationService.", Service.Service.ToString());
			}
		}
	}
}
