/*
 * Edits a provider service through a PropertyGrid bound to a clone, so changes reach the caller
 * only on OK. EditProperties clones the service, shows the form modally and chooses the return
 * value from the dialog result. The buttons carry DialogResult values and act as the Accept and
 * Cancel buttons.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Common;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Shows the settings of a provider service in a property grid for editing.
	/// </summary>
	public class ProviderServiceProperties : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.PropertyGrid propertiesGrid;
		private Janus.Windows.EditControls.UIButton okButton;
		private Janus.Windows.EditControls.UIButton cancelButton;
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.propertiesGrid = new System.Windows.Forms.PropertyGrid();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// propertiesGrid
			// 
			this.propertiesGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.propertiesGrid.Location = new System.Drawing.Point(8, 8);
			this.propertiesGrid.Name = "propertiesGrid";
			this.propertiesGrid.Size = new System.Drawing.Size(368, 296);
			this.propertiesGrid.TabIndex = 0;
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.okButton.Location = new System.Drawing.Point(208, 312);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(80, 24);
			this.okButton.TabIndex = 1;
			this.okButton.Text = "OK";
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(296, 312);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 2;
			this.cancelButton.Text = "Cancel";
			// 
			// ProviderServiceProperties
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(384, 344);
			this.Controls.Add(this.propertiesGrid);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.MinimizeBox = false;
			this.Name = "ProviderServiceProperties";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "ProviderServiceProperties";
			this.Text = "Title";
			this.ResumeLayout(false);
		}
		#endregion

		public ProviderServiceProperties()
		{
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
		}

		/// <summary>
		/// Edits a copy of the service; returns the edited copy on OK and the service as it was
		/// on cancel.
		/// </summary>
		public static ProviderService EditProperties(ProviderService service, IWin32Window owner, Icon icon)
		{
			using (ProviderServiceProperties form = new ProviderServiceProperties())
			{
				// The grid writes edits into the object it shows, so binding the clone instead of
				// service keeps the caller's object as it was when the user cancels.
				ProviderService copy = (ProviderService)service.Clone();
				form.Icon = icon;
				form.propertiesGrid.SelectedObject = copy;
				return form.ShowDialog(owner) == DialogResult.OK ? copy : service;
			}
		}
	}
}
