/*
 * Shows a modal prompt telling the user that synchronization changes have arrived for an entity,
 * and lets them review, apply, postpone or unlink. The constructor lays out the buttons for the
 * given mode and localizes the form. It then fills the sub-heading with the entity name from the
 * message and the service name from the integration manager. Apply stays disabled while the change
 * list has resolve items the user has not yet reviewed; an OK from the ChangesDetails dialog
 * enables it. Each action closes the form with its own DialogResult, and applying also appends the
 * resolved matches to an XML matching log under user application data.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Garrirel.Integration.Client.ImportLog;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Framework.Storage;
using Garrirel.UI;
using Janus.Windows.EditControls;
using Garrirel.Integration.Common.Messages;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Prompts the user when synchronization changes are available.
	/// </summary>
	public class ChangesAvailable : Form
	{
		// Panels and controls.
		private Garrirel.UI.Panel buttonPanel;
		private UIButton helpButton;
		private UIButton cancelButton;
		
		private LinkLabel ReviewChangesLink;

		private AeroButton NotNowButton;
		private HelpProvider F1Help;
		private AeroButton ApplyButton;
		private PictureBox SynchronizeImage;
		private AeroButton UnlinkButton;
		private System.Windows.Forms.Label MainHeadingLabel;

		private System.ComponentModel.Container components = null;

		// This form's properties and members.
		private bool _hasUnlinkedEntities;
		/// <summary>
		/// True from the start when the change list has no resolve items, or after the details
		/// dialog returns OK; together with _hasUnlinkedEntities it decides whether Apply is
		/// enabled.
		/// </summary>
		private bool _resolved;
		/// <summary>
		/// Passed by reference to ChangesDetails, so anything that dialog does to it, including
		/// replacing it, is what _LogMatches later reads.
		/// </summary>
		private EntitySynchronizationDataMessage _message;
		private IntegrationManagerBase	_integrationManager;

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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangesAvailable));
			this.buttonPanel = new Garrirel.UI.Panel();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.MainHeadingLabel = new System.Windows.Forms.Label();
			this.SynchronizeImage = new System.Windows.Forms.PictureBox();
			this.ApplyButton = new Garrirel.UI.AeroButton();
			this.NotNowButton = new Garrirel.UI.AeroButton();
			this.ReviewChangesLink = new System.Windows.Forms.LinkLabel();
			this.F1Help = new System.Windows.Forms.HelpProvider();
			this.UnlinkButton = new Garrirel.UI.AeroButton();
			this.buttonPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.SynchronizeImage)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonPanel
			// 
			this.buttonPanel.BackColor = System.Drawing.SystemColors.Control;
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
			this.buttonPanel.Controls.Add(this.helpButton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 239);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(474, 48);
			this.buttonPanel.TabIndex = 5;
			this.buttonPanel.TabStop = true;
			this.buttonPanel.Tag = "ButtonPanel";
			this.buttonPanel.UseBackColorForGroove = true;
			this.buttonPanel.UseBackgroundOverlay = false;
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point(386, 12);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(80, 24);
			this.helpButton.TabIndex = 7;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.cancelButton.Location = new System.Drawing.Point(298, 12);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 24);
			this.cancelButton.TabIndex = 6;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// MainHeadingLabel
			// 
			this.MainHeadingLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.MainHeadingLabel.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(70)), ((System.Byte)(180)), ((System.Byte)(200)));
			this.MainHeadingLabel.Location = new System.Drawing.Point(80, 24);
			this.MainHeadingLabel.Name = "MainHeadingLabel";
			this.MainHeadingLabel.Size = new System.Drawing.Size(376, 23);
			this.MainHeadingLabel.TabIndex = 27;
			this.MainHeadingLabel.Text = "MainHeading";
			// 
			// SynchronizeImage
			// 
			this.SynchronizeImage.Location = new System.Drawing.Point(16, 16);
			this.SynchronizeImage.Name = "SynchronizeImage";
			this.SynchronizeImage.Size = new System.Drawing.Size(56, 48);
			this.SynchronizeImage.TabIndex = 28;
			this.SynchronizeImage.TabStop = false;
			// 
			// ApplyButton
			// 
			this.ApplyButton.BackColor = System.Drawing.Color.White;
			this.ApplyButton.ClickStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.ApplyButton.ClickStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.ApplyButton.ClickStyle.BackColor.Opacity = 128;
			this.ApplyButton.ClickStyle.Border = true;
			this.ApplyButton.ClickStyle.BorderColor = System.Drawing.Color.LightGray;
			this.ApplyButton.ClickStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image")));
			this.ApplyButton.ClickStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.ApplyButton.ClickStyle.TextColor = System.Drawing.Color.Navy;
			this.ApplyButton.DisabledStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.ApplyButton.DisabledStyle.BackColor.Color2 = System.Drawing.Color.White;
			this.ApplyButton.DisabledStyle.BackColor.Opacity = 128;
			this.ApplyButton.DisabledStyle.Border = false;
			this.ApplyButton.DisabledStyle.BorderColor = System.Drawing.Color.LightGray;
			this.ApplyButton.DisabledStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image1")));
			this.ApplyButton.DisabledStyle.SubTextColor = System.Drawing.Color.IndianRed;
			this.ApplyButton.DisabledStyle.TextColor = System.Drawing.Color.Gray;
			this.ApplyButton.DisabledText = "DisabledText";
			this.ApplyButton.FocusStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.ApplyButton.FocusStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.ApplyButton.FocusStyle.BackColor.Opacity = 64;
			this.ApplyButton.FocusStyle.Border = true;
			this.ApplyButton.FocusStyle.BorderColor = System.Drawing.Color.WhiteSmoke;
			this.ApplyButton.FocusStyle.Image = null;
			this.ApplyButton.FocusStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.ApplyButton.FocusStyle.TextColor = System.Drawing.Color.Navy;
			this.ApplyButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ApplyButton.HeadingFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ApplyButton.HoverStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.ApplyButton.HoverStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.ApplyButton.HoverStyle.BackColor.Opacity = 128;
			this.ApplyButton.HoverStyle.Border = true;
			this.ApplyButton.HoverStyle.BorderColor = System.Drawing.Color.LightGray;
			this.ApplyButton.HoverStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image2")));
			this.ApplyButton.HoverStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.ApplyButton.HoverStyle.TextColor = System.Drawing.Color.Navy;
			this.ApplyButton.Location = new System.Drawing.Point(80, 96);
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.Size = new System.Drawing.Size(352, 48);
			this.ApplyButton.Style.BackColor.Color1 = System.Drawing.Color.White;
			this.ApplyButton.Style.BackColor.Color2 = System.Drawing.Color.White;
			this.ApplyButton.Style.BackColor.Opacity = 128;
			this.ApplyButton.Style.Border = false;
			this.ApplyButton.Style.BorderColor = System.Drawing.Color.LightGray;
			this.ApplyButton.Style.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image3")));
			this.ApplyButton.Style.SubTextColor = System.Drawing.Color.Gray;
			this.ApplyButton.Style.TextColor = System.Drawing.Color.Black;
			this.ApplyButton.SubText = "SubText";
			this.ApplyButton.TabIndex = 2;
			this.ApplyButton.Tag = "Apply";
			this.ApplyButton.Text = "Text";
			this.ApplyButton.TransparentBackground = false;
			this.ApplyButton.UseVisualStyleBackColor = false;
			this.ApplyButton.Visible = false;
			this.ApplyButton.Click += new System.EventHandler(this.AcceptButton_Click);
			// 
			// NotNowButton
			// 
			this.NotNowButton.BackColor = System.Drawing.Color.White;
			this.NotNowButton.ClickStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.NotNowButton.ClickStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.NotNowButton.ClickStyle.BackColor.Opacity = 128;
			this.NotNowButton.ClickStyle.Border = true;
			this.NotNowButton.ClickStyle.BorderColor = System.Drawing.Color.LightGray;
			this.NotNowButton.ClickStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image4")));
			this.NotNowButton.ClickStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.NotNowButton.ClickStyle.TextColor = System.Drawing.Color.Navy;
			this.NotNowButton.DisabledStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.NotNowButton.DisabledStyle.BackColor.Color2 = System.Drawing.Color.White;
			this.NotNowButton.DisabledStyle.BackColor.Opacity = 128;
			this.NotNowButton.DisabledStyle.Border = false;
			this.NotNowButton.DisabledStyle.BorderColor = System.Drawing.Color.LightGray;
			this.NotNowButton.DisabledStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image5")));
			this.NotNowButton.DisabledStyle.SubTextColor = System.Drawing.Color.IndianRed;
			this.NotNowButton.DisabledStyle.TextColor = System.Drawing.Color.Gray;
			this.NotNowButton.DisabledText = "DisabledText";
			this.NotNowButton.FocusStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.NotNowButton.FocusStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.NotNowButton.FocusStyle.BackColor.Opacity = 64;
			this.NotNowButton.FocusStyle.Border = true;
			this.NotNowButton.FocusStyle.BorderColor = System.Drawing.Color.WhiteSmoke;
			this.NotNowButton.FocusStyle.Image = null;
			this.NotNowButton.FocusStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.NotNowButton.FocusStyle.TextColor = System.Drawing.Color.Navy;
			this.NotNowButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.NotNowButton.HeadingFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.NotNowButton.HoverStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.NotNowButton.HoverStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.NotNowButton.HoverStyle.BackColor.Opacity = 128;
			this.NotNowButton.HoverStyle.Border = true;
			this.NotNowButton.HoverStyle.BorderColor = System.Drawing.Color.LightGray;
			this.NotNowButton.HoverStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image6")));
			this.NotNowButton.HoverStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.NotNowButton.HoverStyle.TextColor = System.Drawing.Color.Navy;
			this.NotNowButton.Location = new System.Drawing.Point(80, 144);
			this.NotNowButton.Name = "NotNowButton";
			this.NotNowButton.Size = new System.Drawing.Size(352, 48);
			this.NotNowButton.Style.BackColor.Color1 = System.Drawing.Color.White;
			this.NotNowButton.Style.BackColor.Color2 = System.Drawing.Color.White;
			this.NotNowButton.Style.BackColor.Opacity = 128;
			this.NotNowButton.Style.Border = false;
			this.NotNowButton.Style.BorderColor = System.Drawing.Color.LightGray;
			this.NotNowButton.Style.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image7")));
			this.NotNowButton.Style.SubTextColor = System.Drawing.Color.Gray;
			this.NotNowButton.Style.TextColor = System.Drawing.Color.Black;
			this.NotNowButton.SubText = "SubText";
			this.NotNowButton.TabIndex = 3;
			this.NotNowButton.Tag = "NotNow";
			this.NotNowButton.Text = "Text";
			this.NotNowButton.TransparentBackground = false;
			this.NotNowButton.UseVisualStyleBackColor = false;
			this.NotNowButton.Visible = false;
			this.NotNowButton.Click += new System.EventHandler(this.NotNowButton_Click);
			// 
			// ReviewChangesLink
			// 
			this.ReviewChangesLink.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(76)), ((System.Byte)(76)), ((System.Byte)(76)));
			this.ReviewChangesLink.LinkArea = new System.Windows.Forms.LinkArea(3, 8);
			this.ReviewChangesLink.Location = new System.Drawing.Point(80, 48);
			this.ReviewChangesLink.Name = "ReviewChangesLink";
			this.ReviewChangesLink.Size = new System.Drawing.Size(376, 40);
			this.ReviewChangesLink.TabIndex = 1;
			this.ReviewChangesLink.TabStop = true;
			this.ReviewChangesLink.Text = "SubHeading";
			this.ReviewChangesLink.UseCompatibleTextRendering = true;
			this.ReviewChangesLink.UseMnemonic = false;
			this.ReviewChangesLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.ReviewChangesLink_LinkClicked);
			// 
			// UnlinkButton
			// 
			this.UnlinkButton.BackColor = System.Drawing.Color.White;
			this.UnlinkButton.ClickStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.UnlinkButton.ClickStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.UnlinkButton.ClickStyle.BackColor.Opacity = 128;
			this.UnlinkButton.ClickStyle.Border = true;
			this.UnlinkButton.ClickStyle.BorderColor = System.Drawing.Color.LightGray;
			this.UnlinkButton.ClickStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image8")));
			this.UnlinkButton.ClickStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.UnlinkButton.ClickStyle.TextColor = System.Drawing.Color.Navy;
			this.UnlinkButton.DisabledStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.UnlinkButton.DisabledStyle.BackColor.Color2 = System.Drawing.Color.White;
			this.UnlinkButton.DisabledStyle.BackColor.Opacity = 128;
			this.UnlinkButton.DisabledStyle.Border = false;
			this.UnlinkButton.DisabledStyle.BorderColor = System.Drawing.Color.LightGray;
			this.UnlinkButton.DisabledStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image9")));
			this.UnlinkButton.DisabledStyle.SubTextColor = System.Drawing.Color.IndianRed;
			this.UnlinkButton.DisabledStyle.TextColor = System.Drawing.Color.Gray;
			this.UnlinkButton.DisabledText = "DisabledText";
			this.UnlinkButton.FocusStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.UnlinkButton.FocusStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.UnlinkButton.FocusStyle.BackColor.Opacity = 64;
			this.UnlinkButton.FocusStyle.Border = true;
			this.UnlinkButton.FocusStyle.BorderColor = System.Drawing.Color.WhiteSmoke;
			this.UnlinkButton.FocusStyle.Image = null;
			this.UnlinkButton.FocusStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.UnlinkButton.FocusStyle.TextColor = System.Drawing.Color.Navy;
			this.UnlinkButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.UnlinkButton.HeadingFont = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.UnlinkButton.HoverStyle.BackColor.Color1 = System.Drawing.Color.White;
			this.UnlinkButton.HoverStyle.BackColor.Color2 = System.Drawing.Color.WhiteSmoke;
			this.UnlinkButton.HoverStyle.BackColor.Opacity = 128;
			this.UnlinkButton.HoverStyle.Border = true;
			this.UnlinkButton.HoverStyle.BorderColor = System.Drawing.Color.LightGray;
			this.UnlinkButton.HoverStyle.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image10")));
			this.UnlinkButton.HoverStyle.SubTextColor = System.Drawing.Color.SteelBlue;
			this.UnlinkButton.HoverStyle.TextColor = System.Drawing.Color.Navy;
			this.UnlinkButton.Location = new System.Drawing.Point(80, 192);
			this.UnlinkButton.Name = "UnlinkButton";
			this.UnlinkButton.Size = new System.Drawing.Size(352, 48);
			this.UnlinkButton.Style.BackColor.Color1 = System.Drawing.Color.White;
			this.UnlinkButton.Style.BackColor.Color2 = System.Drawing.Color.White;
			this.UnlinkButton.Style.BackColor.Opacity = 128;
			this.UnlinkButton.Style.Border = false;
			this.UnlinkButton.Style.BorderColor = System.Drawing.Color.LightGray;
			this.UnlinkButton.Style.Image = ((System.Drawing.Image)(resources.GetObject("resource.Image11")));
			this.UnlinkButton.Style.SubTextColor = System.Drawing.Color.Gray;
			this.UnlinkButton.Style.TextColor = System.Drawing.Color.Black;
			this.UnlinkButton.SubText = "SubText";
			this.UnlinkButton.TabIndex = 4;
			this.UnlinkButton.Tag = "Unlink";
			this.UnlinkButton.Text = "Text";
			this.UnlinkButton.TransparentBackground = false;
			this.UnlinkButton.UseVisualStyleBackColor = false;
			this.UnlinkButton.Visible = false;
			this.UnlinkButton.Click += new System.EventHandler(this.UnlinkButton_Click);
			// 
			// ChangesAvailable
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
			this.BackColor = System.Drawing.Color.White;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(474, 287);
			this.ControlBox = false;
			this.Controls.Add(this.UnlinkButton);
			this.Controls.Add(this.ReviewChangesLink);
			this.Controls.Add(this.NotNowButton);
			this.Controls.Add(this.ApplyButton);
			this.Controls.Add(this.SynchronizeImage);
			this.Controls.Add(this.MainHeadingLabel);
			this.Controls.Add(this.buttonPanel);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximumSize = new System.Drawing.Size(480, 312);
			this.MinimumSize = new System.Drawing.Size(480, 312);
			this.Name = "ChangesAvailable";
			this.ShowInTaskbar = false;
			this.Tag = "ChangesAvailable";
			this.Text = "Title";
			this.buttonPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.SynchronizeImage)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

        #region Constructor and Initialization

        public ChangesAvailable(IntegrationManagerBase integrationManager, ref EntitySynchronizationDataMessage message, ChangesAvailableMode mode)
		{
			//
			// Required for Windows Form Designer support.
			//
			InitializeComponent();

			// Set up the form for the given mode.
			_SetupForm(mode);

			// Localize.
			FormFiller.AutoLocalizeForm(this, components);

			// Setup F1help.
			HelpFile.SetupFormHelp(this, F1Help);

			// Register the form.
			WindowStates.Current.RegisterForm(this);

			// Keep the integration manager.
			_integrationManager = integrationManager;

			// Set the icon.
			Icon = _integrationManager.GetUserContextProvider().ProductIcon;

			// Setup the button images.
			_SetButtonImages();

			ThreadSafety.CheckIfBackground("SynchronizationPrompt (Constructor)");

			bool hasManualBehaviour = _integrationManager.GetConfigurationProvider().GetSystemConfiguration().Synchronization.Behaviour.SynchronizationEvents[SynchronizationType.Manual] != null;
			// With no resolve items the prompt starts resolved, so Apply is enabled at once;
			// otherwise the user must open the review first.
			_hasUnlinkedEntities = message.ChangeList.HasResolveItems;
			_resolved = !_hasUnlinkedEntities;

			_message = message;

			// These fallbacks keep the String.Format below supplied when the bundle, subject
			// entity or provider is missing.
			string entityName = "(unknown)";
			string serviceName = "(unknown)";
			if(_message.MetadataBundle != null && _message.MetadataBundle.SubjectEntity != null)
			{
				entityName = _message.MetadataBundle.SubjectEntity.SubjectItem.Value;
			}
			if((_message.ServiceProviderId != null) &&
				(_message.ServiceProviderId != String.Empty))
			{
				// The lookup is made only for a non-empty id, and a null provider leaves
				// "(unknown)" in place.
				ProviderServiceBase provider = _integrationManager.GetProviderService(IntegrationService.Exchange, _message.ServiceProviderId);
				if(provider != null)
					serviceName = provider.TargetApplicationDomain;
			}

			// Make that sync link human readable.
			ReviewChangesLink.Text = String.Format(ReviewChangesLink.Text, entityName, serviceName);

			// Hide / Show the apply reset.
			_ConfigureForm();

			// Set the focus on the review changes link.
			ReviewChangesLink.Focus();
		}

		/// <summary>
		/// Both handled branches size the form to 480x320 and place two 352x64 buttons at y=88 and
		/// y=160, 72px apart. A mode outside the switch keeps the designer layout, in which every
		/// action button is hidden. The headings become keys such as "MainHeading.Changes".
		/// </summary>
		public void _SetupForm(ChangesAvailableMode mode)
		{
			// Setup button stuff.
			Size buttonSize = new Size(352, 64);							// Big buttons are 352 x 64.
			Point button1Position = new Point(80, 88);						// First button is at 80 x 88.
			Point button2Position = new Point(80, 160);						// Next button is 72px below the first.
			Point button3Position = new Point(80, 232);						// And the last one.

			// Figure out the form sizes.
			Size formSize = new Size(480, 320);								// Normal size.
			Size formExpandedSize = new Size(480, 376);						// Expanded size.

			// Set the heading of the form.
			MainHeadingLabel.Text = "MainHeading." + mode.ToString();
			ReviewChangesLink.Text = "SubHeading." + mode.ToString();

			// Switch on the type of prompt.
			switch(mode)
			{
				case ChangesAvailableMode.Changes:
					SynchronizeImage.Image = Resources.GetImage("Synchronize");

					// Resize the button location and heights.
					Size = formSize;
					MaximumSize = formSize;
					MinimumSize = formSize;

					// Button1
					ApplyButton.Size = buttonSize;
					ApplyButton.Location = button1Position;
					ApplyButton.Tag = "Apply";
					ApplyButton.Visible= true;
					ApplyButton.TabIndex = 2;

					// Button 2
					NotNowButton.Size = buttonSize;
					NotNowButton.Location = button2Position;
					NotNowButton.Tag = "NotNow"; 
					NotNowButton.Visible = true;
					NotNowButton.TabIndex = 3;
					break;

				// The three failure modes share one layout: Unlink takes the first slot and
				// NotNow, retagged "Ignore", the second, while Apply stays hidden.
				case ChangesAvailableMode.ServiceUnavailable:
				case ChangesAvailableMode.ServiceError:
				case ChangesAvailableMode.ClientDeleted:
					SynchronizeImage.Image = Resources.GetImage("NoSynchronize");

					// Resize.
					Size = formSize;
					MaximumSize = formSize;
					MinimumSize = formSize;

					// Button1
					UnlinkButton.Size = buttonSize;
					UnlinkButton.Location = button1Position;
					UnlinkButton.Tag = "Unlink";
					UnlinkButton.Visible = true;
					UnlinkButton.TabIndex = 2;

					// Button 2
					NotNowButton.Size = buttonSize;
					NotNowButton.Location = button2Position;
					NotNowButton.Tag = "Ignore"; 
					NotNowButton.Visible = true;
					NotNowButton.TabIndex = 3;
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// Replaces the designer's resource images: the normal, hover, focus and click states all
		/// use the "on" arrow, and only the disabled state uses the "off" one.
		/// </summary>
		private void _SetButtonImages()
		{
			Image onImage = Resources.GetImage("AeroArrowOn");
			Image offImage = Resources.GetImage("AeroArrowOff");
			Image hoverImage = onImage;
			Image focusImage = onImage;
			Image clickImage = onImage;

			// Setup normal buttons.
			_SetButtonImages(ApplyButton, onImage, offImage, hoverImage, focusImage, clickImage);
			_SetButtonImages(NotNowButton, onImage, offImage, hoverImage, focusImage, clickImage);
			_SetButtonImages(UnlinkButton, onImage, offImage, hoverImage, focusImage, clickImage);
		}

		private void _SetButtonImages(AeroButton button, Image on, Image off, Image hover, Image focus, Image click)
		{
			// Set different button states.
			button.Style.Image = on;
			button.HoverStyle.Image = hover;
			button.ClickStyle.Image = click;
			button.FocusStyle.Image = focus;
			button.DisabledStyle.Image = off;
		}

		/// <summary>
		/// Called after setup and again after each review. For example, with resolve items present
		/// and no OK from the details dialog yet, Apply is disabled.
		/// </summary>
		public void _ConfigureForm()
		{
			// Disable the apply button while unresolved unlinked entities are present.
			if( _hasUnlinkedEntities && !_resolved)
			{
				ApplyButton.Enabled = false;
			}
			else
			{
				ApplyButton.Enabled = true;
			}
		}

		/// <summary>
		/// Loads the log stored at UserApplicationData\&lt;ProductName&gt;\EntityMatchLog.xml, or
		/// starts a new one when Get returns null. It builds one session per apply, stamped with
		/// the current user and time, and writes the whole log back.
		/// </summary>
		private void _LogMatches()
		{
			// Get matching log from storage
			StorageFile log = new StorageFile(System.IO.Path.Combine(StorageLocations.UserApplicationData, _integrationManager.GetUserContextProvider().ProductName + "\\EntityMatchLog.xml"), typeof(EntityMatchingLog));
			IEntityMatchingLog deviceMatchingLog = (EntityMatchingLog) log.Get();

			if (deviceMatchingLog == null)
				deviceMatchingLog = new EntityMatchingLog();

			// Create a matchin session and fill it with matches
			IMatchingSession matchingSession = new MatchingSession();

			matchingSession.CurrentUser = _integrationManager.GetUserContextProvider().CurrentUserContext.Username;
			matchingSession.StartDate = DateTime.Now;

			foreach (IChangeListItem changeItem in _message.ChangeList)
			{
				if (changeItem.DataChange == DataChangedState.Resolve)
				{
					// Resolve items with an empty LocalId have no local counterpart and add no
					// match; a match pairs the remote id, type and last-modified time with the
					// local id and type.
					if (changeItem.LocalId != "")
					{
						IEntityMatch entityMatch = new EntityMatch(new Garrirel.Integration.Client.ImportLog.Entity(changeItem.EntityId, changeItem.EntityType, changeItem.LastModified),
							new Garrirel.Integration.Client.ImportLog.Entity(changeItem.LocalId, changeItem.EntityType));
						matchingSession.EntityMatches.Add(entityMatch);
					}
				}
			}
			// The session is appended even when it holds no matches, so every apply leaves an
			// entry.
			deviceMatchingLog.Add(matchingSession);
			log.Set(deviceMatchingLog);
		}
        #endregion

        #region Events

        /// <summary>
        /// Sets Cancel explicitly, replacing the OK the designer assigned to this button; Escape
        /// also arrives here because this button is the form's CancelButton.
        /// </summary>
        private void cancelButton_Click(object sender, System.EventArgs e)
		{
			// Close the form.
			DialogResult = DialogResult.Cancel;

			// Close the form.
			Close();
		}

		private void helpButton_Click(object sender, System.EventArgs e)
		{
			// Show the help.
			HelpFile.ShowTopic(this, "Integration.SynchronizationPrompt");
		}

		/// <summary>
		/// Only an OK result marks the changes resolved; any other result leaves _resolved as it
		/// was, so once set it stays set.
		/// </summary>
		private void ReviewChangesLink_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			using(ChangesDetails change = new ChangesDetails(_integrationManager, ref _message))
			{
				if (change.ShowDialog(this) == DialogResult.OK)
					_resolved = true;

				// Re-configure the prompt.
				_ConfigureForm();
			}
		}

		/// <summary>
		/// Yes tells the caller to apply; the matches are logged before the form closes.
		/// </summary>
		private void AcceptButton_Click(object sender, System.EventArgs e)
		{
			// Set the form result.
			DialogResult = DialogResult.Yes;

			// Log matches that were made in Connect.
			_LogMatches();

			// And close.
			Close();
		}

		private void DeclineButton_Click(object sender, System.EventArgs e)
		{
			// Set the form result.
			DialogResult = DialogResult.No;

			// And close.
			Close();
		}

		/// <summary>
		/// Returns Cancel, the same result as the Cancel button, so the caller cannot tell the two
		/// apart.
		/// </summary>
		private void NotNowButton_Click(object sender, System.EventArgs e)
		{
			// Set the form result.
			DialogResult = DialogResult.Cancel;

			// And close.
			Close();
		}
		/// <summary>
		/// Abort is the caller's signal to unlink; this button is visible only in the failure
		/// modes.
		/// </summary>
		private void UnlinkButton_Click(object sender, EventArgs e)
		{
			// Set the form result.
			DialogResult = DialogResult.Abort;

			// Close.
			Close();
		}
		#endregion

	}
}
