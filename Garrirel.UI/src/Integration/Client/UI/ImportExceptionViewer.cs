/*
 * Displays import exception logs in two grids. The constructor chooses the layout. When grouped,
 * the array of logs is bound to the upper grid, and its selection changes feed _ShowLog. Otherwise
 * the upper grid is hidden and the first log is shown at once. _ShowLog puts the log's type, name
 * and description in the title label and binds its Exceptions to the lower grid.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Localization;
using Janus.Windows.GridEX;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Shows the problems an import met. Given one log, it shows that log's exceptions; given a
	/// group of logs, it lists the logs and shows the exceptions of the one selected.
	/// </summary>
	public class ImportExceptionViewer : System.Windows.Forms.Form
	{
		#region Controls
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label titleLabel;
		private Janus.Windows.GridEX.GridEX logsGrid;
		private Janus.Windows.GridEX.GridEX exceptionsGrid;
		private Janus.Windows.EditControls.UIButton closeButton;
		private Janus.Windows.EditControls.UIButton helpButton;
		#endregion

		#region Internal Variables
		private ImportExceptionLog[] _logs;
		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			Janus.Windows.GridEX.GridEXLayout logsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			Janus.Windows.GridEX.GridEXLayout exceptionsGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportExceptionViewer));
			this.titleLabel = new System.Windows.Forms.Label();
			this.logsGrid = new Janus.Windows.GridEX.GridEX();
			this.exceptionsGrid = new Janus.Windows.GridEX.GridEX();
			this.closeButton = new Janus.Windows.EditControls.UIButton();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.SuspendLayout();
			// 
			// titleLabel
			// 
			this.titleLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.titleLabel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.titleLabel.Location = new System.Drawing.Point(8, 8);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.Size = new System.Drawing.Size(624, 32);
			// 
			// logsGrid
			// 
			this.logsGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			logsGrid_DesignTimeLayout.LayoutString = resources.GetString("logsGrid_DesignTimeLayout.LayoutString");
			this.logsGrid.DesignTimeLayout = logsGrid_DesignTimeLayout;
			this.logsGrid.Location = new System.Drawing.Point(8, 48);
			this.logsGrid.Name = "logsGrid";
			this.logsGrid.Size = new System.Drawing.Size(624, 136);
			this.logsGrid.TabIndex = 0;
			this.logsGrid.Tag = "LogsGrid";
			this.logsGrid.SelectionChanged += new System.EventHandler(this.logsGrid_SelectionChanged);
			// 
			// exceptionsGrid
			// 
			this.exceptionsGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			exceptionsGrid_DesignTimeLayout.LayoutString = resources.GetString("exceptionsGrid_DesignTimeLayout.LayoutString");
			this.exceptionsGrid.DesignTimeLayout = exceptionsGrid_DesignTimeLayout;
			this.exceptionsGrid.Location = new System.Drawing.Point(8, 192);
			this.exceptionsGrid.Name = "exceptionsGrid";
			this.exceptionsGrid.Size = new System.Drawing.Size(624, 216);
			this.exceptionsGrid.TabIndex = 1;
			this.exceptionsGrid.Tag = "ExceptionsGrid";
			// 
			// closeButton
			// 
			this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.closeButton.Location = new System.Drawing.Point(464, 416);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new System.Drawing.Size(80, 24);
			this.closeButton.TabIndex = 2;
			this.closeButton.Text = "Close";
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point(552, 416);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 24);
			this.helpButton.TabIndex = 3;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// ImportExceptionViewer
			// 
			this.CancelButton = this.closeButton;
			this.ClientSize = new System.Drawing.Size(640, 448);
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.logsGrid);
			this.Controls.Add(this.exceptionsGrid);
			this.Controls.Add(this.closeButton);
			this.Controls.Add(this.helpButton);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.MinimumSize = new System.Drawing.Size(432, 320);
			this.Name = "ImportExceptionViewer";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "ImportExceptionViewer";
			this.Text = "Title";
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructors
		public ImportExceptionViewer(ImportExceptionLog log, IntegrationManagerBase integrationManager, bool grouped)
			: this(new ImportExceptionLog[] { log }, integrationManager, grouped)
		{
		}

		/// <summary>
		/// Shows the logs; grouped shows the list of logs above the exceptions of the selected
		/// one, otherwise only the first log's exceptions are shown.
		/// </summary>
		public ImportExceptionViewer(ImportExceptionLog[] logs, IntegrationManagerBase integrationManager, bool grouped)
		{
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
			WindowStates.Current.RegisterForm(this);
			this.Icon = integrationManager.GetUserContextProvider().ProductIcon;
			_logs = logs;
			if (grouped)
			{
				logsGrid.DataSource = logs;
			}
			else
			{
				// The exceptions take the room of the hidden list of logs.
				logsGrid.Visible = false;
				// Example: logsGrid at top 48 and exceptionsGrid at top 192 with height 216 give a
				// height of 360 and a top of 48. The height must change before Top, because the
				// growth is worked out from the old Top.
				exceptionsGrid.Height += exceptionsGrid.Top - logsGrid.Top;
				exceptionsGrid.Top = logsGrid.Top;
				// An empty array shows a blank title and an empty grid instead of failing.
				_ShowLog(logs.Length > 0 ? logs[0] : null);
			}
		}
		#endregion

		#region Private Methods
		private void _ShowLog(ImportExceptionLog log)
		{
			// The first title line is the entity type and name; the description goes on the second
			// line.
			titleLabel.Text = log == null ? string.Empty : log.EntityType + " " + log.EntityName + System.Environment.NewLine + log.Description;
			exceptionsGrid.DataSource = log == null ? null : log.Exceptions;
		}

		private void logsGrid_SelectionChanged(object sender, EventArgs e)
		{
			// Clearing the selection changes nothing, so the last shown log stays on screen.
			if (logsGrid.SelectedItems.Count > 0)
				_ShowLog((ImportExceptionLog)logsGrid.SelectedItems[0].GetRow().DataRow);
		}

		private void helpButton_Click(object sender, EventArgs e)
		{
			HelpFile.ShowTopic(this, "Integration.ImportExceptionViewer");
		}
		#endregion
	}
}
