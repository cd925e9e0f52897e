/*
 * Shows a dialog that lists each change-list item of a synchronization message alongside the local
 * entities matched to it, plus a "create new" choice, and writes the user's choices back into the
 * same message object. The constructor takes a serialized snapshot of the change list, builds one
 * ResolutionListItem per ChangeListItem, and then subscribes to the list's events. Each resolution
 * change copies the row's choice into its ChangeListItem and recomputes whether OK is enabled.
 * Opening a match shows a comparison dialog whose diff data is kept on that match. OK writes the
 * selected diff values into the message's entities by reflection, while Cancel restores the
 * snapshot.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;


using Garrirel.Integration.Framework;
using Garrirel.Integration.Framework.Base;
using Garrirel.Integration.Framework.Localization;
using Garrirel.Integration.Common;
using Garrirel.Integration.Framework.Functions;
using Garrirel.Integration.Common.Metadata;
using Garrirel.Integration.Common.Messages;
using Garrirel.Integration.Common.Xps.DomainModel;
using Garrirel.Integration.Common.Xps.DomainModel.Interfaces;
using Garrirel.Integration.Common.AccountingData;
using Garrirel.UI;

namespace Garrirel.Integration.Client.UI
{
	/// <summary>
	/// Dialog for resolving incoming entities against matching local entities.
	/// </summary>
	public class ResolveList : System.Windows.Forms.Form
	{
		private Garrirel.UI.Panel buttonPanel;
		private Janus.Windows.EditControls.UIButton helpButton;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label1;
		private Garrirel.UI.Panel topPanel;
		private Janus.Windows.EditControls.UIButton cancelButton;
		private Janus.Windows.EditControls.UIButton okButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Disposing the designer container also releases the image lists that were created with
		/// it, before the base form is disposed.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code

		private System.Windows.Forms.ImageList changeListIcons;
		private System.Windows.Forms.HelpProvider F1Help;
		private System.Windows.Forms.ImageList EntityIcons;
		private System.Windows.Forms.CheckBox DEBUG_showlowrelevance;
		private Garrirel.UI.ControlPanel DataPanel;
		private Garrirel.UI.ResolutionList Resolutions;

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( ResolveList ) );
			this.changeListIcons = new System.Windows.Forms.ImageList( this.components );
			this.buttonPanel = new Garrirel.UI.Panel();
			this.DEBUG_showlowrelevance = new System.Windows.Forms.CheckBox();
			this.helpButton = new Janus.Windows.EditControls.UIButton();
			this.cancelButton = new Janus.Windows.EditControls.UIButton();
			this.okButton = new Janus.Windows.EditControls.UIButton();
			this.topPanel = new Garrirel.UI.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.F1Help = new System.Windows.Forms.HelpProvider();
			this.EntityIcons = new System.Windows.Forms.ImageList( this.components );
			this.DataPanel = new Garrirel.UI.ControlPanel();
			this.Resolutions = new Garrirel.UI.ResolutionList();
			this.buttonPanel.SuspendLayout();
			this.topPanel.SuspendLayout();
			this.DataPanel.SuspendLayout();
			this.SuspendLayout();
			//
			// changeListIcons
			//
			this.changeListIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.changeListIcons.ImageSize = new System.Drawing.Size( 16, 16 );
			this.changeListIcons.TransparentColor = System.Drawing.Color.Transparent;
			//
			// buttonPanel
			//
			this.buttonPanel.Anchor = ( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.buttonPanel.BackColor = System.Drawing.Color.Transparent;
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
			this.buttonPanel.Controls.Add( this.DEBUG_showlowrelevance );
			this.buttonPanel.Controls.Add( this.helpButton );
			this.buttonPanel.Controls.Add( this.cancelButton );
			this.buttonPanel.Controls.Add( this.okButton );
			this.buttonPanel.Location = new System.Drawing.Point( 8, 288 );
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size( 776, 40 );
			this.buttonPanel.TabIndex = 18;
			this.buttonPanel.Tag = "ButtonPanel";
			this.buttonPanel.UseBackColorForGroove = false;
			this.buttonPanel.UseBackgroundOverlay = false;
			//
			// DEBUG_showlowrelevance
			//
			this.DEBUG_showlowrelevance.Location = new System.Drawing.Point( 0, 8 );
			this.DEBUG_showlowrelevance.Name = "DEBUG_showlowrelevance";
			this.DEBUG_showlowrelevance.Size = new System.Drawing.Size( 240, 24 );
			this.DEBUG_showlowrelevance.TabIndex = 22;
			this.DEBUG_showlowrelevance.Text = "Show Low-Relevance Items [DEBUG]";
			this.DEBUG_showlowrelevance.Visible = false;
			//
			// helpButton
			//
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.Location = new System.Drawing.Point( 696, 8 );
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size( 80, 24 );
			this.helpButton.TabIndex = 21;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler( this.helpButton_Click );
			//
			// cancelButton
			//
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point( 608, 8 );
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size( 80, 24 );
			this.cancelButton.TabIndex = 20;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler( this.cancelbutton_Click );
			//
			// okButton
			//
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.okButton.Enabled = false;
			this.okButton.Location = new System.Drawing.Point( 520, 8 );
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size( 80, 24 );
			this.okButton.TabIndex = 19;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler( this.okbutton_Click );
			//
			// topPanel
			//
			this.topPanel.BackColor = System.Drawing.Color.White;
			this.topPanel.BackgroundOverlay.Color1 = System.Drawing.Color.White;
			this.topPanel.BackgroundOverlay.Color2 = System.Drawing.Color.WhiteSmoke;
			this.topPanel.BackgroundOverlay.Opacity = 128;
			this.topPanel.BorderColor = System.Drawing.Color.Black;
			this.topPanel.Borders.All = false;
			this.topPanel.Borders.Bottom = true;
			this.topPanel.Borders.Left = false;
			this.topPanel.Borders.Right = false;
			this.topPanel.Borders.Top = false;
			this.topPanel.BorderStyle = Garrirel.UI.BorderStyle.Groove;
			this.topPanel.Controls.Add( this.label2 );
			this.topPanel.Controls.Add( this.label1 );
			this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.topPanel.Location = new System.Drawing.Point( 0, 0 );
			this.topPanel.Name = "topPanel";
			this.topPanel.Size = new System.Drawing.Size( 792, 56 );
			this.topPanel.TabIndex = 22;
			this.topPanel.Tag = "HeaderPanel";
			this.topPanel.UseBackColorForGroove = false;
			this.topPanel.UseBackgroundOverlay = false;
			//
			// label2
			//
			this.label2.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.label2.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.label2.Location = new System.Drawing.Point( 8, 8 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 776, 16 );
			this.label2.TabIndex = 14;
			this.label2.Text = "Title";
			//
			// label1
			//
			this.label1.Anchor = ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.label1.Location = new System.Drawing.Point( 8, 24 );
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size( 776, 30 );
			this.label1.TabIndex = 13;
			this.label1.Text = "Description";
			//
			// EntityIcons
			//
			this.EntityIcons.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.EntityIcons.ImageSize = new System.Drawing.Size( 16, 16 );
			this.EntityIcons.ImageStream = ( (System.Windows.Forms.ImageListStreamer)( resources.GetObject( "EntityIcons.ImageStream" ) ) );
			this.EntityIcons.TransparentColor = System.Drawing.Color.Transparent;
			//
			// DataPanel
			//
			this.DataPanel.Anchor = ( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom ) | System.Windows.Forms.AnchorStyles.Left ) | System.Windows.Forms.AnchorStyles.Right );
			this.DataPanel.AutoScroll = true;
			this.DataPanel.BackColor = System.Drawing.SystemColors.Window;
			this.DataPanel.BackgroundOverlay.Color1 = System.Drawing.Color.White;
			this.DataPanel.BackgroundOverlay.Color2 = System.Drawing.Color.WhiteSmoke;
			this.DataPanel.BackgroundOverlay.Opacity = 128;
			this.DataPanel.BorderColor = System.Drawing.Color.Black;
			this.DataPanel.Borders.All = true;
			this.DataPanel.Borders.Bottom = true;
			this.DataPanel.Borders.Left = true;
			this.DataPanel.Borders.Right = true;
			this.DataPanel.Borders.Top = true;
			this.DataPanel.BorderStyle = Garrirel.UI.BorderStyle.Control;
			this.DataPanel.Controls.Add( this.Resolutions );
			this.DataPanel.Location = new System.Drawing.Point( 8, 64 );
			this.DataPanel.Name = "DataPanel";
			this.DataPanel.Size = new System.Drawing.Size( 776, 216 );
			this.DataPanel.TabIndex = 23;
			this.DataPanel.TabStop = true;
			this.DataPanel.UseBackColorForGroove = false;
			this.DataPanel.UseBackgroundOverlay = false;
			//
			// Resolutions
			//
			this.Resolutions.Dock = System.Windows.Forms.DockStyle.Top;
			this.Resolutions.Location = new System.Drawing.Point( 0, 0 );
			this.Resolutions.MatchesFont = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.Resolutions.Name = "Resolutions";
			this.Resolutions.NotResolvedFont = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.Resolutions.NotResolvedTitle = null;
			this.Resolutions.PotentialMatchesTitle = null;
			this.Resolutions.ResolvedIcon = ( (System.Drawing.Icon)( resources.GetObject( "Resolutions.ResolvedIcon" ) ) );
			this.Resolutions.ResolvedMatchFont = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.Resolutions.ResolvedTitlePrefix = null;
			this.Resolutions.Size = new System.Drawing.Size( 776, 31 );
			this.Resolutions.SubTitleFont = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.Resolutions.TabIndex = 0;
			this.Resolutions.TitleFont = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.Resolutions.UnresolvedIcon = ( (System.Drawing.Icon)( resources.GetObject( "Resolutions.UnresolvedIcon" ) ) );
			//
			// ResolveList
			//
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 14 );
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size( 792, 327 );
			this.Controls.Add( this.DataPanel );
			this.Controls.Add( this.buttonPanel );
			this.Controls.Add( this.topPanel );
			this.Font = new System.Drawing.Font( "Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (System.Byte)( 0 ) ) );
			this.F1Help.SetHelpKeyword( this, "Integration.ResolveList" );
			this.F1Help.SetHelpNavigator( this, System.Windows.Forms.HelpNavigator.Topic );
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size( 432, 320 );
			this.Name = "ResolveList";
			this.F1Help.SetShowHelp( this, true );
			this.ShowInTaskbar = false;
			this.Tag = "ResolveList";
			this.Text = "Title";
			this.buttonPanel.ResumeLayout( false );
			this.topPanel.ResumeLayout( false );
			this.DataPanel.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		public ResolveList()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// This is the caller's message object, which is edited in place: resolution changes write
		/// into its ChangeList items, and Cancel replaces its ChangeList.
		/// </summary>
		Garrirel.Integration.Common.Messages.EntitySynchronizationDataMessage _message = null;
		/// <summary>
		/// Serialized text of the change list as it was at construction; Cancel deserializes it
		/// into a fresh copy.
		/// </summary>
		string _originalChangelist = null;

		public ResolveList( ref EntitySynchronizationDataMessage message ) : this()
		{
			FormFiller.AutoLocalizeForm( this, this.components );
			Framework.Localization.HelpFile.SetupFormHelp( this, F1Help );
			this.Icon = Framework.Base.IntegrationManagerBase.Instance.GetUserContextProvider().ProductIcon;
			WindowStates.Current.RegisterForm( this );

			ThreadSafety.CheckIfBackground( "ResolveList (Constructor)" );

			#region Data

			//Store original changelist. We need to again serialize it to produce a string as opposed to simply copying it because we wish to keep
			//the original unaltered.
			_message = message;
			_originalChangelist = Serialization.Serialize( _message.ChangeList );

			Resolutions.ResolvedTitlePrefix = Language.GetLocalizedString( "ResolveList.Resolved" );
			Resolutions.PotentialMatchesTitle = Language.GetLocalizedString( "ResolveList.Potential" );
			Resolutions.NotResolvedTitle = Language.GetLocalizedString( "ResolveList.NotResolved" );

			foreach( ChangeListItem item in message.ChangeList )
			{
				// Each change item becomes one row, and the ChangeListItem itself is kept as the
				// row's Value so the event handlers can get back to it.
				ResolutionListItem resolution = new ResolutionListItem( item , item.Value , Language.GetLocalizedString( item.EntityType.ToString() ) );
				if( resolution.Title.Text == null || resolution.Title.Text == string.Empty )
				{
					resolution.Title.Text = "(un-named)";
				}

				// Only importing entities whose type and id both equal the item's supply
				// candidates. Each of their local ids is looked up in PracticeDomain, and ids that
				// return null are skipped without a row.
				foreach( ImportingEntity imported in message.MatchedEntities.ImportingEntities )
				{
					if( imported.EntityType == item.EntityType && imported.EntityId == item.EntityId )
					{
						foreach( LocalEntity local in imported.LocalEntities )
						{
							IDomainEntity localEntity = _message.MatchedEntities.PracticeDomain.GetDomainEntity( imported.EntityType , local.LocalId );
							if( localEntity != null )
							{
								string localEntityText = localEntity.ToString();
								if( localEntityText == null || localEntityText == string.Empty )
								{
									localEntityText = "(un-named)";
								}
								resolution.AddMatch( localEntity , localEntityText );
							}
						}
					}
				}

				// A null match value stands for creating a new entity. It is always added last,
				// after any real matches, and _ApplyResolution turns it into an empty LocalId.
				resolution.AddMatch( null , Language.GetLocalizedString( "ResolveList.CreateNew" ) );

				Resolutions.Items.Add( resolution );
			}

			Resolutions.LinkClicked += new Garrirel.UI.ResolutionList.ResolutionListLinkClickedEventHandler( Resolutions_LinkClicked );
			Resolutions.ResolutionStatusChanged += new Garrirel.UI.ResolutionList.ResolutionStatusEventHandler( Resolutions_ResolutionStatusChanged );

			#endregion
		}

		/// <summary>
		/// Opens the comparison for the row's entity, looked up by the change's EntityId, against
		/// the clicked match. The dialog's Data is loaded from the match's MatchData and saved back
		/// afterwards, so field selections persist between openings and are later used by
		/// ApplyMergeDataToXAPL.
		/// </summary>
		private void Resolutions_LinkClicked( object sender , ResolutionListLinkClickedEventArgs e )
		{
			ChangeListItem change = e.Item.Value as ChangeListItem;
			IDomainEntity local = _message.MatchedEntities.PracticeDomain.GetDomainEntity( change.EntityType , change.EntityId );
			IDomainEntity remote = e.Match.Value as IDomainEntity;
			using( EntityComparison diff = new EntityComparison( _message , local , remote ) )
			{
				diff.Data = e.Match.MatchData as DiffListData;
				diff.EntitiesMatch = e.Item.ResolvedMatch == e.Match;
				bool lastMatch = diff.EntitiesMatch;
				diff.ShowDialog( this );
				e.Match.MatchData = diff.Data;

				if( diff.EntitiesMatch )
				{
					e.Item.ResolvedMatch = e.Match;
				}
				else
				{
					// The resolution is cleared only if this match was the resolved one before the
					// dialog opened. Declining a different match leaves an existing resolution
					// intact.
					if( lastMatch == true )
					{
						e.Item.ResolvedMatch = null;
					}
				}
			}
		}

		/// <summary>
		/// The item is applied before the form is set up, because _setupForm reads Resolution from
		/// the ChangeListItems rather than from the rows.
		/// </summary>
		private void Resolutions_ResolutionStatusChanged( object sender , ResolutionStatusEventArgs e )
		{
			_ApplyResolution( e.Item );
			_setupForm();
		}

		/// <summary>
		/// OK is disabled as soon as one high-relevance item is still unresolved. For example, a
		/// list of a resolved High item and an unresolved Low item enables OK, while any unresolved
		/// High item disables it. An empty change list enables it.
		/// </summary>
		private void _setupForm()
		{
			foreach( ChangeListItem item in _message.ChangeList )
			{
				if( item.Resolution == EntityResolution.Unresolved && item.Relevance == Relevance.High )
				{
					okButton.Enabled = false;
					return;
				}
			}
			okButton.Enabled = true;
		}

		private void okbutton_Click( object sender , EventArgs e )
		{
			// The merge runs before closing, so the message entities already carry the chosen
			// values when the caller sees DialogResult.OK.
			ApplyMergeDataToXAPL();

			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void cancelbutton_Click( object sender , EventArgs e )
		{
			// Don't submit any requested changes 
			_message.ChangeList = (ChangeList)Serialization.Deserialize( typeof( ChangeList ) , _originalChangelist );
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		private void helpButton_Click( object sender , EventArgs e )
		{
			HelpFile.ShowTopic( this , "Integration.ResolveList" );
		}

		private void _ApplyResolutions()
		{
			foreach( ResolutionListItem item in Resolutions.Items )
			{
				_ApplyResolution( item );
			}
		}

		/// <summary>
		/// Three outcomes are possible: resolved to a local entity stores that entity's EntityID,
		/// resolved to the create-new choice stores an empty string, and unresolved stores null.
		/// </summary>
		private void _ApplyResolution( ResolutionListItem item )
		{
			ChangeListItem change = item.Value as ChangeListItem;
			if( item.Resolved )
			{
				//Create resolution
				IDomainEntity local = item.ResolvedValue as IDomainEntity;
				if( local != null )
				{
					change.LocalId = local.EntityID;
				}
				else
				{
					change.LocalId = string.Empty;
				}
				change.Resolution = EntityResolution.Resolved;
			}
			else
			{
				//Expediente 000808
				//No se reinicializaba el campo LocalId por lo que no se inyectaba el paciente correctamente cuando se creaba uno nuevo de lo ntraido desde XPS
				//Se reinicializa a vacio para que se busque la correspondencia o se cree un nuevo paciente/profesional/...
				//Dada la definicion de MetadataItem.LocalId como string; entiendo que puede ser null
				change.LocalId = null;
				change.Resolution = EntityResolution.Unresolved;
			}
		}

		/// <summary>
		/// Only rows whose resolved match has diff data are merged, so a match that was never
		/// opened in the comparison dialog contributes nothing. A cell is written only if it is
		/// compared, selectable, different and has a non-null selected value. Each entity property
		/// is set by name.
		/// </summary>
		private void ApplyMergeDataToXAPL()
		{
			foreach( ResolutionListItem item in Resolutions.Items )
			{
				if( item.ResolvedMatch != null && item.ResolvedMatch.MatchData != null )
				{
					ChangeListItem change = item.Value as ChangeListItem;
					IDomainEntity entity = _message.GetEntity( new EntityIdentifier( change.EntityType , change.EntityId ) );
					DiffListData list = item.ResolvedMatch.MatchData as DiffListData;
					if( list != null && entity != null )
					{
						foreach( Garrirel.UI.DiffListRow row in list.Rows )
						{
							if( row.Compare && row.AllowSelect && row.ValuesDiffer )
							{
								try
								{
									if( row.SelectedValue != null )
									{
										entity.GetType().InvokeMember( row.Property , System.Reflection.BindingFlags.SetProperty , null , entity , new object[] { row.SelectedValue } );
									}
								}
								catch( Exception ex )
								{
									// The failure is logged per row, together with the property,
									// value and entity type, and the loop continues with the
									// remaining rows.
									Log.Exception( this , "ApplyMergeDataToXAPL" , EventType.Error , "Failed to set value property of DomainEntity" , ex , new object[] { row.Property , row.SelectedValue , entity.DomainEntityType } );
								}
							}
						}
					}
				}
			}
		}
	}
}
