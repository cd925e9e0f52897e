/*
 * Builds a dialog like a message box at run time from the standard MessageBoxButtons and
 * MessageBoxIcon values. The constructor localizes the message and gathers three pieces of detail
 * text into the expandable box. It turns each button value into a UIButton in a right-to-left
 * panel, then adds the details toggle, which calls Expand or Reset on the box. Show creates the
 * box, shows it modally, disposes it and returns the DialogResult of the button pressed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Base.Messages;
using Garrirel.Integration.Framework.Localization;
using Garrirel.UI;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// A message box with a localized message and a details box that the user can expand: the
	/// localized expanded text, the details given by the caller and the message's own result
	/// details.
	/// </summary>
	public class MoreDetailsMessageBox : System.Windows.Forms.Form
	{
		#region Controls
		private System.Windows.Forms.PictureBox iconBox;
		private System.Windows.Forms.Label messageLabel;
		private System.Windows.Forms.FlowLayoutPanel buttonPanel;
		private Janus.Windows.EditControls.UIButton detailsButton;
		private ExpandingDetailsBoxControl detailsBox;
		#endregion

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.iconBox = new System.Windows.Forms.PictureBox();
			this.messageLabel = new System.Windows.Forms.Label();
			this.buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.detailsButton = new Janus.Windows.EditControls.UIButton();
			this.detailsBox = new ExpandingDetailsBoxControl();
			this.SuspendLayout();
			// 
			// iconBox
			// 
			this.iconBox.Location = new System.Drawing.Point(12, 12);
			this.iconBox.Name = "iconBox";
			this.iconBox.Size = new System.Drawing.Size(32, 32);
			// 
			// messageLabel
			// 
			this.messageLabel.Location = new System.Drawing.Point(56, 12);
			this.messageLabel.Name = "messageLabel";
			this.messageLabel.Size = new System.Drawing.Size(328, 56);
			// 
			// buttonPanel
			// 
			this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
			this.buttonPanel.Location = new System.Drawing.Point(8, 76);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(376, 32);
			// 
			// detailsButton
			// 
			this.detailsButton.Name = "detailsButton";
			this.detailsButton.Size = new System.Drawing.Size(96, 24);
			this.detailsButton.Text = "ExpandDetails";
			this.detailsButton.Click += new System.EventHandler(this.detailsButton_Click);
			// 
			// detailsBox
			// 
			this.detailsBox.Location = new System.Drawing.Point(56, 112);
			this.detailsBox.Name = "detailsBox";
			this.detailsBox.Size = new System.Drawing.Size(328, 5);
			// 
			// MoreDetailsMessageBox
			// 
			this.ClientSize = new System.Drawing.Size(392, 122);
			this.Controls.Add(this.iconBox);
			this.Controls.Add(this.messageLabel);
			this.Controls.Add(this.buttonPanel);
			this.Controls.Add(this.detailsBox);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MoreDetailsMessageBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Tag = "MoreDetailsMessageBox";
			this.ResumeLayout(false);
		}
		#endregion

		#region Constructors
		public MoreDetailsMessageBox(MessageBoxText text, MessageBoxExpandedText expandedText, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBase message, string details)
		{
			InitializeComponent();
			FormFiller.AutoLocalizeForm(this);
			// The caption is the product name when an integration manager instance exists, and
			// empty otherwise.
			Text = IntegrationManagerBase.Instance != null ? IntegrationManagerBase.Instance.GetUserContextProvider().ProductName : string.Empty;
			messageLabel.Text = Language.GetLocalizedMessageString(text);
			// The extra details and the result details are each put on their own line only when
			// they are not null, so a missing piece adds nothing.
			detailsBox.LongText = string.Concat(FormatMessageBoxExpandedText.Get(expandedText, details, message == null ? null : message.ResultDetails),
				details == null ? string.Empty : System.Environment.NewLine + details,
				message == null || message.ResultDetails == null ? string.Empty : System.Environment.NewLine + message.ResultDetails);
			iconBox.Image = _GetIcon(icon).ToBitmap();
			foreach (DialogResult result in _GetResults(buttons))
			{
				Janus.Windows.EditControls.UIButton button = new Janus.Windows.EditControls.UIButton();
				// The caption is the enum name, for example "Retry".
				button.Text = result.ToString();
				button.DialogResult = result;
				button.Size = new Size(80, 24);
				buttonPanel.Controls.Add(button);
				// The first button added becomes the Enter button. Because the arrays list the
				// rightmost button first, that is Cancel for OKCancel, No for YesNo and
				// YesNoCancel, Ignore for AbortRetryIgnore, and OK otherwise.
				if (AcceptButton == null)
					AcceptButton = button;
				// Later matches overwrite earlier ones. For YesNoCancel, Cancel is set first and
				// then replaced by No. For OK alone, the OK button is both Enter and Esc.
				// AbortRetryIgnore gets no Esc button.
				if (result == DialogResult.Cancel || result == DialogResult.No || buttons == MessageBoxButtons.OK)
					CancelButton = button;
			}
			// It is added last, so in the right-to-left flow the details toggle sits leftmost.
			buttonPanel.Controls.Add(detailsButton);
		}
		#endregion

		#region Public Methods
		public static DialogResult Show(IWin32Window owner, MessageBoxText text, MessageBoxExpandedText expandedText, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBase message)
		{
			return Show(owner, text, expandedText, icon, buttons, message, null);
		}

		/// <summary>
		/// Shows the box and returns the button the user chose.
		/// </summary>
		public static DialogResult Show(IWin32Window owner, MessageBoxText text, MessageBoxExpandedText expandedText, MessageBoxIcon icon, MessageBoxButtons buttons, MessageBase message, string details)
		{
			using (MoreDetailsMessageBox box = new MoreDetailsMessageBox(text, expandedText, icon, buttons, message, details))
			{
				return box.ShowDialog(owner);
			}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// The buttons, rightmost first.
		/// </summary>
		private static DialogResult[] _GetResults(MessageBoxButtons buttons)
		{
			// The panel flows right to left, so each array starts with the rightmost button. Any
			// other value, including OK, gives a single OK button.
			switch (buttons)
			{
				case MessageBoxButtons.OKCancel: return new DialogResult[] { DialogResult.Cancel, DialogResult.OK };
				case MessageBoxButtons.YesNo: return new DialogResult[] { DialogResult.No, DialogResult.Yes };
				case MessageBoxButtons.YesNoCancel: return new DialogResult[] { DialogResult.Cancel, DialogResult.No, DialogResult.Yes };
				case MessageBoxButtons.RetryCancel: return new DialogResult[] { DialogResult.Cancel, DialogResult.Retry };
				case MessageBoxButtons.AbortRetryIgnore: return new DialogResult[] { DialogResult.Ignore, DialogResult.Retry, DialogResult.Abort };
				default: return new DialogResult[] { DialogResult.OK };
			}
		}

		private static Icon _GetIcon(MessageBoxIcon icon)
		{
			// Hand and Stop share Error's value and Exclamation shares Warning's, so they match
			// those cases. None falls through to the information icon.
			switch (icon)
			{
				case MessageBoxIcon.Error: return SystemIcons.Error;
				case MessageBoxIcon.Warning: return SystemIcons.Warning;
				case MessageBoxIcon.Question: return SystemIcons.Question;
				default: return SystemIcons.Information;
			}
		}

		private void detailsButton_Click(object sender, EventArgs e)
		{
			// Each click toggles the box between expanded and reset.
			if (detailsBox.Expanded)
				detailsBox.Reset();
			else
				detailsBox.Expand();
		}
		#endregion
	}
}
