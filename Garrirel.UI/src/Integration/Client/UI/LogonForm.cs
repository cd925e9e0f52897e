/*
 * Shows a modal sign-in dialog that collects a username, a password and a sign-in mode, and
 * returns them as a UserToken. GetLogonDetails is the entry point: it takes a lock, builds the
 * form around an IProxyManager, shows it modally and returns the token only when the dialog ends
 * with OK. The constructor fills the mode list from the proxy manager's two authentication flags.
 * Changing the selected mode runs DomainInput_SelectedItemChanged, which locks or unlocks the text
 * boxes and prefills them. OK copies the boxes into _usernameToken, and Cancel clears it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Janus.Windows.GridEX;
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.AccountingData;
using System.Security.Principal;
using Janus.Windows.EditControls;

namespace Garrirel.Integration.Client.UI
{
	public class LogonForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label UsernameLabel;
		private System.Windows.Forms.Label PasswordLabel;
		private Garrirel.SharedNET.UI.PasswordTextBox PasswordInput;
		private System.Windows.Forms.TextBox UsernameInput;
		private Janus.Windows.EditControls.UIButton cancelButton;
		private Janus.Windows.EditControls.UIButton okButton;
		private System.Windows.Forms.Label label1;
        private Janus.Windows.EditControls.UIComboBox2 DomainInput;
        private Janus.Windows.EditControls.UIButton helpButton;
        private System.Windows.Forms.HelpProvider F1Help;
        private System.Windows.Forms.PictureBox TargetApplicationImage;
        /// <summary>
        /// Set once in the constructor, and read later by the selection handler and by the error
        /// logging in GetLogonDetails.
        /// </summary>
        protected Garrirel.Integration.Framework.Interfaces.IProxyManager _proxyManager;
        /// <summary>
        /// The handlers find out which mode is selected by comparing the selected item by reference
        /// with this field and _applicationLoginItem.
        /// </summary>
        protected Janus.Windows.EditControls.UIComboBoxItem _integratedLoginItem;
        protected Janus.Windows.EditControls.UIComboBoxItem _applicationLoginItem;
        /// <summary>
        /// Stays null until OK is clicked, and is set back to null by Cancel.
        /// </summary>
        private UserToken _usernameToken;

		/// <summary>
		/// Only releases the components container when disposing is true, which is the path the
		/// using block in GetLogonDetails takes.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        ~LogonForm()
        {
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.UsernameInput = new System.Windows.Forms.TextBox();
            this.PasswordInput = new Garrirel.SharedNET.UI.PasswordTextBox();
            this.UsernameLabel = new System.Windows.Forms.Label();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.TargetApplicationImage = new System.Windows.Forms.PictureBox();
            this.cancelButton = new Janus.Windows.EditControls.UIButton();
            this.okButton = new Janus.Windows.EditControls.UIButton();
            this.label1 = new System.Windows.Forms.Label();
            this.DomainInput = new Janus.Windows.EditControls.UIComboBox2();
            this.helpButton = new Janus.Windows.EditControls.UIButton();
            this.F1Help = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.TargetApplicationImage)).BeginInit();
            this.SuspendLayout();

            // Username Input
            this.UsernameInput.Location = new System.Drawing.Point(88, 80);
            this.UsernameInput.Name = "UsernameInput";
            this.UsernameInput.Size = new System.Drawing.Size(248, 21);
            this.UsernameInput.TabIndex = 1;


            // Password
            this.PasswordInput.Location = new System.Drawing.Point(88, 112);
            this.PasswordInput.MaxLength = 60;
            this.PasswordInput.Name = "PasswordInput";
            this.PasswordInput.Size = new System.Drawing.Size(248, 21);
            this.PasswordInput.TabIndex = 3;
            this.PasswordInput.UseSystemPasswordChar = true;

            // Username Label
            this.UsernameLabel.Location = new System.Drawing.Point(8, 80);
            this.UsernameLabel.Name = "UsernameLabel";
            this.UsernameLabel.Size = new System.Drawing.Size(72, 24);
            this.UsernameLabel.TabIndex = 0;
            this.UsernameLabel.Text = "Username";
            this.UsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
           
            // Password Label
            this.PasswordLabel.Location = new System.Drawing.Point(8, 112);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(72, 24);
            this.PasswordLabel.TabIndex = 2;
            this.PasswordLabel.Text = "Password";
            this.PasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            
            // 
            // TargetApplicationImage
            // 
            this.TargetApplicationImage.Dock = System.Windows.Forms.DockStyle.Top;
            this.TargetApplicationImage.Location = new System.Drawing.Point(0, 0);
            this.TargetApplicationImage.Name = "TargetApplicationImage";
            this.TargetApplicationImage.Size = new System.Drawing.Size(411, 61);
            this.TargetApplicationImage.TabIndex = 8;
            this.TargetApplicationImage.TabStop = false;
            this.TargetApplicationImage.Tag = "LogonForm";
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(232, 176);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(80, 24);
            this.cancelButton.TabIndex = 11;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(144, 176);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(80, 24);
            this.okButton.TabIndex = 12;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 144);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 24);
            this.label1.TabIndex = 14;
            this.label1.Text = "Domain";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DomainInput
            // 
            this.DomainInput.ComboStyle = Janus.Windows.EditControls.ComboStyle.DropDownList;
            this.DomainInput.Location = new System.Drawing.Point(88, 144);
            this.DomainInput.Name = "DomainInput";
            this.DomainInput.Size = new System.Drawing.Size(248, 21);
            this.DomainInput.TabIndex = 15;
            this.DomainInput.SelectedItemChanged += new System.EventHandler(this.DomainInput_SelectedItemChanged);
            this.DomainInput.AltF4KeyPress += new Janus.Windows.EditControls.UIComboBox2.SpecialKeyPress(this.Combo_AltF4KeyPress);
            // 
            // helpButton
            // 
            this.helpButton.Location = new System.Drawing.Point(320, 176);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(80, 24);
            this.helpButton.TabIndex = 16;
            this.helpButton.Text = "Help";
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // LogonForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(411, 211);
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.DomainInput);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.TargetApplicationImage);
            this.Controls.Add(this.PasswordLabel);
            this.Controls.Add(this.UsernameLabel);
            this.Controls.Add(this.PasswordInput);
            this.Controls.Add(this.UsernameInput);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogonForm";
            this.ShowInTaskbar = false;
            this.AcceptButton = this.okButton;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Tag = "LogonForm";
            this.Text = "Title";
            ((System.ComponentModel.ISupportInitialize)(this.TargetApplicationImage)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        #region Constructors

        /// <summary>
        /// The constructors are private; GetLogonDetails is the only way to show the dialog.
        /// </summary>
        private LogonForm() 
        {
            // Must run first, because the localization, help and window-state calls after it work
            // on the controls it creates.
            InitializeComponent();
            FormFiller.AutoLocalizeForm(this, components);
            HelpFile.SetupFormHelp(this, F1Help);
            WindowStates.Current.RegisterForm(this);
            ThreadSafety.CheckIfBackground("LogonForm (Constructor)");
        }

        private LogonForm(IProxyManager proxyManager)
            : this()
        {
            _proxyManager = proxyManager;
            // The localized title is a format string, and the target application domain fills its
            // {0}.
            this.Text = string.Format(Language.GetLocalizedFormString(Strings.Append(Tag.ToString(), ".Title")), _proxyManager.ProviderService.TargetApplicationDomain);

            string usernameText = WindowsIdentity.GetCurrent().Name;
            string machineName = Environment.MachineName;
            if (usernameText.IndexOf("\\") > 0)
            {
                usernameText = WindowsIdentity.GetCurrent().Name.Split('\\')[1];
                machineName = WindowsIdentity.GetCurrent().Name.Split('\\')[0];
            }

            _applicationLoginItem = new UIComboBoxItem(_proxyManager.ProviderService.TargetApplicationDomain);
            // The integrated entry is labelled with the account's domain part, or with the machine
            // name when there is none.
            _integratedLoginItem = new UIComboBoxItem(machineName);

            // Adding the application entry first puts it at the top whenever both modes are
            // enabled.
            if (_proxyManager.ApplicationAuthentication)
                DomainInput.Items.Add(_applicationLoginItem);

            if (_proxyManager.WindowsIntegratedAuthentication)
                DomainInput.Items.Add(_integratedLoginItem);

            // When both modes are allowed, application sign-in is selected first.
            if (_proxyManager.ApplicationAuthentication)
                DomainInput.SelectedItem = _applicationLoginItem;
            else
                DomainInput.SelectedItem = _integratedLoginItem;

            // With a single mode there is nothing to choose, so the list is locked.
            if (DomainInput.Items.Count == 1)
                DomainInput.Enabled = false;

            DisplayLoginBitmap(_proxyManager.ProviderService.TargetApplicationDomain);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read by GetLogonDetails after the dialog closes, and only when the result was OK.
        /// </summary>
        public virtual UserToken UsernameToken
        {
            get { return _usernameToken; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// The base ignores the domain and always loads the same banner resource; a derived form
        /// can override this to choose an image by domain.
        /// </summary>
        protected virtual void DisplayLoginBitmap(string targetApplicationDomain)
        {
            TargetApplicationImage.Image = Resources.GetImage("Login Banner");     
        }
        #endregion

        #region EventHandlers

		private void DomainInput_SelectedItemChanged(object sender, EventArgs e)
		{
            // Integrated sign-in uses the Windows account, so the user cannot edit the username or
            // password.
            UsernameInput.Enabled = (DomainInput.SelectedItem != _integratedLoginItem);
            PasswordInput.Enabled = (DomainInput.SelectedItem != _integratedLoginItem);

            // The username shown uses the same backslash rule as the constructor, so only the
            // account part appears.
            if (DomainInput.SelectedItem == _integratedLoginItem)
            {
                string usernameText = WindowsIdentity.GetCurrent().Name;
                if (usernameText.IndexOf("\\") > 0)
                {
                    usernameText = WindowsIdentity.GetCurrent().Name.Split('\\')[1];
                }

                UsernameInput.Text = usernameText;
                // The disabled password box gets a fixed non-empty text in place of a typed
                // password.
                PasswordInput.Text = "Integration";
            }
            else
            {
                // Prefills the username of the current user context, if there is one.
                if (_proxyManager.UserContextProvider.CurrentUserContext != null)
                    UsernameInput.Text = _proxyManager.UserContextProvider.CurrentUserContext.Username;
                else
                    UsernameInput.Text = string.Empty;

                PasswordInput.Text = string.Empty;
            }
		}

        private void okButton_Click(object sender, EventArgs e)
        {
            // The last argument is true only when the Windows account entry is selected; the text
            // is taken as typed, empty or not.
            _usernameToken = new UserToken(UsernameInput.Text, PasswordInput.Text, false, (DomainInput.SelectedItem == _integratedLoginItem));
            // On a modal form, setting DialogResult already ends ShowDialog; Close follows it.
            DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // Cancelling leaves UsernameToken null.
            _usernameToken = null;
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Static, so every call to GetLogonDetails in the process shares this one lock.
        /// </summary>
        private static readonly object padlock = new object();

        public static UserToken GetLogonDetails(IProxyManager proxy, IWin32Window owner)
        {
            // Only one logon dialog can be open at a time; a second caller blocks here until the
            // first dialog closes.
            lock (padlock)
            {
                // A modal form is only hidden when it closes, so the using block is what disposes
                // it.
                using (LogonForm logonForm = new LogonForm(proxy))
                {
                    // Only failures while the dialog is shown are logged and turned into null; an
                    // exception from the constructor escapes to the caller.
                    try
                    {                        
                        // Any result other than OK, including closing from the title bar, returns
                        // null.
                        if (logonForm.ShowDialog(owner) == DialogResult.OK)
                            return logonForm.UsernameToken;
                        else
                            return null;
                    }
                    catch (Exception ex)
                    {
                        // The message names the target application domain, and the proxy is passed
                        // along to the logger.
                        Garrirel.Integration.Framework.Log.Exception(null, "GetLogonDetails", EventType.Error, "Could not load logon dialog for service " + proxy.ProviderService.TargetApplicationDomain + ".", ex, proxy);
                        return null;
                    }
                }
            }
        }

        #endregion

        private void helpButton_Click(object sender, EventArgs e)
        {
            // Opens the same fixed topic on every click, apart from the F1 help set up in the
            // constructor.
            HelpFile.ShowTopic(this, "Integration.Logon");
        }

        private void Combo_AltF4KeyPress()
        {
            // Alt+F4 in the list goes through Cancel, so the dialog returns Cancel and no token.
            cancelButton.PerformClick();
        }    
    }
}
