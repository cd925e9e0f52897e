/*
 * A DevExpress TreeList subclass that applies a fixed look when its handle is created, offers its
 * own right-click column menu, and saves and restores column layout. Layout has two stores. An
 * INI-style file (FileName, found by FindingFileName) holds "[Default - template]" and
 * "[template]" sections with view flags and one line per column. A GridSettings database table
 * holds a serialized layout per staff ID and grid name. strTemplateName and strFileName are shared
 * between calls. ResetGridSettings and ClearDefaultGridSettings only work on the template last
 * passed to a load method, so one of those must run first.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraGrid.Views.Grid;

namespace Relate.Controls
{
	/// <summary>
	/// The grid's look is set in OnCreateControl rather than the constructor, so it overrides
	/// designer settings each time the control is created.
	/// </summary>
	public class RelateTreeList : DevExpress.XtraTreeList.TreeList
	{
		
		/// <summary>
		/// Designer container; it is disposed only when Dispose is called with disposing set to
		/// true.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Name of the settings file, searched for under the application startup folder. The
		/// constructor sets it to "GridSettings.ini". An empty string turns off every file-based
		/// load, save, clear and reset, because each of them returns early on "".
		/// </summary>
		[Category("Relate")]
		public string FileName 
		{
			get {return m_filename;}
			set {m_filename = value;}
		}
		private string m_filename = "";

		/// <summary>
		/// Full path of the settings file. The load methods fill it from FindingFileName. The save,
		/// clear and reset methods fall back to StartupPath plus FileName while it is still "".
		/// </summary>
		private string strFileName = "";
		/// <summary>
		/// Template most recently passed to LoadGridSettings, LoadDefaultGridSettings or
		/// LoadGridSettingsOld. ClearDefaultGridSettings and ResetGridSettings act on this name,
		/// not on an argument.
		/// </summary>
		private string strTemplateName = "";

		/// <summary>
		/// When false, OnMouseDown shows no custom column menu. The built-in column menu is also
		/// switched off in OnCreateControl, so the header then has no right-click menu at all.
		/// </summary>
		[Category("Relate")]
		public bool ShowColumnMenu 
		{
			get {return boolShowColumnMenu; }
			set {boolShowColumnMenu = value;}
		}
		private bool boolShowColumnMenu = true;


		public RelateTreeList()
		{
			InitializeComponent();

			// FileName is assigned after InitializeComponent, so a value the designer sets for it
			// is replaced here by the default name.
			FileName = "GridSettings.ini";
			//Set Control font 
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
		}


		/// <summary> 
		/// Clean up any resources being used.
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			// 
			// RelateTreeList
			// 
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.Name = "RelateTreeList";
			this.Size = new System.Drawing.Size(288, 160);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();

		}
		#endregion

		protected override void OnCreateControl()
		{
			base.OnCreateControl ();

			//---------------
			//Set Grid Property
			//---------------
			this.OptionsBehavior.MoveOnEdit = true;
			this.OptionsBehavior.ExpandNodeOnDrag = true;
			this.OptionsBehavior.ResizeNodes = true;
			this.OptionsBehavior.AutoSelectAllInEditor = true;
			this.OptionsBehavior.AutoNodeHeight = true;
			// The built-in column and footer menus are disabled; OnMouseDown supplies the
			// replacement column menu instead.
			this.OptionsMenu.EnableColumnMenu = false;
			this.OptionsMenu.EnableFooterMenu = false;
		
			this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Default;


			this.OptionsView.AutoWidth = true;
			this.OptionsView.ShowButtons = true;
			this.OptionsView.ShowColumns = true;
			this.OptionsView.ShowRoot = true;
			this.OptionsView.ShowVertLines = true;
			this.OptionsView.EnableAppearanceEvenRow = true;
			this.OptionsView.EnableAppearanceOddRow = false;

			//---------------
			//Set Grid Style
			//---------------
			//Reset Grid Appearance
			this.Appearance.FocusedRow.Reset();
			this.Appearance.FocusedCell.Reset();
			this.Appearance.HideSelectionRow.Reset();
			this.Appearance.SelectedRow.Reset();


			this.Appearance.FocusedCell.Options.UseBackColor = true;
			this.Appearance.FocusedCell.Options.UseForeColor =true;
			this.Appearance.FocusedCell.Options.UseFont =true;
			this.Appearance.HideSelectionRow.Options.UseBackColor = true;
			this.Appearance.HideSelectionRow.Options.UseForeColor =true;
			this.Appearance.HideSelectionRow.Options.UseFont =true;
			this.Appearance.SelectedRow.Options.UseBackColor = true;
			this.Appearance.SelectedRow.Options.UseForeColor =true;
			this.Appearance.SelectedRow.Options.UseFont =true;

			// Selected rows and the focused cell take their colours from the FocusedRow
			// appearance. That appearance is reset just above, so they get its default colours,
			// not any colour set at design time.
			this.Appearance.SelectedRow.BackColor = this.Appearance.FocusedRow.BackColor;
			this.Appearance.SelectedRow.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Appearance.SelectedRow.ForeColor = this.Appearance.FocusedRow.ForeColor;


			this.Appearance.FocusedCell.BackColor = this.Appearance.FocusedRow.BackColor;
			this.Appearance.FocusedCell.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);;
			this.Appearance.FocusedCell.ForeColor = Color.FromArgb(255,255,255);
			// When the control loses focus, the selected row is drawn light blue with white text.
			this.Appearance.HideSelectionRow.BackColor = Color.FromArgb(132,171,228);
			this.Appearance.HideSelectionRow.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);;
			this.Appearance.HideSelectionRow.ForeColor = Color.FromArgb(255,255,255);  //White
			this.Appearance.HideSelectionRow.Options.UseForeColor = true;
			this.Appearance.HideSelectionRow.Options.UseBackColor = true;

			// Captions are upper-cased in place, and empty captions are left alone.
			// LoadGridSettings does the same after a layout restore, because the restore can bring
			// back mixed-case captions.
			for (int i =0; i< this.Columns.Count; i++)	
			{
				if (this.Columns[i].Caption != "")
				{
					this.Columns[i].Caption = this.Columns[i].Caption.ToUpper();
				}
			}

			this.FullRowSelect();



		}


		private void FullRowSelect()
		{
		}

		/// <summary>
		/// The base handler runs first, then a right-click is hit-tested. A click on a column
		/// header builds a new RelateTreeListColumnMenu for that column and shows it at the click
		/// point. Clicks on nodes, the empty area or other buttons do nothing extra.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown (e);

			if(boolShowColumnMenu)
			{
				Point p = new Point(e.X, e.Y);
				TreeListHitInfo hitInfo = CalcHitInfo(p);

				if (e.Button == System.Windows.Forms.MouseButtons.Right)
				{
					if (hitInfo.HitInfoType == HitInfoType.Column)
					{
						RelateTreeListColumnMenu menuFunction = new RelateTreeListColumnMenu();
						menuFunction.InitMenu (hitInfo.Column, this, this);

						menuFunction.Show (this, hitInfo.MousePoint);
					}
				}
			}
		}


		/// <summary>
		/// After the base event is raised, every node cell's background is set to the FocusedRow
		/// back colour. This overrides any colour an event handler chose in the base call.
		/// </summary>
		protected override void RaiseCustomDrawNodeCell(CustomDrawNodeCellEventArgs e)
		{
			base.RaiseCustomDrawNodeCell (e);

			e.Appearance.BackColor = this.Appearance.FocusedRow.BackColor;

		}



		/// <summary>
		/// Applies the "[Default - template]" sections of the settings file. The first pass reads
		/// the flags and the hidden-column lines. The second pass reads "[Default -
		/// template-VisibleOrder]" and numbers the visible columns 0, 1, 2 in file order. A line
		/// naming an unknown column, or a width that is not an integer, throws. The catch then
		/// returns "" and leaves the columns changed so far as they are.
		/// </summary>
		private string LoadDefaultGridSettings(string strTemplate)	
		{
			try
			{				
				strTemplateName = strTemplate;

				// An empty FileName means no file store, so nothing is applied.
				if (this.FileName == "") return "";
				int index = 0;

				string strFieldName ="";
				string strFieldValue ="";
				string strFieldSort ="";

				// FindingFileName returns "" when no folder up the tree has the file. Opening ""
				// then throws, and the catch returns "".
				strFileName = RelateTreeList.FindingFileName (System.Windows.Forms.Application.StartupPath, "\\" + this.FileName);

				//find record {}
				string strent = null;
				string stringFile = null; 
				System.IO.FileStream f = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
				System.IO.StreamReader r = new System.IO.StreamReader(f);

				r.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
				strent = r.ReadLine ();
				while(strent != null)
				{
					// Section headers must match exactly, including the "Default - " prefix and
					// the spacing around the dash.
					if (strent == "[Default - "+strTemplate +"]")   
					{
						strent = r.ReadLine ();
						// A section ends at end of file, at a blank line, or at a line starting
						// with "[" (the next header).
						while (strent != null && strent.Length > 0 && strent.Substring (0,1) != "[") 
						{	
							if (strent == "{AutoWidth on}")
								this.OptionsView.AutoWidth = true;
							else if (strent == "{AutoWidth off}")
								this.OptionsView.AutoWidth = false;
							else if (strent == "{Horizontal Lines on}") 
								this.OptionsView.ShowHorzLines = true;
							else if (strent == "{Horizontal Lines off}") 
								this.OptionsView.ShowHorzLines = false;
							else if (strent == "{Vertical Lines on}") 
								this.OptionsView.ShowVertLines = true;
							else if (strent == "{Vertical Lines off}") 
								this.OptionsView.ShowVertLines = false;
							else
							{
								// A line with no comma is just a field name: that column is hidden
								// and its width and sort are left alone.
								index = strent.IndexOf(",", 0);
								if (index < 0) //no visibleOrder and width
								{
									this.Columns[strent].VisibleIndex = -1;
								} 
								else 
								{	
									// Fields are split on commas and trimmed, so the saved form
									// "Notes ,120" gives name "Notes" and width "120". A missing
									// third field leaves the sort empty, which falls to None
									// below.
									string[] t = strent.Split (',');
									if (t.GetUpperBound (0) >= 0) strFieldName = t[0].Trim ();
									if (t.GetUpperBound (0) > 0)  strFieldValue = t[1].Trim ();
									if (t.GetUpperBound (0) > 1)  strFieldSort= t[2].Trim ();

									// Lines in this first section are always hidden columns. Only
									// the VisibleOrder section makes columns visible.
									this.Columns[strFieldName].VisibleIndex = -1;

									// A missing width, as in "Notes ,", is treated as 0. This
									// keeps int.Parse from throwing on an empty string.
									if (strFieldValue == "") strFieldValue ="0";
									this.Columns[strFieldName].Width = int.Parse (strFieldValue);

									// The sort text is the SortOrder enum name that
									// SaveDefaultGridSettings writes: "Ascending" or "Descending".
									// Anything else clears the sort.
									if (strFieldSort == "Ascending")
										this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Ascending;
									else if (strFieldSort == "Descending")
										this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Descending;
									else 
										this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.None;
								}
							}
						
							// The field holders are cleared for each line, so a short line never
							// inherits the width or sort of the line before it.
							strFieldName = "";
							strFieldValue = "";
							strFieldSort = "";

							strent = r.ReadLine ();
						}
					}
					strent = r.ReadLine ();
				}


				//have visibleOrder
				r.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
				// Second pass over the same file, this time for the VisibleOrder section.
				strent = r.ReadLine ();
				while(strent != null)
				{
					if (strent == "[Default - "+strTemplate +"-VisibleOrder]")   
					{
						// Visible positions come only from line order. For example, the lines
						// "Name ,150 ,Ascending" then "Qty ,60 ,None" give Name index 0 and Qty
						// index 1.
						int visibleIndex = 0;
						strent = r.ReadLine ();
						while (strent != null && strent.Length > 0 && strent.Substring (0,1) != "[") 
						{	
							index  = strent.IndexOf(",", 0);
							if (index >= 0) 
							{	
								string[] t = strent.Split (',');
								if (t.GetUpperBound (0) >= 0) strFieldName = t[0].Trim ();
								if (t.GetUpperBound (0) > 0)  strFieldValue = t[1].Trim ();
								if (t.GetUpperBound (0) > 1)  strFieldSort= t[2].Trim ();

								this.Columns[strFieldName].VisibleIndex = visibleIndex;

								if (strFieldValue == "") strFieldValue ="0";
								this.Columns[strFieldName].Width = int.Parse (strFieldValue);

								if (strFieldSort == "Ascending")
									this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Ascending;
								else if (strFieldSort == "Descending")
									this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Descending;
								else 
									this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.None;
							}
							else
							{   
								// A bare field name gets the next visible position and keeps its
								// current width and sort.
								this.Columns[strent].VisibleIndex = visibleIndex; 
							}

							strFieldName = "";
							strFieldValue = "";
							strFieldSort = "";
							strent = r.ReadLine ();

							// The counter also advances after a line with a comma, so every line
							// in the section takes one position.
							visibleIndex++;
						}
					}
					strent = r.ReadLine ();
				}

				//close
				f.Close ();

				return stringFile;
			}
			catch
			{
				// Every failure, whether file, parse or unknown column, comes back as an empty
				// string with no other signal to the caller.
				return "";
			}
		}


		/// <summary>
		/// First writes the current column state to the file as the template's default, so
		/// ResetGridSettings can return to it later. Then it looks up this staff member's saved
		/// layout for the grid name. With no row, the file default is reapplied. With a row, the
		/// stored text is restored through DevExpress layout deserialization. Database errors are
		/// swallowed and leave the grid as it was after the default save.
		/// </summary>
		public void LoadGridSettings(string strTemplate)	
		{
			string strent = "";
			StreamWriter streamWriter = null;

			// Recorded before anything else, so the clear and reset methods know which template to
			// act on even if the database part fails.
			strTemplateName = strTemplate;

			//Save Default GridSettings
			this.SaveDefaultGridSettings (strTemplate);

			//Get Layout Setting from database
			using (SqlConnection myConnection = new SqlConnection(RelateGridControl.ConnStr)) 
			{
				try
				{
					myConnection.Open();

					string strSQL = "";
					// The query is parameterized. The staff ID comes from
					// RelateGridControl.LoginStaffID, so saved layouts are per logged-in user.
					strSQL += "select SettingsInfo from GridSettings where StaffID=@StaffID and GridName=@GridName";

					SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

					myCommand.Parameters.Clear();

					this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);
					this.AddCharParameter(myCommand, "@GridName",  strTemplate);

					SqlDataReader reader = myCommand.ExecuteReader();

					// No saved row for this user and grid, so the settings file's default sections
					// are applied instead.
					if (!reader.HasRows)
					{
						reader.Dispose();
						myCommand.Dispose();
						this.LoadDefaultGridSettings (strTemplate);
						return;
					}

					if (reader.Read())
					{
						// Only the first matching row is used, with surrounding whitespace trimmed
						// off.
						strent = reader["SettingsInfo"].ToString().Trim();
					}

					reader.Dispose();
					myCommand.Dispose();
					
					// The layout text is written into a memory stream and rewound to the start,
					// because RestoreLayoutFromStream reads from the current position.
					System.IO.Stream myStream = new MemoryStream();
					myStream.Seek(0, SeekOrigin.Begin);

					streamWriter = new StreamWriter(myStream);

					streamWriter.Write(strent);
					streamWriter.Flush();

					myStream.Seek(0, SeekOrigin.Begin);
					this.RestoreLayoutFromStream(myStream);
				}

				catch
				{
				}
			}

			//Format Header Text
			for(int i = 0; i <= this.Columns.Count - 1; i++)
			{
				// Captions are upper-cased again after the restore, matching OnCreateControl.
				if (this.Columns[i].Caption != "")
				{
					this.Columns[i].Caption = this.Columns[i].Caption.ToUpper();
				}
			}
		}

		/// <summary>
		/// Adds an Int parameter and then sets its value by looking it up by name in the
		/// collection.
		/// </summary>
		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		/// <summary>
		/// Adds a VarChar parameter. A null or empty string is sent as "", never DBNull, so the
		/// WHERE clauses compare against an empty name rather than NULL.
		/// </summary>
		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = "";
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : "");
			}
		}

		/// <summary>
		/// Null is sent as DBNull with type Char, and an empty string as DBNull with type NText.
		/// Any other text is sent as NText. For example, "" stores NULL in SettingsInfo, not an
		/// empty string.
		/// </summary>
		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			if(strValue == null)
			{
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Char));
				objCmd.Parameters[strParameterName].Value = System.DBNull.Value;
			}
			else
			{
				strValue.Trim();
				objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
				objCmd.Parameters[strParameterName].Value = (strValue.Length > 0 ? strValue : System.DBNull.Value);
			}
		}





		/// <summary>
		/// File-only counterpart of LoadGridSettings. It saves the "[Default - template]" sections
		/// first, then applies the user's "[template]" and "[template-VisibleOrder]" sections. The
		/// parsing is the same as LoadDefaultGridSettings, with the same all-failures-return-""
		/// behaviour.
		/// </summary>
		public string LoadGridSettingsOld(string strTemplate)	
		{
			try
			{
				strTemplateName = strTemplate;

				//Save Default GridSettings
				this.SaveDefaultGridSettings (strTemplate);

				if (this.FileName == "") return "";
				int index = 0;

				string strFieldName ="";
				string strFieldValue ="";
				string strFieldSort ="";

				strFileName = RelateTreeList.FindingFileName (System.Windows.Forms.Application.StartupPath, "\\" + this.FileName);

				//find record {}
				string stringRecord = null;
				string stringFile = null; 
				System.IO.FileStream f = new System.IO.FileStream(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite);
				System.IO.StreamReader r = new System.IO.StreamReader(f);

				r.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
				stringRecord = r.ReadLine ();
				while(stringRecord != null)
				{
					// User sections have no "Default - " prefix. This is how they are kept apart
					// from the defaults in the same file.
					if (stringRecord == "["+strTemplate +"]")   
					{
						stringRecord = r.ReadLine ();
						while (stringRecord != null && stringRecord.Length > 0 && stringRecord.Substring (0,1) != "[") 
						{	
							if (stringRecord == "{AutoWidth on}")
								this.OptionsView.AutoWidth = true;
							else if (stringRecord == "{AutoWidth off}")
								this.OptionsView.AutoWidth = false;
							else if (stringRecord == "{Horizontal Lines on}") 
								this.OptionsView.ShowHorzLines = true;
							else if (stringRecord == "{Horizontal Lines off}") 
								this.OptionsView.ShowHorzLines = false;
							else if (stringRecord == "{Vertical Lines on}") 
								this.OptionsView.ShowVertLines = true;
							else if (stringRecord == "{Vertical Lines off}") 
								this.OptionsView.ShowVertLines = false;
							else
							{
								index = stringRecord.IndexOf(",", 0);
								if (index < 0) //no visibleOrder and width
								{
									this.Columns[stringRecord].VisibleIndex = -1;
								} 
								else 
								{	
									string[] t = stringRecord.Split (',');
									if (t.GetUpperBound (0) >= 0) strFieldName = t[0].Trim ();
									if (t.GetUpperBound (0) > 0)  strFieldValue = t[1].Trim ();
									if (t.GetUpperBound (0) > 1)  strFieldSort= t[2].Trim ();

									this.Columns[strFieldName].VisibleIndex = -1;

									if (strFieldValue == "") strFieldValue ="0";
									this.Columns[strFieldName].Width = int.Parse (strFieldValue);

									if (strFieldSort == "Ascending")
										this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Ascending;
									else if (strFieldSort == "Descending")
										this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Descending;
									else 
										this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.None;
								}
							}
						
							strFieldName = "";
							strFieldValue = "";
							strFieldSort = "";

							stringRecord = r.ReadLine ();
						}
					}
					stringRecord = r.ReadLine ();
				}


				//have visibleOrder
				r.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);
				stringRecord = r.ReadLine ();
				while(stringRecord != null)
				{
					if (stringRecord == "["+strTemplate +"-VisibleOrder]")   
					{
						int visibleIndex = 0;
						stringRecord = r.ReadLine ();
						while (stringRecord != null && stringRecord.Length > 0 && stringRecord.Substring (0,1) != "[") 
						{	
							index  = stringRecord.IndexOf(",", 0);
							if (index >= 0) 
							{	
								string[] t = stringRecord.Split (',');
								if (t.GetUpperBound (0) >= 0) strFieldName = t[0].Trim ();
								if (t.GetUpperBound (0) > 0)  strFieldValue = t[1].Trim ();
								if (t.GetUpperBound (0) > 1)  strFieldSort= t[2].Trim ();

								this.Columns[strFieldName].VisibleIndex = visibleIndex;

								if (strFieldValue == "") strFieldValue ="0";
								this.Columns[strFieldName].Width = int.Parse (strFieldValue);

								if (strFieldSort == "Ascending")
									this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Ascending;
								else if (strFieldSort == "Descending")
									this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.Descending;
								else 
									this.Columns[strFieldName].SortOrder = System.Windows.Forms.SortOrder.None;
							}
							else
							{   
								this.Columns[stringRecord].VisibleIndex = visibleIndex; 
							}

							strFieldName = "";
							strFieldValue = "";
							strFieldSort = "";
							stringRecord = r.ReadLine ();

							visibleIndex++;
						}
					}
					stringRecord = r.ReadLine ();
				}

				//close
				f.Close ();

				return stringFile;
			}
			catch
			{
				return "";
			}
		}


		/// <summary>
		/// Rewrites the settings file so the template's default sections hold the grid's current
		/// state. Every other line is copied through in its original order. The two default
		/// sections for this template are dropped and then written fresh at the end of the file.
		/// Any I/O error is swallowed, and the file may then be left truncated.
		/// </summary>
		private void SaveDefaultGridSettings(string strTemplate)	
		{
			try
			{
				if (this.FileName == "") return;
				// If no load has resolved the path yet, the file is written directly in the
				// startup folder without searching parent folders.
				if (strFileName == "") strFileName = System.Windows.Forms.Application.StartupPath.ToString () + "\\" + this.FileName.ToString();

				//OPEN IT FIRST.READ FILE
				System.IO.FileInfo fileGdicfile = new System.IO.FileInfo(strFileName);

				string strGetString;
				System.Collections.ArrayList arraylist1 = new System.Collections.ArrayList();
				// A missing file simply means nothing to copy. FileMode.Create below then makes a
				// new one.
				if (fileGdicfile.Exists)
				{
					System.IO.FileStream fileStreamRead = new System.IO.FileStream (strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStreamRead);
					//READ FILE AND SKIP THE SAME TEMPLATE RECORD
					while ((strGetString = streamReader.ReadLine ())!= null)
					{
						// Skipping a section stops at a blank line, a "[" header or end of file.
						// That stopping line falls through and is kept, unless it is this
						// template's VisibleOrder header, which the next check also skips.
						if (strGetString == "[Default - "+strTemplate +"]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						if (strGetString == "[Default - "+strTemplate +"-VisibleOrder]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						//WRITE BACK TO FILE
						arraylist1.Add(strGetString);
					}
					streamReader.Close ();
					fileStreamRead.Close ();
				}
			


				//OPEN FILE
				System.IO.FileStream fileStream = new System.IO.FileStream (strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				System.IO.StreamWriter streamWriter = new System.IO.StreamWriter (fileStream);
				//WHEN WRITE BACK,WRITE ANOTHER RECIRD TOO
				for (int i = 0; i < arraylist1.Count; i++)
				{
					// A null entry comes from a section that ran to end of file. It is left out,
					// so the file does not get an extra empty line.
					if(arraylist1[i]!=null)streamWriter.WriteLine (arraylist1[i]);
				}
				streamWriter.Flush ();
				// The new section starts with the three view flags. The loaders recognise them by
				// exact text.
				streamWriter.WriteLine ("[Default - "+strTemplate +"]");
				if (this.OptionsView.AutoWidth)
					streamWriter.WriteLine ("{AutoWidth on}");
				else
					streamWriter.WriteLine ("{AutoWidth off}");

				if(this.OptionsView.ShowHorzLines)
					streamWriter.WriteLine ("{Horizontal Lines on}");
				else
					streamWriter.WriteLine ("{Horizontal Lines off}");

				if(this.OptionsView.ShowVertLines)
					streamWriter.WriteLine ("{Vertical Lines on}");
				else
					streamWriter.WriteLine ("{Vertical Lines off}");

				int index = 0;
				//no visibleOrder and width, but will record col width
				for (index = 0; index < this.Columns.Count; index++)
				{
					// Hidden columns are written as "FieldName ,Width" with no sort. The loaders
					// read a missing sort as None.
					if ((this.Columns[index].VisibleIndex < 0))
					{
						streamWriter.WriteLine (this.Columns[index].FieldName.ToString() + " ," + this.Columns[index].Width.ToString ());
						streamWriter.Flush ();
					} 
				}


				streamWriter.WriteLine ("[Default - "+strTemplate +"-VisibleOrder]");

				// The array is indexed by VisibleIndex, so lines come out in on-screen order
				// whatever the column collection order is. A VisibleIndex at or above the column
				// count throws, and the catch swallows it after the earlier lines are written.
				string[] strVisibleOrder = new string[this.Columns.Count];
				for (index = 0; index < this.Columns.Count; index++)
					strVisibleOrder[index] =""; 

				for (index = 0; index < this.Columns.Count; index++)
				{
					if ( (this.Columns[index].VisibleIndex >= 0) )
					{
						strVisibleOrder[this.Columns[index].VisibleIndex] = this.Columns[index].FieldName.ToString() + " ,"
							+ this.Columns[index].Width.ToString () + " ," + this.Columns[index].SortOrder.ToString ();
					} 
				}

				// Empty slots, for positions no column holds, are skipped, so the written order is
				// gap-free. For example, visible indexes 0 and 2 give two lines, which reload as
				// positions 0 and 1.
				for (index = 0; index < this.Columns.Count; index++)
				{
					if (strVisibleOrder[index].ToString() != "")
					{
						streamWriter.WriteLine (strVisibleOrder[index].ToString());
						streamWriter.Flush ();
					}
				}

				streamWriter.Close (); 
				fileStream.Close ();
			}
			catch
			{
			}
		}


		/// <summary>
		/// Chooses between insert and update by counting existing GridSettings rows for this staff
		/// ID and grid name. A count of 0 inserts. Any other value updates, including -1 when the
		/// query itself failed. If opening the connection throws, Count stays 0 and an insert is
		/// tried.
		/// </summary>
		public void SaveGridSettings(string strTemplate)	
		{
			int Count = 0;

			using (SqlConnection myConnection = new SqlConnection(RelateGridControl.ConnStr)) 
			{
				try
				{
					myConnection.Open();

					string strSQL = "";
					strSQL += "select count(StaffID) from GridSettings where StaffID=@StaffID and GridName=@GridName";

					SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

					myCommand.Parameters.Clear();

					this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);
					this.AddCharParameter(myCommand, "@GridName",  strTemplate);

					try
					{
						// COUNT returns an int, so the unboxing cast matches. A null or other type
						// would throw into the catch below.
						Count = (int) myCommand.ExecuteScalar();
					}
					catch
					{
						Count = -1;
					}
				}

				catch
				{
				}
			}


			if(Count == 0)
				InsertStaffGridSettings(strTemplate);
			else
				UpdateStaffGridSettings(strTemplate);
		}
		/// <summary>
		/// Serializes the grid layout with SaveLayoutToStream and stores it as a new row. The row
		/// has three values in table column order: staff ID, grid name, layout text. All errors are
		/// swallowed.
		/// </summary>
		private void InsertStaffGridSettings(string strGridName)
		{
			if (this == null) return;

			StreamReader r = null;
			using (SqlConnection myConnection = new SqlConnection(RelateGridControl.ConnStr)) 
			{
				try
				{
					System.IO.Stream myStream = new MemoryStream();
					r = new StreamReader(myStream);
					// The reader is created on the empty stream first. The stream is rewound after
					// SaveLayoutToStream so ReadToEnd returns the whole serialized layout.
					this.SaveLayoutToStream(myStream);

					myStream.Seek(0, SeekOrigin.Begin);
					string strLayoutInfo = r.ReadToEnd();

					myConnection.Open();

						// The insert lists no column names, so it depends on GridSettings having
						// exactly these three columns in this order.
						string strSQL = "insert into GridSettings values(@StaffID,@GridName,@SettingsInfo) ";

						SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
						myCommand.CommandTimeout = 300;

						myCommand.Parameters.Clear();

						this.AddCharParameter(myCommand, "@GridName",  strGridName);
						this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);
						// The layout text goes through AddNTextParameter, so an empty layout is
						// stored as NULL.
						this.AddNTextParameter(myCommand, "@SettingsInfo", strLayoutInfo);

						myCommand.ExecuteNonQuery();
					}

				catch
				{
					
				}
			}
		}
		/// <summary>
		/// Same serialization as InsertStaffGridSettings, but it overwrites SettingsInfo on the row
		/// matched by staff ID and grid name. If no row matches, nothing is written and no error is
		/// raised.
		/// </summary>
		private void UpdateStaffGridSettings(string strGridName)
		{
			if (this == null) return;

			StreamReader r = null;
			using (SqlConnection myConnection = new SqlConnection(RelateGridControl.ConnStr)) 
			{
				try
				{
					System.IO.Stream myStream = new MemoryStream();
					r = new StreamReader(myStream);

					this.SaveLayoutToStream(myStream);

					myStream.Seek(0, SeekOrigin.Begin);
					string strLayoutInfo = r.ReadToEnd();	
				
					myConnection.Open();

					// The command timeout is 300 seconds because the layout text can be large.
					string strSQL = "update  GridSettings set SettingsInfo=@SettingsInfo " +
						"where StaffID=@StaffID and GridName=@GridName ";

					SqlCommand myCommand = new SqlCommand(strSQL, myConnection);
					myCommand.CommandTimeout = 300;

					myCommand.Parameters.Clear();

					this.AddCharParameter(myCommand, "@GridName",  strGridName);
					this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);

					this.AddNTextParameter(myCommand, "@SettingsInfo", strLayoutInfo);

					myCommand.ExecuteNonQuery();

				}
				catch
				{
				}
			}

		}

		/// <summary>
		/// File-only counterpart of SaveGridSettings. It rewrites the user's "[template]" and
		/// "[template-VisibleOrder]" sections in the same format and order as
		/// SaveDefaultGridSettings, then calls ClearDefaultGridSettings.
		/// </summary>
		public void SaveGridSettingsOld(string strTemplate)	
		{
			try
			{
				if (this.FileName == "") return;
				if (strFileName == "") strFileName = System.Windows.Forms.Application.StartupPath.ToString () + "\\" + this.FileName.ToString();

				//OPEN IT FIRST.READ FILE
				System.IO.FileInfo fileGdicfile = new System.IO.FileInfo(strFileName);

				string strGetString;
				System.Collections.ArrayList arraylist1 = new System.Collections.ArrayList();
				if (fileGdicfile.Exists)
				{
					System.IO.FileStream fileStreamRead = new System.IO.FileStream (strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStreamRead);
					//READ FILE AND SKIP THE SAME TEMPLATE RECORD
					while ((strGetString = streamReader.ReadLine ())!= null)
					{
						// Here the matched headers have no "Default - " prefix, so only the user's
						// own sections for this template are replaced.
						if (strGetString == "["+strTemplate +"]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						if (strGetString == "["+strTemplate +"-VisibleOrder]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						//WRITE BACK TO FILE
						arraylist1.Add(strGetString);
					}
					streamReader.Close ();
					fileStreamRead.Close ();
				}
			


				//OPEN FILE
				System.IO.FileStream fileStream = new System.IO.FileStream (strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				System.IO.StreamWriter streamWriter = new System.IO.StreamWriter (fileStream);
				//WHEN WRITE BACK,WRITE ANOTHER RECIRD TOO
				for (int i = 0; i < arraylist1.Count; i++)
				{
					if(arraylist1[i]!=null)streamWriter.WriteLine (arraylist1[i]);
				}
				streamWriter.Flush ();
				streamWriter.WriteLine ("["+strTemplate +"]");
				if (this.OptionsView.AutoWidth)
					streamWriter.WriteLine ("{AutoWidth on}");
				else
					streamWriter.WriteLine ("{AutoWidth off}");

				if(this.OptionsView.ShowHorzLines)
					streamWriter.WriteLine ("{Horizontal Lines on}");
				else
					streamWriter.WriteLine ("{Horizontal Lines off}");

				if(this.OptionsView.ShowVertLines)
					streamWriter.WriteLine ("{Vertical Lines on}");
				else
					streamWriter.WriteLine ("{Vertical Lines off}");

				int index = 0;
				//no visibleOrder and width, but will record col width
				for (index = 0; index < this.Columns.Count; index++)
				{
					if ((this.Columns[index].VisibleIndex < 0))
					{
						streamWriter.WriteLine (this.Columns[index].FieldName.ToString() + " ," + this.Columns[index].Width.ToString ());
						streamWriter.Flush ();
					} 
				}


				streamWriter.WriteLine ("["+strTemplate +"-VisibleOrder]");

				string[] strVisibleOrder = new string[this.Columns.Count];
				for (index = 0; index < this.Columns.Count; index++)
					strVisibleOrder[index] =""; 

				for (index = 0; index < this.Columns.Count; index++)
				{
					if ( (this.Columns[index].VisibleIndex >= 0) )
					{
						strVisibleOrder[this.Columns[index].VisibleIndex] = this.Columns[index].FieldName.ToString() + " ,"
							+ this.Columns[index].Width.ToString () + " ," + this.Columns[index].SortOrder.ToString ();
					} 
				}

				for (index = 0; index < this.Columns.Count; index++)
				{
					if (strVisibleOrder[index].ToString() != "")
					{
						streamWriter.WriteLine (strVisibleOrder[index].ToString());
						streamWriter.Flush ();
					}
				}

				streamWriter.Close (); 
				fileStream.Close ();


				// Runs only after a successful write. It acts on strTemplateName, which holds the
				// last loaded template, not necessarily strTemplate.
				this.ClearDefaultGridSettings ();


			}
			catch
			{
			}
		}


		/// <summary>
		/// Rewrites the settings file without the "[Default - strTemplateName]" sections, using the
		/// same skip-and-copy scheme as SaveDefaultGridSettings, and then calls
		/// LoadDefaultGridSettings for that template. Errors are swallowed.
		/// </summary>
		private void ClearDefaultGridSettings()	
		{
			try
			{
				if (this.FileName == "") return;
				if (strFileName == "") strFileName = System.Windows.Forms.Application.StartupPath.ToString () + "\\" + this.FileName.ToString();

				//OPEN IT FIRST.READ FILE
				System.IO.FileInfo fileGdicfile = new System.IO.FileInfo(strFileName);

				string strGetString;
				System.Collections.ArrayList arraylist1 = new System.Collections.ArrayList();
				if (fileGdicfile.Exists)
				{
					System.IO.FileStream fileStreamRead = new System.IO.FileStream (strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStreamRead);
					//READ FILE AND SKIP THE SAME TEMPLATE RECORD
					while ((strGetString = streamReader.ReadLine ())!= null)
					{
						// The template name comes from the shared field, so a load method must
						// have run first. Before that, the field is "" and the headers "[Default -
						// ]" and "[Default - -VisibleOrder]" are the ones removed.
						if (strGetString == "[Default - "+strTemplateName +"]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						if (strGetString == "[Default - "+strTemplateName +"-VisibleOrder]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						//WRITE BACK TO FILE
						arraylist1.Add(strGetString);
					}
					streamReader.Close ();
					fileStreamRead.Close ();
				}
			

				
				//OPEN FILE
				System.IO.FileStream fileStream = new System.IO.FileStream (strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				System.IO.StreamWriter streamWriter = new System.IO.StreamWriter (fileStream);

				for (int i = 0; i < arraylist1.Count; i++)
				{
					if(arraylist1[i]!=null)streamWriter.WriteLine (arraylist1[i]);
				}


				// Only the kept lines are written back. No new section is appended here.
				streamWriter.Close (); 
				fileStream.Close ();



				//Read it
				this.LoadDefaultGridSettings (strTemplateName);



			}
			catch
			{
			}
		}


		/// <summary>
		/// Rewrites the settings file without the user's "[strTemplateName]" sections, then applies
		/// the "[Default - strTemplateName]" sections through LoadDefaultGridSettings. The grid
		/// goes back to the state saved as default at the last load. It depends on a previous load
		/// having set strTemplateName.
		/// </summary>
		public void ResetGridSettings()	
		{
			try
			{
				if (this.FileName == "") return;
				if (strFileName == "") strFileName = System.Windows.Forms.Application.StartupPath.ToString () + "\\" + this.FileName.ToString();

				//OPEN IT FIRST.READ FILE
				System.IO.FileInfo fileGdicfile = new System.IO.FileInfo(strFileName);

				string strGetString;
				System.Collections.ArrayList arraylist1 = new System.Collections.ArrayList();
				if (fileGdicfile.Exists)
				{
					System.IO.FileStream fileStreamRead = new System.IO.FileStream (strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
					System.IO.StreamReader streamReader = new System.IO.StreamReader(fileStreamRead);
					//READ FILE AND SKIP THE SAME TEMPLATE RECORD
					while ((strGetString = streamReader.ReadLine ())!= null)
					{
						// Only the user sections are dropped; the default sections are kept so
						// they can be reapplied just below.
						if (strGetString == "["+strTemplateName +"]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						if (strGetString == "["+strTemplateName +"-VisibleOrder]")
						{
							strGetString = streamReader.ReadLine ();
							while (strGetString != null && strGetString != "" && strGetString.Substring (0,1) != "[")	                
								strGetString = streamReader.ReadLine ();
						}

						//WRITE BACK TO FILE
						arraylist1.Add(strGetString);
					}
					streamReader.Close ();
					fileStreamRead.Close ();
				}
			

				//OPEN FILE
				System.IO.FileStream fileStream = new System.IO.FileStream (strFileName, System.IO.FileMode.Create, System.IO.FileAccess.Write);
				System.IO.StreamWriter streamWriter = new System.IO.StreamWriter (fileStream);

				for (int i = 0; i < arraylist1.Count; i++)
				{
					if (arraylist1[i]!=null) streamWriter.WriteLine (arraylist1[i]);
				}

				streamWriter.Close (); 
				fileStream.Close ();



				//Read it
				this.LoadDefaultGridSettings (strTemplateName);


			}
			catch
			{
			}
		}

		/// <summary>
		/// Looks for the file at path + folder + name. It starts in path itself, then adds one
		/// "..\" per try, for 11 tries in all (path and up to ten parent levels). It returns the
		/// first full path that exists. The name is expected to begin with a backslash, as the
		/// callers pass "\\" + FileName.
		/// </summary>
		public static string FindingFileName (string path, string name)
		{
			//Walking in folder tree to find file

			string folder = @"\"; //Used @

			// The bound is inclusive, so i runs 0 to 10. For example, the third try checks path +
			// @"\..\..\" + name.
			for (int i = 0; i <= 10; i++)
			{
				if (File.Exists (path + folder + name))
				{
					return path + folder + name;
				}
				else
				{
					folder = folder +@"..\";
				}
			}
			// An empty result makes the FileStream constructor in the callers throw, and their
			// catch blocks absorb it.
			return "";
		}
	}
}
