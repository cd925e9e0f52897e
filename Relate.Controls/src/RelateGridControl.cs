using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace Relate.Controls
{
	/// <summary>
	/// A GridControl with a fixed look and its own column menu. Layouts for each staff member are
	/// kept in the GridSettings table; the layout the form was designed with is kept as the default
	/// that Reset Grid Settings goes back to.
	/// </summary>
	public class RelateGridControl : DevExpress.XtraGrid.GridControl
	{
		/// <summary>
		/// Connection string and logged-in staff member used by every grid (and RelateTreeList) to
		/// read and write the GridSettings table.
		/// </summary>
		public static string ConnStr = "";
		public static int LoginStaffID = 0;

		public event FillDataEventHandler FillData;
		public event ResetGridSettingsChangingEventHandler ResetGridSettingsChanging;
		public event ResetGridSettingsChangedEventHandler ResetGridSettingsChanged;

		[Category("Relate")]
		public string FileName 
		{
			get {return m_filename;}
			set {m_filename = value;}
		}
		private string m_filename = "";

		[Category("Relate")]
		public bool ShowColumnMenu 
		{
			get {return boolShowColumnMenu; }
			set {boolShowColumnMenu = value;}
		}
		private bool boolShowColumnMenu = true;

		private string strTemplateName = "";
		private string strDefaultLayout = "";

		public RelateGridControl()
		{
			this.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
			this.LookAndFeel.UseDefaultLookAndFeel = true;
			this.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
		}

		/// <summary>
		/// Asks the owning form to reload the grid's data, as after a reset or a column change.
		/// </summary>
		public void OnFillData()
		{
			if (FillData != null)
				FillData(this);
		}

		protected override void OnCreateControl()
		{
			base.OnCreateControl();

			GridView gv = this.MainView as GridView;
			if (gv == null) return;

			// The built-in menus are off; OnMouseDown shows the Relate menus instead.
			gv.OptionsMenu.EnableColumnMenu = false;
			gv.OptionsMenu.EnableFooterMenu = false;
			gv.OptionsMenu.EnableGroupPanelMenu = false;
			gv.Appearance.HeaderPanel.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
			gv.Appearance.HeaderPanel.Options.UseTextOptions = true;

			this.FormatHeaderText();
		}

		/// <summary>
		/// A right-click on a column header opens the column menu; on the group panel, the group
		/// menu.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			GridView gv = this.MainView as GridView;
			if (!boolShowColumnMenu || gv == null || e.Button != MouseButtons.Right) return;

			GridHitInfo hitInfo = gv.CalcHitInfo(new Point(e.X, e.Y));
			if (hitInfo.InColumn)
			{
				RelateGridColumnMenu menuFunction = new RelateGridColumnMenu();
				menuFunction.InitMenu(hitInfo.Column, gv, this);
				menuFunction.Show(this, hitInfo.HitPoint);
			}
			else if (hitInfo.InGroupPanel)
			{
				GridGroupPanelMenu menuGroup = new GridGroupPanelMenu();
				menuGroup.InitMenu(gv);
				menuGroup.Show(this, hitInfo.HitPoint);
			}
		}

		/// <summary>
		/// Puts the grid back to the layout it had before the staff member's settings were loaded.
		/// </summary>
		public void ResetGridSettings()
		{
			if (ResetGridSettingsChanging != null)
				ResetGridSettingsChanging(this);

			if (strDefaultLayout != "")
			{
				try
				{
					using (MemoryStream myStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(strDefaultLayout)))
					{
						this.MainView.RestoreLayoutFromStream(myStream);
					}
				}
				catch
				{
				}
			}

			this.FormatHeaderText();

			if (ResetGridSettingsChanged != null)
				ResetGridSettingsChanged(this);
		}

		public void LoadGridSettings(string strTemplate)
		{
			string strent = "";
			strTemplateName = strTemplate;

			//Keep the designed layout for Reset Grid Settings
			strDefaultLayout = this.GetLayoutInfo();

			//Get Layout Setting from database
			using (SqlConnection myConnection = new SqlConnection(RelateGridControl.ConnStr))
			{
				try
				{
					myConnection.Open();

					string strSQL = "select SettingsInfo from GridSettings where StaffID=@StaffID and GridName=@GridName";

					SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

					myCommand.Parameters.Clear();

					this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);
					this.AddCharParameter(myCommand, "@GridName", strTemplate);

					SqlDataReader reader = myCommand.ExecuteReader();

					// A staff member with no stored row keeps the designed layout.
					if (reader.Read())
					{
						strent = reader["SettingsInfo"].ToString().Trim();
					}

					reader.Dispose();
					myCommand.Dispose();

					if (strent != "")
					{
						using (MemoryStream myStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(strent)))
						{
							this.MainView.RestoreLayoutFromStream(myStream);
						}
					}
				}
				catch
				{
				}
			}

			this.FormatHeaderText();
		}

		/// <summary>
		/// Column captions are shown in upper case.
		/// </summary>
		private void FormatHeaderText()
		{
			GridView gv = this.MainView as GridView;
			if (gv == null) return;
			for (int i = 0; i <= gv.Columns.Count - 1; i++)
			{
				if (gv.Columns[i].Caption != "")
				{
					gv.Columns[i].Caption = gv.Columns[i].Caption.ToUpper();
				}
			}
		}

		public void SaveGridSettings(string strTemplate)
		{
			int Count = 0;

			using (SqlConnection myConnection = new SqlConnection(RelateGridControl.ConnStr))
			{
				try
				{
					myConnection.Open();

					string strSQL = "select count(StaffID) from GridSettings where StaffID=@StaffID and GridName=@GridName";

					SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

					myCommand.Parameters.Clear();

					this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);
					this.AddCharParameter(myCommand, "@GridName", strTemplate);

					Count = (int) myCommand.ExecuteScalar();

					// One row per staff member and grid: inserted the first time, updated after.
					if (Count == 0)
						strSQL = "insert into GridSettings (StaffID, GridName, SettingsInfo) values (@StaffID, @GridName, @SettingsInfo)";
					else
						strSQL = "update GridSettings set SettingsInfo=@SettingsInfo where StaffID=@StaffID and GridName=@GridName";

					myCommand = new SqlCommand(strSQL, myConnection);
					myCommand.CommandTimeout = 300;

					this.AddIntParameter(myCommand, "@StaffID", RelateGridControl.LoginStaffID);
					this.AddCharParameter(myCommand, "@GridName", strTemplate);
					this.AddNTextParameter(myCommand, "@SettingsInfo", this.GetLayoutInfo());

					myCommand.ExecuteNonQuery();
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// The current column layout of the main view as text.
		/// </summary>
		private string GetLayoutInfo()
		{
			using (MemoryStream myStream = new MemoryStream())
			{
				this.MainView.SaveLayoutToStream(myStream);
				return System.Text.Encoding.UTF8.GetString(myStream.ToArray());
			}
		}

		private void AddIntParameter(SqlCommand objCmd, string strParameterName, int intValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.Int));
			objCmd.Parameters[strParameterName].Value = intValue;
		}

		private void AddCharParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.VarChar));
			objCmd.Parameters[strParameterName].Value = (strValue == null ? "" : strValue);
		}

		private void AddNTextParameter(SqlCommand objCmd, string strParameterName, string strValue)
		{
			objCmd.Parameters.Add(new SqlParameter(strParameterName, SqlDbType.NText));
			objCmd.Parameters[strParameterName].Value = (strValue == null || strValue.Length == 0 ? System.DBNull.Value : strValue);
		}
	}
}
