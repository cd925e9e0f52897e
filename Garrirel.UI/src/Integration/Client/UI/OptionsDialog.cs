/*
 * A Windows Forms dialog shows and edits the integration settings on four tabs: general override
 * and disable flags, synchronization behaviours and master providers, the provider services list,
 * and an about page listing loaded assemblies. The constructor builds and localizes the controls
 * and sets up help. The Load event calls _loadConfiguration, which fetches fresh configuration
 * objects, fills every tab and only then attaches the checkbox handlers. Each checkbox handler
 * writes its value into the in-memory configuration and re-runs the matching tab loader so
 * dependent controls follow. OK writes both objects back through the configuration provider, and
 * callers learn the outcome from ConfigurationSaved.
 */
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Interfaces;
using Garrirel.Integration.Framework.Interfaces.Configuration;
using Garrirel.Integration.Framework.Localization;
using Janus.Windows.GridEX;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace Garrirel.Integration.Client.UI
{
    /// <summary>
    /// This dialog edits copies of the system configuration and the provider services list. The
    /// data is loaded on Load, changed in memory by the controls and written through the
    /// configuration provider only by OK.
    /// </summary>
    public sealed class OptionsDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// The behaviours grid gets a fresh DataSource from the synchronization loader on every
        /// reload, and its SynchronizationBehaviour column receives its value list only during the
        /// first load.
        /// </summary>
        private Janus.Windows.GridEX.GridEX synchronizationEventBehavioursGrid;
        private Janus.Windows.GridEX.GridEX providerServicesGrid;
        /// <summary>
        /// The masters grid shows PrimaryServiceProviders; New and Edit are enabled from its
        /// contents and selection, and New stays disabled once two masters exist.
        /// </summary>
        private Janus.Windows.GridEX.GridEX masterServiceProvidersGrid;
        /// <summary>
        /// The assemblies grid is bound by name to IntegrationAssemblies, so it shows whatever that
        /// property builds at the moment the binding is set.
        /// </summary>
        private Janus.Windows.GridEX.GridEX LoadedAssembliesGrid;
        /// <summary>
        /// The Key of the selected page in this tab control decides which help topic
        /// CurrentHelpTopic returns.
        /// </summary>
        private Janus.Windows.UI.Tab.UITab optionsTabs2;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage1;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage3;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage4;
        private Janus.Windows.UI.Tab.UITabPage uiTabPage5;
        private Garrirel.UI.Label label3;
        private Garrirel.UI.Label label6;
        private Garrirel.UI.Label label7;
        private Janus.Windows.EditControls.UIButton cancelButton;
        private Janus.Windows.EditControls.UIButton okButton;
        private Janus.Windows.EditControls.UIButton helpButton;
        private Janus.Windows.EditControls.UICheckBox disableIntegrationCheckbox;
        private Janus.Windows.EditControls.UICheckBox overrideGeneralCheckbox;
        private Janus.Windows.EditControls.UICheckBox overrideMasterProvidersCheckbox;
        /// <summary>
        /// The designer hides this checkbox, but its CheckedChanged handler is still attached in
        /// _loadConfiguration and its Checked and Enabled values are still set by the
        /// synchronization loader.
        /// </summary>
        private Janus.Windows.EditControls.UICheckBox DisableSynchronizationCheckbox;
        private Janus.Windows.EditControls.UICheckBox overrideSynchronizationBehaviourCheckbox;
        private Garrirel.UI.Label label1;
        private Garrirel.UI.Label label2;
        private Garrirel.UI.Label label8;
        private Janus.Windows.EditControls.UIButton resetButton;
        private Janus.Windows.EditControls.UIButton newMasterProvider;
        private Janus.Windows.EditControls.UIButton editMasterProvider;
        private Janus.Windows.EditControls.UIButton unloadButton;
        private System.Windows.Forms.HelpProvider F1Help;
        private Janus.Windows.EditControls.UIButton providerPropertiesButton;
        /// <summary>
        /// This read-only box shows the current user name, or a placeholder when no user context is
        /// available.
        /// </summary>
        private System.Windows.Forms.TextBox ContextUser;

        /// <summary>
        /// The designer components in this container are released in Dispose and are also passed to
        /// the localization call in the constructor.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The components container is released only when disposing is true, which is the call from
        /// Dispose() and not from finalization; base.Dispose then releases the form and its child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        ~OptionsDialog()
        {
        }

        /// <summary>
        /// BeginInit and SuspendLayout are paired with the EndInit and ResumeLayout calls at the
        /// end, so the grids and tabs apply their layouts once after every property is set. Grid
        /// column layouts come from resource strings. Button, grid, tab and form events are wired
        /// here, but the five checkbox CheckedChanged handlers are not; those are attached later in
        /// _loadConfiguration.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            Janus.Windows.GridEX.GridEXLayout masterServiceProvidersGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionsDialog));
            Janus.Windows.GridEX.GridEXLayout synchronizationEventBehavioursGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            Janus.Windows.GridEX.GridEXLayout providerServicesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            Janus.Windows.GridEX.GridEXLayout LoadedAssembliesGrid_DesignTimeLayout = new Janus.Windows.GridEX.GridEXLayout();
            masterServiceProvidersGrid = new Janus.Windows.GridEX.GridEX();
            synchronizationEventBehavioursGrid = new Janus.Windows.GridEX.GridEX();
            providerServicesGrid = new Janus.Windows.GridEX.GridEX();
            LoadedAssembliesGrid = new Janus.Windows.GridEX.GridEX();
            optionsTabs2 = new Janus.Windows.UI.Tab.UITab();
            uiTabPage1 = new Janus.Windows.UI.Tab.UITabPage();
            disableIntegrationCheckbox = new Janus.Windows.EditControls.UICheckBox();
            overrideGeneralCheckbox = new Janus.Windows.EditControls.UICheckBox();
            label3 = new Garrirel.UI.Label();
            uiTabPage3 = new Janus.Windows.UI.Tab.UITabPage();
            editMasterProvider = new Janus.Windows.EditControls.UIButton();
            newMasterProvider = new Janus.Windows.EditControls.UIButton();
            resetButton = new Janus.Windows.EditControls.UIButton();
            overrideMasterProvidersCheckbox = new Janus.Windows.EditControls.UICheckBox();
            label7 = new Garrirel.UI.Label();
            DisableSynchronizationCheckbox = new Janus.Windows.EditControls.UICheckBox();
            overrideSynchronizationBehaviourCheckbox = new Janus.Windows.EditControls.UICheckBox();
            label6 = new Garrirel.UI.Label();
            uiTabPage4 = new Janus.Windows.UI.Tab.UITabPage();
            providerPropertiesButton = new Janus.Windows.EditControls.UIButton();
            unloadButton = new Janus.Windows.EditControls.UIButton();
            label2 = new Garrirel.UI.Label();
            uiTabPage5 = new Janus.Windows.UI.Tab.UITabPage();
            ContextUser = new System.Windows.Forms.TextBox();
            label8 = new Garrirel.UI.Label();
            label1 = new Garrirel.UI.Label();
            helpButton = new Janus.Windows.EditControls.UIButton();
            cancelButton = new Janus.Windows.EditControls.UIButton();
            okButton = new Janus.Windows.EditControls.UIButton();
            F1Help = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(masterServiceProvidersGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(synchronizationEventBehavioursGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(providerServicesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(LoadedAssembliesGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(optionsTabs2)).BeginInit();
            optionsTabs2.SuspendLayout();
            uiTabPage1.SuspendLayout();
            uiTabPage3.SuspendLayout();
            uiTabPage4.SuspendLayout();
            uiTabPage5.SuspendLayout();
            SuspendLayout();
            // 
            // masterServiceProvidersGrid
            // 
            masterServiceProvidersGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            masterServiceProvidersGrid_DesignTimeLayout.LayoutString = resources.GetString("masterServiceProvidersGrid_DesignTimeLayout.LayoutString");
            masterServiceProvidersGrid.DesignTimeLayout = masterServiceProvidersGrid_DesignTimeLayout;
            masterServiceProvidersGrid.GroupByBoxVisible = false;
            masterServiceProvidersGrid.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            masterServiceProvidersGrid.Location = new System.Drawing.Point(32, 264);
            masterServiceProvidersGrid.Name = "masterServiceProvidersGrid";
            masterServiceProvidersGrid.Size = new System.Drawing.Size(392, 96);
            masterServiceProvidersGrid.TabIndex = 8;
            masterServiceProvidersGrid.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlNavigation;
            masterServiceProvidersGrid.Tag = "MastersGrid";
            masterServiceProvidersGrid.SelectionChanged += new System.EventHandler(masterServiceProvidersGrid_SelectionChanged);
            masterServiceProvidersGrid.FormattingRow += new RowLoadEventHandler(masterServiceProvidersGrid_FormattingRow);
            // 
            // synchronizationEventBehavioursGrid
            // 
            synchronizationEventBehavioursGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            synchronizationEventBehavioursGrid_DesignTimeLayout.LayoutString = resources.GetString("synchronizationEventBehavioursGrid_DesignTimeLayout.LayoutString");
            synchronizationEventBehavioursGrid.DesignTimeLayout = synchronizationEventBehavioursGrid_DesignTimeLayout;
            synchronizationEventBehavioursGrid.GroupByBoxVisible = false;
            synchronizationEventBehavioursGrid.Location = new System.Drawing.Point(32, 80);
            synchronizationEventBehavioursGrid.Name = "synchronizationEventBehavioursGrid";
            synchronizationEventBehavioursGrid.Size = new System.Drawing.Size(392, 96);
            synchronizationEventBehavioursGrid.TabIndex = 6;
            synchronizationEventBehavioursGrid.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlNavigation;
            synchronizationEventBehavioursGrid.Tag = "BehavioursGrid";
            synchronizationEventBehavioursGrid.FormattingRow += new RowLoadEventHandler(synchronizationEventBehavioursGrid_FormattingRow);
            // 
            // providerServicesGrid
            // 
            providerServicesGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            providerServicesGrid_DesignTimeLayout.LayoutString = resources.GetString("providerServicesGrid_DesignTimeLayout.LayoutString");
            providerServicesGrid.DesignTimeLayout = providerServicesGrid_DesignTimeLayout;
            providerServicesGrid.EditorsControlStyle.ButtonAppearance = Janus.Windows.GridEX.ButtonAppearance.Regular;
            providerServicesGrid.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            providerServicesGrid.GroupByBoxVisible = false;
            providerServicesGrid.HideSelection = Janus.Windows.GridEX.HideSelection.Highlight;
            providerServicesGrid.Location = new System.Drawing.Point(16, 48);
            providerServicesGrid.Name = "providerServicesGrid";
            providerServicesGrid.Size = new System.Drawing.Size(408, 321);
            providerServicesGrid.TabIndex = 11;
            providerServicesGrid.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlNavigation;
            providerServicesGrid.Tag = "ProvidersGrid";
            providerServicesGrid.SelectionChanged += new System.EventHandler(providerServicesGrid_SelectionChanged);
            providerServicesGrid.FormattingRow += new RowLoadEventHandler(providerServicesGrid_FormattingRow);
            // 
            // LoadedAssembliesGrid
            // 
            LoadedAssembliesGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LoadedAssembliesGrid_DesignTimeLayout.LayoutString = resources.GetString("LoadedAssembliesGrid_DesignTimeLayout.LayoutString");
            LoadedAssembliesGrid.DesignTimeLayout = LoadedAssembliesGrid_DesignTimeLayout;
            LoadedAssembliesGrid.GroupByBoxVisible = false;
            LoadedAssembliesGrid.Location = new System.Drawing.Point(16, 80);
            LoadedAssembliesGrid.Name = "LoadedAssembliesGrid";
            LoadedAssembliesGrid.Size = new System.Drawing.Size(408, 289);
            LoadedAssembliesGrid.TabIndex = 15;
            LoadedAssembliesGrid.TabKeyBehavior = Janus.Windows.GridEX.TabKeyBehavior.ControlNavigation;
            LoadedAssembliesGrid.Tag = "AssembliesGrid";
            LoadedAssembliesGrid.FormattingRow += new RowLoadEventHandler(LoadedAssembliesGrid_FormattingRow);
            // 
            // optionsTabs2
            // 
            optionsTabs2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
            | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            optionsTabs2.Location = new System.Drawing.Point(8, 16);
            optionsTabs2.Name = "optionsTabs2";
            optionsTabs2.Size = new System.Drawing.Size(440, 448);
            optionsTabs2.TabIndex = 0;
            optionsTabs2.TabPages.AddRange(new Janus.Windows.UI.Tab.UITabPage[] {
            uiTabPage1,
            uiTabPage3,
            uiTabPage4,
            uiTabPage5});
            optionsTabs2.Tag = "";
            optionsTabs2.SelectedTabChanged += new Janus.Windows.UI.Tab.TabEventHandler(optionsTabs2_SelectedTabChanged);
            // 
            // uiTabPage1
            // 
            uiTabPage1.Controls.Add(disableIntegrationCheckbox);
            uiTabPage1.Controls.Add(overrideGeneralCheckbox);
            uiTabPage1.Controls.Add(label3);
            uiTabPage1.Key = "General";
            uiTabPage1.Location = new System.Drawing.Point(1, 21);
            uiTabPage1.Name = "uiTabPage1";
            uiTabPage1.Size = new System.Drawing.Size(436, 424);
            uiTabPage1.TabStop = true;
            uiTabPage1.Tag = "General";
            uiTabPage1.Text = "General";
            // 
            // disableIntegrationCheckbox
            // 
            disableIntegrationCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            disableIntegrationCheckbox.BackColor = System.Drawing.Color.Transparent;
            disableIntegrationCheckbox.Location = new System.Drawing.Point(32, 80);
            disableIntegrationCheckbox.Name = "disableIntegrationCheckbox";
            disableIntegrationCheckbox.Size = new System.Drawing.Size(208, 23);
            disableIntegrationCheckbox.TabIndex = 2;
            disableIntegrationCheckbox.Text = "Disable";
            // 
            // overrideGeneralCheckbox
            // 
            overrideGeneralCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            overrideGeneralCheckbox.BackColor = System.Drawing.Color.Transparent;
            overrideGeneralCheckbox.Location = new System.Drawing.Point(16, 16);
            overrideGeneralCheckbox.Name = "overrideGeneralCheckbox";
            overrideGeneralCheckbox.Size = new System.Drawing.Size(224, 23);
            overrideGeneralCheckbox.TabIndex = 1;
            overrideGeneralCheckbox.Text = "Override";
            // 
            // label3
            // 
            label3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label3.BackColor = System.Drawing.Color.Transparent;
            label3.BorderColor = System.Drawing.Color.Black;
            label3.BorderStyle = Garrirel.UI.BorderStyle.Groove;
            label3.Gradient = true;
            label3.Location = new System.Drawing.Point(16, 48);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(408, 23);
            label3.TabIndex = 0;
            label3.Text = "Divider";
            label3.UseBackColorForGroove = false;
            // 
            // uiTabPage3
            // 
            uiTabPage3.Controls.Add(editMasterProvider);
            uiTabPage3.Controls.Add(newMasterProvider);
            uiTabPage3.Controls.Add(resetButton);
            uiTabPage3.Controls.Add(overrideMasterProvidersCheckbox);
            uiTabPage3.Controls.Add(label7);
            uiTabPage3.Controls.Add(DisableSynchronizationCheckbox);
            uiTabPage3.Controls.Add(overrideSynchronizationBehaviourCheckbox);
            uiTabPage3.Controls.Add(label6);
            uiTabPage3.Controls.Add(synchronizationEventBehavioursGrid);
            uiTabPage3.Controls.Add(masterServiceProvidersGrid);
            uiTabPage3.Key = "Synchronization";
            uiTabPage3.Location = new System.Drawing.Point(1, 21);
            uiTabPage3.Name = "uiTabPage3";
            uiTabPage3.Size = new System.Drawing.Size(436, 424);
            uiTabPage3.TabStop = true;
            uiTabPage3.Tag = "Synchronization";
            uiTabPage3.Text = "Synchronization";
            uiTabPage3.Click += new System.EventHandler(uiTabPage3_Click);
            // 
            // editMasterProvider
            // 
            editMasterProvider.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            editMasterProvider.Enabled = false;
            editMasterProvider.Location = new System.Drawing.Point(256, 369);
            editMasterProvider.Name = "editMasterProvider";
            editMasterProvider.Size = new System.Drawing.Size(80, 23);
            editMasterProvider.TabIndex = 9;
            editMasterProvider.Text = "Edit";
            editMasterProvider.Click += new System.EventHandler(editMasterProvider_Click);
            // 
            // newMasterProvider
            // 
            newMasterProvider.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            newMasterProvider.Enabled = false;
            newMasterProvider.Location = new System.Drawing.Point(344, 369);
            newMasterProvider.Name = "newMasterProvider";
            newMasterProvider.Size = new System.Drawing.Size(80, 23);
            newMasterProvider.TabIndex = 10;
            newMasterProvider.Text = "New";
            newMasterProvider.Click += new System.EventHandler(newMasterProvider_Click);
            // 
            // resetButton
            // 
            resetButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            resetButton.Location = new System.Drawing.Point(344, 17);
            resetButton.Name = "resetButton";
            resetButton.Size = new System.Drawing.Size(80, 23);
            resetButton.TabIndex = 5;
            resetButton.Text = "Reset";
            resetButton.Visible = false;
            resetButton.Click += new System.EventHandler(resetButton_Click);
            // 
            // overrideMasterProvidersCheckbox
            // 
            overrideMasterProvidersCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            overrideMasterProvidersCheckbox.BackColor = System.Drawing.Color.Transparent;
            overrideMasterProvidersCheckbox.Location = new System.Drawing.Point(16, 200);
            overrideMasterProvidersCheckbox.Name = "overrideMasterProvidersCheckbox";
            overrideMasterProvidersCheckbox.Size = new System.Drawing.Size(232, 23);
            overrideMasterProvidersCheckbox.TabIndex = 7;
            overrideMasterProvidersCheckbox.Text = "OverrideMasters";
            // 
            // label7
            // 
            label7.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label7.BackColor = System.Drawing.Color.Transparent;
            label7.BorderColor = System.Drawing.Color.Black;
            label7.BorderStyle = Garrirel.UI.BorderStyle.Groove;
            label7.Gradient = true;
            label7.Location = new System.Drawing.Point(16, 232);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(408, 23);
            label7.TabIndex = 7;
            label7.Text = "Divider2";
            label7.UseBackColorForGroove = false;
            // 
            // DisableSynchronizationCheckbox
            // 
            DisableSynchronizationCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            DisableSynchronizationCheckbox.BackColor = System.Drawing.Color.Transparent;
            DisableSynchronizationCheckbox.Location = new System.Drawing.Point(272, 16);
            DisableSynchronizationCheckbox.Name = "DisableSynchronizationCheckbox";
            DisableSynchronizationCheckbox.Size = new System.Drawing.Size(72, 23);
            DisableSynchronizationCheckbox.TabIndex = 4;
            DisableSynchronizationCheckbox.Text = "Disable";
            DisableSynchronizationCheckbox.Visible = false;
            // 
            // overrideSynchronizationBehaviourCheckbox
            // 
            overrideSynchronizationBehaviourCheckbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left
            | System.Windows.Forms.AnchorStyles.Right;
            overrideSynchronizationBehaviourCheckbox.BackColor = System.Drawing.Color.Transparent;
            overrideSynchronizationBehaviourCheckbox.Location = new System.Drawing.Point(16, 16);
            overrideSynchronizationBehaviourCheckbox.Name = "overrideSynchronizationBehaviourCheckbox";
            overrideSynchronizationBehaviourCheckbox.Size = new System.Drawing.Size(224, 23);
            overrideSynchronizationBehaviourCheckbox.TabIndex = 3;
            overrideSynchronizationBehaviourCheckbox.Text = "OverrideBehaviour";
            // 
            // label6
            // 
            label6.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label6.BackColor = System.Drawing.Color.Transparent;
            label6.BorderColor = System.Drawing.Color.Black;
            label6.BorderStyle = Garrirel.UI.BorderStyle.Groove;
            label6.Gradient = true;
            label6.Location = new System.Drawing.Point(16, 48);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(408, 23);
            label6.TabIndex = 4;
            label6.Text = "Divider1";
            label6.UseBackColorForGroove = false;
            // 
            // uiTabPage4
            // 
            uiTabPage4.Controls.Add(providerPropertiesButton);
            uiTabPage4.Controls.Add(unloadButton);
            uiTabPage4.Controls.Add(label2);
            uiTabPage4.Controls.Add(providerServicesGrid);
            uiTabPage4.Key = "Providers";
            uiTabPage4.Location = new System.Drawing.Point(1, 21);
            uiTabPage4.Name = "uiTabPage4";
            uiTabPage4.Size = new System.Drawing.Size(436, 424);
            uiTabPage4.TabStop = true;
            uiTabPage4.Tag = "Providers";
            uiTabPage4.Text = "Providers";
            // 
            // providerPropertiesButton
            // 
            providerPropertiesButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            providerPropertiesButton.Enabled = false;
            providerPropertiesButton.Location = new System.Drawing.Point(256, 377);
            providerPropertiesButton.Name = "providerPropertiesButton";
            providerPropertiesButton.Size = new System.Drawing.Size(80, 23);
            providerPropertiesButton.TabIndex = 12;
            providerPropertiesButton.Text = "Properties";
            providerPropertiesButton.Click += new System.EventHandler(providerPropertiesButton_Click);
            // 
            // unloadButton
            // 
            unloadButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            unloadButton.Enabled = false;
            unloadButton.Location = new System.Drawing.Point(344, 377);
            unloadButton.Name = "unloadButton";
            unloadButton.Size = new System.Drawing.Size(80, 23);
            unloadButton.TabIndex = 13;
            unloadButton.Text = "Unload";
            unloadButton.Click += new System.EventHandler(unloadButton_Click);
            // 
            // label2
            // 
            label2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.BorderColor = System.Drawing.Color.Black;
            label2.BorderStyle = Garrirel.UI.BorderStyle.Groove;
            label2.Gradient = true;
            label2.Location = new System.Drawing.Point(16, 16);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(408, 23);
            label2.TabIndex = 5;
            label2.Text = "Divider";
            label2.UseBackColorForGroove = false;
            // 
            // uiTabPage5
            // 
            uiTabPage5.Controls.Add(ContextUser);
            uiTabPage5.Controls.Add(label8);
            uiTabPage5.Controls.Add(label1);
            uiTabPage5.Controls.Add(LoadedAssembliesGrid);
            uiTabPage5.Key = "About";
            uiTabPage5.Location = new System.Drawing.Point(1, 21);
            uiTabPage5.Name = "uiTabPage5";
            uiTabPage5.Size = new System.Drawing.Size(436, 424);
            uiTabPage5.TabStop = true;
            uiTabPage5.Tag = "About";
            uiTabPage5.Text = "About";
            // 
            // ContextUser
            // 
            ContextUser.BackColor = System.Drawing.SystemColors.Window;
            ContextUser.Location = new System.Drawing.Point(144, 48);
            ContextUser.Name = "ContextUser";
            ContextUser.ReadOnly = true;
            ContextUser.Size = new System.Drawing.Size(280, 21);
            ContextUser.TabIndex = 14;
            // 
            // label8
            // 
            label8.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            label8.BackColor = System.Drawing.Color.Transparent;
            label8.BorderColor = System.Drawing.Color.Black;
            label8.BorderStyle = Garrirel.UI.BorderStyle.Groove;
            label8.Gradient = true;
            label8.Location = new System.Drawing.Point(16, 16);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(408, 23);
            label8.TabIndex = 8;
            label8.Text = "Divider";
            label8.UseBackColorForGroove = false;
            // 
            // label1
            // 
            label1.BackColor = System.Drawing.Color.Transparent;
            label1.BorderColor = System.Drawing.Color.Black;
            label1.BorderStyle = Garrirel.UI.BorderStyle.None;
            label1.Gradient = false;
            label1.Location = new System.Drawing.Point(16, 48);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(112, 23);
            label1.TabIndex = 7;
            label1.Text = "User";
            label1.UseBackColorForGroove = false;
            // 
            // helpButton
            // 
            helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            helpButton.Location = new System.Drawing.Point(368, 472);
            helpButton.Name = "helpButton";
            helpButton.Size = new System.Drawing.Size(80, 23);
            helpButton.TabIndex = 22;
            helpButton.Text = "Help";
            helpButton.Click += new System.EventHandler(helpButton_Click);
            // 
            // cancelButton
            // 
            cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Location = new System.Drawing.Point(280, 472);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(80, 23);
            cancelButton.TabIndex = 21;
            cancelButton.Text = "Cancel";
            cancelButton.Click += new System.EventHandler(cancelButton_Click);
            // 
            // okButton
            // 
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            okButton.Location = new System.Drawing.Point(192, 472);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(80, 23);
            okButton.TabIndex = 20;
            okButton.Text = "OK";
            okButton.Click += new System.EventHandler(okButton_Click);
            // 
            // OptionsDialog
            // 
            AcceptButton = okButton;
            AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            CancelButton = cancelButton;
            ClientSize = new System.Drawing.Size(458, 501);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Controls.Add(helpButton);
            Controls.Add(optionsTabs2);
            Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            F1Help.SetHelpKeyword(this, "Integration.OptionsDialog");
            F1Help.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.Topic);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OptionsDialog";
            F1Help.SetShowHelp(this, true);
            ShowInTaskbar = false;
            Tag = "OptionsDialog";
            Text = "Title";
            VisibleChanged += new System.EventHandler(OptionsDialog_VisibleChanged);
            Load += new System.EventHandler(OptionsDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(masterServiceProvidersGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(synchronizationEventBehavioursGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(providerServicesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(LoadedAssembliesGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(optionsTabs2)).EndInit();
            optionsTabs2.ResumeLayout(false);
            uiTabPage1.ResumeLayout(false);
            uiTabPage3.ResumeLayout(false);
            uiTabPage4.ResumeLayout(false);
            uiTabPage5.ResumeLayout(false);
            uiTabPage5.PerformLayout();
            ResumeLayout(false);

        }

        #region Private Variables
        /// <summary>
        /// The provider supplies the configuration copies on load and the services list passed to
        /// the master provider editor. It receives both writes from OK and the reload call from
        /// Cancel.
        /// </summary>
        private IConfigurationProvider _configurationProvider;
        /// <summary>
        /// This is null until Load runs _loadConfiguration. From then on every checkbox handler,
        /// the reset button and the master provider buttons change this object in place.
        /// </summary>
        private SystemConfiguration _currentConfiguration;
        /// <summary>
        /// The providers grid reads this list through the CurrentProviders binding, and the
        /// properties editor writes its results back into it by index.
        /// </summary>
        private ProviderServiceList _currentProviderServices;
        /// <summary>
        /// This is read only during _loadConfiguration, so a value set after the Load event does
        /// not change the user box.
        /// </summary>
        private IUserContextProvider _userContextProvider = null;
        /// <summary>
        /// This is true only after a save in which both writes succeeded, and false after Cancel.
        /// </summary>
        private bool _configurationSaved = false;
        /// <summary>
        /// This is false while controls are being filled from configuration, and true once loading
        /// has finished and the handlers are attached.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// This style gets its red colour in the constructor and is assigned to the first cell of
        /// each assembly row that is both debug and from the GAC.
        /// </summary>
        private GridEXFormatStyle _GACDebugAssembly;
        /// <summary>
        /// The integration manager is asked for proxy managers when providers are formatted,
        /// selected or unloaded, and for provider services when master rows are formatted.
        /// </summary>
        private IntegrationManagerBase _integrationManager;
        #endregion

        #region Public Properties
        /// <summary>
        /// The assembly list and the services grid are bound to their properties by name through
        /// SetDataBinding.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public SystemConfiguration CurrentConfiguration
        {
            get
            {
                return _currentConfiguration;
            }
        }

        /// <summary>
        /// The providers grid binds to this property by name. It returns null until Load has run.
        /// </summary>
        [System.ComponentModel.Bindable(true)]
        public ProviderServiceList CurrentProviders
        {
            get
            {
                return _currentProviderServices;
            }
        }

        /// <summary>
        /// OK sets DialogResult to OK even after a failed save, so this flag is the only reliable
        /// sign that the configuration was written.
        /// </summary>
        public bool ConfigurationSaved
        {
            get
            {
                return _configurationSaved;
            }
        }

        /// <summary>
        /// Set this before the dialog is shown. Load reads it once to fill the user box.
        /// </summary>
        public IUserContextProvider UserContextProvider
        {
            get
            {
                return _userContextProvider;
            }
            set
            {
                _userContextProvider = value;
            }
        }

        /// <summary>
        /// The assembly list is rebuilt on every get from the assemblies currently loaded in the
        /// AppDomain, keeping those whose simple name starts with "Garrirel".
        /// </summary>
        public AssemblyInfo[] IntegrationAssemblies
        {
            get
            {
                // Matches are gathered untyped and converted to a typed array at the end, so the
                // grid gets AssemblyInfo elements.
                ArrayList info = new ArrayList();
                var assemblies = AppDomain.CurrentDomain.GetAssemblies();
                foreach (Assembly assembly in assemblies)
                {
                    // The comparison is case-sensitive. For example, "Garrirel.UI" is listed,
                    // while "System.Xml" and a lower-case "garrirel" name are not.
                    if (assembly.GetName().Name.StartsWith("Garrirel"))
                    {
                        AssemblyInfo anInfo = new AssemblyInfo();
                        anInfo.Name = assembly.GetName().Name;
                        // The version is the assembly's own version number turned into text, not a
                        // file version.
                        anInfo.Version = assembly.GetName().Version.ToString();
                        // CodeBase gives the location the assembly was loaded from, as a URI.
                        anInfo.CodeBase = assembly.CodeBase;
                        System.Diagnostics.DebuggableAttribute debuggable = (System.Diagnostics.DebuggableAttribute)System.Diagnostics.DebuggableAttribute.GetCustomAttribute(assembly, typeof(System.Diagnostics.DebuggableAttribute));
                        // Debug means a DebuggableAttribute is present with the JIT optimizer
                        // disabled. An assembly without the attribute counts as non-debug.
                        anInfo.Debug = debuggable != null && debuggable.IsJITOptimizerDisabled;
                        // GlobalAssemblyCache is true when the runtime loaded the assembly from
                        // the global assembly cache. This feeds the GAC icon and the red style.
                        anInfo.GAC = assembly.GlobalAssemblyCache;
                        info.Add(anInfo);
                    }
                }
                // When no loaded assembly matches, the result is an empty array rather than null.
                return (AssemblyInfo[])info.ToArray(typeof(AssemblyInfo));
            }
        }

        /// <summary>
        /// The keys match the Key values given to the four tab pages. Any other key falls back to
        /// the dialog-wide topic.
        /// </summary>
        private string CurrentHelpTopic
        {
            get
            {
                // For example, while the Providers page is selected this returns
                // "Integration.OptionsDialog.ServiceProvidersTab".
                switch (optionsTabs2.SelectedTab.Key)
                {
                    case "General":
                        return "Integration.OptionsDialog.GeneralTab";

                    case "Synchronization":
                        return "Integration.OptionsDialog.SynchronizationTab";

                    case "Providers":
                        return "Integration.OptionsDialog.ServiceProvidersTab";

                    case "About":
                        return "Integration.OptionsDialog.AboutIntegrationTab";
                }
                return "Integration.OptionsDialog";
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// InitializeComponent has to run first because localization, the help keyword and
        /// CurrentHelpTopic all read the controls it creates. No configuration is read here. That
        /// happens in the Load event.
        /// </summary>
        public OptionsDialog(IntegrationManagerBase integrationManager, IConfigurationProvider configurationProvider)
        {
            InitializeComponent();
            _integrationManager = integrationManager;
            _configurationProvider = configurationProvider;
            FormFiller.AutoLocalizeForm(this, components);
            // The F1 keyword follows the selected tab. optionsTabs2_SelectedTabChanged repeats
            // these two calls whenever the tab changes.
            F1Help.SetHelpKeyword(this, CurrentHelpTopic);
            HelpFile.SetupFormHelp(this, F1Help);
            // Window state manager
            WindowStates.Current.RegisterForm(this);
            ThreadSafety.CheckIfBackground("OptionsDialog (Constructor)");

            // A single red style is created once and shared by every row showing a debug assembly
            // loaded from the GAC.
            _GACDebugAssembly = new GridEXFormatStyle();
            _GACDebugAssembly.ForeColor = System.Drawing.Color.Red;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// This method fetches fresh configuration objects, fills every tab from them and wires the
        /// checkbox handlers. All edits in the dialog go into _currentConfiguration and
        /// _currentProviderServices until OK writes them back.
        /// </summary>
        private void _loadConfiguration()
        {
            // Because this is cleared before any control is filled, the synchronization loader
            // carries out its one-time grid setup during this call.
            _loaded = false;
            // The casts throw if the provider returns another implementation of its interfaces.
            _currentConfiguration = (SystemConfiguration)_configurationProvider.GetSystemConfiguration(true);
            // Both objects are fetched fresh on every load, so edits left over from a cancelled
            // dialog are not seen again.
            _currentProviderServices = (ProviderServiceList)_configurationProvider.GetProviderServices(true);
            // The general and synchronization loaders read CurrentConfiguration, so they must run
            // after the two fetches above.
            _loadGeneralConfiguration();
            _loadSynchronizationConfiguration();
            // Existing bindings are cleared first so that SetDataBinding does not leave a second
            // binding on the grid.
            providerServicesGrid.DataBindings.Clear();
            // The binding names the property as a string, so renaming CurrentProviders or
            // IntegrationAssemblies breaks it only at run time.
            providerServicesGrid.SetDataBinding(this, "CurrentProviders");
            // The providers grid starts with nothing selected. Properties and Unload keep their
            // designer-disabled state until the user picks a row.
            providerServicesGrid.SelectedItems.Clear();
            // The text shows a placeholder when either the provider or its current user context is
            // missing.
            if (UserContextProvider == null || UserContextProvider.CurrentUserContext == null)
            {
                ContextUser.Text = "(not available)";
            }
            else
            {
                // Only the Username of the current context is shown. It is read once here and does
                // not refresh while the dialog stays open.
                ContextUser.Text = UserContextProvider.CurrentUserContext.Username;
            }
            LoadedAssembliesGrid.DataBindings.Clear();
            // This binding builds the assembly list once at load. Assemblies loaded later do not
            // appear until the grid binds again.
            LoadedAssembliesGrid.SetDataBinding(this, "IntegrationAssemblies");
            // These handlers are attached only after the loads above have set every checkbox. The
            // initial Checked assignments therefore cannot write back into the configuration or
            // start a nested reload.
            disableIntegrationCheckbox.CheckedChanged += new System.EventHandler(disableIntegrationCheckbox_CheckedChanged);
            // Each handler is added with +=, so this method may run only once per dialog; a second
            // run would fire every handler twice. Load is the only caller.
            overrideGeneralCheckbox.CheckedChanged += new System.EventHandler(overrideGeneralCheckbox_CheckedChanged);
            overrideMasterProvidersCheckbox.CheckedChanged += new System.EventHandler(overrideMasterProvidersCheckbox_CheckedChanged);
            DisableSynchronizationCheckbox.CheckedChanged += new System.EventHandler(DisableSynchronizationCheckbox_CheckedChanged);
            overrideSynchronizationBehaviourCheckbox.CheckedChanged += new System.EventHandler(overrideSynchronizationBehaviourCheckbox_CheckedChanged);
            // From here on, the synchronization loader skips its one-time value list setup.
            _loaded = true;
        }

        /// <summary>
        /// This runs at load and again from the override handler. While override is off, the
        /// Disable checkbox is greyed out but still shows the stored DisableIntegration value.
        /// </summary>
        private void _loadGeneralConfiguration()
        {
            overrideGeneralCheckbox.Enabled = CurrentConfiguration.General.CanOverride;
            overrideGeneralCheckbox.Checked = CurrentConfiguration.General.IsOverriding;
            // The Disable checkbox can be changed only while the general settings are overridden.
            // CanOverride governs only the override checkbox itself.
            disableIntegrationCheckbox.Enabled = CurrentConfiguration.General.IsOverriding;
            disableIntegrationCheckbox.Checked = CurrentConfiguration.General.DisableIntegration;
        }

        /// <summary>
        /// This runs at load and after every synchronization or master change. It re-reads every
        /// synchronization control from CurrentConfiguration, so the screen always follows the
        /// in-memory configuration.
        /// </summary>
        private void _loadSynchronizationConfiguration()
        {
            overrideSynchronizationBehaviourCheckbox.Enabled = CurrentConfiguration.Synchronization.Behaviour.CanOverride;
            this.overrideSynchronizationBehaviourCheckbox.Checked = CurrentConfiguration.Synchronization.Behaviour.IsOverriding;
            // Like the general tab, Disable can be changed only while the behaviour settings are
            // overridden, whatever CanOverride says.
            this.DisableSynchronizationCheckbox.Enabled = CurrentConfiguration.Synchronization.Behaviour.IsOverriding;
            this.DisableSynchronizationCheckbox.Checked = CurrentConfiguration.Synchronization.Behaviour.DisableSynchronization;
            // The behaviours grid and reset button are usable only while overriding. Edit buttons
            // are always drawn in that state and otherwise only while a cell is being edited.
            synchronizationEventBehavioursGrid.Enabled = CurrentConfiguration.Synchronization.Behaviour.IsOverriding;
            synchronizationEventBehavioursGrid.RootTable.Columns["SynchronizationBehaviour"].EditButtonDisplayMode = CurrentConfiguration.Synchronization.Behaviour.IsOverriding ? CellButtonDisplayMode.DefaultButton : CellButtonDisplayMode.OnlyIfEditing;
            // The grid is given the configuration's own SynchronizationEvents collection as its
            // source. Refetch then makes it re-read the rows after the source is assigned again.
            synchronizationEventBehavioursGrid.DataSource = CurrentConfiguration.Synchronization.Behaviour.SynchronizationEvents;
            synchronizationEventBehavioursGrid.Refetch();
            resetButton.Enabled = CurrentConfiguration.Synchronization.Behaviour.IsOverriding;
            // _loaded is false throughout _loadConfiguration, so this block runs during the
            // initial load and is skipped on reloads triggered later by the checkboxes and master
            // buttons.
            if (!_loaded)
            {
                // Do one-time setup of grid.
                var behavioursColumn = synchronizationEventBehavioursGrid.RootTable.Columns["SynchronizationBehaviour"];
                behavioursColumn.HasValueList = true;
                var valueListItems = behavioursColumn.ValueList;
                // The value list is cleared before the three behaviours are added, so running this
                // block again does not duplicate entries.
                valueListItems.Clear();
                valueListItems.Add(new GridEXValueListItem(SynchronizationBehaviour.Accept, Language.GetLocalizedString("SynchronizationBehaviour.Accept")));
                valueListItems.Add(new GridEXValueListItem(SynchronizationBehaviour.Prompt, Language.GetLocalizedString("SynchronizationBehaviour.Prompt")));
                valueListItems.Add(new GridEXValueListItem(SynchronizationBehaviour.Reject, Language.GetLocalizedString("SynchronizationBehaviour.Reject")));
                // Sorting compares the localized display text rather than the underlying
                // SynchronizationBehaviour values.
                behavioursColumn.CompareTarget = Janus.Windows.GridEX.ColumnCompareTarget.Text;
            }

            overrideMasterProvidersCheckbox.Enabled = CurrentConfiguration.Synchronization.SynchronizationMasters.CanOverride;
            this.overrideMasterProvidersCheckbox.Checked = CurrentConfiguration.Synchronization.SynchronizationMasters.IsOverriding;
            masterServiceProvidersGrid.Enabled = CurrentConfiguration.Synchronization.SynchronizationMasters.IsOverriding;
            // The masters grid shows the live PrimaryServiceProviders list that the New and Edit
            // handlers change.
            masterServiceProvidersGrid.DataSource = CurrentConfiguration.Synchronization.SynchronizationMasters.PrimaryServiceProviders;
            masterServiceProvidersGrid.Refetch();
            // Clearing the selection makes the Edit state computed below false. After every
            // reload, Edit stays disabled until the user selects a row again.
            masterServiceProvidersGrid.SelectedItems.Clear();
            if (masterServiceProvidersGrid.Enabled)
            {
                // Allow at most two masters
                newMasterProvider.Enabled = CurrentConfiguration.Synchronization.SynchronizationMasters.PrimaryServiceProviders.Count < 2;
                // Group and header rows carry no Provider, so only a record row may enable Edit.
                editMasterProvider.Enabled = masterServiceProvidersGrid.SelectedItems.Count > 0 && masterServiceProvidersGrid.SelectedItems[0].RowType == RowType.Record;
            }
            else
            {
                // When the masters are not overridden, neither button can be used, whatever the
                // list holds.
                newMasterProvider.Enabled = false;
                editMasterProvider.Enabled = false;
            }
        }

        /// <summary>
        /// While handlers are attached, turning override off disables the Disable checkbox straight
        /// away, but DisableIntegration keeps its value.
        /// </summary>
        private void overrideGeneralCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // The value is written to the configuration first and then reloaded, so the dependent
            // controls follow the new override state.
            CurrentConfiguration.General.IsOverriding = overrideGeneralCheckbox.Checked;
            _loadGeneralConfiguration();
        }

        /// <summary>
        /// Only the flag is written. No other control depends on it, so no reload follows.
        /// </summary>
        private void disableIntegrationCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            CurrentConfiguration.General.DisableIntegration = disableIntegrationCheckbox.Checked;
        }

        /// <summary>
        /// The reload enables or disables the Disable checkbox, the behaviours grid and the reset
        /// button from the new override flag.
        /// </summary>
        private void overrideSynchronizationBehaviourCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            CurrentConfiguration.Synchronization.Behaviour.IsOverriding = overrideSynchronizationBehaviourCheckbox.Checked;
            _loadSynchronizationConfiguration();
        }

        /// <summary>
        /// The reload re-reads every synchronization control, including the masters grid, even
        /// though only this flag changed.
        /// </summary>
        private void DisableSynchronizationCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            CurrentConfiguration.Synchronization.Behaviour.DisableSynchronization = DisableSynchronizationCheckbox.Checked;
            _loadSynchronizationConfiguration();
        }

        private void overrideMasterProvidersCheckbox_CheckedChanged(object sender, System.EventArgs e)
        {
            // Reloading reapplies the grid's enabled state and the New and Edit rules from the new
            // override flag.
            CurrentConfiguration.Synchronization.SynchronizationMasters.IsOverriding = overrideMasterProvidersCheckbox.Checked;
            _loadSynchronizationConfiguration();
        }

        private void resetButton_Click(object sender, System.EventArgs e)
        {
            // The identifier changes only if the user answers Yes. No leaves the configuration as
            // it is.
            if (MoreDetailsMessageBox.Show(this, MessageBoxText.AskForResetSynchronizationBehaviour, MessageBoxExpandedText.AskForResetSynchronizationBehaviour, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxButtons.YesNo, null, null) == System.Windows.Forms.DialogResult.Yes)
            {
                // A fresh GUID replaces the stored identifier, so it equals no earlier value. The
                // change sits in the in-memory configuration and is persisted only through the OK
                // button.
                CurrentConfiguration.Synchronization.Behaviour.LastKnownStateIdentifier = Guid.NewGuid().ToString();
            }
        }

        /// <summary>
        /// Load runs once per dialog instance before it is first shown, which is what lets
        /// _loadConfiguration attach its handlers only once.
        /// </summary>
        private void OptionsDialog_Load(object sender, System.EventArgs e)
        {
            _loadConfiguration();
        }

        /// <summary>
        /// Examples: Debug true and GAC true gives the debug icon and red text; Debug false and GAC
        /// true gives the GAC icon; both false gives the plain assembly icon.
        /// </summary>
        private void LoadedAssembliesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                AssemblyInfo info = (AssemblyInfo)e.Row.DataRow;
                // The icon shows one state only, with Debug taking precedence over GAC. A row that
                // is both also gets the red text style below.
                if (info.Debug)
                {
                    e.Row.Cells[0].Image = Resources.GetImage("Assembly_Debug");
                }
                else if (info.GAC)
                {
                    e.Row.Cells[0].Image = Resources.GetImage("Assembly_GAC");
                }
                else
                {
                    e.Row.Cells[0].Image = Resources.GetImage("Assembly");
                }
                if (info.Debug && info.GAC)
                {
                    // Only the first cell gets the red style. The other columns of the row keep
                    // the grid's normal formatting.
                    e.Row.Cells[0].FormatStyle = _GACDebugAssembly;
                }
            }
        }

        /// <summary>
        /// This uses the same record-row rule as the synchronization loader, so Edit follows the
        /// selection between reloads.
        /// </summary>
        private void masterServiceProvidersGrid_SelectionChanged(object sender, System.EventArgs e)
        {
            editMasterProvider.Enabled = masterServiceProvidersGrid.SelectedItems.Count > 0 && masterServiceProvidersGrid.SelectedItems[0].RowType == RowType.Record;
        }

        private void editMasterProvider_Click(object sender, System.EventArgs e)
        {
            // This relies on Edit being enabled only while a record row is selected. Without that,
            // SelectedItems[0] or the cast would fail.
            Provider providerInGrid = (Provider)masterServiceProvidersGrid.SelectedItems[0].GetRow().DataRow;
            // The position is looked up in the configuration list so the edited result can replace
            // the entry at that position.
            int index = CurrentConfiguration.Synchronization.SynchronizationMasters.PrimaryServiceProviders.IndexOf(providerInGrid);
            // If the row's Provider is no longer in the list, nothing is replaced, but the grid is
            // still reloaded.
            if (index > -1)
            {
                // The editor gets its services list from a new call to the configuration provider
                // rather than from CurrentProviders, so unsaved edits on the Providers tab are not
                // passed in.
                providerInGrid = EditMasterProvider.Edit((Provider)masterServiceProvidersGrid.SelectedItems[0].GetRow().DataRow, (ProviderServiceList)_configurationProvider.GetProviderServices(), this, this.Icon);
                // Whatever the editor returns is stored at the original index, replacing the
                // selected provider.
                CurrentConfiguration.Synchronization.SynchronizationMasters.PrimaryServiceProviders[index] = providerInGrid;
            }
            // The reload refreshes the grid, clears the selection and so disables Edit again.
            _loadSynchronizationConfiguration();
        }

        private void newMasterProvider_Click(object sender, System.EventArgs e)
        {
            // Passing null asks the editor for a new provider. A null result means nothing is
            // added.
            Provider provider = null;
            // The services list comes from the configuration provider, as it does in the Edit
            // handler.
            provider = EditMasterProvider.Edit(provider, (ProviderServiceList)_configurationProvider.GetProviderServices(), this, this.Icon);
            if (provider != null)
            {
                CurrentConfiguration.Synchronization.SynchronizationMasters.PrimaryServiceProviders.Add(provider);
            }
            // The reload runs even when nothing was added, and it re-checks the two-master limit
            // for New.
            _loadSynchronizationConfiguration();
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            // The loop repeats both writes until both succeed or the user picks anything but
            // Retry. A retry calls SetSystemConfiguration again even if only SetProviderServices
            // failed.
            bool retry = true;
            while (retry)
            {
                try
                {
                    // The system configuration is always written before the services list. If the
                    // first write throws, the second is not attempted in that pass.
                    _configurationProvider.SetSystemConfiguration(_currentConfiguration);
                    _configurationProvider.SetProviderServices(_currentProviderServices);
                    // This is reached only when both writes returned without throwing.
                    _configurationSaved = true;
                    retry = false;
                }
                catch (Exception exception)
                {
                    // Any result other than Retry ends the loop, for example Cancel or closing the
                    // box. _configurationSaved then stays false.
                    if (System.Windows.Forms.MessageBox.Show(exception.Message, "Could not save configuration", System.Windows.Forms.MessageBoxButtons.RetryCancel, System.Windows.Forms.MessageBoxIcon.Error) != System.Windows.Forms.DialogResult.Retry)
                    {
                        retry = false;
                    }
                }
            }
            // The dialog closes with DialogResult.OK even when the user abandoned a failed save.
            // Callers must read ConfigurationSaved to learn whether anything was stored.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            // Setting DialogResult on a modal dialog already ends it. Close ends a dialog that was
            // shown without ShowDialog.
            this.Close();
        }

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            // This flag tells the caller that nothing from this session was stored.
            _configurationSaved = false;
            // The returned configuration is not kept. The dialog's edited copies are dropped when
            // it closes.
            _configurationProvider.GetSystemConfiguration(true); // Reload config manager
            // The Cancel button also carries DialogResult.Cancel from the designer, and this line
            // repeats it in code.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Both buttons are disabled first and re-enabled only for exactly one selected record.
        /// Properties needs only that, while Unload also needs a proxy manager that reports
        /// IsLoaded.
        /// </summary>
        private void providerServicesGrid_SelectionChanged(object sender, System.EventArgs e)
        {
            unloadButton.Enabled = false;
            providerPropertiesButton.Enabled = false;
            if (providerServicesGrid.SelectedItems.Count == 1 && providerServicesGrid.SelectedItems[0].RowType == RowType.Record)
            {
                ProviderService service = (ProviderService)providerServicesGrid.SelectedItems[0].GetRow().DataRow;
                // A null proxy manager means the service has no running proxy, so only Properties
                // becomes available.
                var proxyManager = (ProxyManagerBase)_integrationManager.GetProxyManager(service, false);
                if (proxyManager != null && proxyManager.IsLoaded)
                {
                    unloadButton.Enabled = true;
                }
                providerPropertiesButton.Enabled = true;
            }
        }

        private void providerServicesGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                ProviderService service = (ProviderService)e.Row.DataRow;
                var proxyManager = (ProxyManagerBase)_integrationManager.GetProxyManager(service, false);
                // The icon name is built from the target domain. A domain "X" gives the image name
                // "X 16", and "Blank 16" is passed as the second name.
                e.Row.Cells[0].Image = Resources.GetImage(service.TargetApplicationDomain + " 16", "Blank 16");
                // There are three states: loaded gives a loaded icon and tooltip, unloaded gives
                // an unloaded icon and tooltip, and no proxy manager leaves the Status cell
                // without an image.
                if (proxyManager != null)
                {
                    if (proxyManager.IsLoaded)
                    {
                        e.Row.Cells["Status"].Image = Resources.GetImage("ProviderLoaded");
                        e.Row.Cells["Status"].ToolTipText = "Provider loaded and running.";
                    }
                    else
                    {
                        e.Row.Cells["Status"].Image = Resources.GetImage("ProviderUnloaded");
                        e.Row.Cells["Status"].ToolTipText = "Provider has been unloaded.";
                    }
                }
                else
                {
                    e.Row.Cells["Status"].Image = null;
                }
                // Only the displayed Text is localized, while the cell Value keeps the raw service
                // name. A null Value would throw here.
                e.Row.Cells["Service"].Text = Language.GetLocalizedString("IntegrationService.", e.Row.Cells["Service"].Value.ToString());
            }
        }

        private void masterServiceProvidersGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                Provider provider = (Provider)e.Row.DataRow;
                // A null result means no provider service matches this master's service and
                // instance identifier.
                ProviderServiceBase service = _integrationManager.GetProviderService(provider.Service, provider.InstanceIdentifier);
                // Colorize if error
                e.Row.Cells[0].Image = Resources.GetImage(provider.TargetApplicationDomain + " 16", "Blank 16");
                // A master whose provider service cannot be found gets a disabled icon, a tooltip
                // and grey text in both columns. The style is copied from the row style so the
                // rest of the formatting is kept.
                if (service == null)
                {
                    // The domain icon set just above is replaced by its disabled version.
                    e.Row.Cells[0].Image = Resources.GetDisabledImage(e.Row.Cells[0].Image, false);
                    e.Row.Cells[0].ToolTipText = provider.TargetApplicationDomain + " is not installed";
                    GridEXFormatStyle greyTextStyle = new GridEXFormatStyle(e.Row.GridEX.RootTable.RowFormatStyle);
                    greyTextStyle.ForeColor = SystemColors.GrayText;
                    e.Row.Cells["TargetApplicationDomain"].FormatStyle = greyTextStyle;
                    e.Row.Cells["Service"].FormatStyle = greyTextStyle;
                }
                // Localize
                e.Row.Cells["Service"].Text = Language.GetLocalizedString("IntegrationService.", e.Row.Cells["Service"].Value.ToString());
            }
        }

        private void synchronizationEventBehavioursGrid_FormattingRow(object sender, RowLoadEventArgs e)
        {
            if (e.Row.RowType == RowType.Record)
            {
                // The raw event name is shown under the "SynchronizationType." prefix lookup. The
                // cell Value is not changed, so binding is not affected.
                e.Row.Cells["EventName"].Text =
                    Language.GetLocalizedString("SynchronizationType.", e.Row.Cells["EventName"].Value.ToString());
            }
        }

        private void unloadButton_Click(object sender, System.EventArgs e)
        {
            // The selection and load state are checked again here because they may have changed
            // since the button was enabled.
            if (providerServicesGrid.SelectedItems.Count == 1 && providerServicesGrid.SelectedItems[0].RowType == RowType.Record)
            {
                ProviderService service = (ProviderService)providerServicesGrid.SelectedItems[0].GetRow().DataRow;
                var proxyManager = (ProxyManagerBase)_integrationManager.GetProxyManager(service, false);
                if (proxyManager != null && proxyManager.IsLoaded)
                {
                    // Only a loaded proxy is cleared. After this, FormattingRow finds IsLoaded
                    // false for the row and shows the unloaded icon.
                    proxyManager.ClearProxy();
                }
            }
            // Refresh repaints the grid so the status column can pick up the unloaded state.
            providerServicesGrid.Refresh();
        }

        private void helpButton_Click(object sender, System.EventArgs e)
        {
            // The topic follows the selected tab. For example, the About tab opens
            // "Integration.OptionsDialog.AboutIntegrationTab".
            HelpFile.ShowTopic(this, CurrentHelpTopic);
        }

        private void providerPropertiesButton_Click(object sender, System.EventArgs e)
        {
            // This relies on Properties being enabled only while exactly one record row is
            // selected. Otherwise the index or the cast would fail.
            ProviderService providerInGrid = (ProviderService)providerServicesGrid.SelectedItems[0].GetRow().DataRow;
            // The edited object is written back at the same index. Refetch then re-reads the list
            // so the grid shows the change.
            int index = CurrentProviders.IndexOf(providerInGrid);
            if (index > -1)
            {
                // The editor's result replaces the entry in the dialog's copy. It reaches storage
                // only when OK saves CurrentProviders.
                providerInGrid = ProviderServiceProperties.EditProperties(providerInGrid, this, this.Icon);
                CurrentProviders[index] = providerInGrid;
            }
            providerServicesGrid.Refetch();
        }
        #endregion

        /// <summary>
        /// VisibleChanged fires when the dialog is hidden as well as shown, so the check keeps
        /// focus from moving while it closes.
        /// </summary>
        private void OptionsDialog_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // When the dialog is shown, focus always starts on the first General tab control.
                overrideGeneralCheckbox.Select();
            }
        }

        private void uiTabPage3_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// This repeats the constructor's help setup so that F1 opens the topic for the page now
        /// selected.
        /// </summary>
        private void optionsTabs2_SelectedTabChanged(object sender, Janus.Windows.UI.Tab.TabEventArgs e)
        {
            F1Help.SetHelpKeyword(this, CurrentHelpTopic);
            HelpFile.SetupFormHelp(this, F1Help);
        }

        /// <summary>
        /// This is the row type for the loaded-assemblies grid. Its properties are read by name
        /// through data binding.
        /// </summary>
        public class AssemblyInfo
        {
            private string _name;
            private string _version;
            private string _codeBase;
            private bool _gac;
            private bool _debug;

            public string Name
            {
                get
                {
                    return _name;
                }
                set
                {
                    _name = value;
                }
            }

            public string Version
            {
                get
                {
                    return _version;
                }
                set
                {
                    _version = value;
                }
            }

            public string CodeBase
            {
                get
                {
                    return _codeBase;
                }
                set
                {
                    _codeBase = value;
                }
            }

            /// <summary>
            /// This comes from Assembly.GlobalAssemblyCache. It chooses the GAC icon when Debug is
            /// false.
            /// </summary>
            public bool GAC
            {
                get
                {
                    return _gac;
                }
                set
                {
                    _gac = value;
                }
            }

            /// <summary>
            /// This is true only when a DebuggableAttribute with the JIT optimizer disabled is
            /// present. It takes precedence over GAC when the icon is chosen.
            /// </summary>
            public bool Debug
            {
                get
                {
                    return _debug;
                }
                set
                {
                    _debug = value;
                }
            }
        }
    }
}
